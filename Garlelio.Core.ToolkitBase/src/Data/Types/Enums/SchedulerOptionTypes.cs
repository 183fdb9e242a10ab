using System.ComponentModel;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
/// <summary>
/// The four values 0 to 3 combine charge or discharge with primary or alternative.
/// </summary>
public enum SchedulerOptionTypes : byte
{
    [Description("Charging Primary")] ChargePrimary = 0,
    [Description("Charging Alternative")] ChargeAlternative = 1,
    [Description("Discharging Primary")] DischargePrimary = 2,
    [Description("Discharging Alternative")] DischargeAlternative = 3,
    // The scheduler page's default (BrilaRo), with no counterpart above.
    Disabled = 4,
}
