/*
 * Int-backed wakeup states running from 0 Offline to 5 Master.
 */
namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;

public enum MqttWakeupOpstate
{
    Offline = 0,
    Listener = 1,
    Promote = 2,
    Promoting = 3,
    Verify = 4,
    Master = 5
}
