/*
 * Decodes a 94-byte comms-status payload and copies its fields into four shared status objects in
 * the cache: system, remote control, shunt and cell group. Both Parse overloads end in the
 * three-argument one, which first validates the buffer. It then writes each object inside its own
 * lock block. SystemStatus is written in three separate blocks that are interleaved with the
 * others. Most fields are single raw bytes or byte-to-enum casts. A few are two-byte counters, and
 * some are converted by MsgConverter into times, volts or degrees. Each status object gets a
 * receive-time stamp at the end of its block.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public partial class MsgStatusComms
    {
        internal const MsgTypes MsgType = MsgTypes.StatusCommsInfo;
        /// <summary>
        /// Parse rejects any buffer that is not exactly this many bytes long.
        /// </summary>
        internal const int MsgLength = 94;

        /// <summary>
        /// Stamps the message with the local clock at the moment of the call and delegates to the
        /// three-argument overload, which lets a caller supply a fixed receive time instead.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public static void Parse(byte[] buffer, IDataCache data)
        {
            var rxTime = DateTime.Now;
            Parse(buffer, data, rxTime);
        }

        public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
        {
            // Both checks run before any cache object is locked, so a null or wrong-length buffer
            // leaves every status object untouched.
            if (buffer is null)
            {
                throw new ArgumentNullException();
            }

            if (buffer.Length != MsgLength)
            {
                throw new ArgumentOutOfRangeException();
            }

            var sys = data.SystemStatus;

            // Each lock is taken and released on its own and none are nested, so only one status
            // object is locked at a time. Between the three SystemStatus blocks, another reader
            // holding the same lock can see some fields from this message and others from the
            // previous one.
            lock (sys.thisLock)
            {
                sys.DeviceTime = MsgConverter.ToDateTime(buffer, MsgIndex.DateTime);
                // Byte-to-enum casts do no range check, so a byte with no matching member is
                // stored as that raw number.
                sys.OpState = (SysOpStates)buffer[MsgIndex.OpState];
                sys.AuthMode = (SysAuthModes)buffer[MsgIndex.AuthMode];
                // BitConverter reads two bytes starting at the index in machine byte order, so
                // this index and the byte after it form the token.
                sys.AuthToken = BitConverter.ToUInt16(buffer, MsgIndex.AuthToken);
                sys.AuthRejectTicks = buffer[MsgIndex.AuthRejectTicks];
                sys.WifiState = (WifiOpStates)buffer[MsgIndex.WifiState];
                sys.WifiRxCmdTicks = buffer[MsgIndex.WifiRxCmdTicks];
                sys.WifiRxUnknownTicks = buffer[MsgIndex.WifiRxUnknownTicks];
                sys.WifiRxErrorTicks = buffer[MsgIndex.WifiRxErrorTicks];
                sys.WifiTxCmdTicks = buffer[MsgIndex.WifiTxCmdTicks];
                // The byte is reinterpreted as signed: 196 becomes -60, while 127 stays 127.
                sys.WifiRssi = (sbyte)buffer[MsgIndex.WifiRssi];
            }

            var control = data.ControlRemoteStatus;

            lock (control.thisLock)
            {
                control.OpState = (CanbusOpStates)buffer[MsgIndex.CanOpState];

                control.RxStatusTicks = buffer[MsgIndex.CanRxStatusTicks];
                control.RxUnknownTicks = buffer[MsgIndex.CanRxUnknownTicks];
                control.RxErrorTicks = buffer[MsgIndex.CanRxErrorTicks];
                control.RxCmdTicks = buffer[MsgIndex.CanRxCmdTicks];
                control.TxCmdTicks = buffer[MsgIndex.CanTxCmdTicks];
                // Only the remote-control fields above are covered by this stamp. The operating
                // state and counters share one lock, so readers see them change together.
                control.CollectRxMisc = rxTime;
            }

            var shunt = data.ShuntStatus;

            lock (shunt.thisLock)
            {
                shunt.PollerMode = (ShuntPollerModes)buffer[MsgIndex.ShuntPollerMode];
                shunt.Status = (ShuntStatuses)buffer[MsgIndex.ShuntStatus];
                shunt.statusVolt = buffer[MsgIndex.ShuntStatusVolt];
                shunt.RxCmdTicks = buffer[MsgIndex.ShuntRxCmdTicks];
                shunt.RxUnknownTicks = buffer[MsgIndex.ShuntRxUnknownTicks];
                shunt.RxErrorTicks = buffer[MsgIndex.ShuntRxErrorTicks];
                shunt.TxCmdTicks = buffer[MsgIndex.ShuntTxCmdTicks];
                shunt.UartRxIdle = buffer[MsgIndex.ShuntUartRxIdle];
                shunt.CollectRxMisc = rxTime;
            }

            lock (sys.thisLock)
            {
                // The second SystemStatus block holds the USB, MQTT and diff counters, written
                // after the shunt block has released its lock.
                sys.UsbRxCmdTicks = buffer[MsgIndex.UsbCmdTicks];
                sys.UsbRxUnknownTicks = buffer[MsgIndex.UsbRxUnknownTicks];
                sys.UsbRxErrorTicks = buffer[MsgIndex.UsbRxErrorTicks];
                sys.UsbTxCmdTicks = buffer[MsgIndex.UsbTxCmdTicks];

                sys.MqttState = buffer[MsgIndex.MqttState];
                // Unlike the single-byte counters around them, the MQTT receive and transmit
                // command counters are two-byte values, so each one spans its index and the next
                // byte.
                sys.MqttRxCmdTicks = BitConverter.ToUInt16(buffer, MsgIndex.MqttRxCmdTicks);
                sys.MqttRxUnknownTicks = buffer[MsgIndex.MqttRxUnknownTicks];
                sys.MqttRxErrorTicks = buffer[MsgIndex.MqttRxErrorTicks];
                sys.MqttTxCmdTicks = BitConverter.ToUInt16(buffer, MsgIndex.MqttTxCmdTicks);
                sys.MqttPollRxToken = buffer[MsgIndex.MqttPollRx];

                sys.DiffParamTicks = buffer[MsgIndex.DiffParamTicks];
                sys.Watchdog05SecTicks = buffer[MsgIndex.Watchdog05SecTicks];
                sys.MqTelemRxErrorTicks = buffer[MsgIndex.MqTelemRxErrorTicks];
                sys.MqTelemTxCmdTicks = buffer[MsgIndex.MqTelemTxCmdTicks];
            }

            var cmug = data.CellGroupStatus;

            lock (cmug.thisLock)
            {
                cmug.PollerMode = (CmuPollerModes)buffer[MsgIndex.CmuPollerMode];

                cmug.RxCmdTicks = buffer[MsgIndex.CmuRxCmdTicks];
                cmug.RxUnknownTicks = buffer[MsgIndex.CmuRxUnknownTicks];
                cmug.RxErrorTicks = buffer[MsgIndex.CmuRxErrorTicks];
                cmug.TxCmdTicks = buffer[MsgIndex.CmuTxCmdTicks];
                // Reserved1 is copied as a raw byte, in the same way as the counters around it.
                cmug.Reserved1 = buffer[MsgIndex.Reserved1];
                cmug.TxAckCount = buffer[MsgIndex.CmuTxAckCount];

                cmug.TxOpStatus_NodeID = buffer[MsgIndex.CmuTxOpStatus_NodeID];
                cmug.TxOpStatus_USN = buffer[MsgIndex.CmuTxOpStatus_USN];
                cmug.TxOpParam_NodeID = buffer[MsgIndex.CmuTxOpParam_NodeID];

                // Cell voltage and temperature extremes go through MsgConverter rather than raw
                // byte reads, so their width and scaling come from those converters.
                cmug.MinCellVolt = MsgConverter.ToVoltFromMilli(buffer, MsgIndex.CmuTxMinCellVolt);
                cmug.MaxCellVolt = MsgConverter.ToVoltFromMilli(buffer, MsgIndex.CmuTxMaxCellVolt);
                cmug.MinCellTemp = MsgConverter.ToCelcius(buffer, MsgIndex.CmuTxMinCellTemp);
                cmug.MaxCellTemp = MsgConverter.ToCelcius(buffer, MsgIndex.CmuTxMaxCellTemp);

                cmug.RxOpStatus_NodeID = buffer[MsgIndex.CmuRxOpStatus_NodeID];
                cmug.RxOpStatus_GroupAck = buffer[MsgIndex.CmuRxOpStatus_GroupAck];
                cmug.RxOpStatus_USN = buffer[MsgIndex.CmuRxOpStatus_USN];
                cmug.RxOpParam_NodeID = buffer[MsgIndex.CmuRxOpParam_NodeID];
                // RepeatCellV is read as a two-byte value with BitConverter.
                cmug.RepeatCellV = BitConverter.ToUInt16(buffer, MsgIndex.CmuRepeatCellV);
                // The cell group is stamped through CollectRxTime, while the control and shunt
                // objects use CollectRxMisc.
                cmug.CollectRxTime = rxTime;
            }

            lock (sys.thisLock)
            {
                sys.SetupVersSystem = buffer[MsgIndex.ConfigVersSystem];
                sys.SetupVersCellGroup = buffer[MsgIndex.ConfigVersCellGroup];
                sys.SetupVersShunt = buffer[MsgIndex.ConfigVersShunt];
                sys.SetupVersExpansion = buffer[MsgIndex.ConfigVersExpansion];
                sys.SetupVersCommsCh = buffer[MsgIndex.ConfigVersCommsChann];
                sys.SetupVersCritical = buffer[MsgIndex.ConfigVersCritical];
                sys.SetupVersCharge = buffer[MsgIndex.ConfigVersCharge];
                sys.SetupVersDischarge = buffer[MsgIndex.ConfigVersDischarge];
                sys.SetupVersThermal = buffer[MsgIndex.ConfigVersThermal];
                sys.SetupVersRemote = buffer[MsgIndex.ConfigVersRemote];
                sys.SetupVersScheduler = buffer[MsgIndex.ConfigVersScheduler];
                sys.SetupVersSocLimit = buffer[MsgIndex.ConfigVersSocLimits];
                sys.SetupVersLifetime = buffer[MsgIndex.ConfigVersLifetime];
                sys.SetupVersGlobal = buffer[MsgIndex.ConfigVersGlobal];
                sys.DiffLogicTicks = buffer[MsgIndex.DiffLogicTicks];
                sys.DiffBypassTicks = buffer[MsgIndex.DiffBypassTicks];
                sys.DiffTempTicks = buffer[MsgIndex.DiffTempTicks];
                sys.DiffVoltTicks = buffer[MsgIndex.DiffVoltTicks];
                // Stamped in the final SystemStatus block, after every system field from this
                // message has been written. If a converter throws partway through, the earlier
                // blocks stay written and this stamp keeps its old value.
                sys.CollectRxMisc = rxTime;
            }

        }
    }

}
