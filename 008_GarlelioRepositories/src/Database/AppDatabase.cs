using Garlelio.DataObjects;
using Garlelio.Repositories.Interfaces;

namespace Garlelio.Repositories.Database
{
    /// <summary>
    /// Opens the app's database file and makes sure every table exists.
    /// </summary>
    public class AppDatabase : MobileDatabase, IAppDatabase
    {
        /// <summary>
        /// The file name is fixed, so changing it starts from an empty database and the old file
        /// stays on disk.
        /// </summary>
        public AppDatabase() : base("3ca75ddf-1460-4c4c-829d-bat.db3")
        {
            // These calls are neither awaited nor ordered against later queries, so a query issued
            // right after construction can run before its table has been created.
            DBAsync.CreateTableAsync<PreferenceDto>();

            DBAsync.CreateTableAsync<TeamDto>();
            
            DBAsync.CreateTableAsync<DeviceDto>();
            DBAsync.CreateTableAsync<TeamDeviceDto>();
            DBAsync.CreateTableAsync<DeviceCellStatsDto>();
            DBAsync.CreateTableAsync<DeviceCellNodeItemDto>();
            DBAsync.CreateTableAsync<DeviceShuntDto>();
            DBAsync.CreateTableAsync<DeviceControlRemoteChargeDto>();
            DBAsync.CreateTableAsync<DeviceControlRemoteDischargeDto>();
            DBAsync.CreateTableAsync<DeviceSystemDto>();
            DBAsync.CreateTableAsync<DeviceExpansionSetupDto>();
            DBAsync.CreateTableAsync<DeviceExpansionStatusDto>();
            DBAsync.CreateTableAsync<DeviceControlThermalSetupDto>();
            DBAsync.CreateTableAsync<DeviceControlThermalStatusDto>();
            DBAsync.CreateTableAsync<DeviceCellGroupSetupDto>();
            DBAsync.CreateTableAsync<DeviceCellGroupStatusDto>();
            DBAsync.CreateTableAsync<DeviceCommsChSetupDto>();
        }

    }
}
