namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    using System;
    using Garlelio.Core.ToolkitBase.Data.Schema;
    using Garlelio.Core.ToolkitBase.Data.Types;

    using Garlelio.Core.ToolkitBase.Data.Types.Enums;

    using Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    /// Represents the message by which the <see cref="IPrimaryDeviceCore"/>
    /// metrics and aggregations are perpetuated by the device to the endpoint
    /// via a telemetry connection.
    /// </summary>
    /// <exclude/>
    /// <seealso cref="IPrimaryDeviceCore"/>
    /// <seealso cref="IDataCache"/>
    public class MsgDeviceDisco_01
    {
        #region Fields

        /// <summary>
        /// The specification
        /// </summary>
        /// <summary-ja>仕様</summary-ja>
        internal const MsgTypes MsgType = MsgTypes.DeviceDiscoInfo_01;
        /// <summary>
        /// Thirty bytes: identity fields to offset 25 plus a 4-byte device time at 26.
        /// </summary>
        internal const int MsgLength = 30;

        #endregion

        /// <summary>
        /// Parses the specified buffer.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            // Any length other than 30 throws; a version 02 frame of 34 bytes is rejected here.
            if (buffer.Length == MsgLength)
            {
                // One timestamp is taken so setup and status record the same receive time.
                var rxTime = DateTime.Now;

                // Setup Implement (For Multihub/RS484 Network structure)
                SystemSetupSchema setup = data.SystemSetup;
                // Setup and status are locked one after the other, never together, so a reader may
                // briefly see new setup with old status.
                lock (setup.thisLock)
                {
                    // Collection tracking                
                    setup.CollectRxTime = DateTime.Now;

                    setup.HardwareVers = BitConverter.ToUInt16(buffer, 8);
                    setup.FirmwareVers = BitConverter.ToUInt16(buffer, 10);
                    setup.BuildNo = BitConverter.ToUInt16(buffer, 12);
                    setup.SerialNo = BitConverter.ToUInt32(buffer, 14);
                    setup.SysCode = MsgConverter.ToCleanString(buffer, 18, 8);
                    // In this format the system and hub IDs come from header offsets 4 and 6.
                    setup.SystemID = BitConverter.ToUInt16(buffer, 4);
                    setup.HubID = BitConverter.ToUInt16(buffer, 6);

                    // New schema items
                    setup.CollectRxMisc = rxTime;
                }

                // Status Implement 
                SystemStatusSchema status = data.SystemStatus;
                lock (status.thisLock)
                {
                    status.DeviceTime = MsgConverter.ToDateTime(buffer, 26);

                    // New schema items
                    status.CollectRxMisc = rxTime;
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Parses the disco.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        public static DiscoSystemSchema ParseDisco(byte[] buffer, IDataCache data)
        {
            DiscoSystemSchema disco = null;

            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            if (buffer.Length == MsgLength)
            {
                var rxTime = DateTime.Now;

                // Instantiate or find with a lookup on sender's ID
                ushort senderId = BitConverter.ToUInt16(buffer, 4);
                // Looks up or creates the entry keyed by the sender ID at offset 4; the same value
                // is also stored as SystemID below.
                disco = DataParser.CollectDisco(data, senderId);

                lock (disco.thisLock)
                {
                    disco.HardwareVers = BitConverter.ToUInt16(buffer, 8);
                    disco.FirmwareVers = BitConverter.ToUInt16(buffer, 10);
                    disco.BuildNo = BitConverter.ToUInt16(buffer, 12);
                    disco.SerialNo = BitConverter.ToUInt32(buffer, 14);
                    disco.SysCode = MsgConverter.ToCleanString(buffer, 18, 8);
                    // Version text is high byte then low byte: bytes 9 = 2 and 8 = 5 give "2.5".
                    disco.HwVersText = $"{buffer[9]}.{buffer[8]}";
                    disco.FwVersText = $"{buffer[11]}.{buffer[10]}";
                    // The build number is appended only when non-zero: "2.5" with build 17 becomes
                    // "2.5.17".
                    disco.FwBuildText = disco.BuildNo == 0 ? disco.FwVersText : $"{disco.FwVersText}.{disco.BuildNo}";
                    // HwBatchNo is not set from this buffer, so the suffix uses whatever value the
                    // entry already holds.
                    disco.HwBatchText = disco.HwBatchNo == 0 ? disco.HwVersText : $"{disco.HwVersText}.{disco.HwBatchNo}";
                    disco.SystemID = BitConverter.ToUInt16(buffer, 4);
                    disco.HubID = BitConverter.ToUInt16(buffer, 6);

                    // Collection tracking                
                    disco.CollectRxTime = rxTime;
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }

            return disco;
        }
    }
}
