/*
 * Decodes a 74-byte system setup message whose layout differs from the shorter ones. The setup
 * version is at 8, and the text fields start at 10. The flags and quick-session interval follow at
 * 58-63, with preset, firmware, hardware and serial number at 64-73. System and hub IDs stay at 4
 * and 6. Parse writes the cache's SystemSetup record unless refresh is disabled, while ParseDisco
 * writes and returns the DiscoSystemSchema entry for the system ID.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    using System;

    using Garlelio.Core.ToolkitBase.Data.Schema;
    using Garlelio.Core.ToolkitBase.Data.Types;
    using Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    ///     Message type E4
    /// </summary>
    public class MsgSystemSetup_04
    {
        internal const MsgTypes MsgType = MsgTypes.SystemSetupInfo_04;

        /// <summary>
        /// The exact byte length both methods require.
        /// </summary>
        internal const int MsgLength = 74;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            // Other lengths throw ArgumentOutOfRangeException instead of being parsed partially.
            if (buffer.Length == MsgLength)
            {
                SystemSetupSchema s = data.SystemSetup;
                // A disabled record skips the message before the lock.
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
                    // Any non-zero byte at 58 or 59 reads as true.
                    s.AllowTechAuthUsb = BitConverter.ToBoolean(buffer, 58);
                    s.AllowQuickSession = BitConverter.ToBoolean(buffer, 59);
                    // Four bytes at 60-63 in platform byte order.
                    s.QuickSessionInterval = BitConverter.ToUInt32(buffer, 60);
                    s.PresetID = BitConverter.ToUInt16(buffer, 64);
                    s.FirmwareVers = BitConverter.ToUInt16(buffer, 66);
                    s.HardwareVers = BitConverter.ToUInt16(buffer, 68);
                    s.SerialNo = BitConverter.ToUInt32(buffer, 70);
                    // The Wifi permission copies the USB flag, since this layout has no byte for
                    // it.
                    s.AllowTechAuthWifi = s.AllowTechAuthUsb;
                    // Settings this layout lacks are reset, so values from an earlier message do
                    // not remain.
                    s.AllowTechAuthMqtt = false;
                    s.AllowProgUpdateWifi = false;
                    s.AllowProgUpdateMqtt = false;
                    s.ShowScheduler = false;
                    s.ShowStripCycle = false;
                    s.SystemID = BitConverter.ToUInt16(buffer, 4);
                    s.HubID = BitConverter.ToUInt16(buffer, 6);
                    s.CollectRxTime = DateTime.Now;
                    // The setup version now sits at byte 8 rather than after the text fields.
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
                // Obtained by system ID and locked next; a null result would throw at the lock.
                discoSystem = DataParser.CollectDisco(data, systemID);

                lock (discoSystem.thisLock)
                {
                    // The offsets follow this message's layout, not the base 66-byte one.
                    discoSystem.SysCode = MsgConverter.ToCleanString(buffer, 10, 8);
                    discoSystem.SysName = MsgConverter.ToCleanString(buffer, 18, 20);
                    discoSystem.AssetCode = MsgConverter.ToCleanString(buffer, 38, 20);
                    discoSystem.FirmwareVers = BitConverter.ToUInt16(buffer, 66);
                    discoSystem.HardwareVers = BitConverter.ToUInt16(buffer, 68);
                    discoSystem.SerialNo = BitConverter.ToUInt32(buffer, 70);

                    // The firmware text now comes from bytes 66 and 67, high byte first: bytes 1
                    // and 3 give "3.1".
                    discoSystem.FwVersText = string.Format("{1}.{0}", buffer[66], buffer[67]);
                    discoSystem.HwVersText = string.Format("{1}.{0}", buffer[68], buffer[69]);
                    // BuildNo comes from the existing entry. A non-zero 5 gives "3.1.5", and zero
                    // leaves "3.1"; HwBatchNo works the same way.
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
                // A wrong length throws before the entry changes.
                throw new ArgumentOutOfRangeException();
            }

            return discoSystem;
        }
    }
}
