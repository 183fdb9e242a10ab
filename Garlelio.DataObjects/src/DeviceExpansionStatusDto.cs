/*
 * Snapshots expansion I/O in DeviceExpansionStatus: four named digital inputs, a signal input, a
 * spare input, two analog readings, four FET and four relay output states, and two PWM output
 * values.
 */
using System;
using Garlelio.Common.Extensions;
using Garlelio.DataObjects.Base;
using Garlelio.DataObjects.Interfaces;
using SQLite;

namespace Garlelio.DataObjects
{
    [Table("DeviceExpansionStatus")]
    public class DeviceExpansionStatusDto : DataObjectBase, IDeviceExpansionStatus
    {
        [PrimaryKey]
        public override int Id { set; get; }

        public bool Input1_RunIdleMode { set; get; }

        public bool Input2_ChargeNormalMode { set; get; }

        public bool Input3_BattContactor { set; get; }

        public bool Input4_LoadContactor { set; get; }

        /// <summary>
        /// Input5 is a UInt16 reading, while the other named inputs are on/off flags.
        /// </summary>
        public UInt16 Input5_SigIn { set; get; }

        public bool Input6 { set; get; }

        public UInt16 InputAIN1 { set; get; }

        public UInt16 InputAIN2 { set; get; }

        public bool OutputFet5 { set; get; }

        public bool OutputFet6 { set; get; }

        public bool OutputFet7 { set; get; }

        public bool OutputFet8 { set; get; }

        public bool OutputRelay1 { set; get; }

        public bool OutputRelay2 { set; get; }
        public bool OutputRelay3 { set; get; }
        public bool OutputRelay4 { set; get; }

        /// <summary>
        /// PWM outputs are UInt16, from 0 to 65535.
        /// </summary>
        public UInt16 OutputPwm1 { set; get; }

        public UInt16 OutputPwm2 { set; get; }

        /// <summary>
        /// This row is handed to the argument's Map.
        /// </summary>
        public void Map(IDeviceExpansionStatus dto)
        {
            dto.Map(this);
        }
    }
}
