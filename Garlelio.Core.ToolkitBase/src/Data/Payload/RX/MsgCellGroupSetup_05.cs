/*
 * Decodes the 53-byte version of the cell group setup reply into the cache's CellGroupSetupSchema.
 * The layout matches MsgCellGroupSetup_04 up to offset 50 and adds two more bytes at the end.
 * Parse validates the buffer, respects DisableRefresh, and then overwrites the schema field by
 * field under its lock. It finishes by stamping the receive time and the version byte from offset
 * 8.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using System;
using Enums = Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX
{
    public class MsgCellGroupSetup_05
    {
        internal const MsgTypes MsgType = MsgTypes.CellGroupSetupInfo_05;
        /// <summary>
        /// This length is the 51-byte MsgCellGroupSetup_04 layout plus a two-byte
        /// BypassExtraAmpLimit at offsets 51 and 52.
        /// </summary>
        internal const int MsgLength = 53;

        #region **METHODS
        public static void Parse(byte[] buffer, Interfaces.IDataCache data)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }

            // Any other length, including the 51-byte older layout, throws
            // ArgumentOutOfRangeException instead of being decoded here.
            if (buffer.Length == MsgLength)
            {
                CellGroupSetupSchema schema = data.CellGroupSetup;
                // When refresh is disabled, the method returns before the lock and leaves every
                // field and the timestamp unchanged.
                if (schema.DisableRefresh)
                {
                    return;
                }

                // Holding the schema lock for the whole block means readers that also take
                // thisLock see either all old values or all new ones.
                lock (schema.thisLock)
                {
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
                    schema.DiffNomCellsInSeries = BitConverter.ToBoolean(buffer, 25);
                    schema.NomCellsInSeries = buffer[26];
                    schema.AllowEntireRange = BitConverter.ToBoolean(buffer, 27);
                    schema.EntireFirstNodeID = buffer[28];
                    schema.EntireLastNodeID = buffer[29];
                    schema.BypassExtraMode = (Enums.BypassExtraModes)buffer[30];
                    schema.BypassExtraInterval = BitConverter.ToUInt16(buffer, 31);
                    schema.CellMonTypeID = (Enums.CellMonTypes)buffer[33];
                    // The float at 34 to 37 is cast to decimal. NaN or infinity throws
                    // OverflowException, and nothing here catches it.
                    schema.BypassImpedance = (decimal)BitConverter.ToSingle(buffer, 34);
                    schema.BypassLoVoltCutout = MsgConverter.ToVoltFromMilli(buffer, 38);
                    schema.BypassShuntChargeLimit = MsgConverter.ToShuntAmp(buffer, 40, data);
                    schema.BypassShuntDischgLimit = MsgConverter.ToShuntAmp(buffer, 42, data);
                    schema.BypassShuntSocLo = MsgConverter.ToSoc(buffer, 44);
                    schema.BypassCellVoltBanding = MsgConverter.ToVoltFromMilli(buffer, 45);
                    schema.BypassCellVoltDiff = MsgConverter.ToVoltFromMilli(buffer, 47);
                    schema.BypassStableInterval = BitConverter.ToUInt16(buffer, 49);
                    // This value is read from the last two bytes. The 51-byte parser has no such
                    // field and writes a fixed 0.8 instead.
                    schema.BypassExtraAmpLimit = MsgConverter.ToAmpFromMilli(buffer, 51);
                    schema.LoIgnoreTemp = -40; //Default value for low ignore temp
                    schema.PreloadInitRange = false; //default value
                    schema.ReducedBalTime = false;

                    schema.CollectRxTime = DateTime.Now;
                    // Offset 8 is skipped by the field decoding above and holds the setup version.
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
