/*
 * Encodes a shunt setup into one of two save-command layouts built from the same schema: 49 bytes
 * for _01 and 63 bytes for _02. Both fill offsets 8 to 45 the same way with version, shunt type,
 * capacity, flow direction, idle currents, SoC thresholds and flags, four 4-byte granularities and
 * the volt and amp scale words. _02 then adds three 2-byte maximums and two more granularities at
 * 46 to 59, which moves its token to 60 and its checksum to 62. A change to the shared fields has
 * to be made in both GetBytes methods.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// Layout _01 ends right after the scale words, with the token at 46 and the checksum at 48.
    /// </summary>
    public class MsgSaveShuntSetup_01
    {
        internal const int MsgLength = 49;
        internal const MsgTypes MsgType = MsgTypes.CmdSave_ShuntSetup_01;

        /// <summary>
        /// Transform Header properties to a byte array
        /// </summary>
        /// <param name="setup"></param>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(IShuntSetupSchema setup,
                                      IConnectionMsgHeader stats,
                                      IDataCache data)
        {
            var bytes = MsgHeader.Prepare(stats,
                                          MsgLength,
                                          (MsgTypes)MsgType);

            bytes[08] = (byte)setup.SetupVers;
            bytes[09] = (byte)setup.ShuntTypeID;
            // Capacity is sent as a 4-byte float, which holds integers exactly only up to
            // 16,777,216, so 16,777,217 would be stored as 16,777,216.
            bytes.Merge(10, (float)setup.NomCapacity_mAh);
            bytes.Merge(14, BitPosition.Zero, setup.ReverseFlow);

            // MergeShuntAmp is given Scale16_amp, the same property that is also sent as a 2-byte
            // word at 44.
            bytes.MergeShuntAmp(15, setup.ChargeIdle, setup.Scale16_amp);
            bytes.MergeShuntAmp(17, setup.DischgIdle, setup.Scale16_amp);

            // SoC values take one byte each; the low and high recalibration flags at 21–22 sit
            // between the count thresholds at 19–20 and the recalibration points at 23–24.
            bytes.MergeSoC(19, setup.SocCountLo);
            bytes.MergeSoC(20, setup.SocCountHi);
            bytes.Merge(21, BitPosition.Zero, setup.MonitorSocLoRecal);
            bytes.Merge(22, BitPosition.Zero, setup.MonitorSocHiRecal);
            bytes.MergeSoC(23, setup.SocLoRecal);
            bytes.MergeSoC(24, setup.SocHiRecal);
            bytes.Merge(25, BitPosition.Zero, setup.MonitorInBypassRecal);

            // The four granularities take 4 bytes each: 26, 30, 34 and 38.
            bytes.Merge(26, setup.Granularity_volt);
            bytes.Merge(30, setup.Granularity_amp);
            bytes.Merge(34, setup.Granularity_mAh);
            bytes.Merge(38, setup.Granularity_celcius);
            // A ushort cast wraps negative values in an unchecked context, so -1 would be sent as
            // 65535.
            bytes.Merge(42, (ushort)setup.Scale16_volt);
            bytes.Merge(44, (ushort)setup.Scale16_amp);
            bytes.MergeAuthToken(46, data);

            bytes.MergeChecksum(48);
            return bytes;
        }
    }

    /// <summary>
    /// Matches _01 byte for byte up to offset 45 and then extends it.
    /// </summary>
    public class MsgSaveShuntSetup_02
    {
        internal const int MsgLength = 63;
        internal const MsgTypes MsgType = MsgTypes.CmdSave_ShuntSetup_02;

        /// <summary>
        /// Transform Header properties to a byte array
        /// </summary>
        /// <param name="setup"></param>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(IShuntSetupSchema setup,
                                      IConnectionMsgHeader stats,
                                      IDataCache data)
        {
            var bytes = MsgHeader.Prepare(stats,
                                          MsgLength,
                                          (MsgTypes)MsgType);

            bytes[08] = (byte)setup.SetupVers;
            bytes[09] = (byte)setup.ShuntTypeID;
            bytes.Merge(10, (float)setup.NomCapacity_mAh);
            bytes.Merge(14, BitPosition.Zero, setup.ReverseFlow);

            bytes.MergeShuntAmp(15, setup.ChargeIdle, setup.Scale16_amp);
            bytes.MergeShuntAmp(17, setup.DischgIdle, setup.Scale16_amp);

            bytes.MergeSoC(19, setup.SocCountLo);
            bytes.MergeSoC(20, setup.SocCountHi);
            bytes.Merge(21, BitPosition.Zero, setup.MonitorSocLoRecal);
            bytes.Merge(22, BitPosition.Zero, setup.MonitorSocHiRecal);
            bytes.MergeSoC(23, setup.SocLoRecal);
            bytes.MergeSoC(24, setup.SocHiRecal);
            bytes.Merge(25, BitPosition.Zero, setup.MonitorInBypassRecal);

            bytes.Merge(26, setup.Granularity_volt);
            bytes.Merge(30, setup.Granularity_amp);
            bytes.Merge(34, setup.Granularity_mAh);
            bytes.Merge(38, setup.Granularity_celcius);
            bytes.Merge(42, (ushort)setup.Scale16_volt);
            bytes.Merge(44, (ushort)setup.Scale16_amp);

            // new
            bytes.Merge(46, (ushort)setup.Max16_Volt);
            // The Max16 words continue the 2-byte run at 46, 48 and 50, right after the scale
            // words.
            bytes.Merge(48, (ushort)setup.Max16_Charge);
            bytes.Merge(50, (ushort)setup.Max16_Dischg);
            // Two more 4-byte granularities take 52–55 and 56–59.
            bytes.Merge(52, setup.Granularity_va);
            bytes.Merge(56, setup.Granularity_vah);

            // The token takes 60–61 and the checksum 62, the last index of the 63 bytes.
            bytes.MergeAuthToken(60, data);

            bytes.MergeChecksum(62);
            return bytes;
        }
    }
}
