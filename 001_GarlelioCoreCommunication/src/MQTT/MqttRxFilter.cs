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
        public static void ProcessPayload(byte[] rxbytes, IDataCache data, Action<MsgUpdateStatus, DateTime, IDataSchema> action)
        {
            try
            {
                if (rxbytes == null)
                {
                    throw new ArgumentNullException();
                }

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

                var dateTime = rxbytes.ToDateTime(MsgIndex.SupPassedTimeS);
                ushort seq = BitConverter.ToUInt16(rxbytes, MsgIndex.BusSeq);
                DataParser.UpdatePayloadRxTimestamp(data, seq, dateTime);

                var Opcode = MsgTypeHelper.Convert(ref rxbytes);
                switch (Opcode)
                {
                    case MsgTypes.ChargeRapidData_03:
                        MsgDeviceDisco_03.ParseDisco(rxbytes, data, dateTime);
                        MsgDeviceDisco_03.Parse(rxbytes, data);
                        break;

                    case MsgTypes.ChargeRapidData_02:
                        MsgDeviceDisco_02.ParseDisco(rxbytes, data, dateTime);
                        MsgDeviceDisco_02.Parse(rxbytes, data);
                        break;

                    case MsgTypes.ChargeRapidData:
                        MsgSystemSetup.ParseDisco(rxbytes, data);
                        MsgSystemSetup.Parse(rxbytes, data, dateTime);
                        break;

                    case MsgTypes.CellStatus:
                        MsgCellNodeBypass.Parse(rxbytes, data, dateTime);
                        action?.Invoke(MsgUpdateStatus.Bypass, dateTime, null);
                        break;

                    case MsgTypes.CellStatus_01:
                        MsgCellNodeBypass_01.Parse(rxbytes, data);
                        action?.Invoke(MsgUpdateStatus.Bypass, dateTime, null);
                        break;

                    case MsgTypes.CellStatus_02:
                        MsgCellNodeStatus.Parse(rxbytes, data, dateTime);
                        action?.Invoke(MsgUpdateStatus.Status, dateTime, null);
                        break;

                    case MsgTypes.CellStatus_03:
                        MsgCellNodeStatus_01.Parse(rxbytes, data);
                        action?.Invoke(MsgUpdateStatus.Status, dateTime, null);
                        break;

                    case MsgTypes.CellSetup:
                        MsgCellNodeParam.Parse(rxbytes, data, dateTime);
                        action?.Invoke(MsgUpdateStatus.Params, dateTime, null);
                        break;

                    case MsgTypes.CellFullStatus:
                        MsgCellNodeFull.Parse(rxbytes, data);
                        action?.Invoke(MsgUpdateStatus.Full, dateTime, null);
                        break;

                    case MsgTypes.RapidData_02:
                        MsgStatusRapid.Parse(rxbytes, data, dateTime);
                        action?.Invoke(MsgUpdateStatus.Rapid, dateTime, null);
                        break;

                    case MsgTypes.RapidData_03:
                        MsgStatusRapid_02.Parse(rxbytes, data);
                        action?.Invoke(MsgUpdateStatus.Rapid, dateTime, null);
                        break;

                    case MsgTypes.RapidData_04:
                        MsgStatusFast.Parse(rxbytes, data, dateTime);
                        action?.Invoke(MsgUpdateStatus.Fast, dateTime, null);
                        break;

                    case MsgTypes.RapidData_05:
                        MsgStatusFast_03.Parse(rxbytes, data);
                        action?.Invoke(MsgUpdateStatus.Fast, dateTime, null);
                        break;

                    case MsgTypes.CurrentData_77:
                        MsgStatusLiveDisplay.Parse(rxbytes, data);
                        action?.Invoke(MsgUpdateStatus.LiveDisplay, dateTime, MsgStatusLiveDisplay.ParseBuffer(rxbytes, data));
                        break;

                    case MsgTypes.CurrentData_78:
                        MsgStatusLiveDisplay_02.Parse(rxbytes, data);
                        action?.Invoke(MsgUpdateStatus.LiveDisplay, dateTime, MsgStatusLiveDisplay_02.ParseBuffer(rxbytes, data));
                        break;

                    case MsgTypes.CurrentData_79:
                        MsgStatusLiveDisplay_03.Parse(rxbytes, data);
                        action?.Invoke(MsgUpdateStatus.LiveDisplay, dateTime, MsgStatusLiveDisplay_03.ParseBuffer(rxbytes, data));
                        break;

                    case MsgTypes.CurrentData_80:
                        MsgShuntSetup.Parse(rxbytes, data, dateTime);
                        action?.Invoke(MsgUpdateStatus.Shunt, dateTime, null);
                        break;

                    case MsgTypes.CurrentData_81:
                        MsgControlRemoteStatus.Parse(rxbytes, data, dateTime);
                        action?.Invoke(MsgUpdateStatus.Supervisor, dateTime, null);
                        break;

                    case MsgTypes.CurrentData_82:
                        MsgSystemDisco.ParseDisco(rxbytes, data, dateTime);
                        MsgSystemDisco.Parse(rxbytes, data);
                        break;

                    case MsgTypes.CurrentData_83:
                        MsgControlRemoteSetup.Parse(rxbytes, data, dateTime);
                        action?.Invoke(MsgUpdateStatus.SupervisorSetup, dateTime, null);
                        break;

                    case MsgTypes.CurrentData_84:
                        MsgControlRemoteSetup_02.Parse(rxbytes, data);
                        action?.Invoke(MsgUpdateStatus.SupervisorSetup, dateTime, null);
                        break;

                    case MsgTypes.CurrentData_85:
                        MsgCellNodeComms.Parse(rxbytes, data, dateTime);
                        action?.Invoke(MsgUpdateStatus.Comms, dateTime, null);
                        break;

                    case MsgTypes.CurrentData_110:
                        MsgEventLogCritical.Parse(rxbytes, data, dateTime);
                        break;

                    case MsgTypes.CurrentData_111:
                        MsgEventLogCharge.Parse(rxbytes, data, dateTime);
                        break;

                    case MsgTypes.CurrentData_112:
                        MsgEventLogDischarge.Parse(rxbytes, data, dateTime);
                        break;
                }
            }
            catch
            {
            }
        }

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
