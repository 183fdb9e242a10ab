/*
 * Decodes a 52-byte communication-statistics payload into the shared data cache. Parse checks the
 * buffer and takes one local receive time. It then writes four groups in turn (system, control
 * remote, shunt and cell group), each under that group's own lock. Finally it takes the system
 * lock again to write the USB and MQTT counters. Each lock is released before the next is taken,
 * so a reader holding one group's lock can see that group updated while later groups still hold
 * older values. Bytes 0–7, 22 and 42 are not read.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using Enums = Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    /// <summary>
    /// This message is mostly 1-byte values.
    /// Contains all of the messaging statistics on the BMS communication lines.
    /// Is used to diagnose communication issues with the Control Remote, USB and MQTT.
    /// Freq. 1 Hz
    /// </summary>
    public class MsgStatusComms_02
    {
        internal const MsgTypes MsgType = MsgTypes.StatusCommsInfo_02;

        /// <summary>
        /// Parse accepts only a buffer of exactly this length, so none of the fixed offsets below
        /// can run past the end. A shorter or longer buffer raises ArgumentOutOfRangeException.
        /// </summary>
        internal const int MsgLength = 52; // width of message payload in bytes

        /// <summary>
        /// data must be non-null because its groups are used without a check. Nothing is written
        /// until the length test passes. Exceptions from the conversions here reach the caller
        /// unwrapped, since there is no try block.
        /// </summary>
        public static void Parse(byte[] buffer, IDataCache data) 
        {
            if (buffer == null) { throw new ArgumentNullException(); }
            if (buffer.Length == MsgLength)
            {
                // The time is taken once, before any lock, so every CollectRxMisc written below
                // carries the same value.
                DateTime rxTime = DateTime.Now;

                // Group=System
                var schema = data.SystemStatus;
                lock (schema.thisLock) 
                {
                    // The date conversion gets bytes 8–11, since the next field starts at 12.
                    schema.DeviceTime = MsgConverter.ToDateTime(buffer, 8);
                    // Enum casts do not validate, so a byte with no matching member is stored as
                    // that raw number.
                    schema.OpState = (Enums.SysOpStates)buffer[12];
                    schema.AuthMode = (Enums.SysAuthModes)buffer[13];
                    // Reads bytes 14–15 in the host's byte order. On a little-endian host, 0x34
                    // then 0x12 gives 0x1234 = 4660.
                    schema.AuthToken = BitConverter.ToUInt16(buffer, 14);
                    schema.AuthRejectTicks = buffer[16];
                    schema.WifiState = (Enums.WifiOpStates)buffer[17];
                    schema.WifiRxCmdTicks = buffer[18];
                    schema.WifiRxUnknownTicks = buffer[19];
                    schema.WifiRxErrorTicks = buffer[20];
                    schema.WifiTxCmdTicks = buffer[21];
                }

                // Group=Comm to Control Remote
                var schema2 = data.ControlRemoteStatus;
                lock (schema2.thisLock) 
                {
                    schema2.RxStatusTicks = buffer[23];
                    schema2.RxUnknownTicks = buffer[24];
                    schema2.RxErrorTicks = buffer[25];
                    schema2.RxCmdTicks = buffer[26];
                    schema2.TxCmdTicks = buffer[27];
                    schema2.CollectRxMisc = rxTime;
                }

                // Group=Comm from Shunt
                var schema3 = data.ShuntStatus;
                lock (schema3.thisLock) 
                {
                    schema3.PollerMode = (Enums.ShuntPollerModes)buffer[28];
                    schema3.Status = (Enums.ShuntStatuses)buffer[29];
                    schema3.statusVolt = buffer[30];
                    schema3.RxCmdTicks = buffer[31];
                    schema3.RxUnknownTicks = buffer[32];
                    schema3.RxErrorTicks = buffer[33];
                    schema3.TxCmdTicks = buffer[34];
                    schema3.UartRxIdle = buffer[35];
                    schema3.CollectRxMisc = rxTime;
                }

                // Group=Comm from CellGroup
                var schema4 = data.CellGroupStatus;
                lock (schema4.thisLock) 
                {
                    schema4.PollerMode = (Enums.CmuPollerModes)buffer[36];
                    schema4.RxCmdTicks = buffer[37];
                    schema4.RxUnknownTicks = buffer[38];
                    schema4.RxErrorTicks = buffer[39];
                    schema4.TxCmdTicks = buffer[40];
                    schema4.Reserved1 = buffer[41];
                    schema4.CollectRxMisc = rxTime;
                }

                // Group=Comm to Protocol USB
                // Group=Comm to Protocol MQTT
                lock (schema.thisLock) 
                {
                    // The system lock is taken a second time here, so the system group's
                    // CollectRxMisc is stamped only after the USB and MQTT counters are written.
                    // No other group's lock is held meanwhile.
                    schema.UsbRxCmdTicks = buffer[43];
                    schema.UsbRxUnknownTicks = buffer[44];
                    schema.UsbRxErrorTicks = buffer[45];
                    schema.UsbTxCmdTicks = buffer[46];
                    // MqttState is stored as the raw byte with no enum cast, unlike WifiState.
                    schema.MqttState = buffer[47];
                    schema.MqttRxCmdTicks = buffer[48];
                    schema.MqttRxUnknownTicks = buffer[49];
                    schema.MqttRxErrorTicks = buffer[50];
                    schema.MqttTxCmdTicks = buffer[51];
                    schema.CollectRxMisc = rxTime;
                }
            }
            else
            {
                // A length mismatch leaves every cache group untouched.
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
