/*
 * Holds the latest live status snapshot: operating and auth state, flags for critical, thermal,
 * charge, discharge and bypass conditions, cell voltage and temperature min, max and average,
 * shunt readings, daily energy totals, setup versions, tick differences and a poll token. Each
 * property reads its backing field directly and writes through the inherited SetField, so any
 * change handling comes from SchemaNotify. Clear resets by copying a fresh default instance over
 * this one, then pins both receive times to DateTime.MinValue.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    /// <summary>
    /// Implements both ILiveDisplayStatusSchema and IDataSchema; its field initializers define the
    /// state shared by a new instance and by Clear.
    /// </summary>
    public class LiveDisplayStatusSchema : SchemaNotify, ILiveDisplayStatusSchema, IDataSchema
    {
        /// <summary>
        /// Public lock for callers grouping several reads or writes; the accessors here never take
        /// it.
        /// </summary>
        public readonly object thisLock = new();

		public DateTime? HeartbeatRxTime
		{
			get => _heartbeatRxTime;
			set => SetField(ref _heartbeatRxTime, value);
		}
		/// <summary>
		/// No initializer, so a new instance holds null here, while Clear sets DateTime.MinValue;
		/// code testing for an unset heartbeat time has to accept both.
		/// </summary>
		private DateTime? _heartbeatRxTime;

		/// <summary>
		/// Enum properties without initializers start at the enum's zero value.
		/// </summary>
		public SysOpStates OpState
		{
			get => _opState;
			set => SetField(ref _opState, value);
		}
		private SysOpStates _opState;

        public SysAuthModes AuthMode
		{
			get => _authMode;
			set => SetField(ref _authMode, value);
		}
		private SysAuthModes _authMode;

        public bool IsActiveBroadcast
		{
			get => _isActiveBroadcast;
			set => SetField(ref _isActiveBroadcast, value);
		}
		private bool _isActiveBroadcast;

        /// <summary>
        /// The boolean flags are independent fields; nothing in this class prevents, for example,
        /// Charge_IsOnState and Charge_IsLimPower both being true at once.
        /// </summary>
        public bool Critical_IsBattOkState
		{
			get => _critical_IsBattOkState;
			set => SetField(ref _critical_IsBattOkState, value);
		}
		private bool _critical_IsBattOkState;

        public bool Critical_IsTransition
		{
			get => _critical_IsTransition;
			set => SetField(ref _critical_IsTransition, value);
		}
		private bool _critical_IsTransition;

        public bool Critical_IsCriticalPrecharge
		{
			get => _critical_IsCriticalPrecharge;
			set => SetField(ref _critical_IsCriticalPrecharge, value);
		}
		private bool _critical_IsCriticalPrecharge;

        public bool Thermal_IsOnStateHeat
		{
			get => _thermal_IsOnStateHeat;
			set => SetField(ref _thermal_IsOnStateHeat, value);
		}
		private bool _thermal_IsOnStateHeat;

        public bool Thermal_IsOnStateCool
		{
			get => _thermal_IsOnStateCool;
			set => SetField(ref _thermal_IsOnStateCool, value);
		}
		private bool _thermal_IsOnStateCool;

        public bool Charge_IsOnState
		{
			get => _charge_IsOnState;
			set => SetField(ref _charge_IsOnState, value);
		}
		private bool _charge_IsOnState;

        public bool Charge_IsLimPower
		{
			get => _charge_IsLimPower;
			set => SetField(ref _charge_IsLimPower, value);
		}
		private bool _charge_IsLimPower;

        public bool Dischg_IsOnState
		{
			get => _dischg_IsOnState;
			set => SetField(ref _dischg_IsOnState, value);
		}
		private bool _dischg_IsOnState;

        public bool Dischg_IsLimPower
		{
			get => _dischg_IsLimPower;
			set => SetField(ref _dischg_IsLimPower, value);
		}
		private bool _dischg_IsLimPower;

        public bool Charge_hasCellsInBypass
		{
			get => _charge_hasCellsInBypass;
			set => SetField(ref _charge_hasCellsInBypass, value);
		}
		private bool _charge_hasCellsInBypass;

        public bool Charge_hasBypassTempRelief
		{
			get => _charge_hasBypassTempRelief;
			set => SetField(ref _charge_hasBypassTempRelief, value);
		}
		private bool _charge_hasBypassTempRelief;

        public DateTime DeviceTime
		{
			get => _deviceTime;
			set => SetField(ref _deviceTime, value);
		}
		/// <summary>
		/// Starts at TimeUtils.EpochValue, unlike CollectRxTime, which starts at DateTime.MinValue.
		/// </summary>
		private DateTime _deviceTime = TimeUtils.EpochValue;

        /// <summary>
        /// Non-nullable here, unlike the nullable CollectRxTime in LifetimeMetricsSchema, so it can
        /// never hold null.
        /// </summary>
        public DateTime CollectRxTime
		{
			get => _collectRxTime;
			set => SetField(ref _collectRxTime, value);
		}
		private DateTime _collectRxTime = DateTime.MinValue;

        public decimal MinCellVolt
		{
			get => _minCellVolt;
			set => SetField(ref _minCellVolt, value);
		}
		private decimal _minCellVolt;

        public decimal MaxCellVolt
		{
			get => _maxCellVolt;
			set => SetField(ref _maxCellVolt, value);
		}
		private decimal _maxCellVolt;

        public decimal AvgCellVolt
		{
			get => _avgCellVolt;
			set => SetField(ref _avgCellVolt, value);
		}
		private decimal _avgCellVolt;

        /// <summary>
        /// Temperatures are sbyte, so only whole values from -128 to 127 fit, whereas the voltages
        /// above use decimal and keep fractions.
        /// </summary>
        public sbyte MinCellTemp
		{
			get => _minCellTemp;
			set => SetField(ref _minCellTemp, value);
		}
		private sbyte _minCellTemp;

        public sbyte MaxCellTemp
		{
			get => _maxCellTemp;
			set => SetField(ref _maxCellTemp, value);
		}
		private sbyte _maxCellTemp;

        public sbyte AvgCellTemp
		{
			get => _avgCellTemp;
			set => SetField(ref _avgCellTemp, value);
		}
		private sbyte _avgCellTemp;

        /// <summary>
        /// byte, so the count is limited to 0 through 255.
        /// </summary>
        public byte NumOfCellsInBypass
		{
			get => _numOfCellsInBypass;
			set => SetField(ref _numOfCellsInBypass, value);
		}
		private byte _numOfCellsInBypass;

        public decimal Shunt_Volt
		{
			get => _shunt_Volt;
			set => SetField(ref _shunt_Volt, value);
		}
		private decimal _shunt_Volt;

        public decimal Shunt_Amp
		{
			get => _shunt_Amp;
			set => SetField(ref _shunt_Amp, value);
		}
		private decimal _shunt_Amp;

        public decimal Shunt_PowerVA
		{
			get => _shunt_PowerVA;
			set => SetField(ref _shunt_PowerVA, value);
		}
		private decimal _shunt_PowerVA;

        public decimal Shunt_SocHiRes
		{
			get => _shunt_SocHiRes;
			set => SetField(ref _shunt_SocHiRes, value);
		}
		private decimal _shunt_SocHiRes;

        /// <summary>
        /// The name carries its unit, mVAh, while the daily totals below carry kWh; values are
        /// stored as given, with no conversion in this class.
        /// </summary>
        public decimal NomCapacityToEmpty_mVAh
		{
			get => _nomCapacityToEmpty_mVAh;
			set => SetField(ref _nomCapacityToEmpty_mVAh, value);
		}
		private decimal _nomCapacityToEmpty_mVAh;

        public decimal DailyCumulShuntkWhCharge
		{
			get => _dailyCumulShuntkWhCharge;
			set => SetField(ref _dailyCumulShuntkWhCharge, value);
		}
		private decimal _dailyCumulShuntkWhCharge;

        public decimal DailyCumulShuntkWhDischg
		{
			get => _dailyCumulShuntkWhDischg;
			set => SetField(ref _dailyCumulShuntkWhDischg, value);
		}
		private decimal _dailyCumulShuntkWhDischg;

        public byte CriticalEvents
		{
			get => _criticalEvents;
			set => SetField(ref _criticalEvents, value);
		}
		private byte _criticalEvents;

        public ushort SetupVersGlobal
		{
			get => _setupVersGlobal;
			set => SetField(ref _setupVersGlobal, value);
		}
		private ushort _setupVersGlobal;

        public ushort SetupVersLifetime
		{
			get => _setupVersLifetime;
			set => SetField(ref _setupVersLifetime, value);
		}
		private ushort _setupVersLifetime;

        /// <summary>
        /// The Diff*Ticks values are ushort, 0 to 65,535, each starting at 0.
        /// </summary>
        public ushort DiffBypassTicks
		{
			get => _diffBypassTicks;
			set => SetField(ref _diffBypassTicks, value);
		}
		private ushort _diffBypassTicks;

        public ushort DiffTempTicks
		{
			get => _diffTempTicks;
			set => SetField(ref _diffTempTicks, value);
		}
		private ushort _diffTempTicks;
		
        public ushort DiffVoltTicks
		{
			get => _diffVoltTicks;
			set => SetField(ref _diffVoltTicks, value);
		}
		private ushort _diffVoltTicks;

        public ushort DiffLogicTicks
		{
			get => _diffLogicTicks;
			set => SetField(ref _diffLogicTicks, value);
		}
		private ushort _diffLogicTicks;
		
        public ushort DiffParamTicks
		{
			get => _diffParamTicks;
			set => SetField(ref _diffParamTicks, value);
		}
		private ushort _diffParamTicks;

        /// <summary>
        /// Single byte token, 0 to 255, starting at 0.
        /// </summary>
        public byte MqttPollRxToken
		{
			get => _mqttPollRxToken;
			set => SetField(ref _mqttPollRxToken, value);
		}
		private byte _mqttPollRxToken;

		/// <summary>
		/// Builds a default LiveDisplayStatusSchema and copies it over this instance with the Copy
		/// extension, so the reset state follows the field initializers.
		/// </summary>
		public void Clear()
		{
			var defT = new LiveDisplayStatusSchema();
			this.Copy(defT);
			CollectRxTime = DateTime.MinValue;
			// Set after the copy, so a cleared instance holds DateTime.MinValue here rather than
			// the null a new instance starts with; both receive times end at MinValue whatever
			// Copy wrote.
			HeartbeatRxTime = DateTime.MinValue;
		}
    }
}
