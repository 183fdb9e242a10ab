/*
 * Encodes a charge-control setup into a fixed 63-byte save command. GetBytes takes a header buffer
 * from MsgHeader.Prepare, fills payload offsets 8 through 59 from the setup schema, adds the auth
 * token from the data cache, and writes the checksum at index 62. Each field sits at a hard-coded
 * offset, so the gap to the next offset gives its width: timers take 4 bytes, voltages, supply and
 * currents 2, temperatures and SoC 1.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX
{
    public class MsgSaveControlChargeSetup_01
    {
        internal const int MsgLength = 63;
        internal const MsgTypes MsgType = MsgTypes.CmdSave_ChargeSetup_01;

        /// <summary>
        /// Transform Header properties to a byte array
        /// </summary>
        /// <param name="setup"></param>
        /// <param name="stats"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetBytes(IControlChargeSetupSchema setup,
                                      IConnectionMsgHeader stats,
                                      IDataCache data)
        {
            // Prepare is given MsgLength, so the array size matches the 63 that the last offset
            // (62, the checksum) assumes; payload writes start at index 8 and leave lower indices
            // as Prepare returned them.
            var bytes = MsgHeader.Prepare(stats,
                                          MsgLength,
                                          (MsgTypes)MsgType);

            // An explicit byte cast keeps only the low 8 bits in an unchecked context, so a value
            // of 300 would be sent as 44.
            bytes[8] = (byte)setup.SetupVers;
            bytes[9] = (byte)setup.ControlMode;
            bytes.Merge(10, setup.StopTimerInterval);
            bytes.Merge(14, setup.StartTimerInterval);

            // Seven flags share byte 18 at bits 0 to 6, and bit 7 is not set here; every later
            // monitor or allow flag gets a byte of its own at bit 0.
            bytes.Merge(18, BitPosition.Zero, setup.AllowLimPowerStage);
            bytes.Merge(18, BitPosition.One, setup.PauseWhenCriticalOff);
            bytes.Merge(18, BitPosition.Two, setup.IgnoreBypassRelief);
            bytes.Merge(18, BitPosition.Three, setup.RemoteAmpOffUseNonZero);
            bytes.Merge(18, BitPosition.Four, setup.RemoteAmpOffUseNormal);
            bytes.Merge(18, BitPosition.Five, setup.RemoteVoltUseDynamic);
            bytes.Merge(18, BitPosition.Six, setup.AllowBypassCellVolt);

            // Each millivolt value takes 2 bytes: 19–20, 21–22 and 23–24.
            bytes.MergeMilliVolt(19, setup.CellVoltHi);
            bytes.MergeMilliVolt(21, setup.CellVoltResume);
            bytes.MergeMilliVolt(23, setup.CellVoltLimPower);

            bytes.Merge(25, BitPosition.Zero, setup.MonitorCellVoltHi);
            bytes.MergeCelcius(26, setup.CellTempLo);
            bytes.MergeCelcius(27, setup.CellTempHi);
            bytes.Merge(28, BitPosition.Zero, setup.MonitorCellTempLo);
            bytes.Merge(29, BitPosition.Zero, setup.MonitorCellTempHi);

            bytes.MergeCelcius(30, setup.AmbientTempLo);
            bytes.MergeCelcius(31, setup.AmbientTempHi);
            bytes.Merge(32, BitPosition.Zero, setup.MonitorAmbientLo);
            bytes.Merge(33, BitPosition.Zero, setup.MonitorAmbientHi);

            bytes.MergeSupplyV(34, setup.SupplyVoltHi);
            bytes.MergeSupplyV(36, setup.SupplyVoltResume);
            bytes.Merge(38, BitPosition.Zero, setup.MonitorSupplyHi);

            // Unlike the other merges, the shunt voltage merges also receive the data cache, so
            // their encoding can depend on what it holds.
            bytes.MergeShuntV(39, setup.ShuntVoltHi, data);
            bytes.MergeShuntV(41, setup.ShuntVoltResume, data);
            bytes.MergeShuntV(43, setup.ShuntVoltLimPower, data);
            bytes.Merge(45, BitPosition.Zero, setup.MonitorShuntVoltHi);

            // SoC values take one byte each, at 46 and 47.
            bytes.MergeSoC(46, setup.ShuntSocHi);
            bytes.MergeSoC(47, setup.ShuntSocResume);
            bytes.Merge(48, BitPosition.Zero, setup.MonitorShuntSocHi);

            bytes.MergeMilliAmp(49, setup.InitalBypassAmp);
            bytes.MergeMilliAmp(51, setup.FinalBypassAmp);

            bytes.Merge(53, BitPosition.Zero, setup.AllowBypassLimPower);
            bytes.Merge(54, BitPosition.Zero, setup.AllowBypassComplete);
            // The float cast takes 4 bytes, 55 to 58, just before the flag at 59.
            bytes.Merge(55, (float)setup.BypassSessionLo);
            bytes.Merge(59, BitPosition.Zero, setup.AllowBypassSession);
            // The token spans 60 and 61, the two bytes between the last flag and the checksum.
            bytes.MergeAuthToken(60, data);

            // MergeChecksum runs after every other write, so whatever it computes from the buffer
            // sees the finished payload.
            bytes.MergeChecksum(62);
            return bytes;
        }
    }
}
