/*
 * Toolkit-level settings: transport choice and target, connection popup and checklist switches,
 * licensing and update state, media sounds, snapshot rules, MQTT client modes, three ThingSpeak
 * targets, and nested voice player and MQTT connection objects. Every date here is a nullable
 * DateTime, so null is a valid value distinct from any real date.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Settings;
using Garlelio.Core.ToolkitBase.Settings.Types;
using System;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IWatchMonToolkitSettings
    {
        /// <summary>
        /// SerialName and DeviceAddress are separate properties, so both stay stored whichever
        /// TransportMode is selected.
        /// </summary>
        TransportModes TransportMode { get; set; }

        string SerialName { get; set; }

        /// <summary>
        /// Address the UDP transport sends to until a device answers; 255.255.255.255 broadcasts.
        /// </summary>
        string DeviceAddress { get; set; }

        bool DisableNoConnectPopup { get; set; }

        bool HideChecklist_NodeChart { get; set; }
        /// <summary>
        /// SystemID (ushort) and SerialNo (uint) match the types in ISystemSetupSchema, so values
        /// copy across without casts.
        /// </summary>
        ushort SystemID { get; set; }

        uint SerialNo { get; set; }

        ushort LicensingLevel { get; set; }

        /// <summary>
        /// Nullable, like the other verify and due dates here; a null value is distinct from
        /// DateTime.MinValue.
        /// </summary>
        DateTime? LicensingExpiryDate { get; set; }

        DateTime? LicensingVerifyDate { get; set; }

        bool DisableDeviceTimeUpdate { get; set; }

        bool MediaSoundOnTaskStart { get; set; }

        bool MediaSoundOnTaskFinish { get; set; }

        bool MediaSoundOnTaskError { get; set; }

        UpdateReleaseTypes SoftwareUpdateRelMode { get; set; }

        bool SoftwareUpdateIgnoreHW { get; set; }

        bool SoftwareUpdatesDisable { get; set; }

        DateTime? SoftwareUpdatesVerifyDate { get; set; }

        bool SoftwareUpdatesAvailable { get; set; }

        /// <summary>
        /// Held as an int, not a bool or an enum.
        /// </summary>
        int SoftwareUpdatesComparision { get; set; }

        SnapshotScheduleOptions SnapshotSchedule { get; set; }

        DateTime? SnapshotDueDate { get; set; }

        bool SnapshotBypassCompleteDisable { get; set; }

        bool SnapshotBypassComplete { get; set; }

        bool SnapshotCriticalEventDisable { get; set; }

        bool SnapshotAlertEventEnable { get; set; }

        bool SnapshotWarnEventEnable { get; set; }

        bool SystemFeatueEnabled { get; set; }

        MqttClientPollModes MqttClientPollMode { get; set; }

        MqttClientPingModes MqttClientPingMode { get; set; }

        /// <summary>
        /// Three separate ThingSpeakSetup slots, each replaced or set on its own.
        /// </summary>
        ThingSpeakSetup ThingSpeak1 { get; set; }

        ThingSpeakSetup ThingSpeak2 { get; set; }

        ThingSpeakSetup ThingSpeak3 { get; set; }

        VoicePlayerSettings VoicePlayer { get; set; }
        MqttConnectSchema Mqtt { get; set; }
    }
}
