/*
 * Describes one shunt as a mix of settings, limits, readings and diagnostics: capacity, idle and
 * recalibration points, filter modes, type with Scale16 and Max16 values, granularities, measured
 * volt, amp, power, temperature and SoC, tick counters, recalibration flags, capacity and time
 * estimates, recent charge averages and identity fields.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Entities
{
    public class DeviceShuntEntity
    {
        /// <summary>
        /// NomCapacity_mAh is decimal, so fractional mAh values are kept exactly, unlike the float
        /// Granularity_ fields below, which carry binary rounding.
        /// </summary>
        public decimal NomCapacity_mAh { get; set; }
        public decimal DischgIdle { get; set; }
        public decimal ChargeIdle { get; set; }
        public decimal SocCountLo { get; set; }
        public decimal SocCountHi { get; set; }
        public decimal SocLoRecal { get; set; }
        public decimal SocHiRecal { get; set; }        
        public bool ReverseFlow { get; set; }
        public bool MonitorSocLoRecal { get; set; }
        public bool MonitorSocHiRecal { get; set; }
        public bool MonitorInBypassRecal { get; set; }
        public ShuntFilterVoltModes FilterVolt { get; set; }
        public ShuntFilterAmpModes FilterAmp { get; set; }

        public ShuntTypes ShuntTypeID { get; set; }
        /// <summary>
        /// These Scale16_ fields are decimal, whereas DeviceControlRemoteBaseEntity stores its
        /// Scale16_ fields as ushort; an explicit decimal-to-ushort cast drops the fraction, so
        /// 12.9 becomes 12, and throws OverflowException outside 0 to 65535.
        /// </summary>
        public decimal Scale16_volt { get; set; }
        public decimal Scale16_amp { get; set; }
        public decimal Scale16_pw { get; set; }
        public decimal Max16_Volt { get; set; }
        public decimal Max16_Charge { get; set; }
        public decimal Max16_Dischg { get; set; }
        public decimal Max16Pw_Charge { get; set; }
        public decimal Max16Pw_Dischg { get; set; }
        public float Granularity_volt { get; set; }
        public float Granularity_amp { get; set; }
        public float Granularity_mAh { get; set; }
        public float Granularity_celcius { get; set; }
        public float Granularity_va { get; set; }
        public float Granularity_vah { get; set; }
        public ShuntPollerModes PollerMode { get; set; }
        public ShuntStatuses Status { get; set; }
        public decimal Volt { get; set; }
        public decimal Amp { get; set; }
        public decimal PowerVA { get; set; }
        public sbyte Celcius { get; set; }
        /// <summary>
        /// SoC is separate from the Soc property on DeviceEntity; nothing here keeps the two in
        /// step.
        /// </summary>
        public decimal SoC { get; set; }
        public ushort RxCmdTicks { get; set; }
        public ushort RxUnknownTicks { get; set; }
        public ushort RxErrorTicks { get; set; }
        public ushort TxCmdTicks { get; set; }
        public ushort UartRxIdle { get; set; }
        public ushort StatusVolt { get; set; }
        public bool HasShuntLoSocRecal { get; set; }
        public bool HasShuntHiSocRecal { get; set; }
        public bool HasShuntOkSocRange { get; set; }
        public bool HasShuntSocCountHi { get; set; }
        public bool HasShuntSocCountLo { get; set; }
        public decimal NomCapacityToFull { get; set; }
        public decimal NomCapacityToEmpty { get; set; }
        public decimal NomCapacityToEmpty_mVAh { get; set; }
        /// <summary>
        /// Durations are ushort minutes, so the largest estimate that fits is 65535 minutes, about
        /// 45.5 days.
        /// </summary>
        public ushort EstDurationToFullmins { get; set; }
        public ushort EstDurationToEmptymins { get; set; }
        public decimal RecentCharge_mAhAvg { get; set; }
        public decimal RecentDischg_mAhAvg { get; set; }
        public decimal RecentNett_mAh { get; set; }
        public uint SerialNo { get; set; }
        public uint ManuCode { get; set; }
        public ushort PartNum { get; set; }
        public ushort VersCode { get; set; }
        public string Pns1 { get; set; }
        public string Pns2 { get; set; }
    }
}
