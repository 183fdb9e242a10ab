/*
 * Turns the latest shunt status, shunt metrics, daily session and setup data held in an IDataCache
 * into display-ready properties for binding. Most readings become strings, either formatted here
 * with fixed decimals or hex, or built by DataViewCalc helpers from the whole cache, while the
 * communication counters stay as ushort values. Map pulls everything from one cache on each call,
 * and RaiseAndSetIfChanged only notifies bound views for values that come out different from the
 * current ones. Three boolean auto-properties and two decimal properties are never set by Map and
 * keep whatever other code assigns.
 */
namespace Garlelio.Data.Models;

using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

using ReactiveUI;

public class ShuntStatusModel : ReactiveObject
{
    #region Private Fields

    private DateTime _statusRxTime;
    private DateTime _setupRxTime;
    private string _pollerMode;
    private ShuntStatuses _status;
    private string _numOfCycles;
    private string _volt;
    private string _amp;
    private string _powerVA;
    private string _celcius;
    private string _soC;
    private ushort _rxCmdTicks;
    private ushort _rxUnknownTicks;
    private ushort _rxErrorTicks;
    private ushort _txCmdTicks;
    private ushort _uartRxIdle;
    private ushort _statusVolt;
    private bool _hasShuntSocCountHi;
    private bool _hasShuntSocCountLo;
    private string _nomCapacityToFull;
    private string _nomCapacityToEmpty;
    private decimal _nomCapacityToEmpty_mVAh;
    private string _estDurationToFullmins;
    private string _estDurationToEmptymins;
    private string _recentCharge_mAhAvg;
    private string _recentDischg_mAhAvg;
    private decimal _recentNett_mAh;
    private string _serialNo;
    private string _manuCode;
    private string _partNum;
    private string _versCode;
    /// <summary>
    /// These string fields start as empty strings, while the other string fields stay null until
    /// Map first runs.
    /// </summary>
    private string _pns1 = "";
    private string _pns2 = "";
    private string _cumulShuntAhCharge = "";
    private string _cumulShuntAhDischg = "";
    private string _cumulShuntkWhCharge = "";
    private string _cumulShuntkWhDischg = "";
    /// <summary>
    /// Set by Map to true exactly when Status equals the enum's default value.
    /// </summary>
    private bool _highlightShuntStatus;

    #endregion

    #region Public Properties

    public DateTime StatusRxTime
    {
        get => this._statusRxTime;
        set => this.RaiseAndSetIfChanged(ref this._statusRxTime, value);
    }

    public DateTime SetupRxTime
    {
        get => this._setupRxTime;
        set => this.RaiseAndSetIfChanged(ref this._setupRxTime, value);
    }

    public string PollerMode
    {
        get => this._pollerMode;
        set => this.RaiseAndSetIfChanged(ref this._pollerMode, value);
    }

    public ShuntStatuses Status
    {
        get => this._status;
        set => this.RaiseAndSetIfChanged(ref this._status, value);
    }

    public string NumOfCycles
    {
        get => this._numOfCycles;
        set => this.RaiseAndSetIfChanged(ref this._numOfCycles, value);
    }

    public string Volt
    {
        get => this._volt;
        set => this.RaiseAndSetIfChanged(ref this._volt, value);
    }

    public string Amp
    {
        get => this._amp;
        set => this.RaiseAndSetIfChanged(ref this._amp, value);
    }

    public string PowerVA
    {
        get => this._powerVA;
        set => this.RaiseAndSetIfChanged(ref this._powerVA, value);
    }

    public string Celcius
    {
        get => this._celcius;
        set => this.RaiseAndSetIfChanged(ref this._celcius, value);
    }

    public string SoC
    {
        get => this._soC;
        set => this.RaiseAndSetIfChanged(ref this._soC, value);
    }

    public ushort RxCmdTicks
    {
        get => this._rxCmdTicks;
        set => this.RaiseAndSetIfChanged(ref this._rxCmdTicks, value);
    }

    public ushort RxUnknownTicks
    {
        get => this._rxUnknownTicks;
        set => this.RaiseAndSetIfChanged(ref this._rxUnknownTicks, value);
    }

    public ushort RxErrorTicks
    {
        get => this._rxErrorTicks;
        set => this.RaiseAndSetIfChanged(ref this._rxErrorTicks, value);
    }

    public ushort TxCmdTicks
    {
        get => this._txCmdTicks;
        set => this.RaiseAndSetIfChanged(ref this._txCmdTicks, value);
    }

    public ushort UartRxIdle
    {
        get => this._uartRxIdle;
        set => this.RaiseAndSetIfChanged(ref this._uartRxIdle, value);
    }

    public ushort StatusVolt
    {
        get => this._statusVolt;
        set => this.RaiseAndSetIfChanged(ref this._statusVolt, value);
    }

    /// <summary>
    /// HasShuntLoSocRecal, HasShuntHiSocRecal and HasShuntOkSocRange are plain auto-properties:
    /// setting them raises no change notification, and Map never assigns them.
    /// </summary>
    public bool HasShuntLoSocRecal { get; set; }

    public bool HasShuntHiSocRecal { get; set; }

    public bool HasShuntOkSocRange { get; set; }

    public bool HasShuntSocCountHi
    {
        get => this._hasShuntSocCountHi;
        set => this.RaiseAndSetIfChanged(ref this._hasShuntSocCountHi, value);
    }

    public bool HasShuntSocCountLo
    {
        get => this._hasShuntSocCountLo;
        set => this.RaiseAndSetIfChanged(ref this._hasShuntSocCountLo, value);
    }

    public string NomCapacityToFull
    {
        get => this._nomCapacityToFull;
        set => this.RaiseAndSetIfChanged(ref this._nomCapacityToFull, value);
    }

    public string NomCapacityToEmpty
    {
        get => this._nomCapacityToEmpty;
        set => this.RaiseAndSetIfChanged(ref this._nomCapacityToEmpty, value);
    }

    /// <summary>
    /// Map does not set this value, and RecentNett_mAh is not set either, so both keep whatever
    /// other code assigns.
    /// </summary>
    public decimal NomCapacityToEmpty_mVAh
    {
        get => this._nomCapacityToEmpty_mVAh;
        set => this.RaiseAndSetIfChanged(ref this._nomCapacityToEmpty_mVAh, value);
    }

    public string EstDurationToFullmins
    {
        get => this._estDurationToFullmins;
        set => this.RaiseAndSetIfChanged(ref this._estDurationToFullmins, value);
    }

    public string EstDurationToEmptymins
    {
        get => this._estDurationToEmptymins;
        set => this.RaiseAndSetIfChanged(ref this._estDurationToEmptymins, value);
    }

    public string RecentCharge_mAhAvg
    {
        get => this._recentCharge_mAhAvg;
        set => this.RaiseAndSetIfChanged(ref this._recentCharge_mAhAvg, value);
    }

    public string RecentDischg_mAhAvg
    {
        get => this._recentDischg_mAhAvg;
        set => this.RaiseAndSetIfChanged(ref this._recentDischg_mAhAvg, value);
    }

    public decimal RecentNett_mAh
    {
        get => this._recentNett_mAh;
        set => this.RaiseAndSetIfChanged(ref this._recentNett_mAh, value);
    }

    public string SerialNo
    {
        get => this._serialNo;
        set => this.RaiseAndSetIfChanged(ref this._serialNo, value);
    }

    public string ManuCode
    {
        get => this._manuCode;
        set => this.RaiseAndSetIfChanged(ref this._manuCode, value);
    }

    public string PartNum
    {
        get => this._partNum;
        set => this.RaiseAndSetIfChanged(ref this._partNum, value);
    }

    public string VersCode
    {
        get => this._versCode;
        set => this.RaiseAndSetIfChanged(ref this._versCode, value);
    }

    public string Pns1
    {
        get => this._pns1;
        set => this.RaiseAndSetIfChanged(ref this._pns1, value);
    }

    public string Pns2
    {
        get => this._pns2;
        set => this.RaiseAndSetIfChanged(ref this._pns2, value);
    }

    public string CumulShuntAhCharge
    {
        get => this._cumulShuntAhCharge;
        set => this.RaiseAndSetIfChanged(ref this._cumulShuntAhCharge, value);
    }

    public string CumulShuntAhDischg
    {
        get => this._cumulShuntAhDischg;
        set => this.RaiseAndSetIfChanged(ref this._cumulShuntAhDischg, value);
    }

    public string CumulShuntkWhCharge
    {
        get => this._cumulShuntkWhCharge;
        set => this.RaiseAndSetIfChanged(ref this._cumulShuntkWhCharge, value);
    }

    public string CumulShuntkWhDischg
    {
        get => this._cumulShuntkWhDischg;
        set => this.RaiseAndSetIfChanged(ref this._cumulShuntkWhDischg, value);
    }

    public bool HighlightShuntStatus
    {
        get => this._highlightShuntStatus;
        set => this.RaiseAndSetIfChanged(ref this._highlightShuntStatus, value);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Refreshes every mapped property from one cache. It reads data.ShuntStatus once into a local
    /// and takes the rest from data.DailySession, data.ShuntMetrics and data.ShuntSetup. data
    /// itself is dereferenced without a check, so a null cache throws. Formatted strings use the
    /// current culture's number format.
    /// </summary>
    public void Map(IDataCache data)
    {
        var status = data.ShuntStatus;

        // F0 rounds to a whole number, so 23.6 becomes "24".
        this.Celcius = $"{status.Celcius:F0}";

        // One decimal place, so 87.26 becomes "87.3".
        this.SoC = $"{status.SoC:F1}";
        // Volt, Amp and power text come from DataViewCalc working on the whole cache, not from the
        // status record alone.
        this.Volt = DataViewCalc.GetShuntVoltText(data);
        this.Amp = DataViewCalc.GetShuntAmpText(data);
        this.PowerVA = DataViewCalc.GetShuntPowerText(data);
        // The daily cumulative charge and discharge are divided by 1000 and shown with three
        // decimals; the kWh figures come from DataViewCalc instead.
        this.CumulShuntAhCharge = $"{data.DailySession.CumulShuntAhCharge / 1000:F3}";
        this.CumulShuntAhDischg = $"{data.DailySession.CumulShuntAhDischg / 1000:F3}";
        this.CumulShuntkWhCharge = DataViewCalc.GetDailySessionCumulChargeInkWhText(data);
        this.CumulShuntkWhDischg = DataViewCalc.GetDailySessionCumulDischgInkWhText(data);
        this.NumOfCycles = $"{data.ShuntMetrics.ShuntSocCycles}";

        this.Status = status.Status;
        // The four listed poller modes display as "-"; every other mode displays the enum's
        // description text from GetDescription.
        this.PollerMode = status.PollerMode == ShuntPollerModes.CanMake || status.PollerMode == ShuntPollerModes.CanMake_Setup || status.PollerMode == ShuntPollerModes.NormalBus_Setup || status.PollerMode == ShuntPollerModes.NormalBus
            ? "-"
            : status.PollerMode.GetDescription();
        this.SerialNo = status.SerialNo.ToString();
        // The communication counters are copied as raw ushort values with no formatting.
        this.RxCmdTicks = status.RxCmdTicks;
        this.RxUnknownTicks = status.RxUnknownTicks;
        this.RxErrorTicks = status.RxErrorTicks;
        this.TxCmdTicks = status.TxCmdTicks;
        this.UartRxIdle = status.UartRxIdle;
        this.StatusVolt = status.statusVolt;
        this.NomCapacityToEmpty = DataViewCalc.GetShuntNomCapacityToEmptyInAhText(data);
        this.NomCapacityToFull = DataViewCalc.GetShuntNomCapacityToFullInAhText(data);
        this.RecentCharge_mAhAvg = DataViewCalc.GetShuntRecentConsumeChargeInAText(data);
        this.RecentDischg_mAhAvg = DataViewCalc.GetShuntRecentConsumeDischgInAText(data);
        this.EstDurationToEmptymins = DataViewCalc.GetShuntEstDurationToEmptyText(data);
        this.EstDurationToFullmins = DataViewCalc.GetShuntEstDurationToFullText(data);
        this.HasShuntSocCountHi = status.HasShuntSocCountHi;
        this.HasShuntSocCountLo = status.HasShuntSocCountLo;
        // True only when Status is the enum's zero value, its default.
        this.HighlightShuntStatus = status.Status == default(ShuntStatuses);
        // Repeats the earlier SerialNo assignment with an equal string, so RaiseAndSetIfChanged
        // raises nothing the second time.
        this.SerialNo = status.SerialNo.ToString();
        // X4 gives uppercase hex padded to at least four digits, so 26 becomes "001A"; wider
        // values are not cut short.
        this.ManuCode = status.ManuCode.ToString("X4");
        this.PartNum = status.PartNum.ToString("X4");
        this.VersCode = status.VersCode.ToString("X4");
        this.Pns1 = status.Pns1;
        this.Pns2 = status.Pns2;
        // The two receive times come from different records: StatusRxTime from the status, and
        // SetupRxTime from the cache's shunt setup.
        this.StatusRxTime = status.CollectRxTime1;
        this.SetupRxTime = data.ShuntSetup.CollectRxTime;
    }
    #endregion
}
