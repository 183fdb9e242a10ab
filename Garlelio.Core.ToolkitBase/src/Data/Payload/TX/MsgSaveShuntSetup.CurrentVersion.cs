/*
 * Builds the 71-byte command that saves the shunt setup. Fields are packed from offset 8 in a
 * fixed order of version and type bytes, capacity as a float, single-bit flags, scaled idle
 * currents, SoC bytes, four-byte granularities, two-byte scales and maxima, and filter bytes. The
 * auth token goes at 68 and the checksum at 70.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.TX;

using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

public class MsgSaveShuntSetup
{
    internal const MsgTypes MsgType = MsgTypes.CmdSave_ShuntSetup;
    internal const int MsgLength = 71;
    
    public static byte[] GetBytes(IShuntSetupSchema setup, IConnectionMsgHeader stats, IDataCache data)
    {
        byte[] result = MsgHeader.Prepare(stats, MsgLength, MsgTypes.CmdSave_ShuntSetup);
        
        result[8] = (byte)setup.SetupVers;
        result[9] = (byte)setup.ShuntTypeID;

        // The capacity is narrowed to a float in bytes 10–13.
        MsgConverter.Merge(result, 10, (float)setup.NomCapacity_mAh);
        // Each boolean here uses bit 0 of its own byte: 14, 21, 22 and 25.
        MsgConverter.Merge(result, 14, BitPosition.Zero, setup.ReverseFlow);
        // Both idle currents are scaled with Scale16_amp, the same scale sent at 44, and take two
        // bytes each.
        MsgConverter.MergeShuntAmp(result, 15, setup.ChargeIdle, setup.Scale16_amp);
        MsgConverter.MergeShuntAmp(result, 17, setup.DischgIdle, setup.Scale16_amp);
        // SoC values take one byte each, at 19, 20, 23 and 24.
        MsgConverter.MergeSoC(result, 19, setup.SocCountLo);
        MsgConverter.MergeSoC(result, 20, setup.SocCountHi);
        MsgConverter.Merge(result, 21, BitPosition.Zero, setup.MonitorSocLoRecal);
        MsgConverter.Merge(result, 22, BitPosition.Zero, setup.MonitorSocHiRecal);
        MsgConverter.MergeSoC(result, 23, setup.SocLoRecal);
        MsgConverter.MergeSoC(result, 24, setup.SocHiRecal);
        MsgConverter.Merge(result, 25, BitPosition.Zero, setup.MonitorInBypassRecal);
        // Granularity values are four bytes each, at 26–41 and again at 52–59.
        MsgConverter.Merge(result, 26, setup.Granularity_volt);
        MsgConverter.Merge(result, 30, setup.Granularity_amp);
        MsgConverter.Merge(result, 34, setup.Granularity_mAh);
        MsgConverter.Merge(result, 38, setup.Granularity_celcius);
        // Scales and maxima are narrowed to ushort, so each value must fit in 16 bits.
        MsgConverter.Merge(result, 42, (ushort)setup.Scale16_volt);
        MsgConverter.Merge(result, 44, (ushort)setup.Scale16_amp);
        MsgConverter.Merge(result, 46, (ushort)setup.Max16_Volt);
        MsgConverter.Merge(result, 48, (ushort)setup.Max16_Charge);
        MsgConverter.Merge(result, 50, (ushort)setup.Max16_Dischg);
        MsgConverter.Merge(result, 52, setup.Granularity_va);
        MsgConverter.Merge(result, 56, setup.Granularity_vah);
        
        // The filter settings are single bytes at 60 and 61.
        result[60] = (byte)setup.FilterVolt;
        result[61] = (byte)setup.FilterAmp;

        MsgConverter.Merge(result, 62, (ushort)setup.Scale16_pw);
        MsgConverter.Merge(result, 64, (ushort)setup.Max16Pw_Charge);
        MsgConverter.Merge(result, 66, (ushort)setup.Max16Pw_Dischg);
        
        // The token goes at 68–69, and the checksum goes last into byte 70.
        MsgConverter.MergeAuthToken(result, 68, data);
        MsgConverter.MergeChecksum(result, 70);
        
        return result;
    }
}
