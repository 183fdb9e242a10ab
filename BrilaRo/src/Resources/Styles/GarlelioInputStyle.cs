namespace BrilaRo.Resources.Styles;

/// <summary>
/// Defaults and checks of the remote comms page's numeric inputs (its bindable properties): a current
/// or voltage starts at its minimum and no value below it is accepted.
/// </summary>
public static class GarlelioInputStyle
{
    public const decimal DefaultMinimumAmperage = 0m;
    public const decimal DefaultMinimumVoltage = 0m;

    public static readonly BindableProperty.ValidateValueDelegate AmperageAcceptableRange =
        (bindable, value) => value is decimal amps && amps >= DefaultMinimumAmperage;

    public static readonly BindableProperty.ValidateValueDelegate VoltageAcceptableRange =
        (bindable, value) => value is decimal volts && volts >= DefaultMinimumVoltage;
}
