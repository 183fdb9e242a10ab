using JetBrains.Annotations;

using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX;

/// <summary>
/// Provides the binary representation of a given <see cref="IControlCriticalSetupSchema"/> object ready to be transmitted to a remote host using <see cref="MsgTypes.CmdSave_CriticalSetup"/> message type.
/// </summary>
[UsedImplicitly]
public class MsgSaveControlCriticalSetup
{
    internal const MsgTypes MsgType = MsgTypes.CmdSave_CriticalSetup;

    // ReSharper disable once InconsistentNaming
    // naming strictly define method signature hence should not be changed
    internal const int MsgLength = 78;

    /// <summary>
    /// Compiles a binary payload to be transmitted to a remote host.
    /// </summary>
    /// <param name="setup">
    /// An object that contains settings tha would be wrapped inside a binary data payload;
    /// </param>
    /// <param name="stats">
    /// An object containing parameters of the underlying connection, to which send the data;
    /// <b>N.B.</b>: Will be modified within this method when some parameters are generated dynamically, such as <see cref="IConnectionMsgHeader.NodeID"/>.
    /// </param>
    /// <param name="data">
    /// An object containing most recent data stored by the application while connected to the remote device, may be null if not connected;
    /// </param>
    /// <returns>
    /// A binary data array that is ready to be transmitted.
    /// </returns>
    public static byte[] GetBytes(
        IControlCriticalSetupSchema setup,
        IConnectionMsgHeader          stats,
        IDataCache?                  data)
    {
        // Payload fields start at offset 8, after the header Prepare builds from stats.
        var retVal = MsgHeader.Prepare(stats, MsgLength, (MsgTypes)0x6F31);

        // Each (byte) cast keeps only the low 8 bits, so a value of 300 would be sent as 44.
        retVal[08] = (byte)setup.SetupVers;
        retVal[09] = (byte)setup.ControlMode;

        // Four 4-byte intervals fill 10 to 25: stop, start, manual override timeout and precharge.
        MsgConverter.Merge(retVal, 10, setup.StopTimerInterval);
        MsgConverter.Merge(retVal, 14, setup.StartTimerInterval);
        MsgConverter.Merge(retVal, 18, setup.TimeoutManualOverride);
        MsgConverter.Merge(retVal, 22, setup.PrechargeTimeInterval);
        // Bytes 26 to 28 each hold one flag in bit 0.
        MsgConverter.Merge(retVal, 26, BitPosition.Zero, setup.AutoRecovery);
        MsgConverter.Merge(retVal, 27, BitPosition.Zero, setup.IgnoreCellsOverdue);
        MsgConverter.Merge(retVal, 28, BitPosition.Zero, setup.IgnoreShuntOverdue);
        // Byte 29 packs six flags in bits 0 to 5. Bits 6 and 7 are not written here.
        MsgConverter.Merge(retVal, 29, BitPosition.Zero, setup.MonitorRemoteOverdue);
        MsgConverter.Merge(retVal, 29, BitPosition.One, setup.MonitorRestart);
        MsgConverter.Merge(retVal, 29, BitPosition.Two, setup.RemoteCriticalWakeSleep);
        MsgConverter.Merge(retVal, 29, BitPosition.Three, setup.SkipStartupPreload);
        MsgConverter.Merge(retVal, 29, BitPosition.Four, setup.StopChgDisPriorOff);
        MsgConverter.Merge(retVal, 29, BitPosition.Five, setup.MonitorShuntSocLo);

        // Voltages take 2 bytes each, temperatures 1 byte, and every Lo/Hi pair is followed by its
        // own pair of monitor flag bytes.
        MsgConverter.MergeMilliVolt(retVal, 30, setup.CellVoltLo);
        MsgConverter.MergeMilliVolt(retVal, 32, setup.CellVoltHi);
        MsgConverter.Merge(retVal, 34, BitPosition.Zero, setup.MonitorCellVoltLo);
        MsgConverter.Merge(retVal, 35, BitPosition.Zero, setup.MonitorCellVoltHi);
        MsgConverter.MergeCelcius(retVal, 36, setup.CellTempLo);
        MsgConverter.MergeCelcius(retVal, 37, setup.CellTempHi);
        MsgConverter.Merge(retVal, 38, BitPosition.Zero, setup.MonitorCellTempLo);
        MsgConverter.Merge(retVal, 39, BitPosition.Zero, setup.MonitorCellTempHi);
        MsgConverter.MergeSupplyV(retVal, 40, setup.SupplyVoltLo);
        MsgConverter.MergeSupplyV(retVal, 42, setup.SupplyVoltHi);
        MsgConverter.Merge(retVal, 44, BitPosition.Zero, setup.MonitorSupplyLo);
        MsgConverter.Merge(retVal, 45, BitPosition.Zero, setup.MonitorSupplyHi);
        MsgConverter.MergeCelcius(retVal, 46, setup.AmbientTempLo);
        MsgConverter.MergeCelcius(retVal, 47, setup.AmbientTempHi);
        MsgConverter.Merge(retVal, 48, BitPosition.Zero, setup.MonitorAmbientLo);
        MsgConverter.Merge(retVal, 49, BitPosition.Zero, setup.MonitorAmbientHi);
        // The shunt voltages receive data, which may be null when not connected. They take 2 bytes
        // each: 50, 52 and 54.
        MsgConverter.MergeShuntV(retVal, 50, setup.ShuntVoltLo, data);
        MsgConverter.MergeShuntV(retVal, 52, setup.ShuntVoltHi, data);
        MsgConverter.MergeShuntV(retVal, 54, setup.ShuntVoltLoIdle, data);
        MsgConverter.Merge(retVal, 56, BitPosition.Zero, setup.MonitorShuntVoltLo);
        MsgConverter.Merge(retVal, 57, BitPosition.Zero, setup.MonitorShuntVoltHi);
        MsgConverter.Merge(retVal, 58, BitPosition.Zero, setup.MonitorShuntVoltLoIdle);

        // Peak currents take 2 bytes each, at 59 and 61. Their flags follow at 63 and 64.
        MsgConverter.MergeShuntAmp(retVal, 59, setup.ShuntPeakCharge, data);
        MsgConverter.MergeShuntAmp(retVal, 61, setup.ShuntPeakDischg, data);
        MsgConverter.Merge(retVal, 63, BitPosition.Zero, setup.MonitorShuntPeakCharge);
        MsgConverter.Merge(retVal, 64, BitPosition.Zero, setup.MonitorShuntPeakDischg);
        // C-rate values take 2 bytes each, at 65 and 67.
        MsgConverter.MergeCrate(retVal, 65, setup.ShuntCrateCharge);
        MsgConverter.MergeCrate(retVal, 67, setup.ShuntCrateDischg);
        // The recovery fields take 2 bytes each, at 69, 71 and 73, which ends exactly where the
        // token begins.
        MsgConverter.MergeShuntV(retVal, 69, setup.RecoverSupplyGapVolt, data);
        MsgConverter.MergeShuntAmp(retVal, 71, setup.RecoverShuntChargeLimit, data);
        MsgConverter.MergeShuntAmp(retVal, 73, setup.RecoverShuntDischgLimit, data);

        // The token takes bytes 75 and 76. data may be null when no device is connected.
        MsgConverter.MergeAuthToken(retVal, 75, data);
        // The checksum stays the final write, at the last byte, 77, so every byte set above is in
        // place when it is computed.
        MsgConverter.MergeChecksum(retVal, 77);

        return retVal;
    }
}
