namespace Garlelio.Core.ToolkitBase.UI.Defaults;

/// <summary>
/// Sets a field control to 0 through 6,553 in steps of 5, shown with one decimal place.
/// </summary>
public class FieldCellBypAmpHr {
	public const string Format = "F1";

	public const string TextFormat = "{0:F1}";

	public static void AdjustLimits(IFieldControl input) {
		input.Maximum = 6_553;
		input.Minimum = 0;
		input.Increment = 5;
		input.TextFormat = TextFormat;
	}
}
