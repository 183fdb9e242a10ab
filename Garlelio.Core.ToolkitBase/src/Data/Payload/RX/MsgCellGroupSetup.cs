/*
 * Decodes one fixed-length received message into the cell group setup record held by the data
 * cache. Both Parse overloads end in the three-argument form. That form rejects a null buffer or a
 * wrong length, skips the update when the record's DisableRefresh flag is set, and otherwise
 * writes every field plus the receive time under the record's lock.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    using System;

    using Garlelio.Core.ToolkitBase.Data.Schema;
    using Garlelio.Core.ToolkitBase.Data.Types;
    using Garlelio.Core.ToolkitBase.Data.Types.Enums;
    using Garlelio.Core.ToolkitBase.Interfaces;

    /// <summary>
    ///     Message type E6
    /// </summary>
    public class MsgCellGroupSetup
    {
        internal const MsgTypes MsgType = MsgTypes.CellGroupSetupInfo;

        /// <summary>
        /// The highest offset read is 53, so checking this exact length first means a short buffer
        /// is rejected before any field is changed.
        /// </summary>
        internal const int MsgLength = 54;

        public static void Parse(byte[] buffer, IDataCache data)
        {
            // Overload for callers without their own receive time; it stamps the local clock.
            DateTime now = DateTime.Now;
            Parse(buffer, data, now);
        }

        public static void Parse(byte[] buffer, IDataCache data, DateTime rxTime)
        {
            if (buffer == null)
            {
                // Thrown before data is touched, so a null buffer leaves the cache unchanged.
                throw new ArgumentNullException();
            }

            if (buffer.Length == MsgLength)
            {
                // The whole message is a fixed 54 bytes; other lengths throw.
                CellGroupSetupSchema cgSetup = data.CellGroupSetup;
                // With refresh disabled the message is dropped without error, so earlier values
                // and CollectRxTime stay as they were.
                if (cgSetup.DisableRefresh)
                {
                    return;
                }

                // All fields are assigned inside this one lock, so a reader that takes thisLock
                // sees the values of one message rather than a mix of two.
                lock (cgSetup.thisLock)
                {
                    cgSetup.BattTypeID = (BattTypes)buffer[9];
                    cgSetup.FirstNodeID = buffer[10];
                    cgSetup.LastNodeID = buffer[11];
                    cgSetup.NomCellVolt = MsgConverter.ToVoltFromMilli(buffer, 12);
                    cgSetup.LoCellVolt = MsgConverter.ToVoltFromMilli(buffer, 14);
                    cgSetup.HiCellVolt = MsgConverter.ToVoltFromMilli(buffer, 16);
                    cgSetup.BypassVoltLevel = MsgConverter.ToVoltFromMilli(buffer, 18);
                    cgSetup.BypassAmpLimit = MsgConverter.ToAmpFromMilli(buffer, 20);
                    cgSetup.BypassTempLimit = MsgConverter.ToCelcius(buffer, 22);
                    cgSetup.LoCellTemp = MsgConverter.ToCelcius(buffer, 23);
                    cgSetup.HiCellTemp = MsgConverter.ToCelcius(buffer, 24);
                    // BitConverter.ToBoolean returns true for any nonzero byte, not only 1.
                    cgSetup.DiffNomCellsInSeries = BitConverter.ToBoolean(buffer, 25);
                    cgSetup.NomCellsInSeries = buffer[26];
                    // Byte 27 is a bit field; three flags are read from the same byte.
                    cgSetup.AllowEntireRange = MsgConverter.ToBit(buffer, 27, BitPosition.Zero);
                    cgSetup.PreloadInitRange = MsgConverter.ToBit(buffer, 27, BitPosition.One);
                    cgSetup.ReducedBalTime = MsgConverter.ToBit(buffer, 27, BitPosition.Three);
                    cgSetup.EntireFirstNodeID = buffer[28];
                    cgSetup.EntireLastNodeID = buffer[29];
                    cgSetup.BypassExtraMode = (BypassExtraModes)buffer[30];
                    // Two bytes, 31 and 32, are read in machine byte order; on a little-endian
                    // host, bytes 0x10 and 0x00 give 16.
                    cgSetup.BypassExtraInterval = BitConverter.ToUInt16(buffer, 31);
                    cgSetup.CellMonTypeID = (CellMonTypes)buffer[33];
                    // Bytes 34 to 37 are read as a single and then cast to decimal; a NaN or
                    // infinite value makes that cast throw partway through the update.
                    cgSetup.BypassImpedance = (decimal)BitConverter.ToSingle(buffer, 34);
                    cgSetup.BypassLoVoltCutout = MsgConverter.ToVoltFromMilli(buffer, 38);
                    // Shunt current conversion also takes the data cache, so the result may depend
                    // on other cached settings.
                    cgSetup.BypassShuntChargeLimit = MsgConverter.ToShuntAmp(buffer, 40, data);
                    cgSetup.BypassShuntDischgLimit = MsgConverter.ToShuntAmp(buffer, 42, data);
                    cgSetup.BypassShuntSocLo = MsgConverter.ToSoc(buffer, 44);
                    cgSetup.BypassCellVoltBanding = MsgConverter.ToVoltFromMilli(buffer, 45);
                    cgSetup.BypassCellVoltDiff = MsgConverter.ToVoltFromMilli(buffer, 47);
                    cgSetup.BypassStableInterval = BitConverter.ToUInt16(buffer, 49);
                    cgSetup.BypassExtraAmpLimit = MsgConverter.ToAmpFromMilli(buffer, 51);
                    // Offset 53 is the last byte, matching the 54-byte length.
                    cgSetup.LoIgnoreTemp = MsgConverter.ToCelcius(buffer, 53);
                    cgSetup.CollectRxTime = rxTime;
                    // The version comes from byte 8, which sits before the first data field at
                    // offset 9.
                    cgSetup.SetupVers = buffer[8];
                }
            }
            else
            {
                // Longer buffers throw here too, with no field updated.
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
