/*
 * Builds slash-separated topic strings for hub messages from short base paths, and holds
 * composite-format templates for per-device topics. AppendPath, an extension on string, does all
 * the joining. The static readonly fields are computed once, when the class is first used. They
 * depend only on the const base paths, so the order in which they are initialized does not matter.
 */
namespace Garlelio.Core.ToolkitBase.Constants
{
    public static class CmdTopics
    {
        private const string BaseHubTopic = "Hub";
        private const string HubUserPath = "usr";
        private const string HubTeamPath = "team";
        private const string HubTeamDevicePath = "team/bat";

        /// <summary>
        /// {0} is a composite-format placeholder for string.Format; BATDatCache alone ends with a
        /// slash, which leaves room for a suffix.
        /// </summary>
        public const string BATDat = "BAT/{0}/dat";
        public const string BATDatCache = "BAT/{0}/d/";
        public const string BATCmd = "BAT/{0}/cmd";
        public const string BATLicense = "BAT/{0}/license";

        public static string BaseHub(bool transmit = true)
        {
            // A transmit value of true yields "Hub/C", and false yields "Hub/D".
            return (transmit) ? (BaseHubTopic.AppendPath("C") ?? "") : (BaseHubTopic.AppendPath("D") ?? "");
        }

        public static string AppendPath(this string path, string value)
        {
            // String concatenation treats a null path as empty, giving "/value".
            return path + "/" + value;
        }

        public static readonly string HubUserLogonPath = HubUserPath.AppendPath("auth");
        public static readonly string HubUserRegistrationPath = HubUserPath.AppendPath("regc");
        public static readonly string HubUserRegistrationVerificationPath = HubUserPath.AppendPath("regv");
        public static readonly string HubUserResendRegistrationCodePath = HubUserPath.AppendPath("rsnd");
        public static readonly string HubUserForgotPasswordPath = HubUserPath.AppendPath("fgt");
        public static readonly string HubUserForcedLogoutPath = HubUserPath.AppendPath("forcedout");
        public static readonly string HubTeamListPath = HubTeamPath.AppendPath("lst");
        public static readonly string HubTeamAddPath = HubTeamPath.AppendPath("add");
        public static readonly string HubTeamEditPath = HubTeamPath.AppendPath("edit");
        public static readonly string HubTeamRemovePath = HubTeamPath.AppendPath("del");
        public static readonly string HubTeamDeviceListPath = HubTeamDevicePath.AppendPath("lst");
        public static readonly string HubTeamDeviceAddPath = HubTeamDevicePath.AppendPath("add");
        public static readonly string HubTeamDeviceRemovePath = HubTeamDevicePath.AppendPath("del");
        /// <summary>
        /// Example: "team/bat" plus "pick" gives "team/bat/pick".
        /// </summary>
        public static readonly string HubTeamDevicePick = HubTeamDevicePath.AppendPath("pick");
        public static readonly string HubTeamDevicePing = HubTeamDevicePath.AppendPath("ping");
    }
}
