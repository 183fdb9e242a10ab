/*
 * Handles a 9-byte device-link command reply: records in the cache's SystemStatus that a link
 * reply arrived and whether the device reports itself online, and resets the whole cache when it
 * does not.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Localization;
using System;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

public class MsgDeviceLink
{
    internal const MsgTypes MsgType = MsgTypes.CmdReply_DeviceLink;
    internal const int MsgLength = 9;

    public static void Parse(byte[] buffer, IDataCache data)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException();
        }

        if (buffer.Length == MsgLength)
        {
            SystemStatusSchema status = data.SystemStatus;
            lock (status.thisLock)
            {
                status.MqttDetectOnlineLink = true;
                // Only the ASCII character '1' (byte 0x31) in the last byte counts as online; any
                // other value, including a binary 1, means offline.
                status.MqttDeviceRxOnline = (buffer[8] == '1');
                if (status.MqttDeviceRxOnline == false)
                {
                    // Force a system reset, when a system is offline.
                    data.Reset();
                }
                // Written after the optional Reset and still inside the status lock, so it
                // reflects this reply.
                status.CollectRxMisc = DateTime.Now;
            }
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
    }
}
