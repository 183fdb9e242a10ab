/*
 * Encodes system identity and quick-session settings into a 71-byte save command. Compared with
 * MsgSaveSystemSetup_01, it writes no PresetID, gives HubID 2 bytes and moves the text fields 4
 * bytes earlier. It adds a quick-session flag and a 4-byte interval before the token at 68 and the
 * checksum at 70.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    public class MsgSaveSystemSetup_01B
    {
        internal const int MsgLength = 71;
        /// <summary>
        /// Shares its message type with MsgSaveSystemSetup_01; the two differ only in the length
        /// passed to Prepare and in their field offsets.
        /// </summary>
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
            bytes.Merge(10, setup.SystemID);
            bytes.Merge(12, setup.HubID);

            // The text fields keep the _01 widths of 8, 20 and 20 bytes, now at 14, 22 and 42.
            bytes.Merge(setup.SysCode, 14);
            bytes.Merge(setup.SysName, 22);
            bytes.Merge(setup.AssetCode, 42);
            bytes.Merge(62, BitPosition.Zero, setup.AllowTechAuthUsb);
            bytes.Merge(63, BitPosition.Zero, setup.AllowQuickSession);
            // The interval spans 64 to 67 and ends just before the token.
            bytes.Merge(64, setup.QuickSessionInterval);
            bytes.MergeAuthToken(68, data);

            bytes.MergeChecksum(70);
            return bytes;
        }
    }
}
