/*
 * Holds an expansion board's setup as a flat set of properties: a template option, a NeoPixel
 * status mode, ten output assignments, six input options, two analog input values, two custom
 * feature values, a setup version and a receive timestamp. Every property except DisableRefresh
 * routes its write through SetField, inherited from SchemaNotify. Clear resets the setup by
 * copying a freshly built instance onto this one, then forcing CollectRxTime back to
 * DateTime.MinValue.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using Garlelio.Localization;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    /// <summary>
    /// Implements both IExpansionSetupSchema and ISetupSchema, so code written against either
    /// interface can use an instance.
    /// </summary>
    public class ExpansionSetupSchema : SchemaNotify, IExpansionSetupSchema, ISetupSchema
    {
        private ExtensionTemplateOptions _extensionTemplate;
        private NeoPixelExtStatusModes _neoPixelExtStatusMode;
        /// <summary>
        /// The four relays and outputs 5 through 10 all share the RelayAssignments type, so each of
        /// the ten outputs takes its value from the same set of assignments.
        /// </summary>
        private RelayAssignments _relay1;
        private RelayAssignments _relay2;
        private RelayAssignments _relay3;
        private RelayAssignments _relay4;
        private RelayAssignments _output5;
        private RelayAssignments _output6;
        private RelayAssignments _output7;
        private RelayAssignments _output8;
        private RelayAssignments _output9;
        private RelayAssignments _output10;
        private ExtensionInputOptions _input1;
        private ExtensionInputOptions _input2;
        private ExtensionInputOptions _input3;
        private ExtensionInputOptions _input4;
        private ExtensionInputOptions _input5;
        private ExtensionInputOptions _input6;
        /// <summary>
        /// The analog inputs, custom features and setup version are ushort values from 0 to 65535.
        /// </summary>
        private ushort _inputAIN1;
        private ushort _inputAIN2;
        private ushort _customFeature1;
        private ushort _customFeature2;
        private ushort _setupVers;

        /// <summary>
        /// Public so callers sharing an instance can lock on one object; no member of this class
        /// takes the lock.
        /// </summary>
        public readonly object thisLock = new();
        /// <summary>
        /// Initialized explicitly to DateTime.MinValue, the same value Clear restores.
        /// </summary>
        private DateTime _collectRxTime = DateTime.MinValue;

        /// <summary>
        /// A plain auto-property with no SetField call, and nothing in this class reads it.
        /// </summary>
        public bool DisableRefresh { get; set; }

        public ExtensionTemplateOptions ExtensionTemplate
        {
            get => _extensionTemplate;
            set => SetField(ref _extensionTemplate, value);
        }

        public NeoPixelExtStatusModes NeoPixelExtStatusMode
        {
            get => _neoPixelExtStatusMode;
            set => SetField(ref _neoPixelExtStatusMode, value);
        }

        public RelayAssignments Relay1
        {
            get => _relay1;
            set => SetField(ref _relay1, value);
        }

        public RelayAssignments Relay2
        {
            get => _relay2;
            set => SetField(ref _relay2, value);
        }

        public RelayAssignments Relay3
        {
            get => _relay3;
            set => SetField(ref _relay3, value);
        }

        public RelayAssignments Relay4
        {
            get => _relay4;
            set => SetField(ref _relay4, value);
        }

        public RelayAssignments Output5
        {
            get => _output5;
            set => SetField(ref _output5, value);
        }

        public RelayAssignments Output6
        {
            get => _output6;
            set => SetField(ref _output6, value);
        }

        public RelayAssignments Output7
        {
            get => _output7;
            set => SetField(ref _output7, value);
        }

        public RelayAssignments Output8
        {
            get => _output8;
            set => SetField(ref _output8, value);
        }

        public RelayAssignments Output9
        {
            get => _output9;
            set => SetField(ref _output9, value);
        }

        public RelayAssignments Output10
        {
            get => _output10;
            set => SetField(ref _output10, value);
        }

        public ExtensionInputOptions Input1
        {
            get => _input1;
            set => SetField(ref _input1, value);
        }

        public ExtensionInputOptions Input2
        {
            get => _input2;
            set => SetField(ref _input2, value);
        }

        public ExtensionInputOptions Input3
        {
            get => _input3;
            set => SetField(ref _input3, value);
        }

        public ExtensionInputOptions Input4
        {
            get => _input4;
            set => SetField(ref _input4, value);
        }

        public ExtensionInputOptions Input5
        {
            get => _input5;
            set => SetField(ref _input5, value);
        }

        public ExtensionInputOptions Input6
        {
            get => _input6;
            set => SetField(ref _input6, value);
        }

        public ushort InputAIN1
        {
            get => _inputAIN1;
            set => SetField(ref _inputAIN1, value);
        }

        public ushort InputAIN2
        {
            get => _inputAIN2;
            set => SetField(ref _inputAIN2, value);
        }

        public ushort CustomFeature1
        {
            get => _customFeature1;
            set => SetField(ref _customFeature1, value);
        }

        public ushort CustomFeature2
        {
            get => _customFeature2;
            set => SetField(ref _customFeature2, value);
        }

        public ushort SetupVers
        {
            get => _setupVers;
            set => SetField(ref _setupVers, value);
        }

        public DateTime CollectRxTime
        {
            get => _collectRxTime;
            set => SetField(ref _collectRxTime, value);
        }

        /// <summary>
        /// Resets every setup value in place, so existing references to this instance keep working.
        /// </summary>
        public void Clear()
        {
            // The new instance provides the defaults: zero for each enum and ushort, and
            // DateTime.MinValue for the receive time.
            var _default = new ExpansionSetupSchema();
            // Copy, an extension from Garlelio.Core.ToolkitBase.Extensions, uses the fresh
            // instance as its source of values.
            this.Copy(_default);
            // Set after Copy so the receive time ends at DateTime.MinValue whatever Copy does with
            // it.
            CollectRxTime = DateTime.MinValue;
        }
    }
}
