/*
 * Decodes the 82-byte system setup message either into the cache's single setup schema (Parse) or
 * into a per-system discovery record (ParseDisco). Parse skips the whole message when the schema's
 * DisableRefresh flag is set, checking the flag before taking the lock; otherwise it writes every
 * field under the schema lock, with the setup version written last. ParseDisco gets the record for
 * the ID at offset 10 from DataParser.CollectDisco, copies the identity and version fields, builds
 * the version text and returns the record.
 */
using System;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{

    /// <summary>
    /// System setup message coming from BMS Controller on Request-RX only
    /// Parses bytes array of length 82 bytes
    /// provides accessor methods to the different used elements
    /// </summary>
    public class MsgSystemSetup
    {
        internal const MsgTypes MsgType = MsgTypes.SystemSetupInfo; // RX message type id
        internal const int MsgLength = 82;
        public static void Parse(byte[] buffer, IDataCache data)
        {
            DateTime rxTime = DateTime.Now;
            MsgSystemSetup.Parse(buffer, data, rxTime);
        }
        public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }
            if (buffer.Length == MsgLength)
            {
                // view in system setup schema
                SystemSetupSchema setup = data.SystemSetup;
                // Returns quietly, leaving every field and the timestamp unchanged; the length
                // check has already run, so a wrong-sized buffer still throws even while refresh
                // is disabled.
                if (setup.DisableRefresh)
                {
                    return;
                }
                lock (setup.thisLock)
                {
                    setup.SystemID = BitConverter.ToUInt16(buffer, 10);
                    setup.HubID = BitConverter.ToUInt16(buffer, 12);
                    setup.SysCode = MsgConverter.ToCleanString(buffer, 14, 8);
                    setup.SysName = MsgConverter.ToCleanString(buffer, 22, 20);
                    setup.AssetCode = MsgConverter.ToCleanString(buffer, 42, 20);
                    // Flags come from bytes 62 and 63: byte 62 supplies bits zero to two, and byte
                    // 63 supplies bits one and two.
                    setup.AllowTechAuthUsb = MsgConverter.ToBit(buffer, 62, BitPosition.Zero);
                    setup.AllowTechAuthWifi = MsgConverter.ToBit(buffer, 62, BitPosition.One);
                    setup.AllowTechAuthMqtt = MsgConverter.ToBit(buffer, 62, BitPosition.Two);
                    setup.AllowProgUpdateWifi = MsgConverter.ToBit(buffer, 63, BitPosition.One);
                    setup.AllowProgUpdateMqtt = MsgConverter.ToBit(buffer, 63, BitPosition.Two);
                    setup.PresetID = BitConverter.ToUInt16(buffer, 64);
                    setup.FirmwareVers = BitConverter.ToUInt16(buffer, 66);
                    setup.HardwareVers = BitConverter.ToUInt16(buffer, 68);
                    setup.SerialNo = BitConverter.ToUInt32(buffer, 70);
                    // Four single-byte flags sit at 74 to 77, and any nonzero byte reads as true.
                    setup.ShowScheduler = BitConverter.ToBoolean(buffer, 74);
                    setup.ShowStripCycle = BitConverter.ToBoolean(buffer, 75);
                    setup.ShowMqtt = BitConverter.ToBoolean(buffer, 76);
                    setup.AllowQuickSession = BitConverter.ToBoolean(buffer, 77);
                    // The four bytes at 78 to 81 end exactly at the last byte of the 82-byte
                    // message.
                    setup.QuickSessionInterval = BitConverter.ToUInt32(buffer, 78);
                    setup.CollectRxTime = rxTime;
                    // Because this comes after CollectRxTime and every other field, a change in
                    // this value means the fields above already hold this message's data.
                    setup.SetupVers = buffer[8]; // <- this is supposed to be last
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
        public static DiscoSystemSchema ParseDisco(byte[] buffer, IDataCache data)
        {
            DiscoSystemSchema disRecord = null;
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }
            if (buffer.Length == MsgLength)
            {
                // The key is read from offset 10, the same bytes that are then stored as SystemID.
                var SUID = BitConverter.ToUInt16(buffer, 10);
                disRecord = DataParser.CollectDisco(data, SUID);
                lock (disRecord.thisLock)
                {
                    disRecord.SystemID  = BitConverter.ToUInt16(buffer, 10);
                    disRecord.HubID     = BitConverter.ToUInt16(buffer, 12);
                    disRecord.SysCode   = MsgConverter.ToCleanString(buffer, 14, 8);
                    disRecord.SysName   = MsgConverter.ToCleanString(buffer, 22, 20);
                    disRecord.AssetCode = MsgConverter.ToCleanString(buffer, 42, 20);
                    disRecord.FirmwareVers = BitConverter.ToUInt16(buffer, 66);
                    disRecord.HardwareVers = BitConverter.ToUInt16(buffer, 68);
                    disRecord.SerialNo = BitConverter.ToUInt32(buffer, 70);
                    // As in the discovery message, the second version byte comes first: offset 66
                    // holding 1 and offset 67 holding 3 give "3.1".
                    disRecord.FwVersText = String.Format("{1}.{0}", buffer[66], buffer[67]);
                    disRecord.HwVersText = String.Format("{1}.{0}", buffer[68], buffer[69]);
                    disRecord.FwBuildText = disRecord.BuildNo == 0 ? disRecord.FwVersText : String.Format("{0}.{1}", disRecord.FwVersText, disRecord.BuildNo);
                    disRecord.HwBatchText = disRecord.HwBatchNo == 0 ? disRecord.HwVersText : String.Format("{0}.{1}", disRecord.HwVersText, disRecord.HwBatchNo);
                    // The record is stamped with the current time at this point, since this method
                    // takes no receive time.
                    disRecord.CollectRxTime = DateTime.Now;
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
            return disRecord;
        }
    }
}
