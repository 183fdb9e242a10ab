/*
 * Versioned setup for MQTT telemetry: connection and credential strings, a Prefix, a Fingerprint
 * with its own ushort CRC16 value, and three Use... switches. It also holds six short timing
 * values, plus a master enable, a UTC time switch and per-group Enable_ switches.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IMqttTelemetrySetupSchema
    {
        ushort SetupVers { get; set; }

        MqttSecureMethods SecureMethod { get; set; }
        ushort Port { get; set; }

        string Server { get; set; }
        string ClientID { get; set; }

        string User { get; set; }
        string Password { get; set; }
        ushort PwdCrc16 { get; set; }

        string Prefix { get; set; }

        string Fingerprint { get; set; }
        ushort FingerprintCrc16 { get; set; }

        bool UseCredientials { get; set; }
        bool UsePassword { get; set; }
        bool UseFingerprint { get; set; }

        /// <summary>
        /// The timing values are signed short, so they range from -32768 to 32767 and can be
        /// negative. Nothing here requires a Min to stay at or below its Max.
        /// </summary>
        short PollInterval { get; set; }
        short StatusMin { get; set; }
        short StatusMax { get; set; }
        short CellNodeMin { get; set; }
        short CellNodeMax { get; set; }
        short CellNodeBypMax { get; set; }

        bool Enable_Master { get; set; }
        bool SendUtcTime { get; set; }

        bool Enable_SysSetup { get; set; }
        bool Enable_Limit { get; set; }
        bool Enable_OpStatus { get; set; }
        bool Enable_Exp { get; set; }
        bool Enable_Shunt { get; set; }
        bool Enable_StatC { get; set; }
        bool Enable_StatB { get; set; }

        bool Enable_CellV { get; set; }
        bool Enable_CellT { get; set; }
        bool Enable_CellB { get; set; }

    }
}
