/*
 * Keeps the setup and live status of a current shunt together in one DeviceShunts row, so the
 * class implements both the setup and the status interface. Setup fields cover capacity, idle
 * thresholds, state-of-charge count and recalibration points, filters, the shunt type, scaling
 * limits and granularities. Status fields cover readings, counters, recalibration flags,
 * time-to-full and time-to-empty estimates and identity codes. Each Map overload serves one
 * interface view.
 */
using System;
using Garlelio.Common.Extensions;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.DataObjects.Base;
using Garlelio.DataObjects.Interfaces;
using SQLite;

namespace Garlelio.DataObjects
{
    [Table("DeviceShunts")]
    public class DeviceShuntDto : DataObjectBase,
        IDeviceShuntSetupDto,
        IDeviceShuntStatusDto
    {
        /// <summary>
        /// PrimaryKey only, without the base's AutoIncrement.
        /// </summary>
        [PrimaryKey]
        public override int Id { set; get; }

        public decimal NomCapacity_mAh { set; get; }

        public decimal DischgIdle { set; get; }

        public decimal ChargeIdle { set; get; }

        public decimal SocCountLo { set; get; }

        public decimal SocCountHi { set; get; }

        public decimal SocLoRecal { set; get; }

        public decimal SocHiRecal { set; get; }

        public bool ReverseFlow { set; get; }

        public bool MonitorSocLoRecal { set; get; }

        public bool MonitorSocHiRecal { set; get; }

        public bool MonitorInBypassRecal { set; get; }

        public ShuntFilterVoltModes FilterVolt { set; get; }

        public ShuntFilterAmpModes FilterAmp { set; get; }

        public ShuntTypes ShuntTypeID { set; get; }

        /// <summary>
        /// The Scale16 and Max16 values are decimal while the Granularity values are float, so the
        /// two groups carry different precision.
        /// </summary>
        public decimal Scale16_volt { set; get; }

        public decimal Scale16_amp { set; get; }

        public decimal Scale16_pw { set; get; }

        public decimal Max16_Volt { set; get; }

        public decimal Max16_Charge { set; get; }

        public decimal Max16_Dischg { set; get; }

        public decimal Max16Pw_Charge { set; get; }

        public decimal Max16Pw_Dischg { set; get; }

        public float Granularity_volt { set; get; }

        public float Granularity_amp { set; get; }

        public float Granularity_mAh { set; get; }

        public float Granularity_celcius { set; get; }

        public float Granularity_va { set; get; }

        public float Granularity_vah { set; get; }

        public ShuntPollerModes PollerMode { set; get; }

        public ShuntStatuses Status { set; get; }

        public decimal Volt { set; get; }

        public decimal Amp { set; get; }

        public decimal PowerVA { set; get; }

        /// <summary>
        /// Celcius is sbyte, so it holds whole numbers from -128 to 127.
        /// </summary>
        public sbyte Celcius { set; get; }

        public decimal SoC { set; get; }

        public UInt16 RxCmdTicks { set; get; }

        public UInt16 RxUnknownTicks { set; get; }

        public UInt16 RxErrorTicks { set; get; }

        public UInt16 TxCmdTicks { set; get; }

        public UInt16 UartRxIdle { set; get; }

        public UInt16 StatusVolt { set; get; }

        /// <summary>
        /// Five bool flags hold the state-of-charge recalibration and count conditions as plain
        /// columns.
        /// </summary>
        public bool HasShuntLoSocRecal { set; get; }

        public bool HasShuntHiSocRecal { set; get; }

        public bool HasShuntOkSocRange { set; get; }

        public bool HasShuntSocCountHi { set; get; }

        public bool HasShuntSocCountLo { set; get; }

        public decimal NomCapacityToFull { set; get; }

        public decimal NomCapacityToEmpty { set; get; }

        public decimal NomCapacityToEmpty_mVAh { set; get; }

        /// <summary>
        /// The estimated durations are UInt16, so each is at most 65535.
        /// </summary>
        public UInt16 EstDurationToFullmins { set; get; }

        public UInt16 EstDurationToEmptymins { set; get; }

        public decimal RecentCharge_mAhAvg { set; get; }

        public decimal RecentDischg_mAhAvg { set; get; }

        public decimal RecentNett_mAh { set; get; }

        public UInt32 SerialNo { set; get; }

        public UInt32 ManuCode { set; get; }

        public UInt16 PartNum { set; get; }

        public UInt16 VersCode { set; get; }

        /// <summary>
        /// Pns1 and Pns2 are strings; a null value is stored as NULL.
        /// </summary>
        public string Pns1 { set; get; }

        public string Pns2 { set; get; }

        /// <summary>
        /// Called with the setup view; passes this row to that value's Map.
        /// </summary>
        public void Map(IDeviceShuntSetupDto dto)
        {
            dto.Map(this);
        }

        /// <summary>
        /// Same as above for the status view; both overloads work on this single row.
        /// </summary>
        public void Map(IDeviceShuntStatusDto dto)
        {
            dto.Map(this);
        }

    }
}
