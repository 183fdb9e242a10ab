namespace Garlelio.Core.ToolkitBase.Data.Payload
{
    /// <summary>
    /// Constants of the device's frames on its MQTT data topics.
    /// </summary>
    public class MsgConstant
    {
        public const byte StartByte = MsgHeader.StartRaw; // ':' as in the device's raw UDP frames
    }
}
