/*
 * Versioned MQTT connection setup: a profile choice, secure method, port, server, client ID, user
 * and password with a ushort PwdCrc16 alongside, and a cloud key.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IMqttPropSetupSchema
    {
        ushort SetupVers { get; set; }

        MqttProfiles MqttProfile { get; set; }

        MqttSecureMethods SecureMethod { get; set; }
        ushort Port { get; set; }

        string Server { get; set; }
        string ClientID { get; set; }

        string User { get; set; }
        string Password { get; set; }
        ushort PwdCrc16 { get; set; }

        string CloudKey { get; set; }

    }
}
