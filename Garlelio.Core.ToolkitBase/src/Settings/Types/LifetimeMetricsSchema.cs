/*
 * Records lifetime counters and event times: startup and state-change counts, the latest on and
 * off time of each tracked state, a bypass test outcome, and counts with times for four numbered
 * limits. Every DateTime property shares one default text. A timestamp is left out of XML only
 * while it equals that value. A new instance holds DateTime.MinValue rather than that value, so
 * unset timestamps are still written until something sets them.
 */
using System.ComponentModel;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Settings.Types;

[Serializable]
public class LifetimeMetricsSchema : ILifetimeMetricsSchema
{
    /// <summary>
    /// DefaultValue(Type, string) converts this text with DateTime's TypeConverter in the invariant
    /// culture, giving a value with Kind Unspecified. DateTime equality compares ticks and ignores
    /// Kind, so a UTC or local value at the same moment still counts as the default. The text must
    /// stay in a form that converter can parse, or reading the attribute fails.
    /// </summary>
    [NonSerialized] private const string EpochText = "1970-01-01T00:00:00";

    /// <summary>
    /// The setup version is left out of XML while it is zero, like each DefaultValue(0) property
    /// below.
    /// </summary>
    [DefaultValue(0)] public ushort SetupVers { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime FirstSyncTime { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime StartupTime { get; set; }

    /// <summary>
    /// Each lifetime count is a uint, holding 0 to 4,294,967,295. Nothing in this class checks or
    /// limits how the counts change.
    /// </summary>
    [DefaultValue(0)] public uint Count_Startup { get; set; }
    [DefaultValue(0)] public uint Count_CriticalBattOk { get; set; }
    [DefaultValue(0)] public uint Count_ChargeOn { get; set; }
    [DefaultValue(0)] public uint Count_ChargeLimp { get; set; }
    [DefaultValue(0)] public uint Count_DischgOn { get; set; }
    [DefaultValue(0)] public uint Count_DischgLimp { get; set; }
    [DefaultValue(0)] public uint Count_AltChargeOn { get; set; }
    [DefaultValue(0)] public uint Count_AltDischgOn { get; set; }
    [DefaultValue(0)] public uint Count_HeatOn { get; set; }
    [DefaultValue(0)] public uint Count_CoolOn { get; set; }

    /// <summary>
    /// Count_DailySession is a ushort, not a uint like the other counts, so its range ends at
    /// 65,535.
    /// </summary>
    [DefaultValue(0)] public ushort Count_DailySession { get; set; }

    /// <summary>
    /// Each tracked state has an On and an Off time as independent auto-properties. Nothing here
    /// keeps them ordered, so an Off time earlier than its On time can be stored as is.
    /// </summary>
    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_CriticalOn { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_CriticalOff { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_ChargeOn { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_ChargeOff { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_ChargeLimp { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_DischgOn { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_DischgOff { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_DischgLimp { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_AltChargeOn { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_AltChargeOff { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_AltDischgOn { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_AltDischgOff { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_HeatOn { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_HeatOff { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_CoolOn { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_CoolOff { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_BypassInitial { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_BypassComplete { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_BypassTest { get; set; }

    /// <summary>
    /// BypassOutcome has no DefaultValue, so XmlSerializer writes it every time, even at its zero
    /// value.
    /// </summary>
    public BypassTestOutcomes BypassOutcome { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_WizardSetup { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_BypassExtra { get; set; }

    /// <summary>
    /// The four limit counts pair by number with the RecentTime_SocLimitNOn and
    /// RecentTime_SocLimitNOff times below. For example, Count_SocLimit2On goes with
    /// RecentTime_SocLimit2On and RecentTime_SocLimit2Off.
    /// </summary>
    [DefaultValue(0)] public uint Count_SocLimit1On { get; set; }
    [DefaultValue(0)] public uint Count_SocLimit2On { get; set; }
    [DefaultValue(0)] public uint Count_SocLimit3On { get; set; }
    [DefaultValue(0)] public uint Count_SocLimit4On { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_SocLimit1On { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_SocLimit1Off { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_SocLimit2On { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_SocLimit2Off { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_SocLimit3On { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_SocLimit3Off { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_SocLimit4On { get; set; }

    [DefaultValue(typeof(DateTime), EpochText)]
    public DateTime RecentTime_SocLimit4Off { get; set; }
}
