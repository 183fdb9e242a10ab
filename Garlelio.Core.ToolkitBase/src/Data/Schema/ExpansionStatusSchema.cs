/*
 * Holds the live state of an expansion board's inputs and outputs as on/off flags and ushort
 * levels, together with two receive timestamps. Every property routes its write through SetField,
 * inherited from SchemaNotify. Clear resets all values by copying a freshly built instance onto
 * this one. It then forces both timestamps back to DateTime.MinValue.
 */
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Localization;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    /// <summary>
    /// Its input and output properties carry the same names and types as the matching ones in
    /// EventLogDischargeSchema, so a status snapshot and a log record describe the same inputs and
    /// outputs.
    /// </summary>
    public class ExpansionStatusSchema : SchemaNotify, IExpansionStatusSchema
    {
        private bool _input1_RunIdleMode;
        private bool _input2_ChargeNormalMode;
        private bool _input3_BattContactor;
        private bool _input4_LoadContactor;
        /// <summary>
        /// Input5_SigIn and the two analog inputs are ushort levels (0 to 65535), while the other
        /// inputs are flags.
        /// </summary>
        private ushort _input5_SigIn;
        private bool _input6;
        private ushort _inputAIN1;
        private ushort _inputAIN2;
        private bool _outputFet5;
        private bool _outputFet6;
        private bool _outputFet7;
        private bool _outputFet8;
        private bool _outputRelay1;
        private bool _outputRelay2;
        private bool _outputRelay3;
        private bool _outputRelay4;
        /// <summary>
        /// The two PWM outputs are ushort levels; the FET and relay outputs are on/off flags.
        /// </summary>
        private ushort _outputPwm1;
        private ushort _outputPwm2;
        /// <summary>
        /// Two separate receive times are kept, CollectRxMisc and CollectRxTime; both start at
        /// DateTime.MinValue and Clear restores both.
        /// </summary>
        private DateTime _collectRxMisc = DateTime.MinValue;
        private DateTime _collectRxTime = DateTime.MinValue;

        /// <summary>
        /// Public so callers sharing an instance can lock on one object; no member of this class
        /// takes the lock.
        /// </summary>
        public readonly object thisLock = new();

        public bool Input1_RunIdleMode
        {
            get => _input1_RunIdleMode;
            set => SetField(ref _input1_RunIdleMode, value);
        }

        public bool Input2_ChargeNormalMode
        {
            get => _input2_ChargeNormalMode;
            set => SetField(ref _input2_ChargeNormalMode, value);
        }

        public bool Input3_BattContactor
        {
            get => _input3_BattContactor;
            set => SetField(ref _input3_BattContactor, value);
        }

        public bool Input4_LoadContactor
        {
            get => _input4_LoadContactor;
            set => SetField(ref _input4_LoadContactor, value);
        }

        public ushort Input5_SigIn
        {
            get => _input5_SigIn;
            set => SetField(ref _input5_SigIn, value);
        }

        public bool Input6
        {
            get => _input6;
            set => SetField(ref _input6, value);
        }

        public ushort InputAIN1
        {
            get => _inputAIN1;
            set => SetField(ref _inputAIN1, value);
        }

        public ushort InputAIN2
        {
            get => _inputAIN2;
            set => SetField(ref _inputAIN2, value);
        }

        public bool OutputFet5
        {
            get => _outputFet5;
            set => SetField(ref _outputFet5, value);
        }

        public bool OutputFet6
        {
            get => _outputFet6;
            set => SetField(ref _outputFet6, value);
        }

        public bool OutputFet7
        {
            get => _outputFet7;
            set => SetField(ref _outputFet7, value);
        }

        public bool OutputFet8
        {
            get => _outputFet8;
            set => SetField(ref _outputFet8, value);
        }

        public bool OutputRelay1
        {
            get => _outputRelay1;
            set => SetField(ref _outputRelay1, value);
        }

        public bool OutputRelay2
        {
            get => _outputRelay2;
            set => SetField(ref _outputRelay2, value);
        }

        public bool OutputRelay3
        {
            get => _outputRelay3;
            set => SetField(ref _outputRelay3, value);
        }

        public bool OutputRelay4
        {
            get => _outputRelay4;
            set => SetField(ref _outputRelay4, value);
        }

        public ushort OutputPwm1
        {
            get => _outputPwm1;
            set => SetField(ref _outputPwm1, value);
        }

        public ushort OutputPwm2
        {
            get => _outputPwm2;
            set => SetField(ref _outputPwm2, value);
        }

        public DateTime CollectRxMisc
        {
            get => _collectRxMisc;
            set => SetField(ref _collectRxMisc, value);
        }

        public DateTime CollectRxTime
        {
            get => _collectRxTime;
            set => SetField(ref _collectRxTime, value);
        }

        /// <summary>
        /// Resets the status in place, so references already held to this instance see the cleared
        /// values.
        /// </summary>
        public void Clear()
        {
            // The new instance supplies false for every flag, zero for every level and
            // DateTime.MinValue for both timestamps.
            var _default = new ExpansionStatusSchema();
            // Copy, an extension from Garlelio.Core.ToolkitBase.Extensions, uses the fresh
            // instance as its source of values.
            this.Copy(_default);

            // Both timestamps are set after Copy so each ends at DateTime.MinValue whatever Copy
            // does with them.
            CollectRxTime = DateTime.MinValue;
            CollectRxMisc = DateTime.MinValue;
        }
    }
}
