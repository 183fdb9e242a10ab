/*
 * Bundles eighteen setup transmitters behind one object: system, cell monitoring, shunt,
 * expansion, integration, thermal, charge, discharge, critical, remote comms, SoC limit,
 * scheduler, time sync, MQTT timing, MQTT properties, MQTT provisioning and the two wizard steps.
 * It holds no logic: the constructor stores each injected transmitter and each property hands it
 * back unchanged.
 */
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;
using Garlelio.Managers.Interfaces;

namespace Garlelio.Managers
{
    public class AsyncTxManager : IAsyncTxManager
    {
        /// <summary>
        /// The parameter order differs from the assignment order below, but each parameter lands in
        /// exactly one property of its own interface. No argument is checked, so a null is stored
        /// as is and only shows up when that property is used.
        /// </summary>
        public AsyncTxManager(
           ISystemSetupTx setup,
            ICellMonHardwareSetupTx cellMonSetup,
            IShuntSetupTx shuntSetup, IExpansionSetupTx expSetup,
            IIntegrationHardwareSetupTx integrationSetup,
            IControlThermalSetupTx controlThermalSetup,
           ICriticalSetupTx criticalSetup,
            IControlChargeSetupTx controlChargeSetupTx,
            IControlDischargeSetupTx controlDischargeSetupTx,
            IRemoteCommsSetupTx remoteCommsSetupTx,
            IControlSoCLimitSetupTx controlSoCLimitSetup,
            IControlSchedulerSetupTx controlSchedulerSetupTx,
            ITimeSyncSetupTx timeSyncSetupTx,
            IMqttTimingSetupTx mqttTimingSetup,
            IWizardPrelimSetupTx wizardPrelimSetup,
            IMqttPropSetupTx mqttPropSetup,
            IMqttProvisionSetupTx mqttProvisionSetup,
            IWizardAfterSetupTx wizardAfterSetup
            )
        {
            SystemSetup = setup;
            CellMonHardwareSetup = cellMonSetup;
            ExpansionSetup = expSetup;
            ControlThermalSetup = controlThermalSetup;
            ShuntSetup = shuntSetup;
            IntegrationSetup = integrationSetup;
            ControlChargeSetup = controlChargeSetupTx;
            CriticalSetup = criticalSetup;
            ControlDischargeSetup = controlDischargeSetupTx;
            RemoteCommsSetup = remoteCommsSetupTx;
            ControlSoCLimitSetup = controlSoCLimitSetup;
            ControlSchedulerSetup = controlSchedulerSetupTx;
            TimeSyncSetup = timeSyncSetupTx;
            MqttTimingSetup = mqttTimingSetup;
            WizardPrelimSetup = wizardPrelimSetup;
            MqttPropSetup = mqttPropSetup;
            MqttProvisionSetup = mqttProvisionSetup;
            WizardAfterSetup = wizardAfterSetup;


        }
        /// <summary>
        /// Every property is get-only and assigned once in the constructor, so each returns the
        /// same instance for the manager's whole lifetime.
        /// </summary>
        public ISystemSetupTx SystemSetup { get; }

        public ICellMonHardwareSetupTx CellMonHardwareSetup { get; }
        public IShuntSetupTx ShuntSetup { get; }

        public IExpansionSetupTx ExpansionSetup { get; }

        public IIntegrationHardwareSetupTx IntegrationSetup { get; }

        public IControlThermalSetupTx ControlThermalSetup { get; }

        public IControlChargeSetupTx ControlChargeSetup { get;  }

        public ICriticalSetupTx CriticalSetup { get; }

        public IControlDischargeSetupTx ControlDischargeSetup { get; }

        public IRemoteCommsSetupTx RemoteCommsSetup { get; }
        public IControlSoCLimitSetupTx ControlSoCLimitSetup { get; }
        public IControlSchedulerSetupTx ControlSchedulerSetup { get; }
        public ITimeSyncSetupTx TimeSyncSetup { get; }

        public IMqttTimingSetupTx MqttTimingSetup { get; }

        public IWizardPrelimSetupTx WizardPrelimSetup { get; }

        public IMqttPropSetupTx MqttPropSetup { get; }

        public IMqttProvisionSetupTx MqttProvisionSetup { get; }

        public IWizardAfterSetupTx WizardAfterSetup { get; }
    }
}
