/*
 * Decodes a 68-byte system setup message. It keeps the 66-byte base layout and adds a
 * technician-authorisation flag at 66 and a setup version at 67. Parse writes the cache's
 * SystemSetup record under its lock unless refresh is disabled. ParseDisco writes the
 * DiscoSystemSchema entry for the system ID in bytes 4-5 and returns it, using only the base
 * fields. Any other length throws ArgumentOutOfRangeException in both.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    using System;

    using Garlelio.Core.ToolkitBase.Data.Schema;
    using Garlelio.Core.ToolkitBase.Data.Types;
    using Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    ///     Message type E3
    /// </summary>
    public class MsgSystemSetup_03
    {
        internal const MsgTypes MsgType = MsgTypes.SystemSetupInfo_03;

        /// <summary>
        /// The exact byte length both methods require.
        /// </summary>
        internal const int MsgLength = 68;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            // Only this exact length is accepted, so shorter and longer layouts go to their own
            // classes.
            if (buffer.Length == MsgLength)
            {
                SystemSetupSchema s = data.SystemSetup;
                // A disabled record ignores the message silently.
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
                    // BitConverter.ToBoolean treats any non-zero byte as true.
                    s.AllowTechAuthUsb = BitConverter.ToBoolean(buffer, 66);
                    s.SetupVers = buffer[67];
                    // The Wifi permission has no byte of its own and simply copies the USB flag.
                    s.AllowTechAuthWifi = s.AllowTechAuthUsb;
                    // Settings absent from this layout are reset to false or zero, so they never
                    // carry over from an earlier message.
                    s.AllowTechAuthMqtt = false;
                    s.AllowProgUpdateWifi = false;
                    s.AllowProgUpdateMqtt = false;
                    s.AllowQuickSession = false;
                    s.QuickSessionInterval = 0;
                    s.ShowScheduler = false;
                    s.ShowStripCycle = false;
                    s.SystemID = BitConverter.ToUInt16(buffer, 4);
                    s.HubID = BitConverter.ToUInt16(buffer, 6);
                    // Local time at parse.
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
                // The entry for this system ID is locked next, so a null result would throw at the
                // lock.
                discoSystem = DataParser.CollectDisco(data, systemID);

                lock (discoSystem.thisLock)
                {
                    discoSystem.FirmwareVers = BitConverter.ToUInt16(buffer, 10);
                    discoSystem.HardwareVers = BitConverter.ToUInt16(buffer, 12);
                    discoSystem.SerialNo = BitConverter.ToUInt32(buffer, 14);
                    discoSystem.SysCode = MsgConverter.ToCleanString(buffer, 18, 8);
                    discoSystem.SysName = MsgConverter.ToCleanString(buffer, 26, 20);
                    discoSystem.AssetCode = MsgConverter.ToCleanString(buffer, 46, 20);

                    // Bytes 10 and 11 are printed high byte first: bytes 0 and 4 give "4.0".
                    discoSystem.FwVersText = string.Format("{1}.{0}", buffer[10], buffer[11]);
                    discoSystem.HwVersText = string.Format("{1}.{0}", buffer[12], buffer[13]);
                    // BuildNo is read from the existing entry and appended only when non-zero:
                    // "4.0" becomes "4.0.2" for BuildNo 2. Hardware text uses HwBatchNo the same
                    // way.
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
