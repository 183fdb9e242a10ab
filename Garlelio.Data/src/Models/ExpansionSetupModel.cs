/*
 * Models an expansion board's configuration and live state for binding in a view. It holds ten
 * output slots and six digital input slots, each a feature object with a per-template label table,
 * a Selected entry, an IsChecked flag and a Text, plus two analog inputs that carry live state
 * only. Configuration comes in three ways: Setup applies a schema, Map applies the cache's stored
 * setup and then overlays the live status and receive times, and ResetSetup builds per-model
 * defaults in HardwareExpansion and applies only their slot selections. MapSchema reads the
 * sixteen slots back out into a new schema. Every method reaches the features through their public
 * properties, so a feature swapped in by a view is the one that later calls read and write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using ReactiveUI;

namespace Garlelio.Data.Models
{
    /// <summary>
    /// This is a reactive view model for the expansion board. It holds ten outputs, six digital
    /// inputs, two analog inputs, the template that picks their labels, and the receive times of
    /// the last setup and status.
    /// </summary>
    public class ExpansionSetupModel : ReactiveObject
    {
        #region Fields

        /// <summary>
        /// This is the active template. Each feature looks up its label from this value in its
        /// ExpansionTemplates table.
        /// </summary>
        private ExtensionTemplateOptions _extensionTemplate;

        /// <summary>
        /// Setup is the only method that writes this field, copying the schema's mode into it.
        /// ResetSetup leaves it alone and MapSchema does not emit it, so a mode loaded here is not
        /// carried into an outgoing schema by this class.
        /// </summary>
        private NeoPixelExtStatusModes _neoPixelExtStatusMode;

        /// <summary>
        /// Holds DateTime's default value, DateTime.MinValue, until Map first assigns the status
        /// block's CollectRxTime.
        /// </summary>
        private DateTime _statusRxTime;

        /// <summary>
        /// Starts at the same default as the status time. Map overwrites it from the setup block's
        /// CollectRxTime on every call.
        /// </summary>
        private DateTime _setupRxTime;

        /// <summary>
        /// Starts false, so a first call to SetWifiUpdateVisibility(false) changes nothing and
        /// raises no notice.
        /// </summary>
        private bool _showWifiUpdate;

        #endregion

        #region [Properties]

        /// <summary>
        /// Setup overwrites this from each schema it applies. HardwareExpansion chooses a template
        /// per model, but ResetSetup does not copy that choice here. After a reset this property
        /// still holds the last template set through Setup or through this public setter.
        /// </summary>
        public ExtensionTemplateOptions ExtensionTemplate
        {
            get { return this._extensionTemplate; }
            // RaiseAndSetIfChanged stores the value and raises PropertyChanged only when it
            // differs from the current field under default equality. If Setup assigns the template
            // already held, nothing is raised and views bound to this property are not refreshed.
            set { this.RaiseAndSetIfChanged(ref this._extensionTemplate, value); }
        }

        /// <summary>
        /// Setup writes this from the schema, and a view may also set it through this public
        /// setter. Nothing in this class reads it back.
        /// </summary>
        public NeoPixelExtStatusModes NeoPixelExtStatusMode
        {
            get { return this._neoPixelExtStatusMode; }
            // Uses the same change check as ExtensionTemplate, so re-applying a schema with an
            // unchanged mode raises no PropertyChanged for this property.
            set { this.RaiseAndSetIfChanged(ref this._neoPixelExtStatusMode, value); }
        }

        /// <summary>
        /// This is when the last status block was received, taken from the status in Map.
        /// </summary>
        public DateTime StatusRxTime
        {
            get { return this._statusRxTime; }
            // Map assigns this on every call, but a notice goes out only when the new
            // CollectRxTime differs from the stored one. Two Map calls over the same status block
            // therefore produce a single change.
            set { this.RaiseAndSetIfChanged(ref this._statusRxTime, value); }
        }

        /// <summary>
        /// This is when the last setup block was received, taken from the setup in Map.
        /// </summary>
        public DateTime SetupRxTime
        {
            get { return this._setupRxTime; }
            // Follows the same rule as the status time, fed from the setup's CollectRxTime as the
            // last step of Map.
            set { this.RaiseAndSetIfChanged(ref this._setupRxTime, value); }
        }

        /// <summary>
        /// This is only changed through SetWifiUpdateVisibility, which keeps the setter private.
        /// </summary>
        public bool ShowWifiUpdate
        {
            get { return this._showWifiUpdate; }
            // The private setter keeps writes inside this class. RaiseAndSetIfChanged stays quiet
            // when the value is unchanged, so repeated calls with the same flag raise nothing.
            private set { this.RaiseAndSetIfChanged(ref this._showWifiUpdate, value); }
        }

        #region Outputs

        /// <summary>
        /// Each output feature carries a label table keyed by template. Output 1 has its own label
        /// only on the two four-relay templates, "Output 1", and an empty string everywhere else.
        /// DefaultLabel gives the fallback text.
        /// </summary>
        private ExpansionFeatureModel<RelayAssignments> _featureOut1 = new ExpansionFeatureModel<RelayAssignments>
                                                                  {
                                                                      ExpansionTemplates = new()
                                                                                           {
                                                                                               { ExtensionTemplateOptions.None, string.Empty },
                                                                                               { ExtensionTemplateOptions.Invalid, string.Empty },
                                                                                               { ExtensionTemplateOptions.Discharger, string.Empty },
                                                                                               { ExtensionTemplateOptions.DishargerRealy, string.Empty },
                                                                                               { ExtensionTemplateOptions.RelaysWith4RelaysA6RelayB, "Output 1" },
                                                                                               { ExtensionTemplateOptions.Relays4xInpOut, "Output 1" },
                                                                                               { ExtensionTemplateOptions.RelaysWith2RelaysA4RelayB, string.Empty },
                                                                                               { ExtensionTemplateOptions.TemperatureSensors, string.Empty },
                                                                                               { ExtensionTemplateOptions.TempGenset, string.Empty },
                                                                                               { ExtensionTemplateOptions.Expansion, string.Empty },
                                                                                               { ExtensionTemplateOptions.ExpansionNeoPixel, string.Empty },
                                                                                               { ExtensionTemplateOptions.GenericRelayOutputs, string.Empty },
                                                                                               { ExtensionTemplateOptions.NeoPixelDevice, string.Empty },
                                                                                               { ExtensionTemplateOptions.DccFet4, string.Empty }
                                                                                           },
                                                                      DefaultLabel = "Relay 1"
                                                                  };

        /// <summary>
        /// Outputs 2 and 3 have the same layout as Output 1 and carry their own label only on the
        /// two four-relay templates.
        /// </summary>
        private ExpansionFeatureModel<RelayAssignments> _featureOut2 = new ExpansionFeatureModel<RelayAssignments>
                                                                  {
                                                                      ExpansionTemplates = new()
                                                                                           {
                                                                                               { ExtensionTemplateOptions.None, string.Empty },
                                                                                               { ExtensionTemplateOptions.Discharger, string.Empty },
                                                                                               { ExtensionTemplateOptions.DishargerRealy, string.Empty },
                                                                                               { ExtensionTemplateOptions.RelaysWith4RelaysA6RelayB, "Output 2" },
                                                                                               { ExtensionTemplateOptions.Relays4xInpOut, "Output 2" },
                                                                                               { ExtensionTemplateOptions.RelaysWith2RelaysA4RelayB, string.Empty },
                                                                                               { ExtensionTemplateOptions.TemperatureSensors, string.Empty },
                                                                                               { ExtensionTemplateOptions.Expansion, string.Empty },
                                                                                               { ExtensionTemplateOptions.ExpansionNeoPixel, string.Empty },
                                                                                               { ExtensionTemplateOptions.TempGenset, string.Empty },
                                                                                               { ExtensionTemplateOptions.GenericRelayOutputs, string.Empty },
                                                                                               { ExtensionTemplateOptions.NeoPixelDevice, string.Empty },
                                                                                               { ExtensionTemplateOptions.DccFet4, string.Empty },
                                                                                               { ExtensionTemplateOptions.Invalid, string.Empty }
                                                                                           },
                                                                      DefaultLabel = "Relay 2"
                                                                  };

        /// <summary>
        /// Apart from the two four-relay entries, every key maps to an empty string. The key order
        /// differs from Output 1's table, which does not affect Dictionary lookups. Like every
        /// table here, the collection initializer calls Dictionary.Add, so listing a template twice
        /// throws ArgumentException when the model is constructed.
        /// </summary>
        private ExpansionFeatureModel<RelayAssignments> _featureOut3 = new ExpansionFeatureModel<RelayAssignments>
                                                                  {
                                                                      ExpansionTemplates = new()
                                                                                           {
                                                                                               { ExtensionTemplateOptions.None, string.Empty },
                                                                                               { ExtensionTemplateOptions.Discharger, string.Empty },
                                                                                               { ExtensionTemplateOptions.DishargerRealy, string.Empty },
                                                                                               { ExtensionTemplateOptions.RelaysWith4RelaysA6RelayB, "Output 3" },
                                                                                               { ExtensionTemplateOptions.Relays4xInpOut, "Output 3" },
                                                                                               { ExtensionTemplateOptions.RelaysWith2RelaysA4RelayB, string.Empty },
                                                                                               { ExtensionTemplateOptions.TemperatureSensors, string.Empty },
                                                                                               { ExtensionTemplateOptions.Expansion, string.Empty },
                                                                                               { ExtensionTemplateOptions.ExpansionNeoPixel, string.Empty },
                                                                                               { ExtensionTemplateOptions.TempGenset, string.Empty },
                                                                                               { ExtensionTemplateOptions.GenericRelayOutputs, string.Empty },
                                                                                               { ExtensionTemplateOptions.NeoPixelDevice, string.Empty },
                                                                                               { ExtensionTemplateOptions.DccFet4, string.Empty },
                                                                                               { ExtensionTemplateOptions.Invalid, string.Empty }
                                                                                           },
                                                                      DefaultLabel = "Relay 3"
                                                                  };

        /// <summary>
        /// Output 4 lists fewer templates than Outputs 1 to 3. The Expansion, NeoPixel and generic
        /// relay templates have no entry here.
        /// </summary>
        private ExpansionFeatureModel<RelayAssignments> _featureOut4 = new ExpansionFeatureModel<RelayAssignments>
                                                                  {
                                                                      ExpansionTemplates = new()
                                                                                           {
                                                                                               { ExtensionTemplateOptions.None, string.Empty },
                                                                                               { ExtensionTemplateOptions.Invalid, string.Empty },
                                                                                               { ExtensionTemplateOptions.Discharger, string.Empty },
                                                                                               { ExtensionTemplateOptions.DishargerRealy, string.Empty },
                                                                                               { ExtensionTemplateOptions.RelaysWith4RelaysA6RelayB, "Output 4" },
                                                                                               { ExtensionTemplateOptions.Relays4xInpOut, "Output 4" },
                                                                                               { ExtensionTemplateOptions.RelaysWith2RelaysA4RelayB, string.Empty },
                                                                                               { ExtensionTemplateOptions.TemperatureSensors, string.Empty },
                                                                                               { ExtensionTemplateOptions.TempGenset, string.Empty },
                                                                                               { ExtensionTemplateOptions.DccFet4, string.Empty }
                                                                                           },
                                                                      DefaultLabel = "Relay 4"
                                                                  };

        /// <summary>
        /// Outputs 5 to 7 are labelled "SSR n" on the Expansion, ExpansionNeoPixel,
        /// GenericRelayOutputs and NeoPixelDevice templates, and are empty on the relay and
        /// temperature templates.
        /// </summary>
        private ExpansionFeatureModel<RelayAssignments> _featureOut5 = new ExpansionFeatureModel<RelayAssignments>
                                                                  {
                                                                      ExpansionTemplates = new()
                                                                                           {
                                                                                               { ExtensionTemplateOptions.None, string.Empty },
                                                                                               { ExtensionTemplateOptions.Invalid, string.Empty },
                                                                                               { ExtensionTemplateOptions.Discharger, string.Empty },
                                                                                               { ExtensionTemplateOptions.DishargerRealy, string.Empty },
                                                                                               { ExtensionTemplateOptions.RelaysWith2RelaysA4RelayB, string.Empty },
                                                                                               { ExtensionTemplateOptions.TemperatureSensors, string.Empty },
                                                                                               { ExtensionTemplateOptions.TempGenset, string.Empty },
                                                                                               { ExtensionTemplateOptions.Expansion, "SSR 5" },
                                                                                               { ExtensionTemplateOptions.ExpansionNeoPixel, "SSR 5" },
                                                                                               { ExtensionTemplateOptions.GenericRelayOutputs, "SSR 5" },
                                                                                               { ExtensionTemplateOptions.NeoPixelDevice, "SSR 5" },
                                                                                               { ExtensionTemplateOptions.DccFet4, string.Empty }
                                                                                           },
                                                                      DefaultLabel = "Output 5"
                                                                  };

        /// <summary>
        /// Uses the same twelve keys as Output 5, with "SSR 6". Neither four-relay template has a
        /// key here, and neither do DccFet3, Expansion2, TwinExpansion or RelayExpansion. Those are
        /// the templates HardwareExpansion picks for NexusKit, SuperTouch, FMS, SCC, TwinNexusKit
        /// and OPSM. The Prime default assigns HeatingRequired to this slot, while the Discharger
        /// entry in this table is empty.
        /// </summary>
        private ExpansionFeatureModel<RelayAssignments> _featureOut6 = new ExpansionFeatureModel<RelayAssignments>
                                                                  {
                                                                      ExpansionTemplates = new()
                                                                                           {
                                                                                               { ExtensionTemplateOptions.None, string.Empty },
                                                                                               { ExtensionTemplateOptions.Invalid, string.Empty },
                                                                                               { ExtensionTemplateOptions.Discharger, string.Empty },
                                                                                               { ExtensionTemplateOptions.DishargerRealy, string.Empty },
                                                                                               { ExtensionTemplateOptions.RelaysWith2RelaysA4RelayB, string.Empty },
                                                                                               { ExtensionTemplateOptions.TemperatureSensors, string.Empty },
                                                                                               { ExtensionTemplateOptions.TempGenset, string.Empty },
                                                                                               { ExtensionTemplateOptions.Expansion, "SSR 6" },
                                                                                               { ExtensionTemplateOptions.ExpansionNeoPixel, "SSR 6" },
                                                                                               { ExtensionTemplateOptions.GenericRelayOutputs, "SSR 6" },
                                                                                               { ExtensionTemplateOptions.NeoPixelDevice, "SSR 6" },
                                                                                               { ExtensionTemplateOptions.DccFet4, string.Empty }
                                                                                           },
                                                                      DefaultLabel = "Output 6"
                                                                  };

        /// <summary>
        /// Output 7 repeats Output 5's twelve keys with "SSR 7". No model case in HardwareExpansion
        /// assigns this slot, so a reset always requests RelayAssignments.None for it.
        /// </summary>
        private ExpansionFeatureModel<RelayAssignments> _featureOut7 = new ExpansionFeatureModel<RelayAssignments>
                                                                  {
                                                                      ExpansionTemplates = new()
                                                                                           {
                                                                                               { ExtensionTemplateOptions.None, string.Empty },
                                                                                               { ExtensionTemplateOptions.Invalid, string.Empty },
                                                                                               { ExtensionTemplateOptions.Discharger, string.Empty },
                                                                                               { ExtensionTemplateOptions.DishargerRealy, string.Empty },
                                                                                               { ExtensionTemplateOptions.RelaysWith2RelaysA4RelayB, string.Empty },
                                                                                               { ExtensionTemplateOptions.TemperatureSensors, string.Empty },
                                                                                               { ExtensionTemplateOptions.TempGenset, string.Empty },
                                                                                               { ExtensionTemplateOptions.Expansion, "SSR 7" },
                                                                                               { ExtensionTemplateOptions.ExpansionNeoPixel, "SSR 7" },
                                                                                               { ExtensionTemplateOptions.GenericRelayOutputs, "SSR 7" },
                                                                                               { ExtensionTemplateOptions.NeoPixelDevice, "SSR 7" },
                                                                                               { ExtensionTemplateOptions.DccFet4, string.Empty }
                                                                                           },
                                                                      DefaultLabel = "Output 7"
                                                                  };

        /// <summary>
        /// Output 8 has no non-empty label on any template, only empty entries and DefaultLabel.
        /// </summary>
        private ExpansionFeatureModel<RelayAssignments> _featureOut8 = new ExpansionFeatureModel<RelayAssignments>
                                                                  {
                                                                      ExpansionTemplates = new()
                                                                                           {
                                                                                               { ExtensionTemplateOptions.None, string.Empty },
                                                                                               { ExtensionTemplateOptions.Invalid, string.Empty },
                                                                                               { ExtensionTemplateOptions.Discharger, string.Empty },
                                                                                               { ExtensionTemplateOptions.DishargerRealy, string.Empty },
                                                                                               { ExtensionTemplateOptions.RelaysWith2RelaysA4RelayB, string.Empty },
                                                                                               { ExtensionTemplateOptions.TemperatureSensors, string.Empty },
                                                                                               { ExtensionTemplateOptions.TempGenset, string.Empty },
                                                                                               { ExtensionTemplateOptions.DccFet4, string.Empty }
                                                                                           },
                                                                      DefaultLabel = "Output 8"
                                                                  };

        /// <summary>
        /// Output 9 is the first PWM output. It is "Output A" on most expansion templates, but
        /// "Relay A" on RelayExpansion, NeoPixelDevice and DccFet4.
        /// </summary>
        private ExpansionFeatureModel<RelayAssignments> _featureOut9 = new ExpansionFeatureModel<RelayAssignments>
                                                                  {
                                                                      ExpansionTemplates = new()
                                                                                           {
                                                                                               { ExtensionTemplateOptions.None, string.Empty },
                                                                                               { ExtensionTemplateOptions.Invalid, string.Empty },
                                                                                               { ExtensionTemplateOptions.Discharger, string.Empty },
                                                                                               { ExtensionTemplateOptions.DishargerRealy, string.Empty },
                                                                                               { ExtensionTemplateOptions.DccFet3, "Output A" },
                                                                                               { ExtensionTemplateOptions.Expansion2, "Output A" },
                                                                                               { ExtensionTemplateOptions.TwinExpansion, "Output A" },
                                                                                               { ExtensionTemplateOptions.RelaysWith2RelaysA4RelayB, "Output A" },
                                                                                               { ExtensionTemplateOptions.TemperatureSensors, "Output A" },
                                                                                               { ExtensionTemplateOptions.TempGenset, "Output A" },
                                                                                               { ExtensionTemplateOptions.Expansion, "Output A" },
                                                                                               { ExtensionTemplateOptions.ExpansionNeoPixel, "Output A" },
                                                                                               { ExtensionTemplateOptions.GenericRelayOutputs, "Output A" },
                                                                                               { ExtensionTemplateOptions.RelayExpansion, "Relay A" },
                                                                                               { ExtensionTemplateOptions.NeoPixelDevice, "Relay A" },
                                                                                               { ExtensionTemplateOptions.DccFet4, "Relay A" }
                                                                                           },
                                                                      DefaultLabel = "Output 9"
                                                                  };

        /// <summary>
        /// Output 10 mirrors Output 9 as "Output B". It has no entries for RelayExpansion,
        /// NeoPixelDevice or DccFet4, where Output 9 reads "Relay A".
        /// </summary>
        private ExpansionFeatureModel<RelayAssignments> _featureOut10 = new ExpansionFeatureModel<RelayAssignments>
                                                                   {
                                                                       ExpansionTemplates = new()
                                                                                            {
                                                                                                { ExtensionTemplateOptions.None, string.Empty },
                                                                                                { ExtensionTemplateOptions.Invalid, string.Empty },
                                                                                                { ExtensionTemplateOptions.Discharger, string.Empty },
                                                                                                { ExtensionTemplateOptions.DishargerRealy, string.Empty },
                                                                                                { ExtensionTemplateOptions.DccFet3, "Output B" },
                                                                                                { ExtensionTemplateOptions.Expansion2, "Output B" },
                                                                                                { ExtensionTemplateOptions.TwinExpansion, "Output B" },
                                                                                                { ExtensionTemplateOptions.RelaysWith2RelaysA4RelayB, "Output B" },
                                                                                                { ExtensionTemplateOptions.TemperatureSensors, "Output B" },
                                                                                                { ExtensionTemplateOptions.TempGenset, "Output B" },
                                                                                                { ExtensionTemplateOptions.Expansion, "Output B" },
                                                                                                { ExtensionTemplateOptions.ExpansionNeoPixel, "Output B" },
                                                                                                { ExtensionTemplateOptions.GenericRelayOutputs, "Output B" },
                                                                                            },
                                                                       DefaultLabel = "Output 10"
                                                                   };

        #endregion

        #region Inputs

        /// <summary>
        /// The label tables for inputs 1 and 2 hold only empty strings, so on every listed template
        /// the text comes from DefaultLabel or from the feature model itself.
        /// </summary>
        private ExpansionFeatureModel<ExtensionInputOptions> _featureIn1 = new ExpansionFeatureModel<ExtensionInputOptions>
                                                                           {
                                                                               ExpansionTemplates = new Dictionary<ExtensionTemplateOptions, string>
                                                                                                    {
                                                                                                        { ExtensionTemplateOptions.None, string.Empty },
                                                                                                        { ExtensionTemplateOptions.Invalid, string.Empty },
                                                                                                        { ExtensionTemplateOptions.Discharger, string.Empty },
                                                                                                        { ExtensionTemplateOptions.DishargerRealy, string.Empty },
                                                                                                        { ExtensionTemplateOptions.RelaysWith4RelaysA6RelayB, string.Empty },
                                                                                                        { ExtensionTemplateOptions.Relays4xInpOut, string.Empty },
                                                                                                        { ExtensionTemplateOptions.RelaysWith2RelaysA4RelayB, string.Empty },
                                                                                                        { ExtensionTemplateOptions.TemperatureSensors, string.Empty },
                                                                                                        { ExtensionTemplateOptions.TempGenset, string.Empty },
                                                                                                        { ExtensionTemplateOptions.Expansion, string.Empty },
                                                                                                        { ExtensionTemplateOptions.ExpansionNeoPixel, string.Empty },
                                                                                                        { ExtensionTemplateOptions.GenericRelayOutputs, string.Empty },
                                                                                                        { ExtensionTemplateOptions.NeoPixelDevice, string.Empty },
                                                                                                        { ExtensionTemplateOptions.DccFet4, string.Empty }
                                                                                                    },
                                                                               DefaultLabel = "Input 1"
                                                                           };

        /// <summary>
        /// Has the same fourteen keys as Input 1, every one empty, so the only text specific to
        /// this slot is DefaultLabel "Input 2". Map drives its IsChecked from
        /// status.Input2_ChargeNormalMode and never writes its Text.
        /// </summary>
        private ExpansionFeatureModel<ExtensionInputOptions> _featureIn2 = new ExpansionFeatureModel<ExtensionInputOptions>
                                                                           {
                                                                               ExpansionTemplates = new Dictionary<ExtensionTemplateOptions, string>
                                                                                                    {
                                                                                                        { ExtensionTemplateOptions.None, string.Empty },
                                                                                                        { ExtensionTemplateOptions.Invalid, string.Empty },
                                                                                                        { ExtensionTemplateOptions.Discharger, string.Empty },
                                                                                                        { ExtensionTemplateOptions.DishargerRealy, string.Empty },
                                                                                                        { ExtensionTemplateOptions.RelaysWith4RelaysA6RelayB, string.Empty },
                                                                                                        { ExtensionTemplateOptions.Relays4xInpOut, string.Empty },
                                                                                                        { ExtensionTemplateOptions.RelaysWith2RelaysA4RelayB, string.Empty },
                                                                                                        { ExtensionTemplateOptions.TemperatureSensors, string.Empty },
                                                                                                        { ExtensionTemplateOptions.TempGenset, string.Empty },
                                                                                                        { ExtensionTemplateOptions.Expansion, string.Empty },
                                                                                                        { ExtensionTemplateOptions.ExpansionNeoPixel, string.Empty },
                                                                                                        { ExtensionTemplateOptions.GenericRelayOutputs, string.Empty },
                                                                                                        { ExtensionTemplateOptions.NeoPixelDevice, string.Empty },
                                                                                                        { ExtensionTemplateOptions.DccFet4, string.Empty }
                                                                                                    },
                                                                               DefaultLabel = "Input 2"
                                                                           };

        /// <summary>
        /// Inputs 3 and 4 list fewer templates than inputs 1 and 2. The Expansion, NeoPixel and
        /// generic relay entries are left out.
        /// </summary>
        private ExpansionFeatureModel<ExtensionInputOptions> _featureIn3 = new ExpansionFeatureModel<ExtensionInputOptions>
                                                                           {
                                                                               ExpansionTemplates = new Dictionary<ExtensionTemplateOptions, string>
                                                                                                    {
                                                                                                        { ExtensionTemplateOptions.None, string.Empty },
                                                                                                        { ExtensionTemplateOptions.Invalid, string.Empty },
                                                                                                        { ExtensionTemplateOptions.Discharger, string.Empty },
                                                                                                        { ExtensionTemplateOptions.DishargerRealy, string.Empty },
                                                                                                        { ExtensionTemplateOptions.RelaysWith4RelaysA6RelayB, string.Empty },
                                                                                                        { ExtensionTemplateOptions.Relays4xInpOut, string.Empty },
                                                                                                        { ExtensionTemplateOptions.RelaysWith2RelaysA4RelayB, string.Empty },
                                                                                                        { ExtensionTemplateOptions.TemperatureSensors, string.Empty },
                                                                                                        { ExtensionTemplateOptions.TempGenset, string.Empty },
                                                                                                        { ExtensionTemplateOptions.DccFet4, string.Empty }
                                                                                                    },
                                                                               DefaultLabel = "Input 3"
                                                                           };

        /// <summary>
        /// Has the same ten keys as Input 3. DccFet3, Expansion2, TwinExpansion and RelayExpansion
        /// are the templates HardwareExpansion gives FMS, SCC, TwinNexusKit and OPSM, and none of
        /// them has an entry in this table or in Input 3's.
        /// </summary>
        private ExpansionFeatureModel<ExtensionInputOptions> _featureIn4 = new ExpansionFeatureModel<ExtensionInputOptions>
                                                                           {
                                                                               ExpansionTemplates = new Dictionary<ExtensionTemplateOptions, string>
                                                                                                    {
                                                                                                        { ExtensionTemplateOptions.None, string.Empty },
                                                                                                        { ExtensionTemplateOptions.Invalid, string.Empty },
                                                                                                        { ExtensionTemplateOptions.Discharger, string.Empty },
                                                                                                        { ExtensionTemplateOptions.DishargerRealy, string.Empty },
                                                                                                        { ExtensionTemplateOptions.RelaysWith4RelaysA6RelayB, string.Empty },
                                                                                                        { ExtensionTemplateOptions.Relays4xInpOut, string.Empty },
                                                                                                        { ExtensionTemplateOptions.RelaysWith2RelaysA4RelayB, string.Empty },
                                                                                                        { ExtensionTemplateOptions.TemperatureSensors, string.Empty },
                                                                                                        { ExtensionTemplateOptions.TempGenset, string.Empty },
                                                                                                        { ExtensionTemplateOptions.DccFet4, string.Empty }
                                                                                                    },
                                                                               DefaultLabel = "Input 4"
                                                                           };

        /// <summary>
        /// Input 5 has two naming styles: "Input 5/A" on Invalid and on the relay and temperature
        /// templates, and plain "Input A" on the expansion-style and DccFet3 templates.
        /// </summary>
        private ExpansionFeatureModel<ExtensionInputOptions> _featureIn5 = new ExpansionFeatureModel<ExtensionInputOptions>
                                                                           {
                                                                               ExpansionTemplates = new Dictionary<ExtensionTemplateOptions, string>
                                                                                                    {
                                                                                                        { ExtensionTemplateOptions.None, string.Empty },
                                                                                                        { ExtensionTemplateOptions.Invalid, "Input 5/A" },
                                                                                                        { ExtensionTemplateOptions.Discharger, string.Empty },
                                                                                                        { ExtensionTemplateOptions.DishargerRealy, string.Empty },
                                                                                                        { ExtensionTemplateOptions.DccFet3, "Input A" },
                                                                                                        { ExtensionTemplateOptions.Expansion2, "Input A" },
                                                                                                        { ExtensionTemplateOptions.TwinExpansion, "Input A" },
                                                                                                        { ExtensionTemplateOptions.RelaysWith2RelaysA4RelayB, "Input 5/A" },
                                                                                                        { ExtensionTemplateOptions.TemperatureSensors, "Input 5/A" },
                                                                                                        { ExtensionTemplateOptions.TempGenset, "Input 5/A" },
                                                                                                        { ExtensionTemplateOptions.Expansion, "Input A" },
                                                                                                        { ExtensionTemplateOptions.ExpansionNeoPixel, "Input A" },
                                                                                                        { ExtensionTemplateOptions.GenericRelayOutputs, "Input A" },
                                                                                                        { ExtensionTemplateOptions.DccFet4, string.Empty }
                                                                                                    },
                                                                               DefaultLabel = "Input 5"
                                                                           };

        /// <summary>
        /// Input 6 follows Input 5's split with "Input 6/B" and "Input B". It has no Discharger or
        /// DishargerRealy entries.
        /// </summary>
        private ExpansionFeatureModel<ExtensionInputOptions> _featureIn6 = new ExpansionFeatureModel<ExtensionInputOptions>
                                                                           {
                                                                               ExpansionTemplates = new()
                                                                                                    {
                                                                                                        { ExtensionTemplateOptions.None, string.Empty },
                                                                                                        { ExtensionTemplateOptions.Invalid, "Input 6/B" },
                                                                                                        { ExtensionTemplateOptions.DccFet3, "Input B" },
                                                                                                        { ExtensionTemplateOptions.Expansion2, "Input B" },
                                                                                                        { ExtensionTemplateOptions.TwinExpansion, "Input B" },
                                                                                                        { ExtensionTemplateOptions.RelaysWith2RelaysA4RelayB, "Input 6/B" },
                                                                                                        { ExtensionTemplateOptions.TemperatureSensors, "Input 6/B" },
                                                                                                        { ExtensionTemplateOptions.TempGenset, "Input 6/B" },
                                                                                                        { ExtensionTemplateOptions.Expansion, "Input B" },
                                                                                                        { ExtensionTemplateOptions.ExpansionNeoPixel, "Input B" },
                                                                                                        { ExtensionTemplateOptions.GenericRelayOutputs, "Input B" },
                                                                                                        { ExtensionTemplateOptions.DccFet4, string.Empty }
                                                                                                    },
                                                                               DefaultLabel = "Input 6"
                                                                           };

        /// <summary>
        /// The analog inputs list only the Invalid template, so they carry DefaultLabel. They are
        /// fed only from the live status in Map.
        /// </summary>
        private ExpansionFeatureModel<ExtensionInputOptions> _featureAIN1 = new ExpansionFeatureModel<ExtensionInputOptions>
                                                                            {
                                                                                ExpansionTemplates = new()
                                                                                                     {
                                                                                                         { ExtensionTemplateOptions.Invalid, string.Empty }
                                                                                                     },
                                                                                DefaultLabel = "Input AIN1"
                                                                            };

        /// <summary>
        /// Like AIN1, this has a single Invalid key. HardwareExpansion sets the schema's InputAIN2
        /// to 0, but neither SetExpansionSetup nor Setup reads any AIN field, so this class never
        /// writes this feature's Selected. Only Map touches it, setting IsChecked and an "n bit"
        /// Text.
        /// </summary>
        private ExpansionFeatureModel<ExtensionInputOptions> _featureAIN2 = new ExpansionFeatureModel<ExtensionInputOptions>
                                                                            {
                                                                                ExpansionTemplates = new()
                                                                                                     {
                                                                                                         { ExtensionTemplateOptions.Invalid, string.Empty }
                                                                                                     },
                                                                                DefaultLabel = "Input AIN2"
                                                                            };

        /// <summary>
        /// The expansion page's pickers replace a whole feature object, so the setters are public;
        /// each swap raises PropertyChanged, so views bound through ExpansionSetup follow it.
        /// </summary>
        public ExpansionFeatureModel<RelayAssignments> FeatureOut1
        {
            // Setup and SetExpansionSetup match this slot against the schema's Relay1. Map copies
            // status.OutputRelay1 into IsChecked, and MapSchema writes GetValue() back to Relay1.
            get => this._featureOut1;
            // A replacement object becomes the target of every later Setup, Map and MapSchema
            // call, while the replaced object keeps its last Selected, IsChecked and Text. Each of
            // those methods dereferences this property, so it must not be set to null.
            set => this.RaiseAndSetIfChanged(ref this._featureOut1, value);
        }

        /// <summary>
        /// The schema field Relay2 is read and written for this slot, and the live state comes from
        /// status.OutputRelay2. Map writes only IsChecked here.
        /// </summary>
        public ExpansionFeatureModel<RelayAssignments> FeatureOut2
        {
            get => this._featureOut2;
            set => this.RaiseAndSetIfChanged(ref this._featureOut2, value);
        }

        /// <summary>
        /// Uses schema field Relay3 in both directions. Map copies status.OutputRelay3 into
        /// IsChecked and leaves Text untouched.
        /// </summary>
        public ExpansionFeatureModel<RelayAssignments> FeatureOut3
        {
            get => this._featureOut3;
            set => this.RaiseAndSetIfChanged(ref this._featureOut3, value);
        }

        /// <summary>
        /// Uses schema field Relay4 and status.OutputRelay4. This is the last slot whose schema
        /// field is named Relay; slots 5 to 10 use Output5 to Output10.
        /// </summary>
        public ExpansionFeatureModel<RelayAssignments> FeatureOut4
        {
            get => this._featureOut4;
            set => this.RaiseAndSetIfChanged(ref this._featureOut4, value);
        }

        /// <summary>
        /// Uses schema field Output5, with live state from status.OutputFet5. A Prime reset asks
        /// this slot for FluidPumpRequired.
        /// </summary>
        public ExpansionFeatureModel<RelayAssignments> FeatureOut5
        {
            get => this._featureOut5;
            set => this.RaiseAndSetIfChanged(ref this._featureOut5, value);
        }

        /// <summary>
        /// Uses schema field Output6 and status.OutputFet6. A Prime reset asks this slot for
        /// HeatingRequired.
        /// </summary>
        public ExpansionFeatureModel<RelayAssignments> FeatureOut6
        {
            get => this._featureOut6;
            set => this.RaiseAndSetIfChanged(ref this._featureOut6, value);
        }

        /// <summary>
        /// Uses schema field Output7 and status.OutputFet7. Map writes only IsChecked for this
        /// slot.
        /// </summary>
        public ExpansionFeatureModel<RelayAssignments> FeatureOut7
        {
            get => this._featureOut7;
            set => this.RaiseAndSetIfChanged(ref this._featureOut7, value);
        }

        /// <summary>
        /// Uses schema field Output8 and status.OutputFet8. This is the last output Map treats as a
        /// plain boolean.
        /// </summary>
        public ExpansionFeatureModel<RelayAssignments> FeatureOut8
        {
            get => this._featureOut8;
            set => this.RaiseAndSetIfChanged(ref this._featureOut8, value);
        }

        /// <summary>
        /// Uses schema field Output9, with live state from status.OutputPwm1. Map writes both
        /// IsChecked and Text here, and sets Text to a percentage or clears it on every call.
        /// </summary>
        public ExpansionFeatureModel<RelayAssignments> FeatureOut9
        {
            get => this._featureOut9;
            set => this.RaiseAndSetIfChanged(ref this._featureOut9, value);
        }

        /// <summary>
        /// Uses schema field Output10 and status.OutputPwm2, with the same two PWM thresholds as
        /// Output 9.
        /// </summary>
        public ExpansionFeatureModel<RelayAssignments> FeatureOut10
        {
            get => this._featureOut10;
            set => this.RaiseAndSetIfChanged(ref this._featureOut10, value);
        }

        #endregion

        /// <summary>
        /// Uses schema field Input1, with live state from status.Input1_RunIdleMode. Map writes no
        /// Text for this slot.
        /// </summary>
        public ExpansionFeatureModel<ExtensionInputOptions> FeatureIn1
        {
            get => this._featureIn1;
            set => this.RaiseAndSetIfChanged(ref this._featureIn1, value);
        }

        /// <summary>
        /// Uses schema field Input2 and status.Input2_ChargeNormalMode.
        /// </summary>
        public ExpansionFeatureModel<ExtensionInputOptions> FeatureIn2
        {
            get => this._featureIn2;
            set => this.RaiseAndSetIfChanged(ref this._featureIn2, value);
        }

        /// <summary>
        /// Uses schema field Input3, with live state from status.Input3_BattContactor.
        /// </summary>
        public ExpansionFeatureModel<ExtensionInputOptions> FeatureIn3
        {
            get => this._featureIn3;
            set => this.RaiseAndSetIfChanged(ref this._featureIn3, value);
        }

        /// <summary>
        /// Uses schema field Input4, with live state from status.Input4_LoadContactor.
        /// </summary>
        public ExpansionFeatureModel<ExtensionInputOptions> FeatureIn4
        {
            get => this._featureIn4;
            set => this.RaiseAndSetIfChanged(ref this._featureIn4, value);
        }

        /// <summary>
        /// Uses schema field Input5 and status.Input5_SigIn. This is the only digital input whose
        /// Text Map writes.
        /// </summary>
        public ExpansionFeatureModel<ExtensionInputOptions> FeatureIn5
        {
            get => this._featureIn5;
            set => this.RaiseAndSetIfChanged(ref this._featureIn5, value);
        }

        /// <summary>
        /// Uses schema field Input6 and the boolean status.Input6.
        /// </summary>
        public ExpansionFeatureModel<ExtensionInputOptions> FeatureIn6
        {
            get => this._featureIn6;
            set => this.RaiseAndSetIfChanged(ref this._featureIn6, value);
        }

        /// <summary>
        /// No schema field maps to this feature in Setup, SetExpansionSetup or MapSchema. Map is
        /// its only writer, from status.InputAIN1, so a replacement set here shows a reading only
        /// after the next Map call.
        /// </summary>
        public ExpansionFeatureModel<ExtensionInputOptions> FeatureAIN1
        {
            get => this._featureAIN1;
            set => this.RaiseAndSetIfChanged(ref this._featureAIN1, value);
        }

        /// <summary>
        /// Same as AIN1 but fed from status.InputAIN2. It has no schema slot in either direction.
        /// </summary>
        public ExpansionFeatureModel<ExtensionInputOptions> FeatureAIN2
        {
            get => this._featureAIN2;
            set => this.RaiseAndSetIfChanged(ref this._featureAIN2, value);
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// For example, ResetSetup(SupervisorModels.Prime) builds a schema with Output5 set to
        /// FluidPumpRequired, Output6 set to HeatingRequired and every other slot None.
        /// SetExpansionSetup then matches those values against each slot's Templates list.
        /// IsChecked, Text and both receive times are not touched, so live state from the last Map
        /// call stays visible after a reset.
        /// </summary>
        public void ResetSetup(SupervisorModels supervisorModels)
        {
            // A reset only writes the selections from the hardware default. ExtensionTemplate and
            // NeoPixelExtStatusMode on this model are left as they were, because SetExpansionSetup
            // does not touch them.
            SetExpansionSetup(this.HardwareExpansion(supervisorModels));
        }

        /// <summary>
        /// This applies only the sixteen relay and input selections from a schema. Unlike Setup, it
        /// has no null check and does not copy the template or NeoPixel mode. When no template
        /// entry matches a schema value, FirstOrDefault hands Selected the default of the element
        /// type.
        /// </summary>
        private void SetExpansionSetup(ExpansionSetupSchema setup)
        {
            // setup must be non-null here. ResetSetup passes the object that HardwareExpansion has
            // just built, which is never null. If a Templates list holds two entries with the same
            // Key, FirstOrDefault picks the first one in list order.
            this.FeatureOut1.Selected = this.FeatureOut1.Templates.FirstOrDefault(x => x.Key == setup.Relay1);
            this.FeatureOut2.Selected = this.FeatureOut2.Templates.FirstOrDefault(x => x.Key == setup.Relay2);
            // Each slot is matched independently, so a miss on one slot does not stop the later
            // slots from being matched.
            this.FeatureOut3.Selected = this.FeatureOut3.Templates.FirstOrDefault(x => x.Key == setup.Relay3);
            this.FeatureOut4.Selected = this.FeatureOut4.Templates.FirstOrDefault(x => x.Key == setup.Relay4);
            // From here the schema fields switch from Relay1 to Relay4 over to Output5 to
            // Output10, while the feature numbering carries on unbroken.
            this.FeatureOut5.Selected = this.FeatureOut5.Templates.FirstOrDefault(x => x.Key == setup.Output5);
            this.FeatureOut6.Selected = this.FeatureOut6.Templates.FirstOrDefault(x => x.Key == setup.Output6);
            this.FeatureOut7.Selected = this.FeatureOut7.Templates.FirstOrDefault(x => x.Key == setup.Output7);
            this.FeatureOut8.Selected = this.FeatureOut8.Templates.FirstOrDefault(x => x.Key == setup.Output8);
            // Output 9 and Output 10 use the same key match as the relay slots. The PWM level that
            // Map shows is separate from this selection.
            this.FeatureOut9.Selected = this.FeatureOut9.Templates.FirstOrDefault(x => x.Key == setup.Output9);
            this.FeatureOut10.Selected = this.FeatureOut10.Templates.FirstOrDefault(x => x.Key == setup.Output10);

            // Input slots compare against ExtensionInputOptions values. This block matches Setup's
            // sixteen assignments line for line, so a change to one slot's mapping must be made in
            // both methods.
            this.FeatureIn1.Selected = this.FeatureIn1.Templates.FirstOrDefault(x => x.Key == setup.Input1);
            this.FeatureIn2.Selected = this.FeatureIn2.Templates.FirstOrDefault(x => x.Key == setup.Input2);
            // This method reads only Templates and never ExpansionTemplates. Inputs 3 and 4 are
            // matched even though their label tables list fewer templates than those of inputs 1
            // and 2.
            this.FeatureIn3.Selected = this.FeatureIn3.Templates.FirstOrDefault(x => x.Key == setup.Input3);
            this.FeatureIn4.Selected = this.FeatureIn4.Templates.FirstOrDefault(x => x.Key == setup.Input4);
            this.FeatureIn5.Selected = this.FeatureIn5.Templates.FirstOrDefault(x => x.Key == setup.Input5);
            // The AIN features are not in this list, so the InputAIN1 and InputAIN2 values built
            // by HardwareExpansion are dropped.
            this.FeatureIn6.Selected = this.FeatureIn6.Templates.FirstOrDefault(x => x.Key == setup.Input6);
        }

        /// <summary>
        /// Map calls this first with the cache's stored setup, and other callers may call it
        /// directly with a schema. Its sixteen slot assignments are the same as
        /// SetExpansionSetup's; this method adds the null guard and copies ExtensionTemplate and
        /// NeoPixelExtStatusMode. Only Selected changes on the features, and IsChecked and Text
        /// stay as Map last left them.
        /// </summary>
        public void Setup(ExpansionSetupSchema setup)
        {
            // A null setup leaves the model untouched rather than clearing it, so the previous
            // selections and template stay in place.
            if (setup == null)
            {
                // Returning here skips every assignment, so no PropertyChanged fires for the
                // template or the mode. Map still goes on to copy the live status afterwards.
                return;
            }

            // The template is set before the selections. The labels for each slot depend on this
            // template through the ExpansionTemplates tables.
            this.ExtensionTemplate = setup.ExtensionTemplate;
            // This is the only place this class writes the mode. A schema built by MapSchema
            // carries whatever ExpansionSetupSchema gives that field by default, not this value.
            this.NeoPixelExtStatusMode = setup.NeoPixelExtStatusMode;

            // Each slot is matched by key against its own Templates list. If a value has no
            // matching entry, FirstOrDefault gives Selected the default of the element type
            // instead of throwing.
            this.FeatureOut1.Selected = this.FeatureOut1.Templates.FirstOrDefault(x => x.Key == setup.Relay1);
            // If setup.Relay2 holds a value that no entry in FeatureOut2.Templates carries,
            // Selected becomes the default element. The previous choice is then replaced rather
            // than kept.
            this.FeatureOut2.Selected = this.FeatureOut2.Templates.FirstOrDefault(x => x.Key == setup.Relay2);
            this.FeatureOut3.Selected = this.FeatureOut3.Templates.FirstOrDefault(x => x.Key == setup.Relay3);
            this.FeatureOut4.Selected = this.FeatureOut4.Templates.FirstOrDefault(x => x.Key == setup.Relay4);
            // Setup never consults ExpansionTemplates or the new template. Output5 is matched
            // against FeatureOut5.Templates even when the template, such as
            // RelaysWith4RelaysA6RelayB, has no key in Output 5's label table.
            this.FeatureOut5.Selected = this.FeatureOut5.Templates.FirstOrDefault(x => x.Key == setup.Output5);
            this.FeatureOut6.Selected = this.FeatureOut6.Templates.FirstOrDefault(x => x.Key == setup.Output6);
            this.FeatureOut7.Selected = this.FeatureOut7.Templates.FirstOrDefault(x => x.Key == setup.Output7);
            this.FeatureOut8.Selected = this.FeatureOut8.Templates.FirstOrDefault(x => x.Key == setup.Output8);
            // Only the selection for Output 9 is set here. The PWM level from the status goes into
            // IsChecked and Text in Map, never into Selected.
            this.FeatureOut9.Selected = this.FeatureOut9.Templates.FirstOrDefault(x => x.Key == setup.Output9);
            this.FeatureOut10.Selected = this.FeatureOut10.Templates.FirstOrDefault(x => x.Key == setup.Output10);

            // Selected is the only thing Setup changes on an input. IsChecked from the last Map
            // call stays until the status is copied again.
            this.FeatureIn1.Selected = this.FeatureIn1.Templates.FirstOrDefault(x => x.Key == setup.Input1);
            this.FeatureIn2.Selected = this.FeatureIn2.Templates.FirstOrDefault(x => x.Key == setup.Input2);
            this.FeatureIn3.Selected = this.FeatureIn3.Templates.FirstOrDefault(x => x.Key == setup.Input3);
            this.FeatureIn4.Selected = this.FeatureIn4.Templates.FirstOrDefault(x => x.Key == setup.Input4);
            // The Input 5 selection is independent of the numeric reading that Map later writes
            // into this feature's Text.
            this.FeatureIn5.Selected = this.FeatureIn5.Templates.FirstOrDefault(x => x.Key == setup.Input5);
            // This is the last assignment. FeatureAIN1 and FeatureAIN2 have no schema counterpart
            // and are skipped.
            this.FeatureIn6.Selected = this.FeatureIn6.Templates.FirstOrDefault(x => x.Key == setup.Input6);
        }

        /// <summary>
        /// This copies both the stored setup and the live status from the data cache into this
        /// model. Both ExpansionSetup and ExpansionStatus are read without a null check.
        /// </summary>
        public void Map(IDataCache data)
        {
            // data must be non-null. The setup is read once into a local, so Setup and the
            // receive-time assignment at the end both use the same object.
            var setup = data.ExpansionSetup;
            // status must be non-null. Every live value below comes from this one snapshot.
            var status = data.ExpansionStatus;

            // Applying the setup first means the selections are in place before the live states
            // are written onto the same feature objects. Setup returns early on a null setup, but
            // this method still reads setup.CollectRxTime at the end.
            this.Setup(setup);

            // The mode and contactor flags are copied as booleans. Map writes no Text for inputs 1
            // to 4 or input 6, so whatever text those features carry stays as it was.
            this.FeatureIn1.IsChecked = status.Input1_RunIdleMode;
            this.FeatureIn2.IsChecked = status.Input2_ChargeNormalMode;
            this.FeatureIn3.IsChecked = status.Input3_BattContactor;
            // Input 4 reads Input4_LoadContactor. As with inputs 1 to 3, a false value clears the
            // check on this same call.
            this.FeatureIn4.IsChecked = status.Input4_LoadContactor;
            // Input 5 is a numeric signal, not a flag. Any positive reading counts as active and
            // the raw number is shown as text, so 0 gives unchecked with "0" and 12 gives checked
            // with "12".
            this.FeatureIn5.IsChecked = status.Input5_SigIn > 0;
            // Text is rewritten on every call, including at zero, so the label shows the latest
            // reading rather than an older one.
            this.FeatureIn5.Text = status.Input5_SigIn.ToString();
            // Input 6 is a plain flag like inputs 1 to 4, so unlike Input 5 it gets no text.
            this.FeatureIn6.IsChecked = status.Input6;
            // The analog inputs follow the same rule: above zero counts as active, and the raw
            // count is shown with a " bit" suffix, so 512 gives checked with "512 bit". The AIN
            // features have no schema field in Setup or MapSchema, so only their live state is
            // updated here.
            this.FeatureAIN1.IsChecked = status.InputAIN1 > 0;
            // The suffix is added to the raw reading with no scaling, so 0 gives unchecked with "0
            // bit" and 1 gives checked with "1 bit".
            this.FeatureAIN1.Text = $"{status.InputAIN1} bit";
            this.FeatureAIN2.IsChecked = status.InputAIN2 > 0;
            // AIN2 follows the same rule, so 0 gives unchecked with "0 bit" and 1023 gives checked
            // with "1023 bit".
            this.FeatureAIN2.Text = $"{status.InputAIN2} bit";

            // Outputs 1 to 4 are relay flags and outputs 5 to 8 are FET flags, and each is copied
            // straight across. Outputs 9 and 10 are PWM levels and are handled below.
            this.FeatureOut1.IsChecked = status.OutputRelay1;
            // The relay flags are overwritten on each call, so a false in the status clears a
            // check left by an earlier Map.
            this.FeatureOut2.IsChecked = status.OutputRelay2;
            this.FeatureOut3.IsChecked = status.OutputRelay3;
            this.FeatureOut4.IsChecked = status.OutputRelay4;
            // Output 5 reads the FET flag OutputFet5, while its schema field is Output5 and its
            // selections are RelayAssignments values.
            this.FeatureOut5.IsChecked = status.OutputFet5;
            this.FeatureOut6.IsChecked = status.OutputFet6;
            this.FeatureOut7.IsChecked = status.OutputFet7;
            this.FeatureOut8.IsChecked = status.OutputFet8;
            // Outputs 9 and 10 carry a PWM level, so the check uses greater-than-zero, while the
            // text further down uses greater-than-one. This line sets IsChecked only.
            this.FeatureOut9.IsChecked = status.OutputPwm1 > 0;
            // Same greater-than-zero test for the second PWM level. Its text is set separately
            // below.
            this.FeatureOut10.IsChecked = status.OutputPwm2 > 0;
            // A PWM value of exactly 1 still sets IsChecked above but shows no percentage; only
            // values of 2 and up get a text. For example, 0 gives unchecked and blank, 1 gives
            // checked and blank, and 40 gives checked and "40%".
            this.FeatureOut9.Text = status.OutputPwm1 > 1 ? $"{status.OutputPwm1}%" : string.Empty;
            // This uses the same rule as Output 9: a value above 0 lights the output and a value
            // above 1 adds the percentage, so 75 gives checked and "75%".
            this.FeatureOut10.Text = status.OutputPwm2 > 1 ? $"{status.OutputPwm2}%" : string.Empty;

            // This is the time the status block was received, kept apart from the setup time
            // below.
            this.StatusRxTime = status.CollectRxTime;
            // The setup and status each keep their own receive time, so a view can tell when each
            // block last arrived on its own.
            this.SetupRxTime = setup.CollectRxTime;
        }

        /// <summary>
        /// This builds a schema from the current selections, covering the ten outputs and six
        /// inputs only. The template, NeoPixel mode and analog inputs are not written into it.
        /// </summary>
        public ExpansionSetupSchema MapSchema()
        {
            // A new schema is built on each call, so the caller owns the result and changes to it
            // do not reach this model. Fields not set here keep whatever ExpansionSetupSchema
            // gives them by default. Passing the result straight to Setup would therefore also
            // overwrite ExtensionTemplate and NeoPixelExtStatusMode with those defaults.
            return new ExpansionSetupSchema
                   {
                       Relay1 = this.FeatureOut1.GetValue(),
                       Relay2 = this.FeatureOut2.GetValue(),
                       Relay3 = this.FeatureOut3.GetValue(),
                       Relay4 = this.FeatureOut4.GetValue(),
                       Output5 = this.FeatureOut5.GetValue(),
                       Output6 = this.FeatureOut6.GetValue(),
                       Output7 = this.FeatureOut7.GetValue(),
                       Output8 = this.FeatureOut8.GetValue(),
                       Output9 = this.FeatureOut9.GetValue(),
                       Output10 = this.FeatureOut10.GetValue(),

                       Input1 = this.FeatureIn1.GetValue(),
                       Input2 = this.FeatureIn2.GetValue(),
                       Input3 = this.FeatureIn3.GetValue(),
                       Input4 = this.FeatureIn4.GetValue(),
                       Input5 = this.FeatureIn5.GetValue(),
                       Input6 = this.FeatureIn6.GetValue()
                   };
        }

        /// <summary>
        /// This builds the factory default schema for a supervisor model. Every output starts at
        /// Relay_off and every input at Disabled, and then the switch sets the template and any
        /// outputs specific to that model.
        /// </summary>
        private ExpansionSetupSchema HardwareExpansion(SupervisorModels supervisorModels)
        {
            // The baseline is written in full so that a reset clears every slot, not just the ones
            // a model overrides. NeoPixel status starts OFF and both analog inputs start at 0.
            var valueSet = new ExpansionSetupSchema
                           {
                               NeoPixelExtStatusMode = NeoPixelExtStatusModes.None,
                               Relay1 = RelayAssignments.None,
                               Relay2 = RelayAssignments.None,
                               Relay3 = RelayAssignments.None,
                               Relay4 = RelayAssignments.None,
                               Output5 = RelayAssignments.None,
                               Output6 = RelayAssignments.None,
                               Output7 = RelayAssignments.None,
                               Output8 = RelayAssignments.None,
                               Output9 = RelayAssignments.None,
                               Output10 = RelayAssignments.None,
                               Input1 = ExtensionInputOptions.None,
                               Input2 = ExtensionInputOptions.None,
                               Input3 = ExtensionInputOptions.None,
                               Input4 = ExtensionInputOptions.None,
                               Input5 = ExtensionInputOptions.None,
                               Input6 = ExtensionInputOptions.None,
                               InputAIN1 = 0,
                               InputAIN2 = 0
                           };

            // A model that is not listed here keeps the baseline with no ExtensionTemplate
            // assigned, so its template is the enum's default value.
            switch (supervisorModels)
            {
                // BMS gets the None template over the all-None baseline. Each enum value matches
                // exactly one case label, so the order of the cases does not affect the result.
                case SupervisorModels.BMS:
                    valueSet.ExtensionTemplate = ExtensionTemplateOptions.None;
                    break;
                // Prime is the only model that comes with preset outputs. Outputs 5 and 6 get
                // fixed assignments and the other outputs stay off.
                case SupervisorModels.Prime:
                    // Prime's template is Discharger. In the Output 5 and Output 6 label tables,
                    // Discharger maps to an empty string rather than to "SSR 5" or "SSR 6".
                    valueSet.ExtensionTemplate = ExtensionTemplateOptions.Discharger;
                    // On reset, this value becomes Output 5's Selected only if
                    // FeatureOut5.Templates holds an entry with this key. Otherwise
                    // SetExpansionSetup gives Selected the default element.
                    valueSet.Output5 = RelayAssignments.FluidPumpRequired;
                    // The same rule applies to Output 6 with HeatingRequired. Outputs 1 to 4 and 7
                    // to 10 stay at None for Prime.
                    valueSet.Output6 = RelayAssignments.HeatingRequired;
                    break;
                case SupervisorModels.NexusKit:
                    // NexusKit gets RelaysWith4RelaysA6RelayB, the template that labels Outputs 1
                    // to 4 "Output 1" to "Output 4" in their tables. Outputs 5 to 10 have no entry
                    // for it.
                    valueSet.ExtensionTemplate = ExtensionTemplateOptions.RelaysWith4RelaysA6RelayB;
                    break;
                case SupervisorModels.SuperTouch:
                    // SuperTouch gets Relays4xInpOut, which carries the same "Output 1" to "Output
                    // 4" entries as the NexusKit template. Like that template, it is absent from
                    // the tables for Outputs 5 to 10.
                    valueSet.ExtensionTemplate = ExtensionTemplateOptions.Relays4xInpOut;
                    break;
                case SupervisorModels.FMS:
                    // FMS gets DccFet3, which has entries only in the Output 9, Output 10, Input 5
                    // and Input 6 tables, labelled "Output A", "Output B", "Input A" and "Input
                    // B".
                    valueSet.ExtensionTemplate = ExtensionTemplateOptions.DccFet3;
                    break;
                case SupervisorModels.SCC:
                    // SCC's Expansion2 appears in exactly the same four tables as DccFet3, with
                    // the same labels.
                    valueSet.ExtensionTemplate = ExtensionTemplateOptions.Expansion2;
                    break;
                // BMS, EMS4D and EPSM2 all map to the None template, which leaves every slot at
                // its baseline.
                case SupervisorModels.EMS4D:
                    valueSet.ExtensionTemplate = ExtensionTemplateOptions.None;
                    break;
                case SupervisorModels.TwinNexusKit:
                    // TwinNexusKit's TwinExpansion also appears only in the Output 9, Output 10,
                    // Input 5 and Input 6 tables, with the same A and B labels.
                    valueSet.ExtensionTemplate = ExtensionTemplateOptions.TwinExpansion;
                    break;
                case SupervisorModels.EPSM2:
                    valueSet.ExtensionTemplate = ExtensionTemplateOptions.None;
                    break;
                case SupervisorModels.OPSM:
                    // OPSM gets RelayExpansion, which appears only in Output 9's table, as "Relay
                    // A". Every other table lacks this key.
                    valueSet.ExtensionTemplate = ExtensionTemplateOptions.RelayExpansion;
                    break;
            }

            // Returns a freshly built object on every call. ResetSetup passes it straight on
            // without keeping a reference.
            return valueSet;
        }

        /// <summary>
        /// This is the single public way to toggle the Wi-Fi update display. It raises a change
        /// notice only when the value actually changes.
        /// </summary>
        public void SetWifiUpdateVisibility(bool show)
        {
            // Goes through the private setter, so a change notice fires only on an actual change.
            // For example, calling with true twice in a row raises one notice.
            this.ShowWifiUpdate = show;
        }

        #endregion
    }
}
