namespace Garlelio.Core.ToolkitBase.UI.Defaults;

/// <summary>
/// Sets a field control to whole numbers from 0 to 255, stepping by 1.
/// </summary>
public class FieldChannel {
	public const string TextFormat = "{0:F0}";

	public static void AdjustLimits(IFieldControl input) {
		input.Maximum = 255;
		input.Minimum = 0;
		input.Increment = 1;
		input.TextFormat = TextFormat;
	}
}
