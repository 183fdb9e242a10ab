using System.Diagnostics.CodeAnalysis;

using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.TX;

/// <summary>
/// Provides the binary representation of a given <see cref="ICommsChSetupSchema"/> object ready to be transmitted to a remote host using <see cref="MsgTypes.CmdSave_CommsChSetup"/> message type.
/// </summary>
public class MsgSaveCommsChSetup
{
    internal const MsgTypes MsgType = MsgTypes.CmdSave_CommsChSetup;

    // ReSharper disable once InconsistentNaming
    // naming strictly define method signature hence should not be changed
    [SuppressMessage("ReSharper", "IdentifierTypo")]
    internal const int MsgLength = 31;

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
        ICommsChSetupSchema setup,
        IConnectionMsgHeader  stats,
        IDataCache?          data )
    {
        // Payload fields start at offset 8, after the header Prepare builds from stats.
        var retVal = MsgHeader.Prepare(stats, MsgLength, (MsgTypes)0x7332);

        retVal[08] = (byte)setup.SetupVers;
        
        // Each broadcast flag uses bit 0 of its own byte.
        MsgConverter.Merge(retVal, 09, BitPosition.Zero, setup.UsbTxBroadcast);
        MsgConverter.Merge(retVal, 10, BitPosition.Zero, setup.WifiUdpTxBroadcast);
        // The mode is cast to a byte, so only its low 8 bits are sent.
        retVal[11] = (byte)setup.WifiBroadcastMode;
        
        MsgConverter.Merge(retVal, 12, BitPosition.Zero, setup.CanbusTxBroadcast);
        retVal[13] = (byte)setup.CanbusMode;
        // Each CAN address takes 4 bytes: remote 14 to 17, base 18 to 21, and group 22 to 25.
        MsgConverter.Merge(retVal, 14, setup.CanbusRemoteAddr);
        
        MsgConverter.Merge(retVal, 18, setup.CanbusBaseAddr);
        MsgConverter.Merge(retVal, 22, setup.CanbusGroupAddr);
        
        MsgConverter.Merge(retVal, 26, BitPosition.Zero, setup.MqttTxBroadcast);
        retVal[27] = (byte)setup.MqttBroadcastMode;
        
        // The token takes bytes 28 and 29. data may be null when no device is connected.
        MsgConverter.MergeAuthToken (retVal, 28, data);
        // The checksum stays the final write, at the last byte, 30, so every byte set above is in
        // place when it is computed.
        MsgConverter.MergeChecksum  (retVal, 30);

        return retVal;
    }
}
