/*
 * Holds one set of target and actual volt, amp and VA readings, a Celsius value, a receive time
 * and two flag words as plain auto-properties, with ActualRxTime defaulting to DateTime.MinValue.
 */
namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    using System;

    public class ControlRemoteTelemetrySchema
    {
        public ushort TargetVolt { get; set; }

        public ushort TargetAmp { get; set; }

        public ushort TargetVA { get; set; }

        public ushort ActualVolt { get; set; }

        public ushort ActualAmp { get; set; }

        public ushort ActualVA { get; set; }

        public sbyte ActualCelcius { get; set; }

        public DateTime ActualRxTime { get; set; }

        public uint ActualFlag1 { get; set; }

        public uint ActualFlag2 { get; set; }
    }
}
