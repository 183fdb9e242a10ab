/*
 * Validates one raw supervisor packet received over MQTT and routes it by message type to the
 * parser that writes its fields into the shared data cache. A packet must be non-null, longer than
 * 8 bytes and start with MsgConstant.StartByte, and its byte sum must be a multiple of 256. It
 * then has its timestamp and bus sequence recorded, its opcode resolved and the matching Msg*
 * parser run. For most types the optional callback is then told which status group changed, while
 * discovery and event-log types update the cache without a callback. Every validation or parse
 * exception is caught and discarded, so a bad packet produces no callback and no error for the
 * caller.
 */
using Garlelio.Core.ToolkitBase.Data;
using Garlelio.Core.ToolkitBase.Data.Payload;
using Garlelio.Core.ToolkitBase.Data.Payload.RX;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;

namespace Garlelio.Core.Communication.MQTT
{
    public class MqttRxFilter
    {
        /// <summary>
        /// The checks below throw only to jump to the empty catch. action may be null, since every
        /// call uses the null-conditional operator.
        /// </summary>
        public static void ProcessPayload(byte[] rxbytes, IDataCache data, Action<MsgUpdateStatus, DateTime, IDataSchema> action)
        {
            try
            {
                if (rxbytes == null)
                {
                    throw new ArgumentNullException();
                }

                // A packet of exactly 8 bytes is rejected, and 9 bytes is the shortest one
                // accepted.
                if (rxbytes.Length <= 8)
                {
                    throw new ArgumentOutOfRangeException("Packet too short");
                }

                if (rxbytes[0] != MsgConstant.StartByte)
                {
                    throw new ArgumentException("Packet wrong start");
                }

                if (HasCheckSumFault(rxbytes))
                {
                    throw new ArgumentException("Packet checksum error");
                }

                // The timestamp and sequence are read at fixed offsets before the opcode is known.
                // As a result, every packet that passes the checks updates the receive timestamp
                // for its sequence, even when its opcode matches no case below and nothing else
                // happens.
                var dateTime = rxbytes.ToDateTime(MsgIndex.SupPassedTimeS);
                ushort seq = BitConverter.ToUInt16(rxbytes, MsgIndex.BusSeq);
                DataParser.UpdatePayloadRxTimestamp(data, seq, dateTime);

                // rxbytes is passed by ref, so every parser below receives whatever array Convert
                // leaves in it.
                var Opcode = MsgTypeHelper.Convert(ref rxbytes);
                // Versioned types share one MsgUpdateStatus with their base type; for example,
                // StatusFastInfo and StatusFastInfo_03 both report StatusFastInfo, so handlers
                // need not know the packet version. Several versioned parsers take no packet time.
                switch (Opcode)
                {
                    // Discovery types run ParseDisco before Parse and raise no callback.
                    case MsgTypes.DeviceDiscoInfo_03:
                        MsgDeviceDisco_03.ParseDisco(rxbytes, data, dateTime);
                        MsgDeviceDisco_03.Parse(rxbytes, data);
                        break;

                    case MsgTypes.DeviceDiscoInfo_02:
                        MsgDeviceDisco_02.ParseDisco(rxbytes, data, dateTime);
                        MsgDeviceDisco_02.Parse(rxbytes, data);
                        break;

                    // Unlike the other discovery cases, System setup passes the packet time to
                    // Parse, not to ParseDisco.
                    case MsgTypes.SystemSetupInfo:
                        MsgSystemSetup.ParseDisco(rxbytes, data);
                        MsgSystemSetup.Parse(rxbytes, data, dateTime);
                        break;

                    case MsgTypes.CellNodeBypassInfo:
                        MsgCellNodeBypass.Parse(rxbytes, data, dateTime);
                        action?.Invoke(MsgUpdateStatus.CellNodeBypassInfo, dateTime, null);
                        break;

                    case MsgTypes.CellNodeBypassInfo_01:
                        MsgCellNodeBypass_01.Parse(rxbytes, data);
                        action?.Invoke(MsgUpdateStatus.CellNodeBypassInfo, dateTime, null);
                        break;

                    case MsgTypes.CellNodeStatusInfo:
                        MsgCellNodeStatus.Parse(rxbytes, data, dateTime);
                        action?.Invoke(MsgUpdateStatus.CellNodeStatusInfo, dateTime, null);
                        break;

                    case MsgTypes.CELLS_STATUS_INFO:
                        MsgCellNodeStatus_01.Parse(rxbytes, data);
                        action?.Invoke(MsgUpdateStatus.CellNodeStatusInfo, dateTime, null);
                        break;

                    case MsgTypes.CellNodeParamInfo:
                        MsgCellNodeParam.Parse(rxbytes, data, dateTime);
                        action?.Invoke(MsgUpdateStatus.CellNodeParamInfo, dateTime, null);
                        break;

                    case MsgTypes.CellsFullInfo:
                        MsgCellNodeFull.Parse(rxbytes, data);
                        action?.Invoke(MsgUpdateStatus.CellsFullInfo, dateTime, null);
                        break;

                    case MsgTypes.CmdReply_DeviceLink:
                        MsgDeviceLink.Parse(rxbytes, data);
                        action?.Invoke(MsgUpdateStatus.DeviceLink, dateTime, null);
                        break;

                    case MsgTypes.StatusRapidInfo:
                        MsgStatusRapid.Parse(rxbytes, data, dateTime);
                        action?.Invoke(MsgUpdateStatus.StatusRapidInfo, dateTime, null);
                        break;

                    case MsgTypes.StatusRapidInfo_02:
                        MsgStatusRapid_02.Parse(rxbytes, data);
                        action?.Invoke(MsgUpdateStatus.StatusRapidInfo, dateTime, null);
                        break;

                    case MsgTypes.StatusFastInfo:
                        MsgStatusFast.Parse(rxbytes, data, dateTime);
                        action?.Invoke(MsgUpdateStatus.StatusFastInfo, dateTime, null);
                        break;

                    case MsgTypes.StatusFastInfo_03:
                        MsgStatusFast_03.Parse(rxbytes, data);
                        action?.Invoke(MsgUpdateStatus.StatusFastInfo, dateTime, null);
                        break;

                    // Live display is the only group whose callback gets a schema. ParseBuffer
                    // runs after Parse on the same bytes, and its result becomes the third
                    // argument, while every other callback passes null.
                    case MsgTypes.StatusLiveDisplayInfo:
                        MsgStatusLiveDisplay.Parse(rxbytes, data);
                        action?.Invoke(MsgUpdateStatus.StatusLiveDisplayInfo, dateTime, MsgStatusLiveDisplay.ParseBuffer(rxbytes, data));
                        break;

                    case MsgTypes.StatusLiveDisplayInfo_02:
                        MsgStatusLiveDisplay_02.Parse(rxbytes, data);
                        action?.Invoke(MsgUpdateStatus.StatusLiveDisplayInfo, dateTime, MsgStatusLiveDisplay_02.ParseBuffer(rxbytes, data));
                        break;

                    case MsgTypes.StatusLiveDisplayInfo_03:
                        MsgStatusLiveDisplay_03.Parse(rxbytes, data);
                        action?.Invoke(MsgUpdateStatus.StatusLiveDisplayInfo, dateTime, MsgStatusLiveDisplay_03.ParseBuffer(rxbytes, data));
                        break;

                    case MsgTypes.ShuntSetupInfo:
                        MsgShuntSetup.Parse(rxbytes, data, dateTime);
                        action?.Invoke(MsgUpdateStatus.ShuntSetup, dateTime, null);
                        break;

                    case MsgTypes.RemoteStatusInfo:
                        MsgControlRemoteStatus.Parse(rxbytes, data, dateTime);
                        action?.Invoke(MsgUpdateStatus.ControlRemoteStatus, dateTime, null);
                        break;

                    case MsgTypes.SystemDiscoInfo:
                        MsgSystemDisco.ParseDisco(rxbytes, data, dateTime);
                        MsgSystemDisco.Parse(rxbytes, data);
                        break;

                    case MsgTypes.RemoteSetupInfo:
                        MsgControlRemoteSetup.Parse(rxbytes, data, dateTime);
                        action?.Invoke(MsgUpdateStatus.ControlRemoteSetup, dateTime, null);
                        break;

                    case MsgTypes.RemoteSetupInfo_02:
                        MsgControlRemoteSetup_02.Parse(rxbytes, data);
                        action?.Invoke(MsgUpdateStatus.ControlRemoteSetup, dateTime, null);
                        break;

                    case MsgTypes.CellNodeCommsInfo:
                        MsgCellNodeComms.Parse(rxbytes, data, dateTime);
                        action?.Invoke(MsgUpdateStatus.CellNodeCommsInfo, dateTime, null);
                        break;

                    // Event-log records are written to the cache only, and no callback is raised
                    // for them.
                    case MsgTypes.EventLog_Critical:
                        MsgEventLogCritical.Parse(rxbytes, data, dateTime);
                        break;

                    case MsgTypes.EventLog_Charge:
                        MsgEventLogCharge.Parse(rxbytes, data, dateTime);
                        break;

                    case MsgTypes.EventLog_Discharge:
                        MsgEventLogDischarge.Parse(rxbytes, data, dateTime);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds every byte, the checksum byte included, into a 64-bit sum and reports a fault
        /// unless the low 8 bits are zero. For example, bytes 0x10, 0x20 and 0xD0 sum to 0x100,
        /// which leaves remainder 0 and is accepted. Changing 0xD0 to 0xD1 gives 0x101, which
        /// leaves remainder 1 and is rejected.
        /// </summary>
        private static bool HasCheckSumFault(byte[] value)
        {
            var len = value.Length;
            UInt64 sum = 0;
            for (int i = 0; i < len; i++)
            {
                sum += value[i];
            }

            return (sum % 0x100 != 0);
        }
    }
}
