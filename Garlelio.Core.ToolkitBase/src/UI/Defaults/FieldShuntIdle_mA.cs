namespace Garlelio.Core.ToolkitBase.UI.Defaults;

/// <summary>
/// Limits a field to whole numbers from 0 through 5,000 in steps of 10, so one click moves 120 to
/// 130.
/// </summary>
public class FieldShuntIdle_mA {
	public const string Format = "F0";

	public const string TextFormat = "{0:F0}";

	public const decimal MaxValue = 5_000;

	public const decimal MinValue = 0;

	public const decimal Increment = 10;

	public static void AdjustLimits(IFieldControl input) {
		input.Maximum = MaxValue;
		input.Minimum = MinValue;
		input.Increment = Increment;
		input.TextFormat = TextFormat;
	}
}
