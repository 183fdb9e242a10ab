using System.Diagnostics.CodeAnalysis;

using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

// ReSharper disable CommentTypo

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX;

/// <summary>
/// Provides the binary representation of a given <see cref="ISystemSetupSchema"/> object ready to be transmitted to a remote host using <see cref="MsgTypes.CmdSave_SystemSetup_02"/> message type.
/// </summary>
public class MsgSaveSystemSetup_02
{
    /// <summary>
    /// Kept as the message type for this payload, although the header below is prepared with a
    /// literal type value.
    /// </summary>
    internal const MsgTypes MsgType = MsgTypes.CmdSave_SystemSetup_02;

    // ReSharper disable once InconsistentNaming
    // naming strictly define method signature hence should not be changed
    [SuppressMessage("ReSharper", "IdentifierTypo")]
    internal const int MsgLength = 73;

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
        ISystemSetupSchema  setup,
        IConnectionMsgHeader  stats,
        IDataCache?          data )
    {
        // Payload fields start at offset 8, after the header written by Prepare. Prepare also
        // receives stats, which the parameter notes say may be modified.
        var retVal = MsgHeader.Prepare(stats, MsgLength, (MsgTypes)0x6A32);

        // A byte cast keeps only the low 8 bits, so a version of 300 would be sent as 44.
        retVal[08] = (byte)setup.SetupVers;
        
        // The offsets give the field widths: SystemID and HubID take 2 bytes each, ending at 14.
        MsgConverter.Merge(retVal, 10, setup.SystemID);
        MsgConverter.Merge(retVal, 12, setup.HubID);
        // This overload takes the value before the offset. SysCode fills 14 to 21 (8 bytes), and
        // SysName fills 22 to 41 (20 bytes).
        MsgConverter.Merge(retVal, setup.SysCode,  14);
        MsgConverter.Merge(retVal, setup.SysName,  22);
        // AssetCode fills 42 to 61 (20 bytes). The flag bytes start right after it.
        MsgConverter.Merge(retVal, setup.AssetCode, 42);

        MsgConverter.Merge(retVal, 62, BitPosition.Zero, setup.AllowTechAuthUsb);
        MsgConverter.Merge(retVal, 63, BitPosition.Zero, setup.AllowQuickSession);
        // The interval takes 4 bytes, 64 to 67, so the next flag sits at 68.
        MsgConverter.Merge(retVal, 64, setup.QuickSessionInterval);
        MsgConverter.Merge(retVal, 68, BitPosition.Zero, setup.ShowScheduler);
        MsgConverter.Merge(retVal, 69, BitPosition.Zero, setup.ShowStripCycle);
        
        // The token takes bytes 70 and 71, just before the checksum. data may be null when no
        // device is connected.
        MsgConverter.MergeAuthToken (retVal, 70, data);
        // The checksum stays the final step so every byte set above is in place when it is
        // computed. It occupies the last byte, MsgLength - 1.
        MsgConverter.MergeChecksum  (retVal, 72);
        
        return retVal;
    }
}
