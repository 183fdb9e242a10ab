/*
 * Defines the received-message callback signature; callers may omit liveData, which then arrives
 * as null.
 */
using Garlelio.Core.ToolkitBase.Data.Payload;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.Network
{
    public delegate void NetUdpMessageReceivedDelegate(MsgUpdateStatus status, IDataSchema liveData = null);
}
