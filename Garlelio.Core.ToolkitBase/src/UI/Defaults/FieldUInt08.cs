namespace Garlelio.Core.ToolkitBase.UI.Defaults;

/// <summary>
/// Gives a field the byte range, 0 to 255, since MaxValue equals byte.MaxValue. It steps by 1 and
/// shows whole numbers.
/// </summary>
public class FieldUInt08 {
	public const string TextFormat = "{0:F0}";

	public const decimal MaxValue = 255;

	public const decimal MinValue = 0;

	public const decimal Increment = 1;

	public static void AdjustLimits(IFieldControl input) {
		input.Maximum = MaxValue;
		input.Minimum = MinValue;
		input.Increment = Increment;
		input.TextFormat = TextFormat;
	}
}
