namespace Garlelio.Core.ToolkitBase.UI.Defaults;

/// <summary>
/// Limits a field to 0 through 65 in steps of 0.5, shown with one decimal. For example, two steps
/// up from 12 gives 13.0.
/// </summary>
public class FieldSupplyVolt {
	public const string TextFormat = "{0:F1}";

	public const string Format = "F1";

	public const decimal MaxValue = 65;

	public const decimal MinValue = 0;

	public const decimal Increment = 0.5M;

	public static void AdjustLimits(IFieldControl input) {
		input.Maximum = MaxValue;
		input.Minimum = MinValue;
		input.Increment = Increment;
		input.TextFormat = TextFormat;
	}
}
