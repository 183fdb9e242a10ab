/*
 * Poller commands as bytes. Values 1 to 3 start a poller mode, with StartVerbose displayed as
 * Resume Poller. Values 101 and 102 sit apart for starting and clearing a scan.
 */
using System.ComponentModel;

namespace Garlelio.Core.ToolkitBase.Data.Types.Enums;

public enum WifiPollerModes : byte {
    None = 0,
    StartSetup = 1,
    StartLimited = 2,
    [Description("Resume Poller")]
    StartVerbose = 3,

    StartScan = 101,
    ClearScan = 102
}
