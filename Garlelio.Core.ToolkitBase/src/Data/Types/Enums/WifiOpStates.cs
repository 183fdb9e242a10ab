/*
 * Wifi operating states as a gapless byte run from 0 to 37. The names pair a family (broadcast,
 * USB command, USB programming, offline, limited, join AP, no UDP, poll) with a phase such as
 * Start, Connect, PrepRadio, SetupAll, FullCache or Running.
 */
namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;

public enum WifiOpStates : byte {
    BroadcastStart = 0,
    BroadcastConnect = 1,
    BroadcastSetupAll = 2,
    BroadcastRunning = 3,
    UsbCmdStart = 4,
    UsbCmdRunning = 5,
    UsbCmdPassThru = 6,
    UsbProgStart = 7,
    UsbProgRunning = 8,
    UsbProgPassThru = 9,
    OfflineStart = 10,
    OfflineRunning = 11,
    OfflineStop = 12,
    LimitedStart = 13,
    LimitedConnect = 14,
    LimitedRunning = 15,
    JoinApStart = 16,
    JoinApRunning = 17,

    /// <summary>
    /// Families are not kept numerically together. VerbosePrepRadio at 18 lies far from the
    /// broadcast states at 0 to 3, and LimitedSetupAll at 20 lies far from the limited states at 13
    /// to 15. Only the numbers travel in a byte, so any new state must take an unused value, not
    /// one beside its family.
    /// </summary>
    VerbosePrepRadio = 18,
    LimitedPrepRadio = 19,

    LimitedSetupAll = 20,
    LimitedFullCache = 21,
    VerboseFullCache = 22,

    NoUdpStart = 23,
    NoUdpPrepRadio = 24,
    NoUdpConnect = 25,
    NoUdpIdle = 26,

    PollCellStatus = 27,
    PollCellFull = 28,
    PollCellBypass = 29,

    PollFullCache = 30,
    PollSetupAll = 31,

    PollStatusAll = 32,
    PollMqttProp = 33,
    PollStats = 34,

    PollLate = 35,
    PollMetrics = 36,
    PollStatsAndCell = 37
}
