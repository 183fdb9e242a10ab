/*
 * Decodes a 76-byte system setup message: the 74-byte layout plus scheduler and strip-cycle
 * display flags at bytes 74 and 75. Parse writes all decoded fields into the cache's SystemSetup
 * record under its lock, unless refresh is disabled. ParseDisco writes and returns the
 * DiscoSystemSchema entry for the system ID in bytes 4-5, using only the identity, text and
 * version fields. In both, any length other than 76 throws ArgumentOutOfRangeException.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    using System;

    using Garlelio.Core.ToolkitBase.Data.Schema;
    using Garlelio.Core.ToolkitBase.Data.Types;
    using Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    ///     Message type E5
    /// </summary>
    public class MsgSystemSetup_05
    {
        internal const MsgTypes MsgType = MsgTypes.SystemSetupInfo_05;

        /// <summary>
        /// The exact byte length both methods require.
        /// </summary>
        internal const int MsgLength = 76;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            // Shorter setup layouts are rejected here, even though their leading bytes match.
            if (buffer.Length == MsgLength)
            {
                SystemSetupSchema s = data.SystemSetup;
                // A disabled record drops the message silently.
                if (s.DisableRefresh)
                {
                    return;
                }

                lock (s.thisLock)
                {
                    // The text fields are fixed-width: code 10-17, name 18-37, asset code 38-57.
                    // Byte 9 is not read.
                    s.SysCode = MsgConverter.ToCleanString(buffer, 10, 8);
                    s.SysName = MsgConverter.ToCleanString(buffer, 18, 20);
                    s.AssetCode = MsgConverter.ToCleanString(buffer, 38, 20);
                    // Any non-zero byte counts as true for this flag and for the others read with
                    // ToBoolean.
                    s.AllowTechAuthUsb = BitConverter.ToBoolean(buffer, 58);
                    s.AllowQuickSession = BitConverter.ToBoolean(buffer, 59);
                    // Four bytes at 60-63 in platform byte order.
                    s.QuickSessionInterval = BitConverter.ToUInt32(buffer, 60);
                    s.PresetID = BitConverter.ToUInt16(buffer, 64);
                    s.FirmwareVers = BitConverter.ToUInt16(buffer, 66);
                    s.HardwareVers = BitConverter.ToUInt16(buffer, 68);
                    s.SerialNo = BitConverter.ToUInt32(buffer, 70);
                    // The two display flags exist only in this layout, so this is the only setup
                    // message that sets them from data.
                    s.ShowScheduler = BitConverter.ToBoolean(buffer, 74);
                    s.ShowStripCycle = BitConverter.ToBoolean(buffer, 75);
                    s.SystemID = BitConverter.ToUInt16(buffer, 4);
                    s.HubID = BitConverter.ToUInt16(buffer, 6);
                    // The Wifi permission mirrors the USB flag; the remaining permissions have no
                    // bytes and are reset.
                    s.AllowTechAuthWifi = s.AllowTechAuthUsb;
                    s.AllowTechAuthMqtt = false;
                    s.AllowProgUpdateWifi = false;
                    s.AllowProgUpdateMqtt = false;
                    s.CollectRxTime = DateTime.Now;
                    // The setup version is at byte 8.
                    s.SetupVers = buffer[8];
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        ///     Extract to DiscoSystemSchema
        /// </summary>
        public static DiscoSystemSchema ParseDisco(byte[] buffer, IDataCache data)
        {
            DiscoSystemSchema discoSystem = null;

            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            if (buffer.Length == MsgLength)
            {
                // Get respective DiscoSystem instance
                ushort systemID = BitConverter.ToUInt16(buffer, 4);
                // The entry for this system ID is locked next, so a null result would throw there.
                discoSystem = DataParser.CollectDisco(data, systemID);

                lock (discoSystem.thisLock)
                {
                    discoSystem.SysCode = MsgConverter.ToCleanString(buffer, 10, 8);
                    discoSystem.SysName = MsgConverter.ToCleanString(buffer, 18, 20);
                    discoSystem.AssetCode = MsgConverter.ToCleanString(buffer, 38, 20);
                    discoSystem.FirmwareVers = BitConverter.ToUInt16(buffer, 66);
                    discoSystem.HardwareVers = BitConverter.ToUInt16(buffer, 68);
                    discoSystem.SerialNo = BitConverter.ToUInt32(buffer, 70);

                    // Bytes 66 and 67 are printed high byte first: bytes 7 and 2 give "2.7", while
                    // FirmwareVers holds the same bytes as one ushort.
                    discoSystem.FwVersText = string.Format("{1}.{0}", buffer[66], buffer[67]);
                    discoSystem.HwVersText = string.Format("{1}.{0}", buffer[68], buffer[69]);
                    // BuildNo is taken from the existing entry, since this message does not carry
                    // it. The text becomes "2.7.11" for BuildNo 11 and stays "2.7" for 0; the
                    // hardware text uses HwBatchNo alike.
                    discoSystem.FwBuildText = discoSystem.BuildNo == 0
                        ? discoSystem.FwVersText
                        : string.Format("{0}.{1}", discoSystem.FwVersText, discoSystem.BuildNo);
                    discoSystem.HwBatchText = discoSystem.HwBatchNo == 0
                        ? discoSystem.HwVersText
                        : string.Format("{0}.{1}", discoSystem.HwVersText, discoSystem.HwBatchNo);

                    discoSystem.HubID = BitConverter.ToUInt16(buffer, 6);
                    discoSystem.CollectRxTime = DateTime.Now;
                }
            }
            else
            {
                // A wrong length throws before the entry is touched.
                throw new ArgumentOutOfRangeException();
            }

            return discoSystem;
        }
    }
}
