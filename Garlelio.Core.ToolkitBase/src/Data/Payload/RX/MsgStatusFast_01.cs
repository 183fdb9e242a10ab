/*
 * Decodes a 67-byte fast-status payload and spreads it over four cache groups: cell group, system,
 * shunt monitor and expansion I/O. Parse checks the length, stamps one local receive time, then
 * fills each group inside its own lock in that fixed order. Two flags are derived from fields just
 * written. Any exception raised while decoding is rethrown as an ArgumentException whose message
 * is this class's name, with the original as the inner exception. This layout has no bytes for
 * TxBypassExtra or RepeatCellV, so both are written as fixed values.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using Enums = Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    /// <summary>
    /// This message provides various statistical info for the: CellGroup, System and ShuntMonitor.
    /// It's a full width message.
    /// Freq. ~1Hz (more frequent update during active BMS.TX)
    /// </summary>
    public class MsgStatusFast_01
    {
        internal const MsgTypes MsgType = MsgTypes.StatusFastInfo_01;

        /// <summary>
        /// The last field, InputAIN2, occupies bytes 65–66, so 67 bytes is exactly enough. Any
        /// other length raises ArgumentOutOfRangeException, which is thrown outside the try block
        /// and so is not wrapped.
        /// </summary>
        internal const int MsgLength = 67; // width of message payload in bytes

        /// <summary>
        /// data must be non-null. A null group reference raises inside the try and comes out
        /// wrapped as ArgumentException.
        /// </summary>
        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer == null) { throw new ArgumentNullException();}
            if (buffer.Length == MsgLength)
            {
                try
                {
                    // One timestamp is shared by every CollectRxTime field this call writes.
                    DateTime rxTime = DateTime.Now;

                    // Group=CellGroup
                    var schema = data.CellGroupStatus;
                    lock (schema.thisLock)
                    {
                        schema.PollerMode = (Enums.CmuPollerModes)buffer[8];
                        schema.TxAckCount = buffer[9];
                        schema.TxOpStatus_NodeID = buffer[10];
                        schema.TxOpStatus_USN = buffer[11];
                        schema.TxOpParam_NodeID = buffer[12];
                        // No byte in this layout carries the flag, so every message of this type
                        // clears it, overwriting a value set from byte 77 by the 80-byte message.
                        schema.TxBypassExtra = false; // Hard bypass mechanal relay

                        // Each cell voltage takes two bytes, 13–14 and 15–16.
                        schema.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, 13);
                        schema.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, 15);

                        // Each cell temperature takes one byte, 17 and 18.
                        schema.MinCellTemp = MsgConverter.ToCelcius(buffer, 17);
                        schema.MaxCellTemp = MsgConverter.ToCelcius(buffer, 18);

                        schema.RxOpStatus_NodeID = buffer[19];
                        schema.RxOpStatus_GroupAck = buffer[20];
                        schema.RxOpStatus_USN = buffer[21];
                        schema.RxOpParam_NodeID = buffer[22];
                        // Always reset to 0, replacing any count decoded from an 80-byte message.
                        schema.RepeatCellV = 0; // For legacy BMS
                        schema.CollectRxTime = rxTime;
                    }

                    // Group=System
                    var schema2 = data.SystemStatus;
                    lock (schema2.thisLock)
                    {
                        schema2.OpState = (Enums.SysOpStates)buffer[23];
                        schema2.AuthMode = (Enums.SysAuthModes)buffer[24];
                        schema2.SupplyVolt = MsgConverter.ToSupplyV(buffer, 25);
                        schema2.AmbientTemp = MsgConverter.ToCelcius(buffer, 27);
                        // Device time spans bytes 28–31, since the shunt block starts at 32.
                        schema2.DeviceTime = MsgConverter.ToDateTime(buffer, 28);
                        schema2.CollectRxTime = rxTime;
                    }

                    // Group=ShuntMonitor
                    var schema3 = data.ShuntStatus;
                    lock (schema3.thisLock)
                    {
                        schema3.SoC = MsgConverter.ToSoc(buffer, 32);
                        schema3.Celcius = MsgConverter.ToCelcius(buffer, 33);

                        // Bytes 34–37 and 38–41 are single-precision floats in host byte order. A
                        // NaN, an infinity or a value beyond decimal's range makes the decimal
                        // cast throw OverflowException, which the catch below turns into
                        // ArgumentException.
                        schema3.NomCapacityToFull = (decimal)BitConverter.ToSingle(buffer, 34);
                        schema3.NomCapacityToEmpty = (decimal)BitConverter.ToSingle(buffer, 38);

                        schema3.PollerMode = (Enums.ShuntPollerModes)buffer[42];
                        schema3.Status = (Enums.ShuntStatuses)buffer[43];

                        // ToBoolean treats any nonzero byte as true, so 0x00 gives false and 0x01
                        // or 0xFF gives true.
                        schema3.HasShuntLoSocRecal = BitConverter.ToBoolean(buffer, 44);
                        schema3.HasShuntHiSocRecal = BitConverter.ToBoolean(buffer, 45);

                        //>> Derived values
                        schema3.HasShuntOkSocRange = !schema3.HasShuntLoSocRecal && !schema3.HasShuntHiSocRecal;

                        // HasShuntOkSocRange, derived just above, is true only when both
                        // recalibration flags are false; lo=false and hi=true gives false. The
                        // shunt stamp goes to CollectRxTime1.
                        schema3.CollectRxTime1 = rxTime;
                    }

                    // Group=Expansion
                    var schema4 = data.ExpansionStatus;
                    lock (schema4.thisLock)
                    {
                        schema4.OutputFet5 = BitConverter.ToBoolean(buffer, 46);
                        schema4.OutputFet6 = BitConverter.ToBoolean(buffer, 47);
                        schema4.OutputFet7 = BitConverter.ToBoolean(buffer, 48);
                        schema4.OutputFet8 = BitConverter.ToBoolean(buffer, 49);

                        schema4.OutputRelay1 = BitConverter.ToBoolean(buffer, 50);
                        schema4.OutputRelay2 = BitConverter.ToBoolean(buffer, 51);
                        schema4.OutputRelay3 = BitConverter.ToBoolean(buffer, 52);
                        schema4.OutputRelay4 = BitConverter.ToBoolean(buffer, 53);

                        // PWM outputs are unsigned 16-bit values in host byte order, at bytes
                        // 54–55 and 56–57.
                        schema4.OutputPwm1 = BitConverter.ToUInt16(buffer, 54);
                        schema4.OutputPwm2 = BitConverter.ToUInt16(buffer, 56);

                        schema4.Input1_RunIdleMode = BitConverter.ToBoolean(buffer, 58);
                        schema4.Input2_ChargeNormalMode = BitConverter.ToBoolean(buffer, 59);
                        schema4.Input3_BattContactor = BitConverter.ToBoolean(buffer, 60);
                        schema4.Input4_LoadContactor = BitConverter.ToBoolean(buffer, 61);

                        // The signal input is kept as a raw byte, not a boolean.
                        schema4.Input5_SigIn = buffer[62];
                        schema4.InputAIN1 = BitConverter.ToUInt16(buffer, 63);
                        schema4.InputAIN2 = BitConverter.ToUInt16(buffer, 65);

                        //>> Derived values
                        // For the definition Input6==1 of the logic (API), an assumption is made 
                        // that InputAIN2 (1.8V) indicates a continous 1.8v analog measurement or a 1 if logic high.
                        schema4.Input6 = (schema4.InputAIN2 > 0) ? true : false;

                        // Input6, derived above, is true for any nonzero InputAIN2: 0 gives false,
                        // and 1 or 1800 gives true.
                        schema4.CollectRxTime = rxTime;
                    }
                }
                catch (Exception w)
                {
                    // Groups written before the failure keep their new values, because earlier
                    // locks have already been released.
                    throw new ArgumentException(typeof(MsgStatusFast_01).Name, w);
                }
            }
            else
            {
                // A wrong length writes nothing.
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
