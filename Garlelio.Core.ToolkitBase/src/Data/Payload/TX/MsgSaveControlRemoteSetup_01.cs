/*
 * Encodes remote charge and discharge limits into a 48-byte save command. After the header from
 * MsgHeader.Prepare and the version byte at 8, eighteen 2-byte values follow from 9 to 43: nine
 * for charge, then nine matching ones for discharge. The two-byte auth token and the final
 * checksum come after them.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    public class MsgSaveControlRemoteSetup_01
    {
        internal const int MsgLength = 48;
        internal const MsgTypes MsgType = MsgTypes.CmdSave_RemoteSetup_01;

        /// <summary>
        /// Transform Header properties to a byte array
        /// </summary>
        /// <param name="setup"></param>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(IControlRemoteSetupSchema setup,
                                      IConnectionMsgHeader stats,
                                      IDataCache data)
        {
            var bytes = MsgHeader.Prepare(stats,
                                          MsgLength,
                                          (MsgTypes)MsgType);

            bytes[8] = (byte)setup.SetupVers;
            // Discharge fields mirror the charge fields 18 bytes later, so Charge_NormAmp at 17
            // pairs with Discharge_NormAmp at 35.
            bytes.Merge(9, setup.Charge_Scale16_volt);
            bytes.Merge(11, setup.Charge_Scale16_amp);
            bytes.Merge(13, setup.Charge_Scale16_va);
            bytes.Merge(15, setup.Charge_NormVolt);
            bytes.Merge(17, setup.Charge_NormAmp);
            bytes.Merge(19, setup.Charge_NormVA);
            bytes.Merge(21, setup.Charge_LimpVolt);
            bytes.Merge(23, setup.Charge_LimpAmp);
            bytes.Merge(25, setup.Charge_LimpVA);
            bytes.Merge(27, setup.Discharge_Scale16_volt);
            bytes.Merge(29, setup.Discharge_Scale16_amp);
            bytes.Merge(31, setup.Discharge_Scale16_va);
            bytes.Merge(33, setup.Discharge_NormVolt);
            bytes.Merge(35, setup.Discharge_NormAmp);
            bytes.Merge(37, setup.Discharge_NormVA);
            bytes.Merge(39, setup.Discharge_LimpVolt);
            bytes.Merge(41, setup.Discharge_LimpAmp);
            bytes.Merge(43, setup.Discharge_LimpVA);
            // The token fills 45 and 46; the checksum at 47 is the last index of the 48-byte
            // array.
            bytes.MergeAuthToken(45, data);

            bytes.MergeChecksum(47);
            return bytes;
        }
    }
}
