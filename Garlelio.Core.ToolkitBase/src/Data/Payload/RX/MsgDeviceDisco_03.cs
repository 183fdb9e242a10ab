/*
 * Decodes a fixed 70-byte device discovery reply into shared data-cache objects. Parse writes the
 * device's version, serial, code and ID fields into the cache's SystemSetup, and its clock and
 * Wi-Fi MAC into SystemStatus, each under that object's own lock. ParseDisco writes the same
 * identity fields, plus derived version text, into the DiscoSystemSchema that
 * DataParser.CollectDisco returns for the hub ID at offset 4, and returns it. Multi-byte fields
 * are read with BitConverter, so in the running machine's byte order.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;
using System.Text;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

public class MsgDeviceDisco_03
{
    internal const MsgTypes MsgType = MsgTypes.DeviceDiscoInfo_03;
    /// <summary>
    /// Both parsers accept only this exact buffer length; a shorter or longer buffer raises
    /// ArgumentOutOfRangeException before any field is written.
    /// </summary>
    internal const int MsgLength = 70;

    public static void Parse(byte[] buffer, IDataCache data)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException();
        }

        if (buffer.Length == MsgLength)
        {
            // One timestamp is taken before either lock, so setup and status record the same
            // receive time.
            DateTime rxTime = DateTime.Now;

            SystemSetupSchema setup = data.SystemSetup;
            // Setup and status are locked one after the other, not together, so a reader may see
            // the new setup before the new status.
            lock (setup.thisLock)
            {
                setup.HardwareVers = BitConverter.ToUInt16(buffer, 8);
                setup.FirmwareVers = BitConverter.ToUInt16(buffer, 10);
                setup.BuildNo = BitConverter.ToUInt16(buffer, 12);
                setup.SerialNo = BitConverter.ToUInt32(buffer, 14);
                setup.SysCode = MsgConverter.ToCleanString(buffer, 18, 8);
                setup.SystemID = BitConverter.ToUInt16(buffer, 30);
                setup.HubID = BitConverter.ToUInt16(buffer, 32);
                setup.HwBatchNo = BitConverter.ToUInt16(buffer, 34);
                setup.CollectRxMisc = rxTime;
            }

            SystemStatusSchema status = data.SystemStatus;
            lock (status.thisLock)
            {
                status.DeviceTime = MsgConverter.ToDateTime(buffer, 26);
                // Bytes 36 to 41 become uppercase two-digit hex pairs joined by colons, e.g. 0A 1B
                // 2C 3D 4E 5F gives 0A:1B:2C:3D:4E:5F, with no trailing colon.
                StringBuilder mac = new StringBuilder();
                mac.AppendFormat("{0:X2}:", buffer[36]);
                mac.AppendFormat("{0:X2}:", buffer[37]);
                mac.AppendFormat("{0:X2}:", buffer[38]);
                mac.AppendFormat("{0:X2}:", buffer[39]);
                mac.AppendFormat("{0:X2}:", buffer[40]);
                mac.AppendFormat("{0:X2}", buffer[41]);
                status.WifiMacAddr = mac.ToString();
                status.CollectRxMisc = rxTime;
            }
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
    }

    public static DiscoSystemSchema ParseDisco(byte[] buffer, IDataCache data)
    {
        // Stamps the current local time; the other overload lets a caller supply the receive time.
        DateTime rxTime = DateTime.Now;
        return ParseDisco(buffer, data, rxTime);
    }

    public static DiscoSystemSchema ParseDisco(byte[] buffer, IDataCache data, DateTime rxTime)
    {
        DiscoSystemSchema discoSystem = null;

        if (buffer == null)
        {
            throw new ArgumentNullException();
        }

        if (buffer.Length == MsgLength)
        {
            ushort hubID = BitConverter.ToUInt16(buffer, 4);
            // The schema to fill is chosen by the hub ID at offset 4, which is separate from the
            // HubID field read at offset 32.
            discoSystem = DataParser.CollectDisco(data, hubID);

            lock (discoSystem.thisLock)
            {
                discoSystem.HardwareVers = BitConverter.ToUInt16(buffer, 8);
                discoSystem.FirmwareVers = BitConverter.ToUInt16(buffer, 10);
                discoSystem.BuildNo = BitConverter.ToUInt16(buffer, 12);
                discoSystem.SerialNo = BitConverter.ToUInt32(buffer, 14);
                discoSystem.SysCode = MsgConverter.ToCleanString(buffer, 18, 8);
                discoSystem.SystemID = BitConverter.ToUInt16(buffer, 30);
                discoSystem.HubID = BitConverter.ToUInt16(buffer, 32);
                discoSystem.HwBatchNo = BitConverter.ToUInt16(buffer, 34);

                // Version text puts the second byte first: bytes 8 and 9 holding 5 and 2 give
                // "2.5".
                discoSystem.HwVersText = $"{buffer[9]}.{buffer[8]}";
                discoSystem.FwVersText = $"{buffer[11]}.{buffer[10]}";
                // A zero build or batch number leaves the text unchanged; otherwise it is
                // appended, so FwVersText "1.3" with build 42 gives "1.3.42".
                discoSystem.FwBuildText = discoSystem.BuildNo == 0 ? discoSystem.FwVersText : $"{discoSystem.FwVersText}.{discoSystem.BuildNo}";
                discoSystem.HwBatchText = discoSystem.HwBatchNo == 0 ? discoSystem.HwVersText : $"{discoSystem.HwVersText}.{discoSystem.HwBatchNo}";

                discoSystem.CollectRxTime = rxTime;
            }
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }


        // Reaching here means the length check passed and the schema was locked, so this is the
        // object CollectDisco returned.
        return discoSystem;
    }
}
