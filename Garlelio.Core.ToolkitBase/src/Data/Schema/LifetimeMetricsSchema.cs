/*
 * Holds a set of lifetime tallies: uint event counters, most-recent timestamps (mostly On/Off
 * pairs for Critical, Charge, Dischg, Heat, Cool, AltCharge, AltDischg and four SocLimit states),
 * bypass times with their outcome, and a setup version. Each property except DisableRefresh reads
 * its backing field directly and writes through the inherited SetField, so any change handling
 * comes from SchemaNotify. Non-nullable timestamps start at TimeUtils.EpochValue, while the two
 * nullable receive times start at DateTime.MinValue. Clear returns an instance to these defaults
 * by copying from a freshly constructed one, so a new field initializer also changes the reset
 * state.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    /// <summary>
    /// The class adds no behavior beyond field initializers and Clear, so the initializers define
    /// the state that both a new instance and a cleared one start from.
    /// </summary>
    public class LifetimeMetricsSchema : SchemaNotify, ILifetimeMetricsSchema
    {
        /// <summary>
        /// Public lock for callers that need several properties read or written as one unit; no
        /// accessor in this class takes it, so each single get or set is unguarded.
        /// </summary>
        public readonly object thisLock = new();

		/// <summary>
		/// Plain auto-property: unlike every other property here it is not routed through SetField.
		/// </summary>
		public bool DisableRefresh { get; set; }

		/// <summary>
		/// Starts at TimeUtils.EpochValue rather than default(DateTime); every non-nullable
		/// DateTime in this class uses the same initial value.
		/// </summary>
		public DateTime FirstSyncTime
		{
			get => _firstSyncTime;
			set => SetField(ref _firstSyncTime, value);
		}
		private DateTime _firstSyncTime = TimeUtils.EpochValue;

        public DateTime StartupTime
		{
			get => _startupTime;
			set => SetField(ref _startupTime, value);
		}
		private DateTime _startupTime = TimeUtils.EpochValue;

        /// <summary>
        /// Counters are uint, range 0 to 4,294,967,295, starting at 0, and each write goes through
        /// SetField like the timestamps.
        /// </summary>
        public uint Count_Startup
		{
			get => _count_Startup;
			set => SetField(ref _count_Startup, value);
		}
		private uint _count_Startup;

        public uint Count_CriticalBattOk
		{
			get => _count_CriticalBattOk;
			set => SetField(ref _count_CriticalBattOk, value);
		}
		private uint _count_CriticalBattOk;

        public uint Count_ChargeOn
		{
			get => _count_ChargeOn;
			set => SetField(ref _count_ChargeOn, value);
		}
		private uint _count_ChargeOn;

        public uint Count_ChargeLimp
		{
			get => _count_ChargeLimp;
			set => SetField(ref _count_ChargeLimp, value);
		}
		private uint _count_ChargeLimp;

        public uint Count_DischgOn
		{
			get => _count_DischgOn;
			set => SetField(ref _count_DischgOn, value);
		}
		private uint _count_DischgOn;

        public uint Count_DischgLimp
		{
			get => _count_DischgLimp;
			set => SetField(ref _count_DischgLimp, value);
		}
		private uint _count_DischgLimp;

        public uint Count_HeatOn
		{
			get => _count_HeatOn;
			set => SetField(ref _count_HeatOn, value);
		}
		private uint _count_HeatOn;

        public uint Count_CoolOn
		{
			get => _count_CoolOn;
			set => SetField(ref _count_CoolOn, value);
		}
		private uint _count_CoolOn;

        /// <summary>
        /// The only counter declared as ushort, so it holds 0 to 65,535; assigning a uint needs an
        /// explicit cast, which in an unchecked context keeps only the low 16 bits, so 65,536
        /// becomes 0.
        /// </summary>
        public ushort Count_DailySession
		{
			get => _count_DailySession;
			set => SetField(ref _count_DailySession, value);
		}
		private ushort _count_DailySession;

        /// <summary>
        /// The four SocLimit counters run in parallel, numbered 1 to 4, each matched by an On and
        /// Off timestamp pair further down.
        /// </summary>
        public uint Count_SocLimit1On
		{
			get => _count_SocLimit1On;
			set => SetField(ref _count_SocLimit1On, value);
		}
		private uint _count_SocLimit1On;

        public uint Count_SocLimit2On
		{
			get => _count_SocLimit2On;
			set => SetField(ref _count_SocLimit2On, value);
		}
		private uint _count_SocLimit2On;

        public uint Count_SocLimit3On
		{
			get => _count_SocLimit3On;
			set => SetField(ref _count_SocLimit3On, value);
		}
		private uint _count_SocLimit3On;

        public uint Count_SocLimit4On
		{
			get => _count_SocLimit4On;
			set => SetField(ref _count_SocLimit4On, value);
		}
		private uint _count_SocLimit4On;

        public uint Count_AltChargeOn
		{
			get => _count_AltChargeOn;
			set => SetField(ref _count_AltChargeOn, value);
		}
		private uint _count_AltChargeOn;

		public uint Count_AltDischgOn
		{
			get => _count_AltDischgOn;
			set => SetField(ref _count_AltDischgOn, value);
		}
		private uint _count_AltDischgOn;
		
        /// <summary>
        /// Each On and Off half starts at EpochValue and is set independently, so nothing in this
        /// class keeps an Off time later than its On time.
        /// </summary>
        public DateTime RecentTime_CriticalOn
		{
			get => _recentTime_CriticalOn;
			set => SetField(ref _recentTime_CriticalOn, value);
		}
		private DateTime _recentTime_CriticalOn = TimeUtils.EpochValue;

        public DateTime RecentTime_CriticalOff
		{
			get => _recentTime_CriticalOff;
			set => SetField(ref _recentTime_CriticalOff, value);
		}
		private DateTime _recentTime_CriticalOff = TimeUtils.EpochValue;

        public DateTime RecentTime_ChargeOn
		{
			get => _recentTime_ChargeOn;
			set => SetField(ref _recentTime_ChargeOn, value);
		}
		private DateTime _recentTime_ChargeOn = TimeUtils.EpochValue;

        public DateTime RecentTime_ChargeOff
		{
			get => _recentTime_ChargeOff;
			set => SetField(ref _recentTime_ChargeOff, value);
		}
		private DateTime _recentTime_ChargeOff = TimeUtils.EpochValue;

        public DateTime RecentTime_ChargeLimp
		{
			get => _recentTime_ChargeLimp;
			set => SetField(ref _recentTime_ChargeLimp, value);
		}
		private DateTime _recentTime_ChargeLimp = TimeUtils.EpochValue;

        public DateTime RecentTime_DischgOn
		{
			get => _recentTime_DischgOn;
			set => SetField(ref _recentTime_DischgOn, value);
		}
		private DateTime _recentTime_DischgOn = TimeUtils.EpochValue;

        public DateTime RecentTime_DischgOff
		{
			get => _recentTime_DischgOff;
			set => SetField(ref _recentTime_DischgOff, value);
		}
		private DateTime _recentTime_DischgOff = TimeUtils.EpochValue;

        public DateTime RecentTime_DischgLimp
		{
			get => _recentTime_DischgLimp;
			set => SetField(ref _recentTime_DischgLimp, value);
		}
		private DateTime _recentTime_DischgLimp = TimeUtils.EpochValue;

        public DateTime RecentTime_AltChargeOn
		{
			get => _recentTime_AltChargeOn;
			set => SetField(ref _recentTime_AltChargeOn, value);
		}
		private DateTime _recentTime_AltChargeOn = TimeUtils.EpochValue;

        public DateTime RecentTime_AltChargeOff
		{
			get => _recentTime_AltChargeOff;
			set => SetField(ref _recentTime_AltChargeOff, value);
		}
		private DateTime _recentTime_AltChargeOff = TimeUtils.EpochValue;

        public DateTime RecentTime_AltDischgOn
		{
			get => _recentTime_AltDischgOn;
			set => SetField(ref _recentTime_AltDischgOn, value);
		}
		private DateTime _recentTime_AltDischgOn = TimeUtils.EpochValue;

        public DateTime RecentTime_AltDischgOff
		{
			get => _recentTime_AltDischgOff;
			set => SetField(ref _recentTime_AltDischgOff, value);
		}
		private DateTime _recentTime_AltDischgOff = TimeUtils.EpochValue;

        public DateTime RecentTime_HeatOn
		{
			get => _recentTime_HeatOn;
			set => SetField(ref _recentTime_HeatOn, value);
		}
		private DateTime _recentTime_HeatOn = TimeUtils.EpochValue;

        public DateTime RecentTime_HeatOff
		{
			get => _recentTime_HeatOff;
			set => SetField(ref _recentTime_HeatOff, value);
		}
		private DateTime _recentTime_HeatOff = TimeUtils.EpochValue;

        public DateTime RecentTime_CoolOn
		{
			get => _recentTime_CoolOn;
			set => SetField(ref _recentTime_CoolOn, value);
		}
		private DateTime _recentTime_CoolOn = TimeUtils.EpochValue;

        public DateTime RecentTime_CoolOff
		{
			get => _recentTime_CoolOff;
			set => SetField(ref _recentTime_CoolOff, value);
		}
		private DateTime _recentTime_CoolOff = TimeUtils.EpochValue;

        public DateTime RecentTime_SocLimit1On
		{
			get => _recentTime_SocLimit1On;
			set => SetField(ref _recentTime_SocLimit1On, value);
		}
		private DateTime _recentTime_SocLimit1On = TimeUtils.EpochValue;

        public DateTime RecentTime_SocLimit1Off
		{
			get => _recentTime_SocLimit1Off;
			set => SetField(ref _recentTime_SocLimit1Off, value);
		}
		private DateTime _recentTime_SocLimit1Off = TimeUtils.EpochValue;

        public DateTime RecentTime_SocLimit2On
		{
			get => _recentTime_SocLimit2On;
			set => SetField(ref _recentTime_SocLimit2On, value);
		}
		private DateTime _recentTime_SocLimit2On = TimeUtils.EpochValue;

        public DateTime RecentTime_SocLimit2Off
		{
			get => _recentTime_SocLimit2Off;
			set => SetField(ref _recentTime_SocLimit2Off, value);
		}
		private DateTime _recentTime_SocLimit2Off = TimeUtils.EpochValue;

        public DateTime RecentTime_SocLimit3On
		{
			get => _recentTime_SocLimit3On;
			set => SetField(ref _recentTime_SocLimit3On, value);
		}
		private DateTime _recentTime_SocLimit3On = TimeUtils.EpochValue;

        public DateTime RecentTime_SocLimit3Off
		{
			get => _recentTime_SocLimit3Off;
			set => SetField(ref _recentTime_SocLimit3Off, value);
		}
		private DateTime _recentTime_SocLimit3Off = TimeUtils.EpochValue;

        public DateTime RecentTime_SocLimit4On
		{
			get => _recentTime_SocLimit4On;
			set => SetField(ref _recentTime_SocLimit4On, value);
		}
		private DateTime _recentTime_SocLimit4On = TimeUtils.EpochValue;

        public DateTime RecentTime_SocLimit4Off
		{
			get => _recentTime_SocLimit4Off;
			set => SetField(ref _recentTime_SocLimit4Off, value);
		}
		private DateTime _recentTime_SocLimit4Off = TimeUtils.EpochValue;

        /// <summary>
        /// The Bypass timestamps are single values rather than On/Off pairs; RecentTime_BypassTest
        /// sits beside BypassOutcome, a BypassTestOutcomes value.
        /// </summary>
        public DateTime RecentTime_BypassInitial
		{
			get => _recentTime_BypassInitial;
			set => SetField(ref _recentTime_BypassInitial, value);
		}
		private DateTime _recentTime_BypassInitial = TimeUtils.EpochValue;

        public DateTime RecentTime_BypassComplete
		{
			get => _recentTime_BypassComplete;
			set => SetField(ref _recentTime_BypassComplete, value);
		}
		private DateTime _recentTime_BypassComplete = TimeUtils.EpochValue;

        public DateTime RecentTime_BypassTest
		{
			get => _recentTime_BypassTest;
			set => SetField(ref _recentTime_BypassTest, value);
		}
		private DateTime _recentTime_BypassTest = TimeUtils.EpochValue;

        public BypassTestOutcomes BypassOutcome
		{
			get => _bypassOutcome;
			set => SetField(ref _bypassOutcome, value);
		}
		/// <summary>
		/// No initializer, so a new instance holds the BypassTestOutcomes value 0, whether or not
		/// the enum names a member for it.
		/// </summary>
		private BypassTestOutcomes _bypassOutcome;

        public DateTime RecentTime_WizardSetup
		{
			get => _recentTime_WizardSetup;
			set => SetField(ref _recentTime_WizardSetup, value);
		}
		private DateTime _recentTime_WizardSetup = TimeUtils.EpochValue;

        public DateTime RecentTime_BypassExtra
		{
			get => _recentTime_BypassExtra;
			set => SetField(ref _recentTime_BypassExtra, value);
		}
		private DateTime _recentTime_BypassExtra = TimeUtils.EpochValue;

        /// <summary>
        /// ushort, so 0 to 65,535, starting at 0.
        /// </summary>
        public ushort SetupVers
		{
			get => _setupVers;
			set => SetField(ref _setupVers, value);
		}
		private ushort _setupVers;

		/// <summary>
		/// Nullable, yet initialized to DateTime.MinValue rather than null, so a fresh instance
		/// already has a value; code checking for an unset time must test for both null and
		/// MinValue.
		/// </summary>
		public DateTime? CollectRxTime
		{
			get => _collectRxTime;
			set => SetField(ref _collectRxTime, value);
		}
		private DateTime? _collectRxTime = DateTime.MinValue;

		public DateTime? CollectRxTime2
		{
			get => _collectRxTime2;
			set => SetField(ref _collectRxTime2, value);
		}
		private DateTime? _collectRxTime2 = DateTime.MinValue;

		/// <summary>
		/// Builds a default LifetimeMetricsSchema and copies its values over this instance with the
		/// Copy extension, so the result follows the field initializers above.
		/// </summary>
		public void Clear()
		{
			var defT = new LifetimeMetricsSchema();
			this.Copy(defT);
			// Assigned after the copy, so Clear always ends with both receive times at
			// DateTime.MinValue whatever the copy wrote to them; moving these lines before the
			// copy would let Copy decide the outcome.
			CollectRxTime = DateTime.MinValue;
			CollectRxTime2 = DateTime.MinValue;
		}

    }
}
