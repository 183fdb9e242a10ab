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
    public class MsgDeviceDisco_02
    {
        #region Fields

        /// <summary>
        /// The specification
        /// </summary>
        /// <summary-ja>仕様</summary-ja>
        internal const MsgTypes MsgType = MsgTypes.DeviceDiscoInfo_02;
        /// <summary>
        /// Thirty-four bytes: the version 01 layout plus system and hub IDs at offsets 30 and 32.
        /// </summary>
        internal const int MsgLength = 34;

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

            if (buffer.Length == MsgLength)
            {
                var rxTime = DateTime.Now;

                // Setup Implement (For Multihub/RS484 Network structure)
                SystemSetupSchema setup = data.SystemSetup;
                lock (setup.thisLock)
                {
                    // Properties
                                                        setup.HardwareVers = BitConverter.ToUInt16(buffer, 8);
                    setup.FirmwareVers = BitConverter.ToUInt16(buffer, 10);
                    setup.BuildNo = BitConverter.ToUInt16(buffer, 12);
                    setup.SerialNo = BitConverter.ToUInt32(buffer, 14);
                    setup.SysCode = MsgConverter.ToCleanString(buffer, 18, 8);
                    // Unlike version 01, IDs are read from the trailing bytes 30 and 32 rather
                    // than header offsets 4 and 6.
                    setup.SystemID = BitConverter.ToUInt16(buffer, 30);
                    setup.HubID = BitConverter.ToUInt16(buffer, 32);

                    // Collection tracking                
                    setup.CollectRxMisc = rxTime;
                }

                // Status Implement 
                SystemStatusSchema status = data.SystemStatus;
                lock (status.thisLock)
                {
                    status.DeviceTime = MsgConverter.ToDateTime(buffer, 26);
                    
                    // Collection tracking                
                    status.CollectRxMisc = rxTime;
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Parses the disco system.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        public static DiscoSystemSchema ParseDisco(byte[] buffer, IDataCache data)
        {
            // Capture timestamp of parse stage
            DateTime rxTime = DateTime.Now;
            // Callers that must stamp several records with one receive time use the overload
            // taking rxTime.
            return ParseDisco(buffer, data, rxTime);
        }

        /// <summary>
        /// Parses the disco.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="data">The data.</param>
        /// <param name="rxTime">The rx time.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        public static DiscoSystemSchema ParseDisco(byte[] buffer, IDataCache data, DateTime rxTime)
        {
            DiscoSystemSchema disco = null;

            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            if (buffer.Length == MsgLength)
            {
                // Instantiate or find with a lookup on sender's ID
                ushort senderId = BitConverter.ToUInt16(buffer, 4);
                // The lookup key still comes from header offset 4, while SystemID is stored from
                // offset 30, so the two may differ.
                disco = DataParser.CollectDisco(data, senderId);

                lock (disco.thisLock)
                {
                    disco.HardwareVers = BitConverter.ToUInt16(buffer, 8);
                    disco.FirmwareVers = BitConverter.ToUInt16(buffer, 10);
                    disco.BuildNo = BitConverter.ToUInt16(buffer, 12);
                    disco.SerialNo = BitConverter.ToUInt32(buffer, 14);
                    disco.SysCode = MsgConverter.ToCleanString(buffer, 18, 8);
                    // Version text is high byte then low byte: bytes 11 = 1 and 10 = 3 give "1.3".
                    disco.HwVersText = $"{buffer[9]}.{buffer[8]}";
                    disco.FwVersText = $"{buffer[11]}.{buffer[10]}";
                    disco.FwBuildText = disco.BuildNo == 0 ? disco.FwVersText : $"{disco.FwVersText}.{disco.BuildNo}";
                    // HwBatchNo is not filled here, so the existing value of the entry decides the
                    // suffix.
                    disco.HwBatchText = disco.HwBatchNo == 0 ? disco.HwVersText : $"{disco.HwVersText}.{disco.HwBatchNo}";
                    disco.SystemID = BitConverter.ToUInt16(buffer, 30);
                    disco.HubID = BitConverter.ToUInt16(buffer, 32);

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
