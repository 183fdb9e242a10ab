/*
 * Extension methods let a numeric pad or a picker read and write any CellMonSetupModel setting
 * through one entry point chosen by an enum key. Numbers arrive as decimal. Integer fields are
 * narrowed with explicit casts when written, and reads widen them back to decimal before returning
 * a double. Picker text is turned into an enum value through its description, and then the model's
 * check and preset methods run in a fixed order. A few numeric settings also rerun the
 * cell-monitor presets after they are stored, so editing them can change other fields of the same
 * model.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;

namespace Garlelio.Data.Extensions;

public static class CellMonSetupModelExtension
{
    /// <summary>
    /// Writes one numeric setting selected by type. Integer-backed fields use an explicit decimal
    /// cast, which truncates toward zero and throws OverflowException when the result is out of the
    /// target range.
    /// </summary>
    public static void SetValue(this CellMonSetupModel setup, NumPadListType type, decimal value)
    {
        // There is no default branch, so a type not listed here leaves the model unchanged without
        // any error.
        switch (type)
        {
            case NumPadListType.FirstCellId:
                // For example, 12.7 is stored as 12 and -0.4 as 0, while 70000 exceeds the ushort
                // range and throws.
                setup.FirstNodeID = (ushort)value;
                break;
            case NumPadListType.EntireFirstCellId:
                setup.EntireFirstNodeID = (ushort)value;
                break;
            case NumPadListType.LastCellId:
                setup.LastNodeID = (ushort)value;
                break;
            case NumPadListType.EntireLastCellId:
                setup.EntireLastNodeID = (ushort)value;
                break;
            case NumPadListType.NomSeries:
                setup.NomCellsInSeries = (ushort)value;
                break;
            case NumPadListType.LoCellVolt:
                setup.LoCellVolt = value;
                break;
            case NumPadListType.NomCellVolt:
                setup.NomCellVolt = value;
                break;
            case NumPadListType.BypassVoltLevel:
                setup.BypassVoltLevel = value;
                // The value is assigned before the preset call, so the preset runs with the new
                // level in place. BypassAmpLimit and BypassImpedance pair a write with the same
                // call.
                setup.PresetCellMonTypeParameters();
                break;
            case NumPadListType.HiCellVolt:
                setup.HiCellVolt = value;
                break;
            case NumPadListType.LoCellTemp:
                // The sbyte range is -128 to 127: -20.6 becomes -20, and 200 throws
                // OverflowException.
                setup.LoCellTemp = (sbyte)value;
                break;
            case NumPadListType.HiCellTemp:
                setup.HiCellTemp = (sbyte)value;
                break;
            case NumPadListType.LoIgnoreTemp:
                setup.LoIgnoreTemp = (sbyte)value;
                break;
            case NumPadListType.BypassAmpLimit:
                setup.BypassAmpLimit = value;
                setup.PresetCellMonTypeParameters();
                break;
            case NumPadListType.BypassTempLimit:
                setup.BypassTempLimit = (sbyte)value;
                break;
            case NumPadListType.BypassImpedance:
                setup.BypassImpedance = value;
                setup.PresetCellMonTypeParameters();
                break;
            case NumPadListType.BypassCellVoltDiff:
                setup.BypassCellVoltDiff = value;
                break;
            case NumPadListType.BypassCellVoltBanding:
                setup.BypassCellVoltBanding = value;
                break;
            case NumPadListType.BypassLoVoltCutout:
                setup.BypassLoVoltCutout = value;
                break;
            case NumPadListType.BypassShuntSocLo:
                setup.BypassShuntSocLo = value;
                break;
            case NumPadListType.BypassExtraInterval:
                setup.BypassExtraInterval = (ushort)value;
                break;
            case NumPadListType.BypassStableInterval:
                setup.BypassStableInterval = (ushort)value;
                break;
            case NumPadListType.BypassShuntChargeLimit:
                setup.BypassShuntChargeLimit = value;
                break;
            case NumPadListType.BypassShuntDischgLimit:
                setup.BypassShuntDischgLimit = value;
                break;
            case NumPadListType.BypassExtraAmpLimit:
                setup.BypassExtraAmpLimit = value;
                break;
        }
    }
    
    /// <summary>
    /// Applies a picker choice given as its display description. Null or empty text returns at once
    /// and changes nothing.
    /// </summary>
    public static void SetValue(this CellMonSetupModel setup, PickerListType type, string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return;
        }

        switch (type)
        {
            case PickerListType.BattType:
                // Converts the description text into a BattTypes member using the library helper
                // GetValueFromDescription.
                setup.BattTypeID = value.GetValueFromDescription<BattTypes>();
                // The order is: store the type, check it, apply the battery presets, then apply
                // the cell-monitor presets. The last step comes after the battery presets, so its
                // work follows whatever they set.
                setup.CheckBattType(setup.BattTypeID);
                setup.PresetBattTypeParameters();
                setup.PresetCellMonTypeParameters();
                break;
            case PickerListType.CellMonType:
                // Changing the monitor type runs only the type check and the cell-monitor presets.
                // The battery presets are not rerun.
                setup.CellMonTypeID = value.GetValueFromDescription<CellMonTypes>();
                setup.CheckCellMonType(setup.CellMonTypeID);
                setup.PresetCellMonTypeParameters();
                break;
            case PickerListType.BypassExtraMode:
                // BypassExtraMode is only stored and checked. No preset method runs for it.
                setup.BypassExtraMode = value.GetValueFromDescription<BypassExtraModes>();
                setup.CheckBypassExtra(setup.BypassExtraMode);
                break;
        }
    }
    
    /// <summary>
    /// Reads the setting selected by type, mirroring the keys that the numeric SetValue handles.
    /// Each value is widened to decimal, then converted once to double for the caller.
    /// </summary>
    public static double GetSetupModel(this CellMonSetupModel setup, NumPadListType type)
    {
        decimal temp;
        switch (type)
        {
            case NumPadListType.FirstCellId:
                temp = (decimal)setup.FirstNodeID;
                break;
            case NumPadListType.EntireFirstCellId:
                temp = (decimal)setup.EntireFirstNodeID;
                break;
            case NumPadListType.LastCellId:
                temp = (decimal)setup.LastNodeID;
                break;
            case NumPadListType.EntireLastCellId:
                temp = (decimal)setup.EntireLastNodeID;
                break;
            case NumPadListType.NomSeries:
                temp = (decimal)setup.NomCellsInSeries;
                break;
            case NumPadListType.LoCellVolt:
                temp = setup.LoCellVolt;
                break;
            case NumPadListType.NomCellVolt:
                temp = setup.NomCellVolt;
                break;
            case NumPadListType.BypassVoltLevel:
                temp = setup.BypassVoltLevel;
                break;
            case NumPadListType.HiCellVolt:
                temp = setup.HiCellVolt;
                break;
            case NumPadListType.LoCellTemp:
                temp = (decimal)setup.LoCellTemp;
                break;
            case NumPadListType.HiCellTemp:
                temp = (decimal)setup.HiCellTemp;
                break;
            case NumPadListType.LoIgnoreTemp:
                temp = (decimal)setup.LoIgnoreTemp;
                break;
            case NumPadListType.BypassAmpLimit:
                temp = setup.BypassAmpLimit;
                break;
            case NumPadListType.BypassTempLimit:
                temp = (decimal)setup.BypassTempLimit;
                break;
            case NumPadListType.BypassImpedance:
                temp = setup.BypassImpedance;
                break;
            case NumPadListType.BypassCellVoltDiff:
                temp = setup.BypassCellVoltDiff;
                break;
            case NumPadListType.BypassCellVoltBanding:
                temp = setup.BypassCellVoltBanding;
                break;
            case NumPadListType.BypassLoVoltCutout:
                temp = setup.BypassLoVoltCutout;
                break;
            case NumPadListType.BypassShuntSocLo:
                temp = setup.BypassShuntSocLo;
                break;
            case NumPadListType.BypassExtraInterval:
                temp = (decimal)setup.BypassExtraInterval;
                break;
            case NumPadListType.BypassStableInterval:
                temp = (decimal)setup.BypassStableInterval;
                break;
            case NumPadListType.BypassShuntChargeLimit:
                temp = setup.BypassShuntChargeLimit;
                break;
            case NumPadListType.BypassShuntDischgLimit:
                temp = setup.BypassShuntDischgLimit;
                break;
            case NumPadListType.BypassExtraAmpLimit:
                temp = setup.BypassExtraAmpLimit;
                break;
            // An unlisted type yields 0, which the caller cannot tell apart from a setting that is
            // really zero.
            default:
                temp = 0;
                break;
        }

        // Decimal to double can lose precision beyond about 15 significant digits. Values typed on
        // a pad normally come back unchanged.
        return (double)temp;
    }
}
