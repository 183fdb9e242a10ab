namespace Garlelio.Core.ToolkitBase.UI.Defaults;

/// <summary>
/// Gives a field the full Int32 range, since MaxValue and MinValue equal int.MaxValue and
/// int.MinValue. It steps by 1 and shows no decimals.
/// </summary>
public class FieldInt32 {
	public const string TextFormat = "{0:F0}";

	public const string Format = "F0";

	public const decimal MaxValue = 2_147_483_647;

	public const decimal MinValue = -2_147_483_648;

	public const decimal Increment = 1;

	public static void AdjustLimits(IFieldControl input) {
		input.Maximum = MaxValue;
		input.Minimum = MinValue;
		input.Increment = Increment;
		input.TextFormat = TextFormat;
	}
}
