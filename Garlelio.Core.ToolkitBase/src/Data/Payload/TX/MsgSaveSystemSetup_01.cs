/*
 * Encodes system identity settings into a 70-byte save command. The header from MsgHeader.Prepare
 * is followed by the version, three ID values and three text fields. Then come one flag at 66, the
 * auth token at 67 and the checksum at 69.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    public class MsgSaveSystemSetup_01
    {
        internal const int MsgLength = 70;
        internal const MsgTypes MsgType = MsgTypes.CmdSave_SystemSetup_01;

        /// <summary>
        /// Transform Header properties to a byte array
        /// </summary>
        /// <param name="setup"></param>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(ISystemSetupSchema setup,
                                      IConnectionMsgHeader stats,
                                      IDataCache data)
        {
            var bytes = MsgHeader.Prepare(stats,
                                          MsgLength,
                                          (MsgTypes)MsgType);

            bytes[8] = (byte)setup.SetupVers;
            // PresetID and SystemID have 2 bytes each; HubID starts at 13 and the next field at
            // 18, which leaves it up to 5 bytes.
            bytes.Merge(9, setup.PresetID);
            bytes.Merge(11, setup.SystemID);
            bytes.Merge(13, setup.HubID);

            // This Merge overload takes the value first and the offset second; the offsets leave 8
            // bytes for SysCode, 20 for SysName and 20 for AssetCode.
            bytes.Merge(setup.SysCode, 18);
            bytes.Merge(setup.SysName, 26);
            bytes.Merge(setup.AssetCode, 46);
            bytes.Merge(66, BitPosition.Zero, setup.AllowTechAuthUsb);
            bytes.MergeAuthToken(67, data);

            bytes.MergeChecksum(69);
            return bytes;
        }
    }
}
