namespace Garlelio.Core.ToolkitBase.UI.Defaults;

/// <summary>
/// Limits a field to whole numbers from 0 through 250, stepping by 1. AdjustLimits copies the
/// range, step and format onto an IFieldControl.
/// </summary>
public class FieldNode {
	public const string TextFormat = "{0:F0}";

	public const string Format = "F0";

	public const decimal MaxValue = 250;

	public const decimal MinValue = 0;

	public const decimal Increment = 1;

	public static void AdjustLimits(IFieldControl input) {
		input.Maximum = MaxValue;
		input.Minimum = MinValue;
		input.Increment = Increment;
		input.TextFormat = TextFormat;
	}
}
