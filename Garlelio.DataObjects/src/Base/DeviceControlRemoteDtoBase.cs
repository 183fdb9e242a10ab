/*
 * Collects the remote-control setup and telemetry fields into one SQLite row type that inherits
 * the Created and Updated stamps from DataObjectBase. Every numeric field starts at zero. Neither
 * interface declares a Map member, so both Map overloads resolve to extension methods. Each
 * overload passes this object to the extension method on the given DTO.
 */
using Garlelio.Common.Extensions;
using Garlelio.DataObjects.Interfaces;
using SQLite;
using System;

namespace Garlelio.DataObjects.Base;

public class DeviceControlRemoteDtoBase : DataObjectBase, IDeviceControlRemoteSetupDto, IDeviceControlRemoteTelemetryDto
{
    /// <summary>
    /// Id is redeclared with PrimaryKey alone, without AutoIncrement and without the base's zero
    /// initializer.
    /// </summary>
    [PrimaryKey]
    public override int Id { get; set; }

    public ushort NormVolt { get; set; } = 0;

    public ushort NormAmp { get; set; } = 0;

    public ushort NormVA { get; set; } = 0;

    public ushort LimpVolt { get; set; } = 0;

    public ushort LimpAmp { get; set; } = 0;

    public ushort LimpVA { get; set; } = 0;

    public ushort Scale16_volt { get; set; } = 0;

    public ushort Scale16_amp { get; set; } = 0;

    public ushort Scale16_va { get; set; } = 0;

    public ushort Ramp1Amp { get; set; } = 0;

    public ushort Ramp2Amp { get; set; } = 0;

    public ushort Ramp3Amp { get; set; } = 0;

    public decimal LimpSoc { get; set; } = 0;

    public decimal Ramp1Soc { get; set; } = 0;

    public decimal Ramp2Soc { get; set; } = 0;

    public decimal Ramp3Soc { get; set; } = 0;

    public ushort TargetVolt { get; set; } = 0;

    public ushort TargetAmp { get; set; } = 0;

    public ushort TargetVA { get; set; } = 0;

    public ushort ActualVolt { get; set; } = 0;

    public ushort ActualAmp { get; set; } = 0;

    public ushort ActualVA { get; set; } = 0;

    public sbyte ActualCelcius { get; set; } = 0;

    /// <summary>
    /// ActualRxTime has no initializer, so it holds default(DateTime), which is DateTime.MinValue,
    /// until it is assigned.
    /// </summary>
    public DateTime ActualRxTime { get; set; }

    public uint ActualFlag1 { get; set; } = 0;

    public uint ActualFlag2 { get; set; } = 0;

    /// <summary>
    /// The overload is chosen by the argument's static type, so a caller holding both interfaces
    /// picks the setup or telemetry copy.
    /// </summary>
    public void Map(IDeviceControlRemoteSetupDto dto) => dto.Map(this);
    public void Map(IDeviceControlRemoteTelemetryDto dto) => dto.Map(this);
}
