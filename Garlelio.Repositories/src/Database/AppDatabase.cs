/*
 * Opens the app's SQLite database under a fixed file name and makes sure a table exists for every
 * data object type the repositories store: preferences, teams, devices, team-to-device links and
 * the per-device setup and status records. The work runs in the constructor over the synchronous
 * connection inherited from MobileDatabase, so the tables are in place before any repository
 * receives this instance.
 */
using Garlelio.DataObjects;
using Garlelio.Repositories.Interfaces;

namespace Garlelio.Repositories.Database
{
    public class AppDatabase : MobileDatabase, IAppDatabase
    {
        public AppDatabase() : base("3ca75ddf-1460-4c4c-829d-bat.db3")
        {
            DB.CreateTable<PreferenceDto>();

            DB.CreateTable<TeamDto>();
            
            DB.CreateTable<DeviceDto>();
            DB.CreateTable<TeamDeviceDto>();
            DB.CreateTable<DeviceCellStatsDto>();
            DB.CreateTable<DeviceCellNodeItemDto>();
            DB.CreateTable<DeviceShuntDto>();
            DB.CreateTable<DeviceControlRemoteChargeDto>();
            DB.CreateTable<DeviceControlRemoteDischargeDto>();
            DB.CreateTable<DeviceSystemDto>();
            DB.CreateTable<DeviceExpansionSetupDto>();
            DB.CreateTable<DeviceExpansionStatusDto>();
            DB.CreateTable<DeviceControlThermalSetupDto>();
            DB.CreateTable<DeviceControlThermalStatusDto>();
            DB.CreateTable<DeviceCellGroupSetupDto>();
            DB.CreateTable<DeviceCellGroupStatusDto>();
            DB.CreateTable<DeviceCommsChSetupDto>();
        }

    }
}
