/*
 * Copies and compares expansion board setups, made up of a template, a status mode, relay, output
 * and input assignments, two analog inputs, two custom features and a setup version. Copy
 * overwrites each of those fields on the target. EqualTo checks all of them except SetupVers, so
 * two setups that differ only in version compare equal. Neither method checks for null.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class ExpansionSetupExtension
    {
        /// <summary>
        /// A field added to Copy but not to EqualTo is ignored by the comparison, as SetupVers is
        /// now.
        /// </summary>
        public static void Copy(this IExpansionSetupSchema target, IExpansionSetupSchema source)
        {
            target.ExtensionTemplate    = source.ExtensionTemplate;
            target.NeoPixelExtStatusMode = source.NeoPixelExtStatusMode;
            target.Relay1           = source.Relay1;
            target.Relay2           = source.Relay2;
            target.Relay3           = source.Relay3;
            target.Relay4           = source.Relay4;
            target.Output5          = source.Output5;
            target.Output6          = source.Output6;
            target.Output7          = source.Output7;
            target.Output8          = source.Output8;
            target.Output9          = source.Output9;
            target.Output10         = source.Output10;
            target.Input1           = source.Input1;
            target.Input2           = source.Input2;
            target.Input3           = source.Input3;
            target.Input4           = source.Input4;
            target.Input5           = source.Input5;
            target.Input6           = source.Input6;
            target.InputAIN1        = source.InputAIN1;
            target.InputAIN2        = source.InputAIN2;
            target.CustomFeature1   = source.CustomFeature1;
            target.CustomFeature2   = source.CustomFeature2;
            // The target takes the source's version along with its settings.
            target.SetupVers        = source.SetupVers;
        }
        /// <summary>
        /// Returns true only when all 22 compared fields match under their types' != operator. For
        /// example, setups that differ only in Relay3 return false, and setups that differ only in
        /// SetupVers return true.
        /// </summary>
        public static bool EqualTo(this IExpansionSetupSchema target, IExpansionSetupSchema source)
        {
            bool result = true;

            // The || chain stops at the first mismatch, so once one property differs the later
            // ones are not read.
            if (target.ExtensionTemplate != source.ExtensionTemplate ||
                target.NeoPixelExtStatusMode != source.NeoPixelExtStatusMode ||
                target.Relay1           != source.Relay1 ||
                target.Relay2           != source.Relay2 ||
                target.Relay3           != source.Relay3 ||
                target.Relay4           != source.Relay4 ||
                target.Output5          != source.Output5 ||
                target.Output6          != source.Output6 ||
                target.Output7          != source.Output7 ||
                target.Output8          != source.Output8 ||
                target.Output9          != source.Output9 ||
                target.Output10         != source.Output10 ||
                target.Input1           != source.Input1 ||
                target.Input2           != source.Input2 ||
                target.Input3           != source.Input3 ||
                target.Input4           != source.Input4 ||
                target.Input5           != source.Input5 ||
                target.Input6           != source.Input6 ||
                target.InputAIN1        != source.InputAIN1 ||
                target.InputAIN2        != source.InputAIN2 ||
                target.CustomFeature1   != source.CustomFeature1 ||
                target.CustomFeature2   != source.CustomFeature2 )
            {
                result = false;
            }
            return result;
    }
    }
}
