namespace Garlelio.Core.ToolkitBase.UI.Defaults;

/// <summary>
/// Gives a field the full UInt32 range, since MaxValue equals uint.MaxValue, 4,294,967,295. It
/// steps by 1 and shows no decimals.
/// </summary>
public class FieldUInt32 {
	public const string TextFormat = "{0:F0}";

	public const string Format = "F0";

	public const decimal MaxValue = 4_294_967_295;

	public const decimal MinValue = 0;

	public const decimal Increment = 1;

	public static void AdjustLimits(IFieldControl input) {
		input.Maximum = MaxValue;
		input.Minimum = MinValue;
		input.Increment = Increment;
		input.TextFormat = TextFormat;
	}
}
