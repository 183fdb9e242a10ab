/*
 * Holds two parallel groups of readings, prefixed Charge_ and Discharge_, plus an operating state,
 * five tick counters, a payload CRC value and two collection timestamps. Every property setter
 * writes its backing field through the inherited SetField. Each group has the same ten values:
 * target and actual volt, amp and VA, a Celsius reading, a receive time and two flag words. Clear
 * passes a newly built instance to Copy and then resets the timestamps and the CRC.
 */
namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    using Garlelio.Core.Localization;
    using Garlelio.Core.ToolkitBase.Data.Localization;
    using Garlelio.Core.ToolkitBase.Data.Types.Enums;
    using Garlelio.Core.ToolkitBase.Extensions;
    using Garlelio.Core.ToolkitBase.Interfaces;
    using System;
    using System.Text.Json.Serialization;

    public class ControlRemoteStatusSchema : SchemaNotify, IControlRemoteStatusSchema
    {
        /// <summary>
        /// The field is readonly, so the same lock object lasts for the instance's lifetime. Clear
        /// resets data through property setters and leaves this object in place, so code that locks
        /// on it keeps one monitor across a clear.
        /// </summary>
        public readonly object thisLock = new();

        #region Fields

        /// <summary>
        /// Charge-side group: target and actual volt, amp and VA are ushort, so each holds 0 to
        /// 65535. The discharge group below repeats the same ten fields in the same order and with
        /// the same types and defaults.
        /// </summary>
        private ushort _charge_TargetVolt;

        private ushort _charge_TargetAmp;

        private ushort _charge_TargetVA;

        private ushort _charge_ActualVolt;

        private ushort _charge_ActualAmp;

        private ushort _charge_ActualVA;

        /// <summary>
        /// This is an sbyte, so the stored temperature range is -128 to 127. A reading must be
        /// brought into that range before it is assigned.
        /// </summary>
        private sbyte _charge_ActualCelcius;

        /// <summary>
        /// Starts at TimeUtils.EpochValue, while the collection timestamps below start at
        /// DateTime.MinValue. Code that tests whether a receive time has been set must compare
        /// against the matching one of these two starting values.
        /// </summary>
        private DateTime _charge_ActualRxTime = TimeUtils.EpochValue;

        private uint _charge_ActualFlag1;

        private uint _charge_ActualFlag2;

        private ushort _discharge_TargetVolt;

        private ushort _discharge_TargetAmp;

        private ushort _discharge_TargetVA;

        private ushort _discharge_ActualVolt;

        private ushort _discharge_ActualAmp;

        private ushort _discharge_ActualVA;

        private sbyte _discharge_ActualCelcius;

        private DateTime _discharge_ActualRxTime = TimeUtils.EpochValue;

        private uint _discharge_ActualFlag1;

        private uint _discharge_ActualFlag2;

        /// <summary>
        /// Starts as the CanbusOpStates value zero, the enum's default.
        /// </summary>
        private CanbusOpStates _opState;

        /// <summary>
        /// Five counters stored as ushort, so each holds 0 to 65535. The class only stores what it
        /// is given and does no counting itself.
        /// </summary>
        private ushort _rxStatusTicks;

        private ushort _rxUnknownTicks;

        private ushort _rxErrorTicks;

        private ushort _rxCmdTicks;

        private ushort _txCmdTicks;

        private ushort _payloadCRC16;

        /// <summary>
        /// Both collection timestamps start at DateTime.MinValue, and Clear assigns that value
        /// back. MinValue is therefore what they hold both after construction and after Clear.
        /// </summary>
        private DateTime _collectRxMisc = DateTime.MinValue;

        private DateTime _collectRxTime = DateTime.MinValue;

        #endregion Fields

        /// <summary>
        /// Every serialized property follows this pattern. The JSON key comes from nameof on a
        /// RemoteInfo member, which yields the bare member name (here Charge_TargetVolt), so
        /// renaming that member changes the JSON key. LString receives the RemoteInfo type plus
        /// that same name twice. The setter passes the backing field by ref to SetField.
        /// </summary>
        [JsonPropertyName(nameof(RemoteInfo.Charge_TargetVolt)), LString(typeof(RemoteInfo), nameof(RemoteInfo.Charge_TargetVolt), nameof(RemoteInfo.Charge_TargetVolt))]
        public ushort Charge_TargetVolt { get => _charge_TargetVolt; set => SetField(ref _charge_TargetVolt, value); }
        [JsonPropertyName(nameof(RemoteInfo.Charge_TargetAmp)), LString(typeof(RemoteInfo), nameof(RemoteInfo.Charge_TargetAmp), nameof(RemoteInfo.Charge_TargetAmp))]
        public ushort Charge_TargetAmp { get => _charge_TargetAmp; set => SetField(ref _charge_TargetAmp, value); }
        [JsonPropertyName(nameof(RemoteInfo.Charge_TargetVA)), LString(typeof(RemoteInfo), nameof(RemoteInfo.Charge_TargetVA), nameof(RemoteInfo.Charge_TargetVA))]
        public ushort Charge_TargetVA { get => _charge_TargetVA; set => SetField(ref _charge_TargetVA, value); }
        [JsonPropertyName(nameof(RemoteInfo.Charge_ActualVolt)), LString(typeof(RemoteInfo), nameof(RemoteInfo.Charge_ActualVolt), nameof(RemoteInfo.Charge_ActualVolt))]
        public ushort Charge_ActualVolt { get => _charge_ActualVolt; set => SetField(ref _charge_ActualVolt, value); }
        [JsonPropertyName(nameof(RemoteInfo.Charge_ActualAmp)), LString(typeof(RemoteInfo), nameof(RemoteInfo.Charge_ActualAmp), nameof(RemoteInfo.Charge_ActualAmp))]
        public ushort Charge_ActualAmp { get => _charge_ActualAmp; set => SetField(ref _charge_ActualAmp, value); }
        [JsonPropertyName(nameof(RemoteInfo.Charge_ActualVA)), LString(typeof(RemoteInfo), nameof(RemoteInfo.Charge_ActualVA), nameof(RemoteInfo.Charge_ActualVA))]
        public ushort Charge_ActualVA { get => _charge_ActualVA; set => SetField(ref _charge_ActualVA, value); }
        [JsonPropertyName(nameof(RemoteInfo.Charge_ActualCelcius)), LString(typeof(RemoteInfo), nameof(RemoteInfo.Charge_ActualCelcius), nameof(RemoteInfo.Charge_ActualCelcius))]
        public sbyte Charge_ActualCelcius { get => _charge_ActualCelcius; set => SetField(ref _charge_ActualCelcius, value); }
        [JsonPropertyName(nameof(RemoteInfo.Charge_ActualRxTime)), LString(typeof(RemoteInfo), nameof(RemoteInfo.Charge_ActualRxTime), nameof(RemoteInfo.Charge_ActualRxTime))]
        public DateTime Charge_ActualRxTime { get => _charge_ActualRxTime; set => SetField(ref _charge_ActualRxTime, value); }
        [JsonPropertyName(nameof(RemoteInfo.Charge_ActualFlag1)), LString(typeof(RemoteInfo), nameof(RemoteInfo.Charge_ActualFlag1), nameof(RemoteInfo.Charge_ActualFlag1))]
        public uint Charge_ActualFlag1 { get => _charge_ActualFlag1; set => SetField(ref _charge_ActualFlag1, value); }
        [JsonPropertyName(nameof(RemoteInfo.Charge_ActualFlag2)), LString(typeof(RemoteInfo), nameof(RemoteInfo.Charge_ActualFlag2), nameof(RemoteInfo.Charge_ActualFlag2))]
        public uint Charge_ActualFlag2 { get => _charge_ActualFlag2; set => SetField(ref _charge_ActualFlag2, value); }
        [JsonPropertyName(nameof(RemoteInfo.Discharge_TargetVolt)), LString(typeof(RemoteInfo), nameof(RemoteInfo.Discharge_TargetVolt), nameof(RemoteInfo.Discharge_TargetVolt))]
        public ushort Discharge_TargetVolt { get => _discharge_TargetVolt; set => SetField(ref _discharge_TargetVolt, value); }
        [JsonPropertyName(nameof(RemoteInfo.Discharge_TargetAmp)), LString(typeof(RemoteInfo), nameof(RemoteInfo.Discharge_TargetAmp), nameof(RemoteInfo.Discharge_TargetAmp))]
        public ushort Discharge_TargetAmp { get => _discharge_TargetAmp; set => SetField(ref _discharge_TargetAmp, value); }
        [JsonPropertyName(nameof(RemoteInfo.Discharge_TargetVA)), LString(typeof(RemoteInfo), nameof(RemoteInfo.Discharge_TargetVA), nameof(RemoteInfo.Discharge_TargetVA))]
        public ushort Discharge_TargetVA { get => _discharge_TargetVA; set => SetField(ref _discharge_TargetVA, value); }
        [JsonPropertyName(nameof(RemoteInfo.Discharge_ActualVolt)), LString(typeof(RemoteInfo), nameof(RemoteInfo.Discharge_ActualVolt), nameof(RemoteInfo.Discharge_ActualVolt))]
        public ushort Discharge_ActualVolt { get => _discharge_ActualVolt; set => SetField(ref _discharge_ActualVolt, value); }
        [JsonPropertyName(nameof(RemoteInfo.Discharge_ActualAmp)), LString(typeof(RemoteInfo), nameof(RemoteInfo.Discharge_ActualAmp), nameof(RemoteInfo.Discharge_ActualAmp))]
        public ushort Discharge_ActualAmp { get => _discharge_ActualAmp; set => SetField(ref _discharge_ActualAmp, value); }
        [JsonPropertyName(nameof(RemoteInfo.Discharge_ActualVA)), LString(typeof(RemoteInfo), nameof(RemoteInfo.Discharge_ActualVA), nameof(RemoteInfo.Discharge_ActualVA))]
        public ushort Discharge_ActualVA { get => _discharge_ActualVA; set => SetField(ref _discharge_ActualVA, value); }
        [JsonPropertyName(nameof(RemoteInfo.Discharge_ActualCelcius)), LString(typeof(RemoteInfo), nameof(RemoteInfo.Discharge_ActualCelcius), nameof(RemoteInfo.Discharge_ActualCelcius))]
        public sbyte Discharge_ActualCelcius { get => _discharge_ActualCelcius; set => SetField(ref _discharge_ActualCelcius, value); }
        [JsonPropertyName(nameof(RemoteInfo.Discharge_ActualRxTime)), LString(typeof(RemoteInfo), nameof(RemoteInfo.Discharge_ActualRxTime), nameof(RemoteInfo.Discharge_ActualRxTime))]
        public DateTime Discharge_ActualRxTime { get => _discharge_ActualRxTime; set => SetField(ref _discharge_ActualRxTime, value); }
        [JsonPropertyName(nameof(RemoteInfo.Discharge_ActualFlag1)), LString(typeof(RemoteInfo), nameof(RemoteInfo.Discharge_ActualFlag1), nameof(RemoteInfo.Discharge_ActualFlag1))]
        public uint Discharge_ActualFlag1 { get => _discharge_ActualFlag1; set => SetField(ref _discharge_ActualFlag1, value); }
        [JsonPropertyName(nameof(RemoteInfo.Discharge_ActualFlag2)), LString(typeof(RemoteInfo), nameof(RemoteInfo.Discharge_ActualFlag2), nameof(RemoteInfo.Discharge_ActualFlag2))]
        public uint Discharge_ActualFlag2 { get => _discharge_ActualFlag2; set => SetField(ref _discharge_ActualFlag2, value); }
        /// <summary>
        /// No converter attribute is placed here, so with default System.Text.Json options the enum
        /// is written as its number.
        /// </summary>
        [JsonPropertyName(nameof(RemoteInfo.OpState)), LString(typeof(RemoteInfo), nameof(RemoteInfo.OpState), nameof(RemoteInfo.OpState))]
        public CanbusOpStates OpState { get => _opState; set => SetField(ref _opState, value); }
        [JsonPropertyName(nameof(RemoteInfo.RxStatusTicks)), LString(typeof(RemoteInfo), nameof(RemoteInfo.RxStatusTicks), nameof(RemoteInfo.RxStatusTicks))]
        public ushort RxStatusTicks { get => _rxStatusTicks; set => SetField(ref _rxStatusTicks, value); }
        [JsonPropertyName(nameof(RemoteInfo.RxUnknownTicks)), LString(typeof(RemoteInfo), nameof(RemoteInfo.RxUnknownTicks), nameof(RemoteInfo.RxUnknownTicks))]
        public ushort RxUnknownTicks { get => _rxUnknownTicks; set => SetField(ref _rxUnknownTicks, value); }
        [JsonPropertyName(nameof(RemoteInfo.RxErrorTicks)), LString(typeof(RemoteInfo), nameof(RemoteInfo.RxErrorTicks), nameof(RemoteInfo.RxErrorTicks))]
        public ushort RxErrorTicks { get => _rxErrorTicks; set => SetField(ref _rxErrorTicks, value); }
        [JsonPropertyName(nameof(RemoteInfo.RxCmdTicks)), LString(typeof(RemoteInfo), nameof(RemoteInfo.RxCmdTicks), nameof(RemoteInfo.RxCmdTicks))]
        public ushort RxCmdTicks { get => _rxCmdTicks; set => SetField(ref _rxCmdTicks, value); }
        [JsonPropertyName(nameof(RemoteInfo.TxCmdTicks)), LString(typeof(RemoteInfo), nameof(RemoteInfo.TxCmdTicks), nameof(RemoteInfo.TxCmdTicks))]
        public ushort TxCmdTicks { get => _txCmdTicks; set => SetField(ref _txCmdTicks, value); }
        [JsonPropertyName(nameof(RemoteInfo.PayloadCRC16)), LString(typeof(RemoteInfo), nameof(RemoteInfo.PayloadCRC16), nameof(RemoteInfo.PayloadCRC16))]
        public ushort PayloadCRC16 { get => _payloadCRC16; set => SetField(ref _payloadCRC16, value); }
        /// <summary>
        /// XmlIgnore keeps these timestamps out of XmlSerializer output only. They carry no
        /// JsonIgnore, so System.Text.Json still writes them as CollectRxMisc and CollectRxTime.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DateTime CollectRxMisc { get => _collectRxMisc; set => SetField(ref _collectRxMisc, value); }
        [System.Xml.Serialization.XmlIgnore]
        public DateTime CollectRxTime { get => _collectRxTime; set => SetField(ref _collectRxTime, value); }

        #region Method

        /// <summary>
        /// Resets the instance in two steps: first the Copy call with a default-constructed
        /// instance, then explicit assignments through the setters, each of which goes through
        /// SetField.
        /// </summary>
        public void Clear()
        {
            // clean old flags data
            var ocRemoteStatusRecieveSchemaCopy = new ControlRemoteStatusSchema();
            // The fresh instance holds zero for every number, the zero enum value for OpState, and
            // TimeUtils.EpochValue for both RxTime fields.
            this.Copy(ocRemoteStatusRecieveSchemaCopy);

            // These three assignments run after Copy, so they end at MinValue, MinValue and 0
            // regardless of what Copy did with them. Moving them before Copy would let the copy
            // step decide their final values.
            CollectRxTime = DateTime.MinValue;
            CollectRxMisc = DateTime.MinValue;
            PayloadCRC16 = 0;
        }

        #endregion Method
    }
}
