/*
 * Enumerates the shunt kinds as a byte-backed enum. Description attributes supply display text.
 * XmlEnum attributes replace the member name when XmlSerializer writes or reads a value, and
 * members without one are written under their own name. Renaming a member without an XmlEnum
 * changes stored XML, and renumbering any member changes the stored byte.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;

/// <summary>
/// Backed by byte, so every value must fit 0 to 255. Custom takes the top value, and 8 to 15, 25 to
/// 32, 35 and 41 to 254 name no member, so a cast from a raw byte can give an unnamed value.
/// </summary>
public enum ShuntTypes : byte {

    /// <summary>
    /// Zero is what an unset field of this type holds.
    /// </summary>
    None = 0,
    [Description("SFP102MOD 100uOhm 375A 150V")]
    SFP102MOD = 1,
    [Description("SFP101EVB 72uOhm 500A 150V")]
    SFP101EVB = 2,
    [Description("SFP101EVB 25uOhm 1500A 150V")]
    SFP101EVB_25 = 3,
    [Description("SFP102MOD (4k) 375A 750V")]
    SFP102MOD_4K = 4,
    [Description("SFP102MOD (3k) 375A 600V")]
    SFP102MOD_3K = 5,
    [Description("SFP102MOD Negative volt sense")]
    SFP102MOD_NEG = 6,
    [Description("SFP102MOD 50uOhm 750A 150V")]
    SFP102MOD_DS = 7,

    /// <summary>
    /// From here on, XML holds the XmlEnum text: ShuntMon500A is written as ShuntMon2_A. These
    /// texts must stay unique and unchanged, since an XML value that matches no member fails to
    /// deserialize.
    /// </summary>
    [XmlEnum("ShuntMon2_A")]
    [Description("ShuntMon2 500A HV 650V 50uOhm")]
    ShuntMon500A = 16,
    [XmlEnum("ShuntMon2_B")]
    [Description("ShuntMon2 1000A HV 650V 50uOhm")]
    ShuntMon1000A = 17,
    [XmlEnum("ShuntMon2_C")]
    [Description("ShuntMon2 2000A HV 650V 50uOhm")]
    ShuntMon2000A = 18,
    [XmlEnum("ShuntMon2_D")]
    [Description("ShuntMon2 250A HV 650V 50uOhm")]
    ShuntMon250A = 19,

    [XmlEnum("SM2-500-LV")]
    [Description("ShuntMon2 500A LV 85V 50uOhm")]
    ShuntMon500LV = 20,
    [XmlEnum("SM2-1000-LV")]
    [Description("ShuntMon2 1000A LV 85V 50uOhm")]
    ShuntMon1000LV = 21,
    [XmlEnum("SM2-2000-LV")]
    [Description("ShuntMon2 2000A LV 85V 50uOhm")]
    ShuntMon2000LV = 22,
    [XmlEnum("SM2-250-LV")]
    [Description("ShuntMon2 250A LV 85V 50uOhm")]
    ShuntMon250LV = 23,

    [XmlEnum("SM2-500-UHV")]
    [Description("ShuntMon2 500A ULTRA 850V 50uOhm")]
    ShuntMon500UHV = 24,

    /// <summary>
    /// The two simulator entries differ only in the curve length their Description gives, 15
    /// seconds against 5 minutes.
    /// </summary>
    [XmlEnum("TYPE33")]
    [Description("Simulator - Quick 15sec curve")]
    SHUNT_Simulator_Quick = 33,
    [XmlEnum("TYPE34")]
    [Description("Simulator - Normal 5min curve")]
    SHUNT_Simulator_Normal = 34,

    [XmlEnum("S36-Can500")]
    [Description("CanBus 500A Inverter sensor")]
    CanbusInvert500LV = 36,
    [XmlEnum("S37-Can1000")]
    [Description("CanBus 1000A Inverter sensor")]
    CanbusInvert1000LV = 37,
    [XmlEnum("S38-Can2000")]
    [Description("CanBus 2000A Inverter sensor")]
    CanbusInvert2000LV = 38,
    // The setup wizard's (Garlelio.Data) default shunt, with no counterpart above.
    MiniShuntCT = 39,
    // The shunt page's default preset (BrilaRo), with no counterpart above.
    BMV712 = 40,

    Custom = 255

}
