/*
 * Decodes two Wi-Fi command replies into the data cache. MsgWifiNearbyList walks a variable-length
 * list of 35-byte access-point records and stores each one in a per-index record from
 * DataParser.CollectWifiNearbyAp, or calls DataParser.WatchDog_WifiNearby when the previous-index
 * byte is negative. MsgWifiStatus reads a fixed 58-byte reply into the system status schema and
 * formats the hardware address, the local IPv4 address and the network name as text.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{

    /// <summary>
    /// Response of CMD requests
    /// CMD_REP_WifiNearbyList
    /// Parses bytes array of different length bytes, each access point record is 35 bytes starting at byte 12
    /// provides accessor methods to the different used elements
    /// </summary>
    public class MsgWifiNearbyList
    {
        internal const MsgTypes MsgType = MsgTypes.CmdReply_WifiNearbyList; // RX message type id        
        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }
            // There is no length check; any failure while reading, such as an index past the end
            // of the buffer, is rethrown as an ArgumentException that carries the class name and
            // the original exception.
            try
            {
                byte buffLen = buffer[8];
                byte lidCount = buffer[9];
                sbyte prevLid = (sbyte)buffer[10];
                sbyte currentLid = (sbyte)buffer[11];
                int start = 12;

                // Byte 10 is read as signed, so any value from 128 up counts as negative and takes
                // the watchdog branch.
                if (prevLid > -1)
                {
                    // The range is inclusive: prevLid 3 and currentLid 5 store indexes 3, 4 and 5
                    // from offsets 12, 47 and 82, which needs at least 117 bytes; if currentLid is
                    // below prevLid, nothing is stored.
                    for (sbyte loop = prevLid; loop <= currentLid; loop++)
                    {
                        WifiNearbyApSchema rssiRecord = DataParser.CollectWifiNearbyAp(data, (UInt16)loop);
                        lock (rssiRecord.thisLock)
                        {
                            // Within a record, bytes +1 to +34 are read: a signed RSSI, the
                            // security type, then a 32-byte SSID.
                            rssiRecord.Rssi = (sbyte) buffer[start + 1];
                            rssiRecord.SecType = buffer[start + 2];
                            rssiRecord.Ssid = MsgConverter.ToCleanString(buffer, start + 3, 32);
                            start += 35;
                        }
                    }
                }
                else // -1 => backtrack to get old scan
                {
                    DataParser.WatchDog_WifiNearby(data);
                }
            }
            catch (Exception ex)
            {
                throw new ArgumentException(typeof(MsgWifiNearbyList).Name, ex);
            }
        }
    }


    /// <summary>
    /// Response of CMD requests
    /// CMD_REP_WifiStatus
    /// Parses bytes array length of 58 bytes
    /// provides accessor methods to the different used elements
    /// </summary>
    public class MsgWifiStatus
    {
        internal const MsgTypes MsgType = MsgTypes.CmdReply_WifiStatus; // RX message type id        
        internal const int MsgLength = 58;
        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }
            if (buffer.Length == MsgLength)
            {
                SystemStatusSchema sts = data.SystemStatus;
                lock (sts.thisLock)
                {
                    sts.WifiState = (WifiOpStates)buffer[8];
                    sts.WifiTxCmdTicks = buffer[9];
                    sts.WifiRxCmdTicks = buffer[10];
                    sts.WifiRxUnknownTicks = buffer[11];
                    sts.WifiRssi = (sbyte)buffer[12];
                    sts.WifiStatus = buffer[13];

                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    // Bytes 14 to 19 become six two-digit uppercase hex pairs joined by colons,
                    // for example 0A:1B:2C:3D:4E:5F.
                    sb.AppendFormat("{0:X2}:", buffer[14]);
                    sb.AppendFormat("{0:X2}:", buffer[15]);
                    sb.AppendFormat("{0:X2}:", buffer[16]);
                    sb.AppendFormat("{0:X2}:", buffer[17]);
                    sb.AppendFormat("{0:X2}:", buffer[18]);
                    sb.AppendFormat("{0:X2}", buffer[19]);
                    sts.WifiMacAddr = sb.ToString();

                    sts.WifiLocalip = String.Format("{0}.{1}.{2}.{3}", buffer[22], buffer[23], buffer[24], buffer[25]);
                    // The 32-byte SSID at offset 26 ends exactly at byte 57, the last byte of the
                    // message.
                    sts.WifiSSID = MsgConverter.ToCleanString(buffer, 26, 32);

                    sts.CollectRxTime = DateTime.Now;
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
