/*
 * Decodes a 51-byte cell group setup reply into the shared CellGroupSetupSchema held by the data
 * cache. Parse checks the buffer for null and for the exact length. It skips the update when the
 * schema's DisableRefresh flag is set. Otherwise it writes each field under the schema's lock, so
 * readers holding that lock never see a half-written setup. Fields this layout does not carry get
 * fixed values, and the receive time and setup version are written last.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using System;
using Enums = Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public class MsgCellGroupSetup_04
    {
        internal const MsgTypes MsgType = MsgTypes.CellGroupSetupInfo_04;
        /// <summary>
        /// This is the exact byte count Parse accepts. The last field, a UInt16 at offset 49, fills
        /// bytes 49 and 50, which is the final index of a 51-byte buffer.
        /// </summary>
        internal const int MsgLength = 51;

        #region **METHODS

        /// <summary>
        /// A null buffer throws ArgumentNullException, and any length other than MsgLength throws
        /// ArgumentOutOfRangeException. A valid buffer either changes nothing, because refresh is
        /// disabled, or overwrites the whole schema.
        /// </summary>
        public static void Parse(byte[] buffer, IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            if (buffer.Length == MsgLength)
            {
                CellGroupSetupSchema schema = data.CellGroupSetup;
                // This flag is read before the lock is taken, so a disabled schema keeps both its
                // values and its old CollectRxTime.
                if (schema.DisableRefresh)
                {
                    return;
                }

                lock (schema.thisLock)
                {
                    // Field decoding starts at offset 9. Offset 8 holds the setup version, which
                    // is stored at the end, and bytes below 8 are not read here.
                    schema.BattTypeID = (Enums.BattTypes)buffer[9];
                    schema.FirstNodeID = buffer[10];
                    schema.LastNodeID = buffer[11];
                    schema.NomCellVolt = MsgConverter.ToVoltFromMilli(buffer, 12);
                    schema.LoCellVolt = MsgConverter.ToVoltFromMilli(buffer, 14);
                    schema.HiCellVolt = MsgConverter.ToVoltFromMilli(buffer, 16);
                    schema.BypassVoltLevel = MsgConverter.ToVoltFromMilli(buffer, 18);
                    schema.BypassAmpLimit = MsgConverter.ToAmpFromMilli(buffer, 20);
                    schema.BypassTempLimit = MsgConverter.ToCelcius(buffer, 22);
                    schema.LoCellTemp = MsgConverter.ToCelcius(buffer, 23);
                    schema.HiCellTemp = MsgConverter.ToCelcius(buffer, 24);
                    // BitConverter.ToBoolean returns true for any nonzero byte, not only for 1.
                    schema.DiffNomCellsInSeries = BitConverter.ToBoolean(buffer, 25);
                    schema.NomCellsInSeries = buffer[26];
                    schema.AllowEntireRange = BitConverter.ToBoolean(buffer, 27);
                    schema.EntireFirstNodeID = buffer[28];
                    schema.EntireLastNodeID = buffer[29];
                    schema.BypassExtraMode = (Enums.BypassExtraModes)buffer[30];
                    // BitConverter.ToUInt16 uses the running machine's byte order, so offsets 31
                    // and 32 are combined in that order.
                    schema.BypassExtraInterval = BitConverter.ToUInt16(buffer, 31);
                    schema.CellMonTypeID = (Enums.CellMonTypes)buffer[33];
                    // Bytes 34 to 37 are read as a float and cast to decimal. A NaN or infinite
                    // value makes the cast throw OverflowException, which leaves Parse uncaught
                    // after the earlier fields have already been written.
                    schema.BypassImpedance = (decimal)BitConverter.ToSingle(buffer, 34);
                    schema.BypassLoVoltCutout = MsgConverter.ToVoltFromMilli(buffer, 38);
                    // Unlike the other converters, ToShuntAmp also receives the cache itself, and
                    // so does the discharge limit on the next line.
                    schema.BypassShuntChargeLimit = MsgConverter.ToShuntAmp(buffer, 40, data);
                    schema.BypassShuntDischgLimit = MsgConverter.ToShuntAmp(buffer, 42, data);
                    schema.BypassShuntSocLo = MsgConverter.ToSoc(buffer, 44);
                    schema.BypassCellVoltBanding = MsgConverter.ToVoltFromMilli(buffer, 45);
                    schema.BypassCellVoltDiff = MsgConverter.ToVoltFromMilli(buffer, 47);
                    schema.BypassStableInterval = BitConverter.ToUInt16(buffer, 49);
                    schema.BypassExtraAmpLimit = 0.8M; //default value since this version does not support it.
                    schema.LoIgnoreTemp = -40; //Default value for low ignore temp
                    schema.PreloadInitRange = false; //default value
                    schema.ReducedBalTime = false;

                    // The timestamp is set only after every field has decoded, so it marks a
                    // finished update.
                    schema.CollectRxTime = DateTime.Now;
                    schema.SetupVers = buffer[8];
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
        #endregion
    }
}
