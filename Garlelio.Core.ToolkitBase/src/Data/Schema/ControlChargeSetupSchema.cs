/*
 * Holds a device's charge-control configuration: a control mode, stop and start timer intervals,
 * enable flags for limited-power staging, bypass conditions and monitored limits, the numeric
 * thresholds for cell, ambient, supply and shunt readings, completion-resume settings, a setup
 * version and a receive timestamp. Every setting except DisableRefresh is written through SetField
 * from SchemaNotify. The setters store whatever value they are given, with no range check and no
 * check between related fields. Clear passes a default instance with this one to the Copy
 * extension, then forces CollectRxTime to DateTime.MinValue.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Schema;

/// <summary>
/// ControlChargeSetup property class use to hold Control Charge setup/config for Device.
/// </summary>
/// <seealso cref="IControlChargeSetupSchema" />
public class ControlChargeSetupSchema : SchemaNotify, IControlChargeSetupSchema, ISetupSchema
{
    /// <summary>
    /// Public and readonly, so the lock object is fixed for the instance's lifetime; neither the
    /// setters nor Clear take it, so callers that share an instance must lock on it themselves.
    /// </summary>
    public readonly object thisLock = new();

    #region Variable

    private ControlChargeModes _controlMode;
    /// <summary>
    /// Timer intervals are UInt32, 0 to 4,294,967,295, so they cannot be negative; this class does
    /// not fix their unit.
    /// </summary>
    private UInt32 _stopTimerInterval;
    private UInt32 _startTimerInterval;
    /// <summary>
    /// Every flag is false in a new instance, so each option starts off until something sets it.
    /// </summary>
    private bool _allowLimPowerStage;
    private bool _pauseWhenCriticalOff;
    private bool _ignoreBypassRelief;
    private bool _remoteAmpOffUseNonZero;
    private bool _remoteAmpOffUseNormal;
    private bool _remoteVoltUseDynamic;
    private bool _allowBypassLimPower;
    private bool _allowBypassComplete;
    private bool _allowBypassSession;
    private bool _allowBypassCellVolt;
    private bool _monitorCellVoltHi;
    private bool _monitorCellTempLo;
    private bool _monitorCellTempHi;
    private bool _monitorAmbientLo;
    private bool _monitorAmbientHi;
    private bool _monitorSupplyHi;
    private bool _monitorShuntVoltHi;
    private bool _monitorShuntSocHi;
    /// <summary>
    /// Voltage, current, session and state-of-charge thresholds are decimal, which keeps a value
    /// such as 3.45 exact instead of rounding it like a binary float.
    /// </summary>
    private decimal _initalBypassVolt;
    private decimal _initalBypassAmp;
    private decimal _finalBypassAmp;
    private decimal _bypassSessionLo;
    /// <summary>
    /// CellVoltHi, CellVoltResume and CellVoltLimPower are independent fields; nothing here
    /// requires Resume to lie below Hi, so a pair such as Hi 3.60 and Resume 3.65 is stored as
    /// given.
    /// </summary>
    private decimal _cellVoltHi;
    private decimal _cellVoltResume;
    private decimal _cellVoltLimPower;
    /// <summary>
    /// Temperature limits are sbyte, whole degrees from -128 to 127, so a sub-zero limit such as
    /// -10 fits directly.
    /// </summary>
    private sbyte _cellTempLo;
    private sbyte _cellTempHi;
    private sbyte _ambientTempLo;
    private sbyte _ambientTempHi;
    private decimal _supplyVoltHi;
    private decimal _supplyVoltResume;
    private decimal _shuntVoltHi;
    private decimal _shuntVoltResume;
    private decimal _shuntVoltLimPower;
    private decimal _shuntSocHi;
    private decimal _shuntSocResume;
    private decimal _completeResumeCellVolt;
    private decimal _completeResumeShuntSoc;
    /// <summary>
    /// A signed short, -32768 to 32767, unlike the unsigned UInt32 timer intervals, so a negative
    /// value can be stored here.
    /// </summary>
    private short _completeResumeMinInterval;
    private UInt16 _setupVers;
    private DateTime _collectRxTime = DateTime.MinValue;

    #endregion Variable

    #region Properties

    /// <summary>
    /// An auto-property outside SetField, so changing it runs no base-class logic; a new instance,
    /// including the one Clear builds, starts it false.
    /// </summary>
    public bool DisableRefresh { get; set; }

    /// <summary>
    /// Starts at the enum's zero value, whether or not ControlChargeModes names a member for 0.
    /// </summary>
    public ControlChargeModes ControlMode
    {
        set => SetField(ref _controlMode, value);
        get => _controlMode;
    }

    public UInt32 StopTimerInterval
    {
        set => SetField(ref _stopTimerInterval, value);
        get => _stopTimerInterval;
    }

    public UInt32 StartTimerInterval
    {
        set => SetField(ref _startTimerInterval, value);
        get => _startTimerInterval;
    }

    public bool AllowLimPowerStage
    {
        set => SetField(ref _allowLimPowerStage, value);
        get => _allowLimPowerStage;
    }

    public bool PauseWhenCriticalOff
    {
        set => SetField(ref _pauseWhenCriticalOff, value);
        get => _pauseWhenCriticalOff;
    }

    public bool IgnoreBypassRelief
    {
        set => SetField(ref _ignoreBypassRelief, value);
        get => _ignoreBypassRelief;
    }

    public bool RemoteAmpOffUseNonZero
    {
        set => SetField(ref _remoteAmpOffUseNonZero, value);
        get => _remoteAmpOffUseNonZero;
    }

    public bool RemoteAmpOffUseNormal
    {
        set => SetField(ref _remoteAmpOffUseNormal, value);
        get => _remoteAmpOffUseNormal;
    }

    public bool RemoteVoltUseDynamic
    {
        set => SetField(ref _remoteVoltUseDynamic, value);
        get => _remoteVoltUseDynamic;
    }

    public bool AllowBypassLimPower
    {
        set => SetField(ref _allowBypassLimPower, value);
        get => _allowBypassLimPower;
    }

    public bool AllowBypassComplete
    {
        set => SetField(ref _allowBypassComplete, value);
        get => _allowBypassComplete;
    }

    public bool AllowBypassSession
    {
        set => SetField(ref _allowBypassSession, value);
        get => _allowBypassSession;
    }

    public bool AllowBypassCellVolt
    {
        set => SetField(ref _allowBypassCellVolt, value);
        get => _allowBypassCellVolt;
    }

    public bool MonitorCellVoltHi
    {
        set => SetField(ref _monitorCellVoltHi, value);
        get => _monitorCellVoltHi;
    }

    public bool MonitorCellTempLo
    {
        set => SetField(ref _monitorCellTempLo, value);
        get => _monitorCellTempLo;
    }

    public bool MonitorCellTempHi
    {
        set => SetField(ref _monitorCellTempHi, value);
        get => _monitorCellTempHi;
    }

    public bool MonitorAmbientLo
    {
        set => SetField(ref _monitorAmbientLo, value);
        get => _monitorAmbientLo;
    }

    public bool MonitorAmbientHi
    {
        set => SetField(ref _monitorAmbientHi, value);
        get => _monitorAmbientHi;
    }

    public bool MonitorSupplyHi
    {
        set => SetField(ref _monitorSupplyHi, value);
        get => _monitorSupplyHi;
    }

    public bool MonitorShuntVoltHi
    {
        set => SetField(ref _monitorShuntVoltHi, value);
        get => _monitorShuntVoltHi;
    }

    public bool MonitorShuntSocHi
    {
        set => SetField(ref _monitorShuntSocHi, value);
        get => _monitorShuntSocHi;
    }

    public decimal InitalBypassVolt
    {
        set => SetField(ref _initalBypassVolt, value);
        get => _initalBypassVolt;
    }

    public decimal InitalBypassAmp
    {
        set => SetField(ref _initalBypassAmp, value);
        get => _initalBypassAmp;
    }

    public decimal FinalBypassAmp
    {
        set => SetField(ref _finalBypassAmp, value);
        get => _finalBypassAmp;
    }

    public decimal BypassSessionLo
    {
        set => SetField(ref _bypassSessionLo, value);
        get => _bypassSessionLo;
    }

    public decimal CellVoltHi
    {
        set => SetField(ref _cellVoltHi, value);
        get => _cellVoltHi;
    }

    public decimal CellVoltResume
    {
        set => SetField(ref _cellVoltResume, value);
        get => _cellVoltResume;
    }

    public decimal CellVoltLimPower
    {
        set => SetField(ref _cellVoltLimPower, value);
        get => _cellVoltLimPower;
    }

    public sbyte CellTempLo
    {
        set => SetField(ref _cellTempLo, value);
        get => _cellTempLo;
    }

    public sbyte CellTempHi
    {
        set => SetField(ref _cellTempHi, value);
        get => _cellTempHi;
    }

    public sbyte AmbientTempLo
    {
        set => SetField(ref _ambientTempLo, value);
        get => _ambientTempLo;
    }

    public sbyte AmbientTempHi
    {
        set => SetField(ref _ambientTempHi, value);
        get => _ambientTempHi;
    }

    public decimal SupplyVoltHi
    {
        set => SetField(ref _supplyVoltHi, value);
        get => _supplyVoltHi;
    }

    public decimal SupplyVoltResume
    {
        set => SetField(ref _supplyVoltResume, value);
        get => _supplyVoltResume;
    }

    public decimal ShuntVoltHi
    {
        set => SetField(ref _shuntVoltHi, value);
        get => _shuntVoltHi;
    }

    public decimal ShuntVoltResume
    {
        set => SetField(ref _shuntVoltResume, value);
        get => _shuntVoltResume;
    }

    public decimal ShuntVoltLimPower
    {
        set => SetField(ref _shuntVoltLimPower, value);
        get => _shuntVoltLimPower;
    }

    public decimal ShuntSocHi
    {
        set => SetField(ref _shuntSocHi, value);
        get => _shuntSocHi;
    }

    public decimal ShuntSocResume
    {
        set => SetField(ref _shuntSocResume, value);
        get => _shuntSocResume;
    }

    public decimal CompleteResumeCellVolt
    {
        set => SetField(ref _completeResumeCellVolt, value);
        get => _completeResumeCellVolt;
    }

    public decimal CompleteResumeShuntSoc
    {
        set => SetField(ref _completeResumeShuntSoc, value);
        get => _completeResumeShuntSoc;
    }

    public short CompleteResumeMinInterval
    {
        set => SetField(ref _completeResumeMinInterval, value);
        get => _completeResumeMinInterval;
    }

    public UInt16 SetupVers
    {
        set => SetField(ref _setupVers, value);
        get => _setupVers;
    }

    public DateTime CollectRxTime
    {
        set => SetField(ref _collectRxTime, value);
        get => _collectRxTime;
    }

    #endregion Properties

    #region Methods
    /// <summary>
    /// The default instance built here has every flag false, every threshold, interval and version
    /// zero, and ControlMode at its zero value; how those reach this object, and whether
    /// DisableRefresh goes with them, depends on Copy.
    /// </summary>
    public void Clear()
    {
        var temp = new ControlChargeSetupSchema();
        this.Copy(temp);

        // Assigned after Copy so CollectRxTime ends at MinValue whatever Copy does with
        // timestamps.
        CollectRxTime = DateTime.MinValue;
    }
    #endregion Methods
}
