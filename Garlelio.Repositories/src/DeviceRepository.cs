/*
 * Stores the devices a user can see, the links between teams and devices, and a set of per-device
 * setup and status records, all through the shared app database. Most per-device records are kept
 * one per device: their Id carries the device id, saving deletes any row with that Id and inserts
 * the new one, and reading looks the record up by the same Id. Cell nodes differ: they are many
 * rows per device, filtered by DeviceId and saved with insert-or-update. Clearing methods load
 * matching rows and delete them one by one, except the cell stats and shunt clears, which empty
 * their whole table.
 */
using Garlelio.DataObjects;
using Garlelio.Repositories.Base;
using Garlelio.Repositories.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System;

namespace Garlelio.Repositories
{
    public class DeviceRepository : RepositoryBase, IDeviceRepository
    {
        public DeviceRepository(IAppDatabase db) : base(db)
        {
        }

        /// <summary>
        /// Each link row is deleted by its own awaited call; a team with no links leaves the table
        /// unchanged.
        /// </summary>
        public async Task ClearTeamDevicesAsync(int teamId)
        {
            var list = await DB.ToListAsync<TeamDeviceDto>(x => x.TeamId == teamId);
            foreach (var item in list)
            {
                await DB.DeleteAsync<TeamDeviceDto>(item.Id);
            }
        }

        public async Task<List<TeamDeviceDto>> GetTeamDevicesAsync(int teamId)
        {
            return await DB.ToListAsync<TeamDeviceDto>(x => x.TeamId == teamId);
        }

        public async Task SaveTeamDevicesAsync(int teamId, List<int> deviceIds)
        {
            // One link row is added per id without removing the team's existing links, so an id
            // already linked, or listed twice, ends up in more than one row.
            foreach (var deviceId in deviceIds)
            {
                var item = new TeamDeviceDto
                {
                    TeamId = teamId,
                    DeviceId = deviceId
                };

                await DB.InsertAsync(item);
            }
        }

        public async Task ClearDevicesAsync()
        {
            var items = await DB.ToListAsync<DeviceDto>();
            foreach (var item in items)
            {
                await DB.DeleteAsync<DeviceDto>(item.Id);
            }
        }

        public async Task<DeviceDto> GetDeviceAsync(int deviceId)
        {
            return await DB.FirstOrDefaultAsync<DeviceDto>(x => x.Id == deviceId);
        }

        public async Task<List<DeviceDto>> GetDevicesAsync(List<int> deviceIds)
        {
            // Ids with no stored device are simply absent from the result, and the rows are not
            // necessarily in the order of deviceIds.
            return await DB.ToListAsync<DeviceDto>(x => deviceIds.Contains(x.Id));
        }

        public async Task SaveDevicesAsync(List<DeviceDto> devices)
        {
            // Devices are saved one after another, each awaiting its own delete and insert.
            foreach (var device in devices)
            {
                await SaveDeviceAsync(device);
            }
        }

        public async Task SaveDeviceAsync(DeviceDto device)
        {
            // Deleting by Id first turns the insert into a replacement for any row with the same
            // Id; the insert then sets Created afresh, and the two steps run as separate
            // statements, so a failed insert leaves no row for that Id.
            await DB.DeleteAsync<DeviceDto>(device.Id);
            await DB.InsertAsync(device);
        }

        public async Task UpdateDeviceAsync(DeviceDto device)
        {
            // Unlike SaveDeviceAsync this issues a single update and stamps Updated; with no row
            // for the device's Id nothing changes.
            await DB.UpdateAsync(device);
        }

        public async Task ClearCellNodesAsync(int deviceId)
        {
            var list = await DB.ToListAsync<DeviceCellNodeItemDto>(x => x.DeviceId == deviceId);
            foreach (var item in list)
            {
                await DB.DeleteAsync<DeviceCellNodeItemDto>(item.Id);
            }
        }

        public async Task<List<DeviceCellNodeItemDto>> GetAllCellNodesAsync(int deviceId)
        {
            var list = await DB.ToListAsync<DeviceCellNodeItemDto>(x => x.DeviceId == deviceId);
            // Sorting by NodeID happens in memory after the rows are loaded.
            return list.OrderBy(x => x.NodeID).ToList();
        }

        public async Task SaveCellNodesAsync(List<DeviceCellNodeItemDto> items)
        {
            foreach (var item in items)
            {
                // Nodes with Id 0 are inserted and the rest updated by Id, so a node not yet
                // stored must arrive with Id 0 to be added.
                await DB.InsertOrUpdateAsync(item);
            }
        }

        public async Task SaveCellStatsAsync(DeviceCellStatsDto item)
        {
            // The record's Id is the device id that GetCellStatsAsync later matches, so a save
            // replaces that device's earlier stats row.
            await DB.DeleteAsync<DeviceCellStatsDto>(item.Id);
            await DB.InsertAsync(item);
        }

        public async Task<DeviceCellStatsDto> GetCellStatsAsync(int deviceId)
        {
            // Matches on Id rather than a separate device column, returning null when the device
            // has no stored stats.
            return await DB.FirstOrDefaultAsync<DeviceCellStatsDto>(x => x.Id == deviceId);
        }

        public async Task ClearCellStatsAsync()
        {
            // Empties the table for every device at once, unlike the per-team and per-device
            // clears above.
            await DB.DeleteAllAsync<DeviceCellStatsDto>();
        }

        public async Task SaveControlRemoteChargeAsync(DeviceControlRemoteChargeDto item)
        {
            await DB.DeleteAsync<DeviceControlRemoteChargeDto>(item.Id);
            // Same replace-by-Id pattern as the stats: for example, saving a charge record with Id
            // 7 removes any earlier record 7, and GetControlRemoteChargeAsync(7) then returns the
            // new one.
            await DB.InsertAsync(item);
        }

        public async Task SaveControlRemoteDischargeAsync(DeviceControlRemoteDischargeDto item)
        {
            await DB.DeleteAsync<DeviceControlRemoteDischargeDto>(item.Id);
            await DB.InsertAsync(item);
        }

        public async Task<DeviceControlRemoteChargeDto> GetControlRemoteChargeAsync(int deviceId)
        {
            return await DB.FirstOrDefaultAsync<DeviceControlRemoteChargeDto>(x => x.Id == deviceId);
        }

        public async Task<DeviceControlRemoteDischargeDto> GetControlRemoteDischargeAsync(int deviceId)
        {
            return await DB.FirstOrDefaultAsync<DeviceControlRemoteDischargeDto>(x => x.Id == deviceId);
        }

        public async Task SaveShuntAsync(DeviceShuntDto item)
        {
            await DB.DeleteAsync<DeviceShuntDto>(item.Id);
            await DB.InsertAsync(item);
        }

        public async Task<DeviceShuntDto> GetShuntAsync(int deviceId)
        {
            return await DB.FirstOrDefaultAsync<DeviceShuntDto>(x => x.Id == deviceId);
        }

        public async Task ClearShuntAsync()
        {
            // Like ClearCellStatsAsync, removes the shunt rows of all devices.
            await DB.DeleteAllAsync<DeviceShuntDto>();
        }

        public async Task SaveSystemAsync(DeviceSystemDto item)
        {
            await DB.DeleteAsync<DeviceSystemDto>(item.Id);
            await DB.InsertAsync(item);
        }

        public async Task<DeviceSystemDto> GetSystemAsync(int deviceId)
        {
            return await DB.FirstOrDefaultAsync<DeviceSystemDto>(x => x.Id == deviceId);
        }

        public async Task SaveExpansionSetupAsync(DeviceExpansionSetupDto item)
        {
            await DB.DeleteAsync<DeviceExpansionSetupDto>(item.Id);
            await DB.InsertAsync(item);
        }

        public async Task<DeviceExpansionSetupDto> GetExpansionSetupAsync(int deviceId)
        {
            return await DB.FirstOrDefaultAsync<DeviceExpansionSetupDto>(x => x.Id == deviceId);
        }

        public async Task SaveExpansionStatusAsync(DeviceExpansionStatusDto item)
        {
            await DB.DeleteAsync<DeviceExpansionStatusDto>(item.Id);
            await DB.InsertAsync(item);
        }

        public async Task<DeviceExpansionStatusDto> GetExpansionStatusAsync(int deviceId)
        {
            return await DB.FirstOrDefaultAsync<DeviceExpansionStatusDto>(x => x.Id == deviceId);
        }

        public async Task SaveThermalSetupAsync(DeviceControlThermalSetupDto item)
        {
            await DB.DeleteAsync<DeviceControlThermalSetupDto>(item.Id);
            await DB.InsertAsync(item);
        }

        public async Task<DeviceControlThermalSetupDto> GetThermalSetupAsync(int deviceId)
        {
            return await DB.FirstOrDefaultAsync<DeviceControlThermalSetupDto>(x => x.Id == deviceId);
        }

        public async Task SaveThermalStatusAsync(DeviceControlThermalStatusDto item)
        {
            await DB.DeleteAsync<DeviceControlThermalStatusDto>(item.Id);
            await DB.InsertAsync(item);
        }

        public async Task<DeviceControlThermalStatusDto> GetThermalStatusAsync(int deviceId)
        {
            return await DB.FirstOrDefaultAsync<DeviceControlThermalStatusDto>(x => x.Id == deviceId);
        }

        public async Task SaveCellGroupSetupAsync(DeviceCellGroupSetupDto item)
        {
            await DB.DeleteAsync<DeviceCellGroupSetupDto>(item.Id);
            await DB.InsertAsync(item);
        }

        public async Task<DeviceCellGroupSetupDto> GetCellGroupSetupAsync(int deviceId)
        {
            return await DB.FirstOrDefaultAsync<DeviceCellGroupSetupDto>(x => x.Id == deviceId);
        }

        public async Task SaveCellGroupStatusAsync(DeviceCellGroupStatusDto item)
        {
            await DB.DeleteAsync<DeviceCellGroupStatusDto>(item.Id);
            await DB.InsertAsync(item);
        }

        public async Task<DeviceCellGroupStatusDto> GetCellGroupStatusAsync(int deviceId)
        {
            return await DB.FirstOrDefaultAsync<DeviceCellGroupStatusDto>(x => x.Id == deviceId);
        }

        public async Task SaveCommsChSetupAsync(DeviceCommsChSetupDto item)
        {
            await DB.DeleteAsync<DeviceCommsChSetupDto>(item.Id);
            await DB.InsertAsync(item);
        }

        public async Task<DeviceCommsChSetupDto> GetCommsChSetupAsync(int deviceId)
        {
            return await DB.FirstOrDefaultAsync<DeviceCommsChSetupDto>(x => x.Id == deviceId);
        }
    }
}
