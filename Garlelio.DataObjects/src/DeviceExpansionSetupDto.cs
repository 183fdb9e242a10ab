/*
 * Stores expansion board setup in DeviceExpansionSetups: a template choice, a status mode, the
 * assignment of each of four relays and six further outputs, the option chosen for each of six
 * inputs, plus two analog input values and two custom feature words.
 */
using System;
using Garlelio.Common.Extensions;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.DataObjects.Base;
using Garlelio.DataObjects.Interfaces;
using SQLite;

namespace Garlelio.DataObjects
{
    [Table("DeviceExpansionSetups")]
    public class DeviceExpansionSetupDto : DataObjectBase, IDeviceExpansionSetup
    {
        [PrimaryKey]
        public override int Id { set; get; }

        public ExtensionTemplateOptions ExtensionTemplate { set; get; }

        public NeoPixelExtStatusModes NeoPixelExtStatusMode { set; get; }

        /// <summary>
        /// Relays 1 to 4 and outputs 5 to 10 share the RelayAssignments enum, so any of them can
        /// take any assignment value.
        /// </summary>
        public RelayAssignments Relay1 { set; get; }
        public RelayAssignments Relay2 { set; get; }
        public RelayAssignments Relay3 { set; get; }
        public RelayAssignments Relay4 { set; get; }
        public RelayAssignments Output5 { set; get; }
        public RelayAssignments Output6 { set; get; }
        public RelayAssignments Output7 { set; get; }
        public RelayAssignments Output8 { set; get; }

        public RelayAssignments Output9 { set; get; }
        public RelayAssignments Output10 { set; get; }

        public ExtensionInputOptions Input1 { set; get; }
        public ExtensionInputOptions Input2 { set; get; }
        public ExtensionInputOptions Input3 { set; get; }
        public ExtensionInputOptions Input4 { set; get; }
        public ExtensionInputOptions Input5 { set; get; }
        public ExtensionInputOptions Input6 { set; get; }
        /// <summary>
        /// Analog inputs are UInt16, from 0 to 65535.
        /// </summary>
        public UInt16 InputAIN1 { set; get; }
        public UInt16 InputAIN2 { set; get; }

        public UInt16 CustomFeature1 { set; get; }

        public UInt16 CustomFeature2 { set; get; }

        /// <summary>
        /// Forwards this row to the argument's Map.
        /// </summary>
        public void Map(IDeviceExpansionSetup dto)
        {
            dto.Map(this);
        }
    }
}
