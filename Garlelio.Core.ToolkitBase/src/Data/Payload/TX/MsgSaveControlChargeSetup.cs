using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

using JetBrains.Annotations;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX;

/// <summary>
/// Provides the binary representation of a given <see cref="IControlChargeSetupSchema"/> object ready to be transmitted to a remote host using <see cref="MsgTypes.CmdSave_ChargeSetup"/> message type.
/// </summary>
public class MsgSaveControlChargeSetup
{
    internal const MsgTypes MsgType = MsgTypes.CmdSave_ChargeSetup;
    internal const int     MsgLength = 75;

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
    [UsedImplicitly]
    public static byte[] GetBytes(
        IControlChargeSetupSchema setup,
        IConnectionMsgHeader         stats,
        IDataCache?                 data )
    {
        // Payload fields start at offset 8, after the header Prepare builds from stats.
        var retVal = MsgHeader.Prepare(stats, MsgLength, (MsgTypes)0x7032);

        retVal[08] = (byte)setup.SetupVers;
        retVal[09] = (byte)setup.ControlMode;
        
        // Each timer interval takes 4 bytes: stop 10 to 13, start 14 to 17.
        MsgConverter.Merge(retVal, 10, setup.StopTimerInterval);
        MsgConverter.Merge(retVal, 14, setup.StartTimerInterval);

        // Byte 18 packs seven flags in bits 0 to 6. Bit 7 is not written here.
        MsgConverter.Merge(retVal, 18, BitPosition.Zero, setup.AllowLimPowerStage);
        MsgConverter.Merge(retVal, 18, BitPosition.One, setup.PauseWhenCriticalOff);
        MsgConverter.Merge(retVal, 18, BitPosition.Two, setup.IgnoreBypassRelief);
        MsgConverter.Merge(retVal, 18, BitPosition.Three, setup.RemoteAmpOffUseNonZero);
        MsgConverter.Merge(retVal, 18, BitPosition.Four, setup.RemoteAmpOffUseNormal);
        MsgConverter.Merge(retVal, 18, BitPosition.Five, setup.RemoteVoltUseDynamic);
        MsgConverter.Merge(retVal, 18, BitPosition.Six, setup.AllowBypassCellVolt);
        
        // Cell voltages take 2 bytes each (19, 21, 23), and the monitor flag follows at 25.
        MsgConverter.MergeMilliVolt(retVal, 19, setup.CellVoltHi);
        MsgConverter.MergeMilliVolt(retVal, 21, setup.CellVoltResume);
        MsgConverter.MergeMilliVolt(retVal, 23, setup.CellVoltLimPower);

        MsgConverter.Merge      (retVal, 25, BitPosition.Zero, setup.MonitorCellVoltHi);
        // Temperatures take a single byte each, so Lo and Hi sit at adjacent offsets, 26 and 27.
        MsgConverter.MergeCelcius(retVal, 26, setup.CellTempLo);
        
        MsgConverter.MergeCelcius(retVal, 27, setup.CellTempHi);

        MsgConverter.Merge      (retVal, 28, BitPosition.Zero, setup.MonitorCellTempLo);
        MsgConverter.Merge      (retVal, 29, BitPosition.Zero, setup.MonitorCellTempHi);
        MsgConverter.MergeCelcius(retVal, 30, setup.AmbientTempLo);

        MsgConverter.MergeCelcius(retVal, 31, setup.AmbientTempHi);

        MsgConverter.Merge      (retVal, 32, BitPosition.Zero, setup.MonitorAmbientLo);
        MsgConverter.Merge      (retVal, 33, BitPosition.Zero, setup.MonitorAmbientHi);
        // Supply voltages take 2 bytes each, at 34 and 36.
        MsgConverter.MergeSupplyV(retVal, 34, setup.SupplyVoltHi);

        MsgConverter.MergeSupplyV(retVal, 36, setup.SupplyVoltResume);

        MsgConverter.Merge        (retVal, 38, BitPosition.Zero, setup.MonitorSupplyHi);
        // The shunt voltages receive data, which may be null when not connected. Each takes 2
        // bytes: 39, 41 and 43.
        MsgConverter.MergeShuntV  (retVal, 39, setup.ShuntVoltHi,     data);
        MsgConverter.MergeShuntV  (retVal, 41, setup.ShuntVoltResume, data);
        MsgConverter.MergeShuntV  (retVal, 43, setup.ShuntVoltLimPower, data);
        MsgConverter.Merge        (retVal, 45, BitPosition.Zero, setup.MonitorShuntVoltHi);
        // State of charge values take 1 byte each, at 46 and 47.
        MsgConverter.MergeSoC     (retVal, 46, setup.ShuntSocHi);
        MsgConverter.MergeSoC     (retVal, 47, setup.ShuntSocResume);
        MsgConverter.Merge        (retVal, 48, BitPosition.Zero, setup.MonitorShuntSocHi);
        // The bypass currents take 2 bytes each, at 49 and 51.
        MsgConverter.MergeMilliAmp(retVal, 49, setup.InitalBypassAmp);

        MsgConverter.MergeMilliAmp(retVal, 51, setup.FinalBypassAmp);

        MsgConverter.Merge(retVal, 53, BitPosition.Zero, setup.AllowBypassLimPower);
        MsgConverter.Merge(retVal, 54, BitPosition.Zero, setup.AllowBypassComplete);

        // The value is narrowed to float and takes 4 bytes, 55 to 58.
        MsgConverter.Merge(retVal, 55, (float)setup.BypassSessionLo);

        MsgConverter.Merge(retVal, 59, BitPosition.Zero, setup.AllowBypassSession);

        MsgConverter.MergeMilliVolt(retVal, 60, setup.CompleteResumeCellVolt);
        MsgConverter.MergeMilliVolt(retVal, 62, setup.InitalBypassVolt);
        
        // The interval takes 2 bytes, 64 and 65.
        MsgConverter.Merge(retVal, 64, setup.CompleteResumeMinInterval);

        // This is a single byte at 66. Bytes 67 to 71 are not written by this method and hold
        // whatever Prepare left.
        MsgConverter.MergeSoC(retVal, 66, setup.CompleteResumeShuntSoc);

        // The token takes bytes 72 and 73. data may be null when no device is connected.
        MsgConverter.MergeAuthToken(retVal, 72, data);
        // The checksum stays the final write, at the last byte, 74, so every byte set above is in
        // place when it is computed.
        MsgConverter.MergeChecksum(retVal, 74);

        return retVal;
    }
}
