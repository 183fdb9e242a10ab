using System.Diagnostics.CodeAnalysis;

using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX;

/// <summary>
/// Provides the binary representation of a given <see cref="ICellGroupSetupSchema"/> object ready to be transmitted to a remote host using <see cref="MsgTypes.CmdSave_CellGroupSetup"/> message type.
/// </summary>
public class MsgSaveCellGroupSetup
{
    internal const MsgTypes MsgType = MsgTypes.CmdSave_CellGroupSetup;

    // ReSharper disable once InconsistentNaming
    // naming strictly define method signature hence should not be changed
    [SuppressMessage("ReSharper", "IdentifierTypo")]
    internal const int MsgLength = 57;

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
    /// <returns>A binary data array that is ready to be transmitted.</returns>
    public static byte[] GetBytes(
        ICellGroupSetupSchema setup,
        IConnectionMsgHeader   stats,
        IDataCache?           data )
    {
        // Payload fields start at offset 8, after the header Prepare builds from stats.
        var retVal = MsgHeader.Prepare(stats, MsgLength, (MsgTypes)0x6B33);

        retVal[08] = (byte)setup.SetupVers;
        // Each (byte) cast keeps only the low 8 bits, so any ID or count above 255 wraps, for
        // example 256 becomes 0.
        retVal[09] = (byte)setup.BattTypeID;

        retVal[10] = (byte)setup.FirstNodeID;
        retVal[11] = (byte)setup.LastNodeID;

        // Three flags share byte 12, using bits 0, 1 and 3. Bit 2 is not written by this method.
        MsgConverter.Merge(retVal, 12, BitPosition.Zero, setup.AllowEntireRange);
        MsgConverter.Merge(retVal, 12, BitPosition.One, setup.PreloadInitRange);
        MsgConverter.Merge(retVal, 12, BitPosition.Three, setup.ReducedBalTime);

        retVal[13] = (byte)setup.EntireFirstNodeID;
        retVal[14] = (byte)setup.EntireLastNodeID;

        MsgConverter.Merge(retVal, 15, BitPosition.Zero, setup.DiffNomCellsInSeries);
        retVal[16] = (byte)setup.NomCellsInSeries;
        retVal[17] = (byte)setup.CellMonTypeID;

        // The voltage and current fields take 2 bytes each, as the offsets 18, 20, 22, 24 and 26
        // show. Temperatures take 1 byte each, at 28, 29 and 30.
        MsgConverter.MergeMilliVolt(retVal, 18, setup.NomCellVolt);
        MsgConverter.MergeMilliVolt(retVal, 20, setup.LoCellVolt);
        MsgConverter.MergeMilliVolt(retVal, 22, setup.HiCellVolt);
        MsgConverter.MergeMilliVolt(retVal, 24, setup.BypassVoltLevel);
        MsgConverter.MergeMilliAmp (retVal, 26, setup.BypassAmpLimit);
        MsgConverter.MergeCelcius  (retVal, 28, setup.BypassTempLimit);
        MsgConverter.MergeCelcius  (retVal, 29, setup.LoCellTemp);
        MsgConverter.MergeCelcius  (retVal, 30, setup.HiCellTemp);
        retVal[31] = (byte)setup.BypassExtraMode;
        
        // The interval takes 2 bytes, 32 and 33. The impedance is narrowed to float and takes 4
        // bytes, 34 to 37.
        MsgConverter.Merge(retVal, 32, setup.BypassExtraInterval);
        MsgConverter.Merge(retVal, 34, (float)setup.BypassImpedance);
        
        MsgConverter.MergeMilliVolt(retVal, 38, setup.BypassLoVoltCutout);
        // The shunt current fields also receive data, which may be null when not connected. Each
        // takes 2 bytes.
        MsgConverter.MergeShuntAmp (retVal, 40, setup.BypassShuntChargeLimit, data);
        MsgConverter.MergeShuntAmp (retVal, 42, setup.BypassShuntDischgLimit, data);
        // State of charge takes a single byte, so the voltage banding field starts at 45 and runs
        // to 46.
        MsgConverter.MergeSoC      (retVal, 44, setup.BypassShuntSocLo);
        MsgConverter.MergeMilliVolt(retVal, 45, setup.BypassCellVoltBanding);

        MsgConverter.MergeMilliVolt(retVal, 47, setup.BypassCellVoltDiff);
        // The stable interval takes 2 bytes, 49 and 50.
        MsgConverter.Merge         (retVal, 49, setup.BypassStableInterval);
        MsgConverter.MergeMilliAmp (retVal, 51, setup.BypassExtraAmpLimit);
        // LoIgnoreTemp is a single byte at 53, leaving 54 and 55 for the token.
        MsgConverter.MergeCelcius  (retVal, 53, setup.LoIgnoreTemp);
        
        MsgConverter.MergeAuthToken (retVal, 54, data);
        // The checksum stays the final write, at the last byte, 56, so every byte set above is in
        // place when it is computed.
        MsgConverter.MergeChecksum  (retVal, 56);

        return retVal;
    }
}
