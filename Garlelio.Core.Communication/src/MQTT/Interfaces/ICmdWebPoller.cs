/*
 * Contract for a command poller that can be pinged, paused, resumed, or paused for a TimeSpan.
 */
using System;
using System.Threading.Tasks;

namespace Garlelio.Core.Communication.MQTT.Interfaces
{
    public interface ICmdWebPoller
    {
        Task Ping();
        void Pause();
        void Resume();
        void CmdPause(TimeSpan timeSpan);
    }
}
