/*
 * An MQTT device entry: serial number, ushort system ID, system name, cloud key and the selected
 * MqttProfiles value.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IMqttDeviceItem
    {
        uint SerialNo { get; set; }

        ushort SystemID { get; set; }

        string SystemName { get; set; }

        string CloudKey { get; set; }

        MqttProfiles MqttProfile { get; set; }

    }
}
