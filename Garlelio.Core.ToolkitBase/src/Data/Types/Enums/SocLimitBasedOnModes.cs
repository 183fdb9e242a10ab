/*
 * Selects what a Soc limit is based on, using XmlEnum names for XML and Description text for
 * display. Each value from 1 to 5 matches the number in its XML name, mode1 to mode5.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;

public enum SocLimitBasedOnModes : byte {

    /// <summary>
    /// The zero value is written to XML as none, though the member is Shunt and it displays as Live
    /// Readings.
    /// </summary>
    [XmlEnum("none")]
    [Description("Live Readings")]
    Shunt = 0,
    [XmlEnum("mode1")]
    [Description("Critical Ok")]
    CriticalOk = 1,
    [XmlEnum("mode2")]
    [Description("Charging Primary")]
    ChargePrimary = 2,
    [XmlEnum("mode3")]
    [Description("Charging Alternative")]
    ChargeAlternative = 3,
    [XmlEnum("mode4")]
    [Description("Discharging Primary")]
    DischargePrimary = 4,
    [XmlEnum("mode5")]
    [Description("Discharging Alternative")]
    DischargeAlternative = 5

}
