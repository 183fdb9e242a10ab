/*
 * Declares remote-control telemetry: Target and Actual volt, amp and VA as ushort values, an sbyte
 * ActualCelcius, an ActualRxTime stamp and two uint flag words.
 */
using System;

namespace Garlelio.DataObjects.Interfaces;

public interface IDeviceControlRemoteTelemetryDto
{
    ushort TargetVolt { get; set; }
    ushort TargetAmp { get; set; }
    ushort TargetVA { get; set; }
    ushort ActualVolt { get; set; }
    ushort ActualAmp { get; set; }
    ushort ActualVA { get; set; }
    sbyte ActualCelcius { get; set; }
    DateTime ActualRxTime { get; set; }
    uint ActualFlag1 { get; set; }
    uint ActualFlag2 { get; set; }
}
