using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Managers
{
    public partial class DeviceManager
    {
        /// <summary>
        /// Charge setup is not persisted: GetDeviceAsync reads it straight from the data cache, so
        /// as with the remote sections only a refresh event is needed.
        /// </summary>
        private void UpdateControlChargeSetup(int deviceId, IDataCache data)
        {
            UpdateDeviceFromRemote(deviceId, data);
        }
    }
}
