/*
 * Holds the live state of one shunt: poller mode and status, measured volts, amps, power,
 * temperature and state of charge, communication counters, state-of-charge flags, capacity and
 * duration estimates, recent charge averages, identity codes, two part-number strings and three
 * receive time tags. Each property is backed by a private field, written through the inherited
 * SetField, and marked XmlIgnore. Unlike the setup and metrics schemas, Clear here resets every
 * property by hand through its setter instead of copying a fresh instance. It also gives
 * PollerMode and Status named values rather than their zero values.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    public class ShuntStatusSchema : SchemaNotify, IShuntDeviceSchema, IShuntStatusSchema
    {
        /// <summary>
        /// Public for outside locking. Neither Clear nor any setter here acquires it, so a Clear
        /// running alongside writes from another thread can leave a mix of old and new values
        /// unless callers lock on it.
        /// </summary>
        public readonly object thisLock = new object();

        #region "Measurement Values"

        /// <summary>
        /// Before the first Clear, these hold the enum's zero value, which need not equal IdleStart
        /// or Timeout.
        /// </summary>
        private ShuntPollerModes _pollerMode;
        private ShuntStatuses _status;

        [XmlIgnore]
        public ShuntPollerModes PollerMode
        {
            get => _pollerMode;
            set => SetField(ref _pollerMode, value);
        }

        [XmlIgnore]
        public ShuntStatuses Status
        {
            get => _status;
            set => SetField(ref _status, value);
        }

        /// <summary>
        /// Measured values start at zero, the same values Clear writes back.
        /// </summary>
        private decimal _volt = 0.0M;
        private decimal _amp = 0.0M;
        private decimal _powerVA = 0.0M;
        /// <summary>
        /// sbyte limits the temperature to -128 through 127.
        /// </summary>
        private sbyte _celcius = 0;
        private decimal _soC = 0.0M;
        /// <summary>
        /// The tick counters are ushort, so they hold 0 to 65535, and an unchecked increment from
        /// 65535 wraps to 0.
        /// </summary>
        private ushort _rxCmdTicks = 0;
        private ushort _rxUnknownTicks = 0;
        private ushort _rxErrorTicks = 0;
        private ushort _txCmdTicks = 0;
        private ushort _uartRxIdle = 0;
        private ushort _statusVolt = 0;
        /// <summary>
        /// These flags start false. HasShuntSocCountLo and HasShuntSocCountHi here are separate
        /// fields from hasShuntSocCountLo and hasShuntSocCountHi in the metrics schema, and nothing
        /// here keeps the two sets in step.
        /// </summary>
        private bool _hasShuntLoSocRecal = false;
        private bool _hasShuntHiSocRecal = false;
        private bool _hasShuntOkSocRange = false;
        private bool _hasShuntSocCountHi = false;
        private bool _hasShuntSocCountLo = false;
        private decimal _nomCapacityToFull = 0.0M;
        private decimal _nomCapacityToEmpty = 0.0M;
        private decimal _nomCapacityToEmpty_mVAh = 0.0M;
        /// <summary>
        /// ushort caps these at 65535. Read as minutes, as the names say, that is about 1092 hours,
        /// or 45.5 days.
        /// </summary>
        private ushort _estDurationToFullmins = 0;
        private ushort _estDurationToEmptymins = 0;
        private decimal _recentCharge_mAhAvg;
        private decimal _recentDischg_mAhAvg;
        private decimal _recentNett_mAh;

        [XmlIgnore]
        public decimal Volt
        {
            get => _volt;
            set => SetField(ref _volt, value);
        }

        [XmlIgnore]
        public decimal Amp
        {
            get => _amp;
            set => SetField(ref _amp, value);
        }

        [XmlIgnore]
        public decimal PowerVA
        {
            get => _powerVA;
            set => SetField(ref _powerVA, value);
        }

        [XmlIgnore]
        public sbyte Celcius
        {
            get => _celcius;
            set => SetField(ref _celcius, value);
        }

        [XmlIgnore]
        public decimal SoC
        {
            get => _soC;
            set => SetField(ref _soC, value);
        }

        [XmlIgnore]
        public ushort RxCmdTicks
        {
            get => _rxCmdTicks;
            set => SetField(ref _rxCmdTicks, value);
        }

        [XmlIgnore]
        public ushort RxUnknownTicks
        {
            get => _rxUnknownTicks;
            set => SetField(ref _rxUnknownTicks, value);
        }

        [XmlIgnore]
        public ushort RxErrorTicks
        {
            get => _rxErrorTicks;
            set => SetField(ref _rxErrorTicks, value);
        }

        [XmlIgnore]
        public ushort TxCmdTicks
        {
            get => _txCmdTicks;
            set => SetField(ref _txCmdTicks, value);
        }

        [XmlIgnore]
        public ushort UartRxIdle
        {
            get => _uartRxIdle;
            set => SetField(ref _uartRxIdle, value);
        }

        [XmlIgnore]
        public ushort statusVolt
        {
            get => _statusVolt;
            set => SetField(ref _statusVolt, value);
        }

        [XmlIgnore]
        public bool HasShuntLoSocRecal
        {
            get => _hasShuntLoSocRecal;
            set => SetField(ref _hasShuntLoSocRecal, value);
        }

        [XmlIgnore]
        public bool HasShuntHiSocRecal
        {
            get => _hasShuntHiSocRecal;
            set => SetField(ref _hasShuntHiSocRecal, value);
        }

        [XmlIgnore]
        public bool HasShuntOkSocRange
        {
            get => _hasShuntOkSocRange;
            set => SetField(ref _hasShuntOkSocRange, value);
        }

        [XmlIgnore]
        public bool HasShuntSocCountHi
        {
            get => _hasShuntSocCountHi;
            set => SetField(ref _hasShuntSocCountHi, value);
        }

        [XmlIgnore]
        public bool HasShuntSocCountLo
        {
            get => _hasShuntSocCountLo;
            set => SetField(ref _hasShuntSocCountLo, value);
        }

        [XmlIgnore]
        public decimal NomCapacityToFull
        {
            get => _nomCapacityToFull;
            set => SetField(ref _nomCapacityToFull, value);
        }

        [XmlIgnore]
        public decimal NomCapacityToEmpty
        {
            get => _nomCapacityToEmpty;
            set => SetField(ref _nomCapacityToEmpty, value);
        }

        [XmlIgnore]
        public decimal NomCapacityToEmpty_mVAh
        {
            get => _nomCapacityToEmpty_mVAh;
            set => SetField(ref _nomCapacityToEmpty_mVAh, value);
        }

        [XmlIgnore]
        public ushort EstDurationToFullmins
        {
            get => _estDurationToFullmins;
            set => SetField(ref _estDurationToFullmins, value);
        }

        [XmlIgnore]
        public ushort EstDurationToEmptymins
        {
            get => _estDurationToEmptymins;
            set => SetField(ref _estDurationToEmptymins, value);
        }

        [XmlIgnore]
        public decimal RecentCharge_mAhAvg
        {
            get => _recentCharge_mAhAvg;
            set => SetField(ref _recentCharge_mAhAvg, value);
        }

        [XmlIgnore]
        public decimal RecentDischg_mAhAvg
        {
            get => _recentDischg_mAhAvg;
            set => SetField(ref _recentDischg_mAhAvg, value);
        }

        [XmlIgnore]
        public decimal RecentNett_mAh
        {
            get => _recentNett_mAh;
            set => SetField(ref _recentNett_mAh, value);
        }

        #endregion "Measurement Values"

        #region "History Values"

        /// <summary>
        /// Identity codes start at 0, and Clear returns them to 0.
        /// </summary>
        private uint _serialNo;

        [XmlIgnore]
        public uint SerialNo
        {
            get => _serialNo;
            set => SetField(ref _serialNo, value);
        }

        private uint _manuCode;

        [XmlIgnore]
        public uint ManuCode
        {
            get => _manuCode;
            set => SetField(ref _manuCode, value);
        }

        private ushort _partNum;

        [XmlIgnore]
        public ushort PartNum
        {
            get => _partNum;
            set => SetField(ref _partNum, value);
        }

        private ushort _versCode;

        [XmlIgnore]
        public ushort VersCode
        {
            get => _versCode;
            set => SetField(ref _versCode, value);
        }

        #endregion "History Values"

        #region "Part Numbers"

        /// <summary>
        /// Part-number strings start as string.Empty and Clear restores that, so they are null only
        /// if a caller assigns null.
        /// </summary>
        private string _pns1 = string.Empty;

        [XmlIgnore]
        public string Pns1
        {
            get => _pns1;
            set => SetField(ref _pns1, value);
        }

        private string _pns2 = string.Empty;

        [XmlIgnore]
        public string Pns2
        {
            get => _pns2;
            set => SetField(ref _pns2, value);
        }

        #endregion "Part Numbers"

        #region "Time Tags"

        /// <summary>
        /// DateTime.MinValue marks a tag that has not been set since construction or the last
        /// Clear.
        /// </summary>
        private DateTime _collectRxMisc = DateTime.MinValue;
        private DateTime _collectRxTime1 = DateTime.MinValue;
        private DateTime _collectRxTime2 = DateTime.MinValue;

        /// <summary>
        /// Last time when History Request is recieved.
        /// </summary>
        [XmlIgnore]
        public DateTime CollectRxTime1
        {
            get => _collectRxTime1;
            set => SetField(ref _collectRxTime1, value);
        }

        /// <summary>
        /// Last time when History Request is recieved.
        /// </summary>
        [XmlIgnore]
        public DateTime CollectRxTime2
        {
            get => _collectRxTime2;
            set => SetField(ref _collectRxTime2, value);
        }

        /// <summary>
        /// Last time the ShuntStatus message is recieved, by comparison the message contains number of A*h total.
        /// </summary>
        [XmlIgnore]
        public DateTime CollectRxMisc
        {
            get => _collectRxMisc;
            set => SetField(ref _collectRxMisc, value);
        }

        #endregion "Time Tags"

        /// <summary>
        /// Each line goes through a setter, so every reset passes through SetField just like an
        /// ordinary write. A property added to this class stays untouched by Clear until a line for
        /// it is added here.
        /// </summary>
        public void Clear()
        {
            // These two get named members, so after Clear they can differ from a freshly
            // constructed instance, where both fields hold the enum's zero value.
            this.PollerMode = ShuntPollerModes.IdleStart;
            this.Status = ShuntStatuses.Timeout;

            this.Volt = 0.0M;
            this.Amp = 0.0M;
            this.PowerVA = 0.0M;
            this.Celcius = 0;
            this.SoC = 0.0M;
            this.RxCmdTicks = 0;
            this.RxUnknownTicks = 0;
            this.RxErrorTicks = 0;
            this.TxCmdTicks = 0;
            this.UartRxIdle = 0;
            this.statusVolt = 0;
            this.HasShuntLoSocRecal = false;
            this.HasShuntHiSocRecal = false;
            this.HasShuntOkSocRange = false;
            this.HasShuntSocCountHi = false;
            this.HasShuntSocCountLo = false;
            this.NomCapacityToFull = 0.0M;
            this.NomCapacityToEmpty = 0.0M;
            this.NomCapacityToEmpty_mVAh = 0.0M;
            this.EstDurationToFullmins = 0;
            this.EstDurationToEmptymins = 0;
            this.RecentCharge_mAhAvg = 0.0M;
            this.RecentDischg_mAhAvg = 0.0M;
            // The int literal converts to decimal 0, which equals 0.0M, but decimal keeps scale.
            // After Clear, RecentNett_mAh.ToString() gives "0" while the neighbouring fields
            // cleared with 0.0M give "0.0".
            this.RecentNett_mAh = 0;
            this.SerialNo = 0;
            this.ManuCode = 0;
            this.PartNum = 0;
            this.VersCode = 0;
            this.Pns1 = string.Empty;
            this.Pns2 = string.Empty;

            this.CollectRxTime1 = DateTime.MinValue;
            this.CollectRxTime2 = DateTime.MinValue;
            this.CollectRxMisc = DateTime.MinValue;
        }
    }
}
