
/*
 * Builds the 15-byte request that asks for several bundles at once. GetBytes takes a header from
 * MsgHeader.Prepare, packs the MultiBundleSchema flags one bit each into bytes 8 to 11, writes the
 * auth token from the data cache at index 12, and finishes with the checksum at index 14. The
 * checksum is written last so that it comes after every field placed before it.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    /// <summary>
    /// Requests ToolkitPro to check its network for any <see cref="Data.Types.Enums.Product"/>'s [periphials]
    /// hooked up to lookup.If any asset is located the ETH's <see cref="Payload.RX.CmdEcho_BundleMultiSchema"/> will be a estimated list of <see cref="Data.Schema.EthernetBundleSchema"/>
    /// </summary>
    public class CmdTask_FetchMultiBundle
    {
        internal const MsgTypes MsgType = MsgTypes.CmdTask_FetchMultiBundle;
        /// <summary>
        /// This length is passed to MsgHeader.Prepare, and the last write below lands on index 14.
        /// Adding a field means raising this value and moving the token and checksum offsets.
        /// </summary>
        internal const int MsgLength = 15;

        /// <summary>
        /// Return a byte array ready for transmission
        /// </summary>
        /// <param name="setup"></param>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(Data.Schema.MultiBundleSchema setup,
            Interfaces.IConnectionMsgHeader stats,
            Interfaces.IDataCache data)
        {
            // The payload starts at index 8, the same offset the sibling builders write as 3 + 1 +
            // 4.
            byte[] buffer = MsgHeader.Prepare(stats, MsgLength,MsgType);

            // Byte 8 carries eight status flags, one per bit, from bit Zero through bit Seven in
            // the order below.
            Data.Types.MsgConverter.Merge(buffer, 8, Data.Types.Enums.BitPosition.Zero, setup.StatusComms);
            Data.Types.MsgConverter.Merge(buffer, 8, Data.Types.Enums.BitPosition.One, setup.StatusCMU);
            Data.Types.MsgConverter.Merge(buffer, 8, Data.Types.Enums.BitPosition.Two, setup.StatusShunt);
            Data.Types.MsgConverter.Merge(buffer, 8, Data.Types.Enums.BitPosition.Three, setup.StatusRemote);
            Data.Types.MsgConverter.Merge(buffer, 8, Data.Types.Enums.BitPosition.Four, setup.StatusLogic);
            Data.Types.MsgConverter.Merge(buffer, 8, Data.Types.Enums.BitPosition.Five, setup.Metrics);
            Data.Types.MsgConverter.Merge(buffer, 8, Data.Types.Enums.BitPosition.Six, setup.StatusSlow);
            Data.Types.MsgConverter.Merge(buffer, 8, Data.Types.Enums.BitPosition.Seven, setup.StatusMisc);

            // Byte 9 uses bits Zero to Four for the hardware flags; bits Five to Seven are not
            // written here.
            Data.Types.MsgConverter.Merge(buffer, 9, Data.Types.Enums.BitPosition.Zero, setup.HwSystem);
            Data.Types.MsgConverter.Merge(buffer, 9, Data.Types.Enums.BitPosition.One, setup.HwCellGroup);
            Data.Types.MsgConverter.Merge(buffer, 9, Data.Types.Enums.BitPosition.Two, setup.HwShunt);
            Data.Types.MsgConverter.Merge(buffer, 9, Data.Types.Enums.BitPosition.Three, setup.HwExpansion);
            Data.Types.MsgConverter.Merge(buffer, 9, Data.Types.Enums.BitPosition.Four, setup.HwComport);

            // Byte 10 holds seven control flags in bits Zero to Six; bit Seven is not written
            // here.
            Data.Types.MsgConverter.Merge(buffer, 10, Data.Types.Enums.BitPosition.Zero, setup.CtrlCritial);
            Data.Types.MsgConverter.Merge(buffer, 10, Data.Types.Enums.BitPosition.One, setup.CtrlCharge);
            Data.Types.MsgConverter.Merge(buffer, 10, Data.Types.Enums.BitPosition.Two, setup.CtrlDischarge);
            Data.Types.MsgConverter.Merge(buffer, 10, Data.Types.Enums.BitPosition.Three, setup.CtrlThermal);
            Data.Types.MsgConverter.Merge(buffer, 10, Data.Types.Enums.BitPosition.Four, setup.CtrlRemote);
            Data.Types.MsgConverter.Merge(buffer, 10, Data.Types.Enums.BitPosition.Five, setup.CtrlSocLimit);
            Data.Types.MsgConverter.Merge(buffer, 10, Data.Types.Enums.BitPosition.Six, setup.CtrlScheduler);

            // Byte 11 holds four cell-node flags in bits Zero to Three.
            Data.Types.MsgConverter.Merge(buffer, 11, Data.Types.Enums.BitPosition.Zero, setup.CellNodeStatus);
            Data.Types.MsgConverter.Merge(buffer, 11, Data.Types.Enums.BitPosition.One, setup.CellNodeBypass);
            Data.Types.MsgConverter.Merge(buffer, 11, Data.Types.Enums.BitPosition.Two, setup.CellNodeComms);
            Data.Types.MsgConverter.Merge(buffer, 11, Data.Types.Enums.BitPosition.Three, setup.CellNodeParam);

            // The token starts right after the flag bytes and must end before index 14, where the
            // checksum goes.
            Data.Types.MsgConverter.MergeAuthToken(buffer, 12, data);

            // Lastly, calculate the payload checksum
            Data.Types.MsgConverter.MergeChecksum(buffer, 14);
            return buffer;
        }
    }
}
