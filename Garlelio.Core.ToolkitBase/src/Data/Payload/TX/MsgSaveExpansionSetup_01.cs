/*
 * Encodes an expansion board setup into a 35-byte save command. After the header from
 * MsgHeader.Prepare, twenty single-byte values from 8 to 27 hold the version, template and status
 * mode. They also hold the channel settings for four relays, six outputs, five digital inputs and
 * two analog inputs. Two 2-byte custom feature values, the auth token and the checksum at 34
 * complete it.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    public class MsgSaveExpansionSetup_01
    {
        internal const int MsgLength = 35;
        internal const MsgTypes MsgType = MsgTypes.CmdSave_ExpansionSetup_01;

        /// <summary>
        /// Transform Header properties to a byte array
        /// </summary>
        /// <param name="setup"></param>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(IExpansionSetupSchema setup,
                                      IConnectionMsgHeader stats,
                                      IDataCache data)
        {
            var bytes = MsgHeader.Prepare(stats,
                                          MsgLength,
                                          (MsgTypes)MsgType);

            // Each explicit byte cast keeps only the low 8 bits in an unchecked context, so a
            // setting of 256 would be sent as 0.
            bytes[08] = (byte)setup.SetupVers;
            bytes[09] = (byte)setup.ExtensionTemplate;
            bytes[10] = (byte)setup.NeoPixelExtStatusMode;
            bytes[11] = (byte)setup.Relay1;
            bytes[12] = (byte)setup.Relay2;
            bytes[13] = (byte)setup.Relay3;
            bytes[14] = (byte)setup.Relay4;
            bytes[15] = (byte)setup.Output5;
            bytes[16] = (byte)setup.Output6;
            bytes[17] = (byte)setup.Output7;
            bytes[18] = (byte)setup.Output8;
            bytes[19] = (byte)setup.Output9;
            bytes[20] = (byte)setup.Output10;
            bytes[21] = (byte)setup.Input1;
            bytes[22] = (byte)setup.Input2;
            bytes[23] = (byte)setup.Input3;
            bytes[24] = (byte)setup.Input4;
            bytes[25] = (byte)setup.Input5;
            bytes[26] = (byte)setup.InputAIN1;
            bytes[27] = (byte)setup.InputAIN2;
            // The custom features take 2 bytes each, 28–29 and 30–31, and the token follows at
            // 32–33.
            bytes.Merge(28, setup.CustomFeature1);
            bytes.Merge(30, setup.CustomFeature2);
            bytes.MergeAuthToken(32, data);
 
            bytes.MergeChecksum(34);
            return bytes;
        }
    }
}
