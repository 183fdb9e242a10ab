/*
 * Declares the storage contract for device data: which devices belong to a team, the device
 * records themselves, and per-device blocks such as cell nodes, cell stats, remote charge and
 * discharge control, shunt, system, expansion, thermal, cell group and comms channel settings.
 * Per-device reads take an integer device id and return one DTO, while single-item writes take
 * only the DTO. Every member returns a Task, so callers await each operation.
 */
using Garlelio.DataObjects;

namespace Garlelio.Repositories.Interfaces;

public interface IDeviceRepository : IRepository
{
    /// <summary>
    /// Takes a team id, whereas ClearDevicesAsync, ClearCellStatsAsync and ClearShuntAsync take no
    /// argument at all.
    /// </summary>
    Task ClearTeamDevicesAsync(int teamId);

    Task<List<TeamDeviceDto>> GetTeamDevicesAsync(int teamId);

    /// <summary>
    /// Takes bare device ids rather than DTOs; device records are written through SaveDevicesAsync
    /// or SaveDeviceAsync.
    /// </summary>
    Task SaveTeamDevicesAsync(int teamId, List<int> deviceIds);

    Task ClearDevicesAsync();

    Task<DeviceDto> GetDeviceAsync(int deviceId);

    Task<List<DeviceDto>> GetDevicesAsync(List<int> deviceIds);

    Task SaveDevicesAsync(List<DeviceDto> devices);

    Task SaveDeviceAsync(DeviceDto device);

    /// <summary>
    /// Takes the same DeviceDto as SaveDeviceAsync, so the caller picks which of the two to call.
    /// </summary>
    Task UpdateDeviceAsync(DeviceDto device);

    /// <summary>
    /// Cell nodes are cleared and read by device id but saved as a list with no separate id
    /// argument.
    /// </summary>
    Task ClearCellNodesAsync(int deviceId);

    Task<List<DeviceCellNodeItemDto>> GetAllCellNodesAsync(int deviceId);

    Task SaveCellNodesAsync(List<DeviceCellNodeItemDto> items);

    Task SaveCellStatsAsync(DeviceCellStatsDto stats);

    Task<DeviceCellStatsDto> GetCellStatsAsync(int deviceId);

    Task ClearCellStatsAsync();

    Task SaveControlRemoteChargeAsync(DeviceControlRemoteChargeDto item);

    Task SaveControlRemoteDischargeAsync(DeviceControlRemoteDischargeDto item);

    Task<DeviceControlRemoteChargeDto> GetControlRemoteChargeAsync(int deviceId);

    Task<DeviceControlRemoteDischargeDto> GetControlRemoteDischargeAsync(int deviceId);

    Task SaveShuntAsync(DeviceShuntDto item);

    Task<DeviceShuntDto> GetShuntAsync(int deviceId);

    Task ClearShuntAsync();

    Task SaveSystemAsync(DeviceSystemDto item);

    Task<DeviceSystemDto> GetSystemAsync(int deviceId);

    Task SaveExpansionSetupAsync(DeviceExpansionSetupDto item);

    Task<DeviceExpansionSetupDto> GetExpansionSetupAsync(int deviceId);

    Task SaveExpansionStatusAsync(DeviceExpansionStatusDto item);

    Task<DeviceExpansionStatusDto> GetExpansionStatusAsync(int deviceId);

    Task SaveThermalSetupAsync(DeviceControlThermalSetupDto item);

    Task<DeviceControlThermalSetupDto> GetThermalSetupAsync(int deviceId);

    Task SaveThermalStatusAsync(DeviceControlThermalStatusDto item);

    Task<DeviceControlThermalStatusDto> GetThermalStatusAsync(int deviceId);

    Task SaveCellGroupStatusAsync(DeviceCellGroupStatusDto item);

    Task<DeviceCellGroupStatusDto> GetCellGroupStatusAsync(int deviceId);

    Task SaveCellGroupSetupAsync(DeviceCellGroupSetupDto item);

    Task<DeviceCellGroupSetupDto> GetCellGroupSetupAsync(int deviceId);

    Task SaveCommsChSetupAsync(DeviceCommsChSetupDto item);

    Task<DeviceCommsChSetupDto> GetCommsChSetupAsync(int deviceId);
}
