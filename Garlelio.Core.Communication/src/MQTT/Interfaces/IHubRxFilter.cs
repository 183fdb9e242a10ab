/*
 * Contract for a hub receiver that raises typed events for bat-verify and team-bat-add responses.
 */
using Garlelio.Core.ToolkitBase.Data.MQTT.Hub.Json.RX;
using System;

namespace Garlelio.Core.Communication.MQTT.Interfaces
{
    public interface IHubRxFilter : IMqttHubService
    {
        event EventHandler<MsgRespUsrBatVerify> ReceiveUsrBatVerify;
        event EventHandler<MsgRespTeamBatAdd> ReceiveTeamBatAdd;
    }
}
