/*
 * Sets a numeric field control to accept 0 to 65,535 in steps of 100, shown with no decimal
 * places.
 */
namespace Garlelio.Core.ToolkitBase.UI.Defaults;

public class Field2bTimems {
	public const string TextFormat = "{0:F0}";

	public static void AdjustLimits(IFieldControl input) {
		input.Maximum = 65_535;
		input.Minimum = 0;
		input.Increment = 100;
		input.TextFormat = TextFormat;
	}
}
