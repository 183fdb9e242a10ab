/*
 * Fixed broker host, credentials, port and secure mode. Because they are consts, they are compiled
 * into each caller, so changing one means rebuilding those callers.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Constants
{
    public static class MqttConfig
    {
        public const string DefaultHostName = "mqtt-broker.example";

        public const string User = "<MQTT_USER>";

        public const string Password = "<MQTT_PASSWORD>";

        public const int Port = 8883;// (1883 or 8883)

        public const MqttSecureMethods MqttMethod = MqttSecureMethods.Secure;
    }
}
