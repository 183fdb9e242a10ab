namespace Garlelio.Core.ToolkitBase.UI.Defaults;

/// <summary>
/// Limits a field to 0 through 5 in fine steps of 0.05, shown with two decimals. For example, three
/// steps up from 0 gives 0.15.
/// </summary>
public class FieldCellVolt {
	public const string TextFormat = "{0:F2}";

	public const string Format = "F2";

	public const decimal MaxValue = 5;

	public const decimal MinValue = 0;

	public const decimal Increment = 0.05M;

	public static void AdjustLimits(IFieldControl input) {
		input.Maximum = MaxValue;
		input.Minimum = MinValue;
		input.Increment = Increment;
		input.TextFormat = TextFormat;
	}
}
