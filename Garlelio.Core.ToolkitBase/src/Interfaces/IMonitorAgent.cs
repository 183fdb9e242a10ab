/*
 * A set of yes/no queries on monitor, hub, BMS and supervisor conditions. Every member returns
 * bool, and only HasSyncTaskRequired has an overload that takes an input, an IsForced flag, so
 * callers can poll these in any order.
 */
namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IMonitorAgent
    {
        bool HasSyncTaskRequired(bool IsForced);
        bool HasSyncTaskRequired();

        bool HasWizardSetupRequired();

        bool HasBypassVerified();

        bool HasCellMonNetworkLinkFault();

        bool HasUMonHubDeviceOk();
        bool HasFileLoggingOn();

        bool HasUMonHubDeviceFault();
        bool HasUMonHubRxBusy();
        bool HasUMonHubRxIdle();

        bool HasBmsHiTempAlert();
        bool HasBmsHiVoltAlert();
        bool HasBmsLoVoltAlert();
        bool HasBmsModeComplete();
        bool HasBmsModeHiCharging();
        bool HasBmsModeHiPower();
        bool HasBmsModeInFault();
        bool HasBmsModeLoPower();

        bool HasCellmonFwUpdateReqd();

        bool HasSupervisorPowerViaUsb();
        bool HasSupervisorAccLoVoltAlert();

    }
}
