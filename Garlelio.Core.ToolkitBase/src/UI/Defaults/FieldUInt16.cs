namespace Garlelio.Core.ToolkitBase.UI.Defaults;

/// <summary>
/// Gives a field the UInt16 range, 0 to 65,535, since MaxValue equals ushort.MaxValue. It steps by
/// 1 and shows no decimals.
/// </summary>
public class FieldUInt16 {
	public const string TextFormat = "{0:F0}";

	public const decimal MaxValue = 65_535;

	public const decimal MinValue = 0;

	public const decimal Increment = 1;

	public static void AdjustLimits(IFieldControl input) {
		input.Maximum = MaxValue;
		input.Minimum = MinValue;
		input.Increment = Increment;
		input.TextFormat = TextFormat;
	}
}
