namespace Garlelio.Core.ToolkitBase.UI.Defaults;

/// <summary>
/// Limits a field to 0 through 6,553 in whole steps of 1, shown with one decimal. For example, 7
/// appears as 7.0.
/// </summary>
public class FieldUInt16dp1 {
	public const string TextFormat = "{0:F1}";

	public const decimal MaxValue = 6_553;

	public const decimal MinValue = 0;

	public const decimal Increment = 1;

	public static void AdjustLimits(IFieldControl input) {
		input.Maximum = MaxValue;
		input.Minimum = MinValue;
		input.Increment = Increment;
		input.TextFormat = TextFormat;
	}
}
