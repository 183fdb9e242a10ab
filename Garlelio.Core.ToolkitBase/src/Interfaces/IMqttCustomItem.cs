/*
 * One custom MQTT entry keyed by serial number and setup version. It holds a server and two
 * parallel sets of connection settings: the Tk-prefixed secure method, port, auto-client-ID flag,
 * client ID, user and password, and the unprefixed ones, which add a ushort PwdCrc16 and a cloud
 * key.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IMqttCustomItem
    {
        uint SerialNo { get; set; }
        ushort SetupVers { get; set; }

        string Server { get; set; }
        MqttSecureMethods TkSecureMethod { get; set; }
        ushort TkPort { get; set; }

        bool TkAutoClientID { get; set; }
        string TkClientID { get; set; }
        string TkUser { get; set; }
        string TkPassword { get; set; }

        MqttSecureMethods SecureMethod { get; set; }
        ushort Port { get; set; }

        string ClientID { get; set; }

        string User { get; set; }
        string Password { get; set; }
        ushort PwdCrc16 { get; set; }

        string CloudKey { get; set; }

    }
}
