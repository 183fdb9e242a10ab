namespace Garlelio.Core.ToolkitBase.UI.Defaults;

/// <summary>
/// Limits a field to 0 through 100 in steps of 0.1, shown with two decimals. AdjustLimits copies
/// these four settings onto the given control.
/// </summary>
public class FieldShuntCrate {
	public const string Format = "F2";

	public const string TextFormat = "{0:F2}";

	public const decimal MaxValue = 100;

	public const decimal MinValue = 0;

	public const decimal Increment = 0.1M;

	public static void AdjustLimits(IFieldControl input) {
		input.Maximum = MaxValue;
		input.Minimum = MinValue;
		input.Increment = Increment;
		input.TextFormat = TextFormat;
	}
}
