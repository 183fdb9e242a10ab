/*
 * Contract for writing hub requests: an async ping, a licence enquiry by serial number, and two
 * typed request messages.
 */
using Garlelio.Core.ToolkitBase.Data.MQTT.Hub.Json.TX;
using System.Threading.Tasks;

namespace Garlelio.Core.Communication.MQTT.Interfaces
{
    public interface IHubTxWriter : IMqttHubService
    {
        Task WritePing();
        void WriteLicenseEnq(uint serialNo);
        void Write(MsgRqstUsrBatVerify msg);
        void Write(MsgRqstTeamBatAdd msg);
    }
}
