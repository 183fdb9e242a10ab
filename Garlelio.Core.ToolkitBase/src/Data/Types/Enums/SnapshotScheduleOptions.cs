/*
 * Lists snapshot intervals, with underlying int values 0 to 6 running from the longest interval,
 * daily, to the shortest, 30 seconds, and Disabled last at 7.
 */
using System.ComponentModel;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;

public enum SnapshotScheduleOptions {
    [Description("Daily at Midnight")]
    Daily = 0,
    [Description("Every 4th hour")]
    Hours4 = 1,
    /// <summary>
    /// Hourly and Disabled carry no Description attribute.
    /// </summary>
    Hourly = 2,
    [Description("Every 15 mins")]
    Mins15 = 3,
    [Description("Every 5 mins")]
    Mins5 = 4,
    [Description("Every 1 min")]
    Mins1 = 5,
    [Description("Every 30 secs")]
    Sec30 = 6,
    Disabled = 7
}
