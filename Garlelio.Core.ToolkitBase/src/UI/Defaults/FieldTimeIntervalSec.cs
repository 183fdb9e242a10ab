namespace Garlelio.Core.ToolkitBase.UI.Defaults;

/// <summary>
/// Limits a field to 0 through 1,000 in steps of 1, shown with one decimal. It has no Format
/// constant, only TextFormat.
/// </summary>
public class FieldTimeIntervalSec {
	public const string TextFormat = "{0:F1}";

	public const decimal MaxValue = 1000;

	public const decimal MinValue = 0;

	public const decimal Increment = 1;

	public static void AdjustLimits(IFieldControl input) {
		input.Maximum = MaxValue;
		input.Minimum = MinValue;
		input.Increment = Increment;
		input.TextFormat = TextFormat;
	}
}
