/*
 * Gathers eighteen setup transmitters behind get-only properties, one for each setup area, so a
 * caller takes this one interface instead of each transmitter separately. Because it derives from
 * IManager, the implementing class is registered as a singleton, and every caller shares the one
 * manager.
 */
using Garlelio.Core.Communication.Broker.AsyncTx.Interface;

namespace Garlelio.Managers.Interfaces
{
    /// <summary>
    /// The setup transmitters in one dependency (see AsyncTxManager).
    /// </summary>
    public interface IAsyncTxManager : IManager
    {
        /// <summary>
        /// Get-only, so callers cannot swap a transmitter; the implementation decides what each
        /// property returns.
        /// </summary>
        ISystemSetupTx SystemSetup { get; }
        ICellMonHardwareSetupTx CellMonHardwareSetup { get; }
        IShuntSetupTx ShuntSetup { get; }
        IExpansionSetupTx ExpansionSetup { get; }
        IIntegrationHardwareSetupTx IntegrationSetup { get; }
        IControlThermalSetupTx ControlThermalSetup { get; }
        IControlChargeSetupTx ControlChargeSetup { get; }
        ICriticalSetupTx CriticalSetup { get; }
        IControlDischargeSetupTx ControlDischargeSetup { get; }
        IRemoteCommsSetupTx RemoteCommsSetup { get; }
        IControlSoCLimitSetupTx ControlSoCLimitSetup { get; }
        IControlSchedulerSetupTx ControlSchedulerSetup { get; }
        ITimeSyncSetupTx TimeSyncSetup { get; }
        IMqttTimingSetupTx MqttTimingSetup { get; }
        IWizardPrelimSetupTx WizardPrelimSetup { get; }
        IMqttPropSetupTx MqttPropSetup { get; }
        IMqttProvisionSetupTx MqttProvisionSetup { get; }
        IWizardAfterSetupTx WizardAfterSetup { get; }
    }
}
