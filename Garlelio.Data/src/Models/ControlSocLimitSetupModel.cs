using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Data.Extensions;
using ReactiveUI;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Garlelio.Data.Models;

/// <summary>
///     SoC Limit model contains data and state of the Setup and fields control on the view
/// </summary>
public class ControlSocLimitSetupModel : ReactiveObject
{
    /// <summary>
    /// Kept by Map(IDataCache) so that CurrentBasedOnState can read other statuses. It stays null
    /// until a non-null cache is mapped.
    /// </summary>
    private IDataCache _data;

    /// <summary>
    /// Index 0 is the On label and index 1 the Off label. The StateText assignments in
    /// Map(IDataCache) depend on this order.
    /// </summary>
    private readonly string[] _stateText = ["On", "Off"];

    private ControlSocLimitSetupSchema _setup = new();

    private ControlSocLimitStatusSchema _status = new();

    private ObservableCollection<string> _socLimitBasedOnModesList = new();

    private bool _isEdit;

    private string _socLimitBasedOnMode1;

    private string _socLimitBasedOnMode2;

    private string _socLimitBasedOnMode3;

    private string _socLimitBasedOnMode4;

    private string _stateText1;

    private string _stateText2;

    private string _stateText3;

    private string _stateText4;

    private bool _origBasedOn1;

    private bool _origBasedOn2;

    private bool _origBasedOn3;

    private bool _origBasedOn4;

    private string _shuntSoCText;

    /// <summary>
    ///     SoC Limit Configuration from the Server
    /// </summary>
    public ControlSocLimitSetupSchema Setup
    {
        get => _setup;
        set => this.RaiseAndSetIfChanged(ref _setup, value);
    }

    /// <summary>
    ///     SoC Limit Status for the Messaging from Server
    /// </summary>
    public ControlSocLimitStatusSchema Status
    {
        get => _status;
        set => this.RaiseAndSetIfChanged(ref _status, value);
    }

    /// <summary>
    ///     Descriptions of the SoC Limit based on modes
    /// </summary>
    public Dictionary<SocLimitBasedOnModes, string> BasedOnModes { get; } = EnumHelper.EnumToDictionary<SocLimitBasedOnModes>();

    /// <summary>
    ///     Contains the available modes for the SoC LImit
    /// </summary>
    public ObservableCollection<string> SocLimitBasedOnModesList
    {
        get => _socLimitBasedOnModesList;
        set => this.RaiseAndSetIfChanged(ref _socLimitBasedOnModesList, value);
    }

    /// <summary>
    ///     Flag to control editing state
    /// </summary>
    public bool IsEdit
    {
        get => _isEdit;
        set => this.RaiseAndSetIfChanged(ref _isEdit, value);
    }

    /// <summary>
    ///     Limit1 Based On mode selection name
    /// </summary>
    public string SocLimitBasedOnMode1
    {
        get => _socLimitBasedOnMode1;
        set
        {
            this.RaiseAndSetIfChanged(ref _socLimitBasedOnMode1, value);
            // This runs after the field is set, on every assignment, including those made by Map.
            // SetPickerListValue forwards the value only while IsEdit is true, so mapping server
            // data in view mode leaves the picker untouched.
            SetPickerListValue(PickerListType.SocLimitBasedOnMode1, value);
        }
    }

    /// <summary>
    ///     Limit2 Based On mode selection name
    /// </summary>
    public string SocLimitBasedOnMode2
    {
        get => _socLimitBasedOnMode2;
        set
        {
            this.RaiseAndSetIfChanged(ref _socLimitBasedOnMode2, value);
            SetPickerListValue(PickerListType.SocLimitBasedOnMode2, value);
        }
    }

    /// <summary>
    ///     Limit3 Based On mode selection name
    /// </summary>
    public string SocLimitBasedOnMode3
    {
        get => _socLimitBasedOnMode3;
        set
        {
            this.RaiseAndSetIfChanged(ref _socLimitBasedOnMode3, value);
            SetPickerListValue(PickerListType.SocLimitBasedOnMode3, value);
        }
    }

    /// <summary>
    ///     Limit4 Based On mode selection name
    /// </summary>
    public string SocLimitBasedOnMode4
    {
        get => _socLimitBasedOnMode4;
        set
        {
            this.RaiseAndSetIfChanged(ref _socLimitBasedOnMode4, value);
            SetPickerListValue(PickerListType.SocLimitBasedOnMode4, value);
        }
    }

    /// <summary>
    ///     Text visualization for the SoC Limit1 On/Off state
    /// </summary>
    public string StateText1
    {
        get => _stateText1;
        set => this.RaiseAndSetIfChanged(ref _stateText1, value);
    }

    /// <summary>
    ///     Text visualization for the SoC Limit2 On/Off state
    /// </summary>
    public string StateText2
    {
        get => _stateText2;
        set => this.RaiseAndSetIfChanged(ref _stateText2, value);
    }

    /// <summary>
    ///     Text visualization for the SoC Limit3 On/Off state
    /// </summary>
    public string StateText3
    {
        get => _stateText3;
        set => this.RaiseAndSetIfChanged(ref _stateText3, value);
    }

    /// <summary>
    ///     Text visualization for the SoC Limit4 On/Off state
    /// </summary>
    public string StateText4
    {
        get => _stateText4;
        set => this.RaiseAndSetIfChanged(ref _stateText4, value);
    }

    /// <summary>
    ///     Control flag for detection if the original SoC Limit Based On was on for the first mode
    /// </summary>
    public bool OrigBasedOn1
    {
        get => _origBasedOn1;
        set => this.RaiseAndSetIfChanged(ref _origBasedOn1, value);
    }

    /// <summary>
    ///     Control flag for detection if the original SoC Limit Based On was on for the second mode
    /// </summary>
    public bool OrigBasedOn2
    {
        get => _origBasedOn2;
        set => this.RaiseAndSetIfChanged(ref _origBasedOn2, value);
    }

    /// <summary>
    ///     Control flag for detection if the original SoC Limit Based On was on for the third mode
    /// </summary>
    public bool OrigBasedOn3
    {
        get => _origBasedOn3;
        set => this.RaiseAndSetIfChanged(ref _origBasedOn3, value);
    }

    /// <summary>
    ///     Control flag for detection if the original SoC Limit Based On was on for the fourth mode
    /// </summary>
    public bool OrigBasedOn4
    {
        get => _origBasedOn4;
        set => this.RaiseAndSetIfChanged(ref _origBasedOn4, value);
    }

    /// <summary>
    ///     Represents the shunt SoC value
    /// </summary>
    public string ShuntSoCText
    {
        get => _shuntSoCText;
        set => this.RaiseAndSetIfChanged(ref _shuntSoCText, value);
    }

    /// <summary>
    ///     Maps the setup schema from server data
    /// </summary>
    /// <param name="setup">Server data object with current SoC Limit Configuration</param>
    public void Map(ControlSocLimitSetupSchema setup)
    {
        // A null setup leaves the current Setup exactly as it was.
        if (setup == null)
        {
            return;
        }

        // Values are copied into the existing Setup instance instead of replacing it. Anything
        // already bound to Setup keeps its reference, and no PropertyChanged is raised for Setup
        // itself.
        Setup.MonitorSoc1 = setup.MonitorSoc1;
        Setup.BasedOn1 = setup.BasedOn1;
        Setup.ShuntSocLo1 = setup.ShuntSocLo1;
        Setup.ShuntSocHi1 = setup.ShuntSocHi1;
        // Cutouts arrive as absolute values but are held here relative to their limit. For
        // example, Lo 20 with cutout 15 is stored as -5. MapSchema adds the limit back before
        // posting, so both methods must change together.
        Setup.ShuntSocLoCutout1 = setup.ShuntSocLoCutout1 - setup.ShuntSocLo1;
        Setup.ShuntSocHiCutout1 = setup.ShuntSocHiCutout1 - setup.ShuntSocHi1;
        Setup.MonitorSoc2 = setup.MonitorSoc2;
        Setup.BasedOn2 = setup.BasedOn2;
        Setup.ShuntSocLo2 = setup.ShuntSocLo2;
        Setup.ShuntSocHi2 = setup.ShuntSocHi2;
        Setup.ShuntSocLoCutout2 = setup.ShuntSocLoCutout2 - setup.ShuntSocLo2;
        Setup.ShuntSocHiCutout2 = setup.ShuntSocHiCutout2 - setup.ShuntSocHi2;
        Setup.MonitorSoc3 = setup.MonitorSoc3;
        Setup.BasedOn3 = setup.BasedOn3;
        Setup.ShuntSocLo3 = setup.ShuntSocLo3;
        Setup.ShuntSocHi3 = setup.ShuntSocHi3;
        Setup.ShuntSocLoCutout3 = setup.ShuntSocLoCutout3 - setup.ShuntSocLo3;
        Setup.ShuntSocHiCutout3 = setup.ShuntSocHiCutout3 - setup.ShuntSocHi3;
        Setup.MonitorSoc4 = setup.MonitorSoc4;
        Setup.BasedOn4 = setup.BasedOn4;
        Setup.ShuntSocLo4 = setup.ShuntSocLo4;
        Setup.ShuntSocHi4 = setup.ShuntSocHi4;
        Setup.ShuntSocLoCutout4 = setup.ShuntSocLoCutout4 - setup.ShuntSocLo4;
        Setup.ShuntSocHiCutout4 = setup.ShuntSocHiCutout4 - setup.ShuntSocHi4;

        // Mapping enum state to the string value
        SocLimitBasedOnMode1 = Setup.BasedOn1.GetDescription();
        SocLimitBasedOnMode2 = Setup.BasedOn2.GetDescription();
        SocLimitBasedOnMode3 = Setup.BasedOn3.GetDescription();
        SocLimitBasedOnMode4 = Setup.BasedOn4.GetDescription();
    }

    /// <summary>
    ///     Maps the schemas from server data cache
    /// </summary>
    /// <param name="data">Data cache object with full data from server</param>
    public void Map(IDataCache data)
    {
        // A null cache is ignored, and _data keeps any earlier cache.
        if (data == null)
        {
            return;
        }
        // This must be assigned before the CurrentBasedOnState calls below, which dereference
        // _data.
        _data = data;

        // Copying property values as reference wasn't working
        var setup = data.ControlSocLimitSetup;
        // Only the on states, trigger flags and receive times are taken from this cache. The limit
        // values in Setup are left to Map(ControlSocLimitSetupSchema).
        var status = data.ControlSocLimitStatus;
        Status.IsOnState1 = status.IsOnState1;
        Status.IsOnState2 = status.IsOnState2;
        Status.IsOnState3 = status.IsOnState3;
        Status.IsOnState4 = status.IsOnState4;

        // Setting string values for the limits. Save the current state to the model
        StateText1 = status.IsOnState1 ? _stateText[0] : _stateText[1];
        StateText2 = status.IsOnState2 ? _stateText[0] : _stateText[1];
        StateText3 = status.IsOnState3 ? _stateText[0] : _stateText[1];
        StateText4 = status.IsOnState4 ? _stateText[0] : _stateText[1];

        // Keep trigger detection states
        Status.hasHiTriggered1 = status.IsOnState1;
        Status.hasHiTriggered2 = status.IsOnState2;
        Status.hasHiTriggered3 = status.IsOnState3;
        Status.hasHiTriggered4 = status.IsOnState4;

        Status.hasLoTriggered1 = status.IsOnState1;
        Status.hasLoTriggered2 = status.IsOnState2;
        Status.hasLoTriggered3 = status.IsOnState3;
        Status.hasLoTriggered4 = status.IsOnState4;

        // Getting the based on state for detecting its change
        OrigBasedOn1 = CurrentBasedOnState(setup.BasedOn1);
        OrigBasedOn2 = CurrentBasedOnState(setup.BasedOn2);
        OrigBasedOn3 = CurrentBasedOnState(setup.BasedOn3);
        OrigBasedOn4 = CurrentBasedOnState(setup.BasedOn4);

        // SoC current value for the Shunt
        ShuntSoCText = data.ShuntStatus.SoC.ToString("F1");

        Status.CollectRxTime = status.CollectRxTime;
        // Only the receive time is copied from the cached setup, not its limits.
        Setup.CollectRxTime = setup.CollectRxTime;
    }

    /// <summary>
    ///     Maps the setup schema from the models data for the posting to server
    /// </summary>
    /// <returns>Setup schema object</returns>
    public ControlSocLimitSetupSchema MapSchema() =>
        new()
        {
            MonitorSoc1 = Setup.MonitorSoc1,
            BasedOn1 = Setup.BasedOn1,
            ShuntSocLo1 = Setup.ShuntSocLo1,
            ShuntSocHi1 = Setup.ShuntSocHi1,
            ShuntSocLoCutout1 = Setup.ShuntSocLo1 + Setup.ShuntSocLoCutout1,
            ShuntSocHiCutout1 = Setup.ShuntSocHi1 + Setup.ShuntSocHiCutout1,
            MonitorSoc2 = Setup.MonitorSoc2,
            BasedOn2 = Setup.BasedOn2,
            ShuntSocLo2 = Setup.ShuntSocLo2,
            ShuntSocHi2 = Setup.ShuntSocHi2,
            ShuntSocLoCutout2 = Setup.ShuntSocLo2 + Setup.ShuntSocLoCutout2,
            ShuntSocHiCutout2 = Setup.ShuntSocHi2 + Setup.ShuntSocHiCutout2,
            MonitorSoc3 = Setup.MonitorSoc3,
            BasedOn3 = Setup.BasedOn3,
            ShuntSocLo3 = Setup.ShuntSocLo3,
            ShuntSocHi3 = Setup.ShuntSocHi3,
            ShuntSocLoCutout3 = Setup.ShuntSocLo3 + Setup.ShuntSocLoCutout3,
            ShuntSocHiCutout3 = Setup.ShuntSocHi3 + Setup.ShuntSocHiCutout3,
            MonitorSoc4 = Setup.MonitorSoc4,
            BasedOn4 = Setup.BasedOn4,
            ShuntSocLo4 = Setup.ShuntSocLo4,
            ShuntSocHi4 = Setup.ShuntSocHi4,
            ShuntSocLoCutout4 = Setup.ShuntSocLo4 + Setup.ShuntSocLoCutout4,
            ShuntSocHiCutout4 = Setup.ShuntSocHi4 + Setup.ShuntSocHiCutout4
        };

    /// <summary>
    ///     Current based on state value for each of the modes
    /// </summary>
    /// <param name="modes">SoC Limit based on current mode</param>
    /// <returns>Flag wether or not the current mode is on</returns>
    public bool CurrentBasedOnState(SocLimitBasedOnModes modes)
    {
        // The CriticalOk, charge and discharge modes read _data and throw if no cache has been mapped
        // yet. Any other mode returns false without touching _data.
        bool result = modes switch
        {
            SocLimitBasedOnModes.CriticalOk => _data.ControlCriticalStatus.IsBattOkState,
            SocLimitBasedOnModes.ChargePrimary => _data.ControlChargeStatus.IsOnState,
            SocLimitBasedOnModes.ChargeAlternative => _data.ControlChargeStatus.AltPowerRateState == PlcPowerRates.LimPower,
            SocLimitBasedOnModes.DischargePrimary => _data.ControlDischargeStatus.IsOnState,
            SocLimitBasedOnModes.DischargeAlternative => _data.ControlDischargeStatus.AltPowerRateState == PlcPowerRates.LimPower,
            _ => false
        };

        return result;
    }

    /// <summary>
    ///     Sets the picker based on item with the value
    /// </summary>
    /// <param name="type">Item in the picker</param>
    /// <param name="value">Value to search and place in the picker</param>
    private void SetPickerListValue(PickerListType type, string value)
    {
        // Picker values are written back only while editing, so programmatic updates in view mode
        // do not alter the selection.
        if (IsEdit)
        {
            this.SetSoCLImitValue(type, value);
        }
    }
}
