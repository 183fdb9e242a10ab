/*
 * Decodes a 67-byte system setup message. The layout matches the 66-byte one, with a setup version
 * byte appended at offset 66. Parse fills the cache's SystemSetup record unless refresh is
 * disabled. ParseDisco fills and returns the DiscoSystemSchema entry for the system ID in bytes
 * 4-5 and leaves preset and setup version untouched. Neither method catches exceptions, so a wrong
 * length surfaces as ArgumentOutOfRangeException.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    using System;

    using Garlelio.Core.ToolkitBase.Data.Schema;
    using Garlelio.Core.ToolkitBase.Data.Types;
    using Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    ///     Message type E2
    /// </summary>
    public class MsgSystemSetup_02
    {
        internal const MsgTypes MsgType = MsgTypes.SystemSetupInfo_02;

        /// <summary>
        /// The exact byte length both methods require.
        /// </summary>
        internal const int MsgLength = 67;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            // Lengths of 66 or 68 are rejected too; each layout is accepted only by its own class.
            if (buffer.Length == MsgLength)
            {
                SystemSetupSchema s = data.SystemSetup;
                // A disabled record skips the whole message without taking the lock.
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
                    // The text fields are fixed-width: code 18-25, name 26-45, asset code 46-65.
                    s.SysCode = MsgConverter.ToCleanString(buffer, 18, 8);
                    s.SysName = MsgConverter.ToCleanString(buffer, 26, 20);
                    s.AssetCode = MsgConverter.ToCleanString(buffer, 46, 20);
                    // The only byte beyond the 66-byte layout; it is stored as is.
                    s.SetupVers = buffer[66];
                    // Settings this layout lacks are reset to false or zero so that stale values
                    // do not remain.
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
                    // Local time at parse, not the time the message arrived.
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
                // Lookup by system ID; the entry is locked next, so a null result would throw
                // there.
                discoSystem = DataParser.CollectDisco(data, systemID);

                lock (discoSystem.thisLock)
                {
                    discoSystem.FirmwareVers = BitConverter.ToUInt16(buffer, 10);
                    discoSystem.HardwareVers = BitConverter.ToUInt16(buffer, 12);
                    discoSystem.SerialNo = BitConverter.ToUInt32(buffer, 14);
                    discoSystem.SysCode = MsgConverter.ToCleanString(buffer, 18, 8);
                    discoSystem.SysName = MsgConverter.ToCleanString(buffer, 26, 20);
                    discoSystem.AssetCode = MsgConverter.ToCleanString(buffer, 46, 20);

                    // Bytes 10 and 11 are shown high byte first: bytes 3 and 1 give "1.3".
                    // FirmwareVers holds the same two bytes as one ushort.
                    discoSystem.FwVersText = string.Format("{1}.{0}", buffer[10], buffer[11]);
                    discoSystem.HwVersText = string.Format("{1}.{0}", buffer[12], buffer[13]);
                    // BuildNo comes from the existing entry, not from this message. A value of 0
                    // leaves just the version text, while 9 gives "1.3.9"; HwBatchText follows the
                    // same rule.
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
                // A wrong length throws before the entry is modified.
                throw new ArgumentOutOfRangeException();
            }

            return discoSystem;
        }
    }
}
