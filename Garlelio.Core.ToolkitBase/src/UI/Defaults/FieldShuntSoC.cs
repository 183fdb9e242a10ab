namespace Garlelio.Core.ToolkitBase.UI.Defaults;

/// <summary>
/// Allows values slightly outside 0 to 100, from -10 through 110, in steps of 0.5, shown with one
/// decimal. For example, 99.5 appears as 99.5.
/// </summary>
public class FieldShuntSoC {
	public const string Format = "F1";

	public const string TextFormat = "{0:F1}";

	public const decimal MaxValue = 110;

	public const decimal MinValue = -10;

	public const decimal Increment = 0.5M;

	public static void AdjustLimits(IFieldControl input) {
		input.Maximum = MaxValue;
		input.Minimum = MinValue;
		input.Increment = Increment;
		input.TextFormat = TextFormat;
	}
}
