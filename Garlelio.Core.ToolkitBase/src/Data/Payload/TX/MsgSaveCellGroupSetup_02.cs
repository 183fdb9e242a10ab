using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// Version 02 is the 01 layout plus a two-byte extra bypass current at 51-52, making it 56
    /// bytes long.
    /// </summary>
    public class MsgSaveCellGroupSetup_02
    {
        internal const MsgTypes MsgType = MsgTypes.CmdSave_CellGroupSetup_02;
        internal const int MsgLength = 56;


        /// <summary>
        /// Every field up to byte 50 matches version 01 at the same offset, so shared fields must
        /// be changed in both builders.
        /// </summary>
        public static byte[] GetBytes(ICellGroupSetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
        {
            // Fields are packed from index 8 with no padding; two-byte values can start on odd
            // offsets.
            var bytMsg = MsgHeader.Prepare(stats, MsgLength, MsgType);

            //byte 8 uint8, set to 1
            bytMsg[8] = (byte)setup.SetupVers;
            //byte 9 Battery Type ID
            bytMsg[9] = (byte)setup.BattTypeID;
            //byte 10 1st Addr Of Node Into 1st Batt Grp
            bytMsg[10] = (byte)setup.FirstNodeID;
            //byte 11 last Addr Of Node Into 1st Batt Grp
            bytMsg[11] = (byte)setup.LastNodeID;
            //byte 12 1 bit on LSB is (0)single or (1)split
            MsgConverter.Merge(bytMsg, 12, Types.Enums.BitPosition.Zero, setup.AllowEntireRange);
            //byte 13 1st Addr Of Node Into 2ND Batt Grp
            bytMsg[13] = (byte)setup.EntireFirstNodeID;
            //byte 14 last Addr Of Node Into 2ND Batt Grp
            bytMsg[14] = (byte)setup.EntireLastNodeID;
            //byte 15 1 bit on LSB is (0)same Ammh fr both batt grp or (1)diff ammh each
            MsgConverter.Merge(bytMsg, 15, Types.Enums.BitPosition.Zero, setup.DiffNomCellsInSeries);
            //byte 16 uint8
            bytMsg[16] = (byte)setup.NomCellsInSeries;
            //byte 17 uint8
            bytMsg[17] = (byte)setup.CellMonTypeID;
            //byte 18-19 int16 {mV over int16, mV targeted on 1st batt grp} Nom Cell Voltage
            MsgConverter.MergeMilliVolt(bytMsg, 18, setup.NomCellVolt);
            //byte 20-21 int16 {mV over int16, mV targeted on 1st batt grp} Allow Lo Alarm Cell Voltage
            MsgConverter.MergeMilliVolt(bytMsg, 20, setup.LoCellVolt);
            //byte 22-23 int16 {mV over int16, mV targeted on 1st batt grp} Allow Hi Alarm Cell Voltage
            MsgConverter.MergeMilliVolt(bytMsg, 22, setup.HiCellVolt);
            //byte 24-25 int16 {mV  over int16} Balance Req Volt
            MsgConverter.MergeMilliVolt(bytMsg, 24, setup.BypassVoltLevel);
            //byte 26-27 int16 {mA over int16} Balance Req Amp
            MsgConverter.MergeMilliAmp(bytMsg, 26, setup.BypassAmpLimit);
            //byte 28 int8 {ï¿½C over int8} Balance Req Temperaure
            MsgConverter.MergeCelcius(bytMsg, 28, setup.BypassTempLimit);
            //byte 29 int8 {ï¿½C over int8}
            MsgConverter.MergeCelcius(bytMsg, 29, setup.LoCellTemp);
            //byte 30 int8 {ï¿½C over int8}
            MsgConverter.MergeCelcius(bytMsg, 30, setup.HiCellTemp);
            //byte 31 bypass mode
            bytMsg[31] = (byte)setup.BypassExtraMode;
            //byte 32-33 nteger seconds
            MsgConverter.Merge(bytMsg, 32, setup.BypassExtraInterval);
            //byte 34-37 IEEE Single precision floating point in Ohms
            MsgConverter.Merge(bytMsg, 34, (float)setup.BypassImpedance);
            //byte 38-39 mV over int16
            MsgConverter.MergeMilliVolt(bytMsg, 38, setup.BypassLoVoltCutout);
            //byte 40-41 dA over uint16 on first battery group
            MsgConverter.MergeShuntAmp(bytMsg, 40, setup.BypassShuntChargeLimit, data);
            //byte 42-43 dA over uint16 on first battery group
            MsgConverter.MergeShuntAmp(bytMsg, 42, setup.BypassShuntDischgLimit, data);
            //byte 44 % * uint8 on first battery group
            MsgConverter.MergeSoC(bytMsg, 44, setup.BypassShuntSocLo);
            //byte 45-46 mV over int16
            MsgConverter.MergeMilliVolt(bytMsg, 45, setup.BypassCellVoltBanding);
            //byte 47-48 mV over int16
            MsgConverter.MergeMilliVolt(bytMsg, 47, setup.BypassCellVoltDiff);
            //byte 49-50 integer seconds
            MsgConverter.Merge(bytMsg, 49, setup.BypassStableInterval);
            //byte 51-52 mA over int16
            MsgConverter.MergeMilliAmp(bytMsg, 51, setup.BypassExtraAmpLimit);

            // The added field moves the token from 51 to 53 and the checksum from 53 to 55.
            Types.MsgConverter.MergeAuthToken(bytMsg, 53, data);

            //byte 55-56 CRC
            Types.MsgConverter.MergeChecksum(bytMsg, 55);

            return bytMsg;
        }
    }
}
