/*
 * Holds remote target values and two field-by-field helpers that work through the interface. The
 * values are normal and limp voltage, current and VA, a limp SOC, three SOC/current ramp points
 * and three scale factors. EqualTo compares all sixteen values and Copy assigns all sixteen from
 * source to target. A property added to the interface must be added to both helpers, or comparison
 * and copying will pass over it. Unlike the schema classes, it has no SetupVers and no lock
 * object.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Settings.Types
{
    [Serializable]
    public class ControlRemoteSetupTarget : IControlRemoteSetupTarget
    {
        [DefaultValue(0)] public ushort NormVolt { get; set; }
        [DefaultValue(0)] public ushort NormAmp { get; set; }
        [DefaultValue(0)] public ushort NormVA { get; set; }
        [DefaultValue(0)] public ushort LimpVolt { get; set; }
        [DefaultValue(0)] public ushort LimpAmp { get; set; }
        [DefaultValue(0)] public ushort LimpVA { get; set; }
        [DefaultValue(0)] public decimal LimpSoc { get; set; }
        [DefaultValue(0)] public decimal Ramp1Soc { get; set; }
        [DefaultValue(0)] public decimal Ramp2Soc { get; set; }
        [DefaultValue(0)] public decimal Ramp3Soc { get; set; }
        [DefaultValue(0)] public ushort Ramp1Amp { get; set; }
        [DefaultValue(0)] public ushort Ramp2Amp { get; set; }
        [DefaultValue(0)] public ushort Ramp3Amp { get; set; }
        /// <summary>
        /// XmlElement gives these three a lowercase element name; the other properties use their
        /// property names in XML.
        /// </summary>
        [DefaultValue(0)][XmlElement("scale16_volt")] public ushort Scale16_volt { get; set; }
        [DefaultValue(0)][XmlElement("scale16_amp")] public ushort Scale16_amp { get; set; }
        [DefaultValue(0)][XmlElement("scale16_va")] public ushort Scale16_va { get; set; }

        public bool EqualTo(IControlRemoteSetupTarget target)
        {
            // Passes this as the source. The comparison is symmetric, so a.EqualTo(b) and
            // b.EqualTo(a) give the same answer.
            return EqualTo(target, this);
        }

        public static bool EqualTo(IControlRemoteSetupTarget target, IControlRemoteSetupTarget source)
        {
            bool result = true;
            // A mismatch in any one of the sixteen makes the result false. Decimal equality is by
            // value, so an SOC of 50.0 equals 50.00. A null argument throws on the first property
            // read.
            if(source.NormVolt != target.NormVolt || source.NormAmp != target.NormAmp ||
               source.NormVA != target.NormVA || source.LimpVolt != target.LimpVolt ||
               source.LimpAmp != target.LimpAmp || source.LimpVA != target.LimpVA ||
               source.LimpSoc != target.LimpSoc || source.Ramp1Soc != target.Ramp1Soc ||
               source.Ramp2Soc != target.Ramp2Soc || source.Ramp3Soc != target.Ramp3Soc ||
               source.Ramp1Amp != target.Ramp1Amp || source.Ramp2Amp != target.Ramp2Amp ||
               source.Ramp3Amp != target.Ramp3Amp || source.Scale16_volt != target.Scale16_volt ||
               source.Scale16_amp != target.Scale16_amp || source.Scale16_va != target.Scale16_va)
            {
                result = false;
            }
            return result;
        }

        public static void Copy(IControlRemoteSetupTarget target, IControlRemoteSetupTarget source)
        {
            // Overwrites target in place, one property at a time. Source and target may be the
            // same object, which leaves it unchanged.
            target.NormVolt = source.NormVolt;
            target.NormAmp = source.NormAmp;
            target.NormVA = source.NormVA;
            target.LimpVolt = source.LimpVolt;
            target.LimpAmp = source.LimpAmp;
            target.LimpVA = source.LimpVA;
            target.LimpSoc = source.LimpSoc;
            target.Ramp1Soc = source.Ramp1Soc;
            target.Ramp2Soc = source.Ramp2Soc;
            target.Ramp3Soc = source.Ramp3Soc;
            target.Ramp1Amp = source.Ramp1Amp;
            target.Ramp2Amp = source.Ramp2Amp;
            target.Ramp3Amp = source.Ramp3Amp;
            target.Scale16_volt = source.Scale16_volt;
            target.Scale16_amp = source.Scale16_amp;
            target.Scale16_va = source.Scale16_va;
        }
    }
}
