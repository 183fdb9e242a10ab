/*
 * Fills a StatusIconsModel with default icon states and keeps each state's tooltip consistent with
 * its value. SetDefaults builds new false-valued StatusDetails<bool> entries, each with its
 * WikiResources tip. It gets the three enum-valued states through the setters below. Each setter
 * writes Value first and then chooses Tip from that value in a switch. Code that changes one of
 * these three states should go through its setter, so the tip follows the value.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Data.Models;
using Garlelio.Localization;

namespace Garlelio.Data.Extensions
{
    /// <summary>
    /// Stateless; every method mutates the StatusIconsModel passed as the receiver.
    /// </summary>
    public static class StatusIconsExtension
    {
        /// <summary>
        /// Returns the model to a disconnected, idle baseline.
        /// </summary>
        public static void SetDefaults(this StatusIconsModel status)
        {
            // These three calls write into the existing TransportMode, DischargePowerRateState and
            // ChargePowerRateState objects and do not create them, so those objects must already
            // exist on the model.
            status.SetTransportMode(TransportModes.None);
            status.SetDischargePowerRateState(PlcPowerRates.Off);
            status.SetChargePowerRateState(PlcPowerRates.Off);
            // Each bool flag gets a new StatusDetails instance rather than an update of the old
            // one. Any code that kept a reference to the previous instance will not see these
            // defaults.
            status.IsConnected = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_IsConnected };
            status.FirmwareUpdateAvailable = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_FirmwareUpdateAvailable };
            status.ReadOnly = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_ReadOnly };
            status.NewSoftwareUpdate = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_NewSoftwareUpdate };
            status.BmsChargeComplete = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_BmsChargeComplete };
            status.BmsChargeTempRelief = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_BmsChargeTempRelief };
            status.PlcHeatingState = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_PlcHeatingState };
            status.PlcCoolingState = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_PlcCoolingState };
            status.PlcCriticalState = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_PlcCriticalState };
            status.CellMonNetworkFault = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_CellMonNetworkFault };
            status.SyncTaskRequired = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_SyncTaskRequired };
            status.CellmonFwUpdate = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_CellmonFwUpdate };
            status.WizardSetupRequired = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_WizardSetupRequired };
            status.BypassVerified = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_BypassVerified };
            status.BypassIdleRunning = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_PlcCoolingState };
            status.BmsHiTempAlert = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_BmsHiTempAlert };
            status.HiVoltAlert = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_HiVoltAlert };
            status.LoVoltAlert = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_LoVoltAlert };
            status.SupervisorAccLoVoltAlert = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_SupervisorAccLoVoltAlert };
            status.UsbPower = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_UsbPower };
            status.ThingSpeak = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_ThingSpeak };
            status.PendingSetup = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_PendingSetup };
            status.TechAuthMode = new StatusDetails<bool>() { Value = false, Tip = WikiResources.SystemStatus_TechAuthMode };
        }

        /// <summary>
        /// Sets the transport icon value and picks a tooltip for Serial, Wifi or MQTT.
        /// </summary>
        public static void SetTransportMode(this StatusIconsModel status, TransportModes transportMode)
        {
            // Value is written before the switch, so it is updated even when the tooltip falls to
            // the default branch.
            status.TransportMode.Value = transportMode;

            switch (transportMode)
            {
                case TransportModes.Serial:
                    status.TransportMode.Tip = WikiResources.SystemStatus_TransportSerial;
                    break;
                case TransportModes.Wifi:
                    status.TransportMode.Tip = WikiResources.SystemStatus_TransportWifi;
                    break;
                case TransportModes.MQTT:
                    status.TransportMode.Tip = WikiResources.SystemStatus_TransportMQTT;
                    break;
                // None and any other transport use the disconnected tip. This is the tip
                // SetDefaults ends with, since it passes TransportModes.None.
                default:
                    status.TransportMode.Tip = WikiResources.SystemStatus_TransportDiconnected;
                    break;
            }
        }

        /// <summary>
        /// Sets the discharge rate value and chooses a tooltip for Normal, LimPower or Off.
        /// </summary>
        public static void SetDischargePowerRateState(this StatusIconsModel status, PlcPowerRates powerRates)
        {
            status.DischargePowerRateState.Value = powerRates;

            switch (powerRates)
            {
                case PlcPowerRates.Normal:
                    status.DischargePowerRateState.Tip = WikiResources.SystemStatus_DischargeNormal;
                    break;
                case PlcPowerRates.LimPower:
                    status.DischargePowerRateState.Tip = WikiResources.SystemStatus_DischargeLimp;
                    break;
                case PlcPowerRates.Off:
                    status.DischargePowerRateState.Tip = WikiResources.SystemStatus_DischargeOff;
                    break;
                // Any other PlcPowerRates value updates Value but leaves Tip as it was, unlike
                // SetTransportMode, which always assigns a tip.
                default:
                    break;
            }
        }

        /// <summary>
        /// Same pattern as the discharge setter, using the charge-specific tip resources.
        /// </summary>
        public static void SetChargePowerRateState(this StatusIconsModel status, PlcPowerRates powerRates)
        {
            status.ChargePowerRateState.Value = powerRates;
            switch (powerRates)
            {
                case PlcPowerRates.Normal:
                    status.ChargePowerRateState.Tip = WikiResources.SystemStatus_ChargeNormal;
                    break;
                case PlcPowerRates.LimPower:
                    status.ChargePowerRateState.Tip = WikiResources.SystemStatus_ChargeLimp;
                    break;
                case PlcPowerRates.Off:
                    status.ChargePowerRateState.Tip = WikiResources.SystemStatus_ChargeOff; 
                    break;
                // As with discharge, an unlisted rate leaves the previous Tip in place.
                default:
                    break;
            }
        }
    }
}
