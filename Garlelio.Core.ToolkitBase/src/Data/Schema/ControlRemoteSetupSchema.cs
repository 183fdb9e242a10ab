/*
 * Holds the remote-control setup as observable values: a template choice, two parallel groups of
 * sixteen settings for charge and for discharge, and a setup version. Each group holds normal and
 * limp volt, amp and VA values, three Scale16 values and three ramp amps as ushort, and a limp SOC
 * with three ramp SOCs as decimal; the suffixes match the sixteen properties of
 * ControlRemoteSetupTarget one for one. All properties except DisableRefresh write through
 * SetField from SchemaNotify. Clear casts both instances to IControlRemoteSetupSchema before
 * calling Copy, which makes overload resolution treat that interface as the receiver type.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Schema
{
    /// <inheritdoc cref="IControlRemoteSetupSchema"/>
    [ExcludeFromCodeCoverage]
    public class ControlRemoteSetupSchema : SchemaNotify, IControlRemoteSetupSchema, ISetupSchema
    {
        /// <summary>
        /// Public lock object that no member here takes, so callers sharing the instance across
        /// threads coordinate through it themselves.
        /// </summary>
        public readonly object thisLock = new();

        /// <summary>
        /// Defaults to false and bypasses SetField; having no ignore attribute, it is serialized
        /// like the other public properties.
        /// </summary>
        public bool DisableRefresh { get; set; } = false;

        #region Values

        /// <summary>
        /// A new instance starts at RemoteTemplateOptions' zero value; the template is stored
        /// alongside the explicit values, and nothing in this class derives those values from it.
        /// </summary>
        private RemoteTemplateOptions _remoteTemplate;

        /// <summary>
        /// ushort setpoints hold 0 to 65535; 70000 does not fit, and an unchecked cast from int
        /// turns it into 4464.
        /// </summary>
        private ushort _charge_LimpAmp;
        private ushort _charge_LimpVA;
        private ushort _charge_LimpVolt;
        private ushort _charge_NormAmp;
        private ushort _charge_NormVA;
        private ushort _charge_NormVolt;
        /// <summary>
        /// The three Scale16 values are plain stored fields; this class applies none of them to the
        /// other values.
        /// </summary>
        private ushort _charge_Scale16_amp;
        private ushort _charge_Scale16_va;
        private ushort _charge_Scale16_volt;
        /// <summary>
        /// SOC breakpoints are decimal while their paired ramp amps are ushort; nothing here orders
        /// Ramp1Soc, Ramp2Soc and Ramp3Soc, so any sequence is stored as given.
        /// </summary>
        private decimal _charge_LimpSoc;
        private decimal _charge_Ramp1Soc;
        private decimal _charge_Ramp2Soc;
        private decimal _charge_Ramp3Soc;
        private ushort _charge_Ramp1Amp;
        private ushort _charge_Ramp2Amp;
        private ushort _charge_Ramp3Amp;

        /// <summary>
        /// The discharge group repeats the charge group's sixteen fields name for name, so a layout
        /// change to one group needs the same change in the other and in ControlRemoteSetupTarget
        /// to keep all three aligned.
        /// </summary>
        private ushort _discharge_LimpAmp;
        private ushort _discharge_LimpVA;
        private ushort _discharge_LimpVolt;
        private ushort _discharge_NormAmp;
        private ushort _discharge_NormVA;
        private ushort _discharge_NormVolt;
        private ushort _discharge_Scale16_amp;
        private ushort _discharge_Scale16_va;
        private ushort _discharge_Scale16_volt;
        private decimal _discharge_LimpSoc;
        private decimal _discharge_Ramp1Soc;
        private decimal _discharge_Ramp2Soc;
        private decimal _discharge_Ramp3Soc;
        private ushort _discharge_Ramp1Amp;
        private ushort _discharge_Ramp2Amp;
        private ushort _discharge_Ramp3Amp;

        /// <summary>
        /// Setup version as ushort, 0 to 65535, handled like any other setting.
        /// </summary>
        private ushort _setupVers;

        #endregion Values

        #region Properties

        public RemoteTemplateOptions RemoteTemplate
        {
            get => _remoteTemplate;
            set => SetField(ref _remoteTemplate, value);
        }

        public ushort Charge_LimpAmp
        {
            get => _charge_LimpAmp;
            set => SetField(ref _charge_LimpAmp, value);
        }
        public ushort Charge_LimpVA
        {
            get => _charge_LimpVA;
            set => SetField(ref _charge_LimpVA, value);
        }
        public ushort Charge_LimpVolt
        {
            get => _charge_LimpVolt;
            set => SetField(ref _charge_LimpVolt, value);
        }
        public ushort Charge_NormAmp
        {
            get => _charge_NormAmp;
            set => SetField(ref _charge_NormAmp, value);
        }
        public ushort Charge_NormVA
        {
            get => _charge_NormVA;
            set => SetField(ref _charge_NormVA, value);
        }
        public ushort Charge_NormVolt
        {
            get => _charge_NormVolt;
            set => SetField(ref _charge_NormVolt, value);
        }
        public ushort Charge_Scale16_amp
        {
            get => _charge_Scale16_amp;
            set => SetField(ref _charge_Scale16_amp, value);
        }
        public ushort Charge_Scale16_va
        {
            get => _charge_Scale16_va;
            set => SetField(ref _charge_Scale16_va, value);
        }
        public ushort Charge_Scale16_volt
        {
            get => _charge_Scale16_volt;
            set => SetField(ref _charge_Scale16_volt, value);
        }
        public decimal Charge_LimpSoc
        {
            get => _charge_LimpSoc;
            set => SetField(ref _charge_LimpSoc, value);
        }
        public decimal Charge_Ramp1Soc
        {
            get => _charge_Ramp1Soc;
            set => SetField(ref _charge_Ramp1Soc, value);
        }
        public decimal Charge_Ramp2Soc
        {
            get => _charge_Ramp2Soc;
            set => SetField(ref _charge_Ramp2Soc, value);
        }
        public decimal Charge_Ramp3Soc
        {
            get => _charge_Ramp3Soc;
            set => SetField(ref _charge_Ramp3Soc, value);
        }
        public ushort Charge_Ramp1Amp
        {
            get => _charge_Ramp1Amp;
            set => SetField(ref _charge_Ramp1Amp, value);
        }
        public ushort Charge_Ramp2Amp
        {
            get => _charge_Ramp2Amp;
            set => SetField(ref _charge_Ramp2Amp, value);
        }
        public ushort Charge_Ramp3Amp
        {
            get => _charge_Ramp3Amp;
            set => SetField(ref _charge_Ramp3Amp, value);
        }

        public ushort Discharge_LimpAmp
        {
            get => _discharge_LimpAmp;
            set => SetField(ref _discharge_LimpAmp, value);
        }
        public ushort Discharge_LimpVA
        {
            get => _discharge_LimpVA;
            set => SetField(ref _discharge_LimpVA, value);
        }
        public ushort Discharge_LimpVolt
        {
            get => _discharge_LimpVolt;
            set => SetField(ref _discharge_LimpVolt, value);
        }
        public ushort Discharge_NormAmp
        {
            get => _discharge_NormAmp;
            set => SetField(ref _discharge_NormAmp, value);
        }
        public ushort Discharge_NormVA
        {
            get => _discharge_NormVA;
            set => SetField(ref _discharge_NormVA, value);
        }
        public ushort Discharge_NormVolt
        {
            get => _discharge_NormVolt;
            set => SetField(ref _discharge_NormVolt, value);
        }
        public ushort Discharge_Scale16_amp
        {
            get => _discharge_Scale16_amp;
            set => SetField(ref _discharge_Scale16_amp, value);
        }
        public ushort Discharge_Scale16_va
        {
            get => _discharge_Scale16_va;
            set => SetField(ref _discharge_Scale16_va, value);
        }
        public ushort Discharge_Scale16_volt
        {
            get => _discharge_Scale16_volt;
            set => SetField(ref _discharge_Scale16_volt, value);
        }
        public decimal Discharge_LimpSoc
        {
            get => _discharge_LimpSoc;
            set => SetField(ref _discharge_LimpSoc, value);
        }
        public decimal Discharge_Ramp1Soc
        {
            get => _discharge_Ramp1Soc;
            set => SetField(ref _discharge_Ramp1Soc, value);
        }
        public decimal Discharge_Ramp2Soc
        {
            get => _discharge_Ramp2Soc;
            set => SetField(ref _discharge_Ramp2Soc, value);
        }
        public decimal Discharge_Ramp3Soc
        {
            get => _discharge_Ramp3Soc;
            set => SetField(ref _discharge_Ramp3Soc, value);
        }
        public ushort Discharge_Ramp1Amp
        {
            get => _discharge_Ramp1Amp;
            set => SetField(ref _discharge_Ramp1Amp, value);
        }
        public ushort Discharge_Ramp2Amp
        {
            get => _discharge_Ramp2Amp;
            set => SetField(ref _discharge_Ramp2Amp, value);
        }
        public ushort Discharge_Ramp3Amp
        {
            get => _discharge_Ramp3Amp;
            set => SetField(ref _discharge_Ramp3Amp, value);
        }
        public ushort SetupVers
        {
            get => _setupVers;
            set => SetField(ref _setupVers, value);
        }

        /// <summary>
        /// Ignored by both the DataContract and System.Text.Json serializers, so a deserialized
        /// instance holds DateTime.MinValue here, which equals default(DateTime).
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public DateTime CollectRxTime
        {
            get => _collectRxTime;
            set => SetField(ref _collectRxTime, value);
        }
        /// <summary>
        /// MinValue is both the starting value and the value Clear restores.
        /// </summary>
        private DateTime _collectRxTime = DateTime.MinValue;

        #endregion Properties

        /// <summary>
        /// Clears data and values
        /// </summary>
        public void Clear()
        {
            // save events between clearing
            var save = new ControlRemoteSetupSchema();
            ((IControlRemoteSetupSchema)this).Copy((IControlRemoteSetupSchema)save);
            // Set after Copy so CollectRxTime ends at MinValue whatever Copy does with members
            // excluded from serialization.
            CollectRxTime = DateTime.MinValue;
        }
    }
}
