namespace Garlelio.Core.ToolkitBase.UI.Defaults;

/// <summary>
/// Limits a field to 0 through 655 in whole steps of 1, shown with two decimals. For example, 7
/// appears as 7.00.
/// </summary>
public class FieldUInt16dp2 {
	public const string TextFormat = "{0:F2}";

	public const decimal MaxValue = 655;

	public const decimal MinValue = 0;

	public const decimal Increment = 1;

	public static void AdjustLimits(IFieldControl input) {
		input.Maximum = MaxValue;
		input.Minimum = MinValue;
		input.Increment = Increment;
		input.TextFormat = TextFormat;
	}
}
