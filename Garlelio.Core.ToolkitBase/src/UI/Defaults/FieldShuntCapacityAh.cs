namespace Garlelio.Core.ToolkitBase.UI.Defaults;

/// <summary>
/// Limits a field to 0 through 6,500 in steps of 1, shown with three decimals. For example, 12 is
/// written 12.000 with a period separator.
/// </summary>
public class FieldShuntCapacityAh {
	public const string Format = "F3";

	public const string TextFormat = "{0:F3}";

	public const decimal MaxValue = 6500;

	public const decimal MinValue = 0;

	public const decimal Increment = 1;

	public static void AdjustLimits(IFieldControl input) {
		input.Maximum = MaxValue;
		input.Minimum = MinValue;
		input.Increment = Increment;
		input.TextFormat = TextFormat;
	}
}
