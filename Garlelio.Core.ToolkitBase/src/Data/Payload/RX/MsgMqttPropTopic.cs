/*
 * Validates an 88-byte topic-setup payload and, unless the MqttPropSetup section has
 * DisableRefresh set, decodes its four text fields while holding that section's lock.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Payload.RX;

public class MsgMqttPropTopic
{
    internal const MsgTypes MsgType = MsgTypes.MqttPropSetupInfo_Topic;

    /// <summary>
    /// Eight unread bytes at the front plus four 20-byte text fields: 8 + 4 × 20 = 88.
    /// </summary>
    internal const int MsgLength = 88;

    /// <summary>
    /// Ref: Spec/BtmData/BtmMqttTopic.md
    /// </summary>
    public static void Parse(byte[] buffer, IDataCache data)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException();
        }

        if (buffer.Length == MsgLength)
        {
            var target = data.MqttPropSetup;
            if (target.DisableRefresh)
            {
                //  do nothing.
                return;
            }

            lock (target.thisLock)
            {
                var utcNow = DateTime.Now;

                // The fields sit back to back at offsets 8, 28, 48 and 68, and the last one ends
                // exactly at byte 88.
                MsgConverter.ToCleanString(buffer, offset: 8, length: 20);
                MsgConverter.ToCleanString(buffer, offset: 28, length: 20);
                MsgConverter.ToCleanString(buffer, offset: 48, length: 20);
                MsgConverter.ToCleanString(buffer, offset: 68, length: 20);
            }
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
    }
}
