/*
 * Holds remote-control values as ushort volt, amp and VA figures for normal, limp, ramp, target
 * and actual states, with decimal SoC thresholds and the time and flag words of the latest actual
 * reading.
 */
using System;

namespace Garlelio.Entities
{
    public class DeviceControlRemoteBaseEntity
    {
        public ushort NormVolt { get; set; }
        public ushort NormAmp { get; set; }
        public ushort NormVA { get; set; }
        public ushort LimpVolt { get; set; }
        public ushort LimpAmp { get; set; }
        public ushort LimpVA { get; set; }

        /// <summary>
        /// The Scale16_ values are ushort like the readings beside them; the class applies no
        /// scaling itself, so raw and scaled values look the same here.
        /// </summary>
        public ushort Scale16_volt { get; set; }
        public ushort Scale16_amp { get; set; }
        public ushort Scale16_va { get; set; }

        public ushort Ramp1Amp { get; set; }
        public ushort Ramp2Amp { get; set; }
        public ushort Ramp3Amp { get; set; }

        public decimal LimpSoc { get; set; }
        public decimal Ramp1Soc { get; set; }
        public decimal Ramp2Soc { get; set; }
        public decimal Ramp3Soc { get; set; }
        
        public ushort TargetVolt { get; set; }
        public ushort TargetAmp { get; set; }
        public ushort TargetVA { get; set; }
        public ushort ActualVolt { get; set; }
        public ushort ActualAmp { get; set; }
        public ushort ActualVA { get; set; }
        /// <summary>
        /// sbyte holds only whole values from -128 to 127.
        /// </summary>
        public sbyte ActualCelcius { get; set; }
        public DateTime ActualRxTime { get; set; }
        public uint ActualFlag1 { get; set; }
        public uint ActualFlag2 { get; set; }
    }
}
