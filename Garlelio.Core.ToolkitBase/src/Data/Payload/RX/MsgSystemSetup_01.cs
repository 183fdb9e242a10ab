/*
 * Decodes a 66-byte system setup message into one of two places. Parse writes the cache's single
 * SystemSetup record. ParseDisco writes the DiscoSystemSchema entry obtained from
 * DataParser.CollectDisco for the system ID in bytes 4-5. Both use the same layout: system ID at
 * 4, hub ID at 6, preset at 8, firmware and hardware versions at 10 and 12, serial number at 14,
 * then text fields for code, name and asset code ending at byte 66. Only Parse checks a refresh
 * lock, and only ParseDisco returns the updated object.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    using System;

    using Garlelio.Core.ToolkitBase.Data.Schema;
    using Garlelio.Core.ToolkitBase.Data.Types;
    using Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    ///     Message type E1
    /// </summary>
    public class MsgSystemSetup_01
    {
        internal const MsgTypes MsgType = MsgTypes.SystemSetupInfo_01;

        /// <summary>
        /// The exact byte length both methods require.
        /// </summary>
        internal const int MsgLength = 66;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            // Any other length throws ArgumentOutOfRangeException, so nothing is parsed partially.
            if (buffer.Length == MsgLength)
            {
                SystemSetupSchema s = data.SystemSetup;
                // When refresh is disabled, the message is dropped silently before the lock is
                // taken.
                if (s.DisableRefresh)
                {
                    return;
                }

                lock (s.thisLock)
                {
                    s.PresetID = BitConverter.ToUInt16(buffer, 8);
                    s.FirmwareVers = BitConverter.ToUInt16(buffer, 10);
                    s.HardwareVers = BitConverter.ToUInt16(buffer, 12);
                    s.SerialNo = BitConverter.ToUInt32(buffer, 14);
                    // The code is an 8-byte field at 18-25. Name and asset code follow as 20-byte
                    // fields at 26 and 46.
                    s.SysCode = MsgConverter.ToCleanString(buffer, 18, 8);
                    s.SysName = MsgConverter.ToCleanString(buffer, 26, 20);
                    s.AssetCode = MsgConverter.ToCleanString(buffer, 46, 20);
                    // This layout carries none of these settings, so they are reset to zero or
                    // false instead of keeping values from an earlier message.
                    s.SetupVers = 0;
                    s.AllowTechAuthUsb = false;
                    s.AllowTechAuthWifi = false;
                    s.AllowTechAuthMqtt = false;
                    s.AllowProgUpdateWifi = false;
                    s.AllowProgUpdateMqtt = false;
                    s.AllowQuickSession = false;
                    s.QuickSessionInterval = 0;
                    s.ShowScheduler = false;
                    s.ShowStripCycle = false;
                    s.SystemID = BitConverter.ToUInt16(buffer, 4);
                    s.HubID = BitConverter.ToUInt16(buffer, 6);
                    // The time stamp is taken when parsing runs, as local time.
                    s.CollectRxTime = DateTime.Now;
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
                // The object is obtained by system ID. Locking on it would throw if CollectDisco
                // returned null.
                discoSystem = DataParser.CollectDisco(data, systemID);

                lock (discoSystem.thisLock)
                {
                    discoSystem.FirmwareVers = BitConverter.ToUInt16(buffer, 10);
                    discoSystem.HardwareVers = BitConverter.ToUInt16(buffer, 12);
                    discoSystem.SerialNo = BitConverter.ToUInt32(buffer, 14);
                    discoSystem.SysCode = MsgConverter.ToCleanString(buffer, 18, 8);
                    discoSystem.SysName = MsgConverter.ToCleanString(buffer, 26, 20);
                    discoSystem.AssetCode = MsgConverter.ToCleanString(buffer, 46, 20);

                    // Bytes 10 and 11 print high byte first: bytes 5 and 2 give "2.5".
                    // BitConverter on a little-endian machine reads the same pair as 0x0205.
                    discoSystem.FwVersText = string.Format("{1}.{0}", buffer[10], buffer[11]);
                    discoSystem.HwVersText = string.Format("{1}.{0}", buffer[12], buffer[13]);
                    // BuildNo is not set here; whatever the entry already holds is appended when
                    // it is non-zero. BuildNo 17 turns "2.5" into "2.5.17", and HwBatchNo works
                    // the same way for hardware.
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
                // A wrong length throws before any field of the entry is touched.
                throw new ArgumentOutOfRangeException();
            }

            return discoSystem;
        }
    }
}
