namespace Garlelio.Core.ToolkitBase.UI.Defaults;

/// <summary>
/// Has the same -40 to 125 range and zero-decimal format as FieldAmbientCelcius, but steps by 1.
/// AdjustLimits applies them to an IFieldControl.
/// </summary>
public class FieldCelcius {
	public const string TextFormat = "{0:F0}";

	public const string Format = "F0";

	public const decimal MaxValue = 125;

	public const decimal MinValue = -40;

	public const decimal Increment = 1;

	public static void AdjustLimits(IFieldControl input) {
		input.Maximum = MaxValue;
		input.Minimum = MinValue;
		input.Increment = Increment;
		input.TextFormat = TextFormat;
	}
}
