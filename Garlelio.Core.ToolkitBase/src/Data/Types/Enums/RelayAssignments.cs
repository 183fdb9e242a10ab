/*
 * Byte-backed functions that can be assigned to a relay output, with display text in Description
 * attributes; value 3 is unused, 1–46 are functions and 255 marks an undefined assignment.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;
public enum RelayAssignments : byte
{
    /// <summary>
    /// None has neither Description nor XmlEnum, so it serializes as None.
    /// </summary>
    None = 0,
    [Description("Manual On")]
    ManualOn = 1,
    [Description("Critical BattOk")]
    CriticalBattOk = 2,
    [Description("Charging On")]
    ChargingOn = 4,
    [Description("Discharging On")]
    DischargingOn = 5,
    [Description("Heating Required")]
    HeatingRequired = 6,
    [Description("Cooling Required")]
    CoolingRequired = 7,
    /// <summary>
    /// From here the XML text is Func plus the value, such as Func8 for 8, so the stored XML stays
    /// the same if a member is renamed; members 1–7 and 14–16 lack XmlEnum and serialize under
    /// their own names.
    /// </summary>
    [XmlEnum("Func8")]
    [Description("Run / Idle input")]
    RunIdle = 8,
    [XmlEnum("Func9")]
    [Description("Charge / Normal input")]
    ChargeNormal = 9,
    [XmlEnum("Func10")]
    [Description("Bypass Complete")]
    BypassComplete = 10,
    /// <summary>
    /// ChargingLimp and DischargingLimp display as Charging Limited and Discharging Limited.
    /// </summary>
    [XmlEnum("Func11")]
    [Description("Charging Limited")]
    ChargingLimp = 11,
    [XmlEnum("Func12")]
    [Description("Discharging Limited")]
    DischargingLimp = 12,
    [XmlEnum("Func13")]
    [Description("Critical Recovery")]
    CriticalRecovery = 13,
    /// <summary>
    /// CriticalPulseOn, CriticalPulseOff and CriticalFault break the FuncN run, so renaming any of
    /// them changes how it is written to XML.
    /// </summary>
    [Description("Critical Pulse On")]
    CriticalPulseOn = 14,
    [Description("Critical Pulse Off (CB trip)")]
    CriticalPulseOff = 15,
    [Description("Critical Fault (when not OK)")]
    CriticalFault = 16,
    [XmlEnum("Func17")]
    [Description("Critical Precharge timer")]
    CriticalPrechargeTimer = 17,
    [XmlEnum("Func18")]
    [Description("Fluid pump required")]
    FluidPumpRequired = 18,
    [XmlEnum("Func19")]
    [Description("Strip cycle discharge")]
    StripCycleDischarge = 19,
    [XmlEnum("Func20")]
    [Description("Strip cycle isolate")]
    StripCycleIsolate = 20,
    [XmlEnum("Func21")]
    [Description("Warning HVA charge")]
    WarningChargeHVA = 21,
    [XmlEnum("Func22")]
    [Description("Warning LVA discharge")]
    WarningDischargeLVA = 22,
    [XmlEnum("Func23")]
    [Description("Charging Remote Running")]
    ChargeRemoteRun = 23,
    [XmlEnum("Func24")]
    [Description("Charging Off")]
    ChargingOff = 24,
    [XmlEnum("Func25")]
    [Description("Discharging Off")]
    DischargingOff = 25,
    [XmlEnum("Func26")]
    [Description("Bypass Fan Prolonged")]
    BypassRunning = 26,
    [XmlEnum("Func27")]
    [Description("Charging Alternative")]
    ChargingAlt = 27,
    [XmlEnum("Func28")]
    [Description("Discharging Alternative")]
    DischargingAlt = 28,
    [XmlEnum("Func29")]
    [Description("Charging Strip")]
    ChargingStrip = 29,
    [XmlEnum("Func30")]
    [Description("SoC% Limit1")]
    SocLimit1 = 30,
    [XmlEnum("Func31")]
    [Description("SoC% Limit2")]
    SocLimit2 = 31,
    [XmlEnum("Func32")]
    [Description("SoC% Limit3")]
    SocLimit3 = 32,
    [XmlEnum("Func33")]
    [Description("SoC% Limit4")]
    SocLimit4 = 33,
    /// <summary>
    /// Reserved34 to Reserved36 are named as reserved but carry Description text for working
    /// functions and keep the XML names Func34 to Func36.
    /// </summary>
    [XmlEnum("Func34")]
    [Description("Critical Traction before Prechg")]
    Reserved34 = 34,
    [XmlEnum("Func35")]
    [Description("Startup Delay 1s")]
    Reserved35 = 35,
    [XmlEnum("Func36")]
    [Description("Startup Delay 2s")]
    Reserved36 = 36,
    /// <summary>
    /// Values 37 and 38 each cover both the on and the limited state in one assignment, per their
    /// Description text.
    /// </summary>
    [XmlEnum("Func37")]
    [Description("Charging On/Limited")]
    ChargingOnLimp = 37,
    [XmlEnum("Func38")]
    [Description("Discharging On/Limited")]
    DischargingOnLimp = 38,
    [XmlEnum("Func39")]
    [Description("CmuAlert Low Volt")]
    CellAlertLVA = 39,
    [XmlEnum("Func40")]
    [Description("CmuAlert Hi Volt")]
    CellAlertHVA = 40,
    [XmlEnum("Func41")]
    [Description("CmuAlert Hi/Lo Volt")]
    CellAlertHLVA = 41,
    [XmlEnum("Func42")]
    [Description("CmuAlert Hi/Lo Volt+Delta")]
    CellAlertHLVADelta = 42,
    [XmlEnum("Func43")]
    [Description("ChargeOn when no Dischg")]
    ChargeOnWhenNotDischg = 43,
    /// <summary>
    /// The three transition members follow a different XML pattern: F plus the value plus a short
    /// tag, such as F44TransCritOff.
    /// </summary>
    [XmlEnum("F44TransCritOff")]
    [Description("Transitioning to Critical Off")]
    CriticalOffTransition = 44,
    [XmlEnum("F45TransChgOff")]
    [Description("Transitioning to Charge Off")]
    ChargeOffTransition = 45,
    [XmlEnum("F46TransDisOff")]
    [Description("Transitioning to Discharge Off")]
    DischargeOffTransition = 46,
    /// <summary>
    /// Undefined takes the top byte value, 255, serializes as Undefined and displays as Reserved.
    /// </summary>
    [XmlEnum("Undefined")]
    [Description("Reserved")]
    Undefined = 255,
}
