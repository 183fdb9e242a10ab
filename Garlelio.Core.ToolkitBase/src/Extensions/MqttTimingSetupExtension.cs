/*
 * Copies, compares and reports differences between two MQTT timing setups seen through
 * IMqttTimingSetupSchema. The values form a header (LicenseRef, SetupMin, SetupMax, DeviceFlags)
 * and two parallel groups, Active_ and Bkgnd_, each holding a flag, status limits, a slow limit,
 * cell node limits and a session value. EqualTo and WhatIsDifferent check the same fields, every
 * one except SetupVers, so WhatIsDifferent returns an empty string exactly when EqualTo returns
 * true. There is no string helper here; every field is compared with !=.
 */
namespace Garlelio.Core.ToolkitBase.Extensions
{
    using System.Text;
    using Garlelio.Core.ToolkitBase.Interfaces;


    public static class MqttTimingSetupExtension
    {
        /// <summary>
        /// Overwrites every timing value on target with source's: the header first, then the
        /// Active_ group, then the Bkgnd_ group, then SetupVers. Both arguments must be non-null.
        /// </summary>
        public static void Copy(this IMqttTimingSetupSchema target, IMqttTimingSetupSchema source)
        {
            target.LicenseRef = source.LicenseRef;

            target.SetupMin = source.SetupMin;
            target.SetupMax = source.SetupMax;
            target.DeviceFlags = source.DeviceFlags;

            // The Active_ and Bkgnd_ groups list the same eight settings in the same order, which
            // keeps Copy, EqualTo and WhatIsDifferent easy to check side by side.
            target.Active_FlagA = source.Active_FlagA;
            target.Active_StatusMin = source.Active_StatusMin;
            target.Active_StatusMax = source.Active_StatusMax;
            target.Active_SlowMax = source.Active_SlowMax;
            target.Active_CellNodeMin = source.Active_CellNodeMin;
            target.Active_CellNodeMax = source.Active_CellNodeMax;
            target.Active_CellNodeBypMax = source.Active_CellNodeBypMax;
            target.Active_SessionNom = source.Active_SessionNom;

            target.Bkgnd_FlagA = source.Bkgnd_FlagA;
            target.Bkgnd_StatusMin = source.Bkgnd_StatusMin;
            target.Bkgnd_StatusMax = source.Bkgnd_StatusMax;
            target.Bkgnd_SlowMax = source.Bkgnd_SlowMax;
            target.Bkgnd_CellNodeMin = source.Bkgnd_CellNodeMin;
            target.Bkgnd_CellNodeMax = source.Bkgnd_CellNodeMax;
            target.Bkgnd_CellNodeBypMax = source.Bkgnd_CellNodeBypMax;
            target.Bkgnd_SessionNom = source.Bkgnd_SessionNom;

            // SetupVers is copied but never compared, so a change in version alone does not make
            // EqualTo return false.
            target.SetupVers = source.SetupVers;
        }

        /// <summary>
        /// Returns false at the first differing header, Active_ or Bkgnd_ field, and true only when
        /// all 20 compared fields match.
        /// </summary>
        public static bool EqualTo(this IMqttTimingSetupSchema target, IMqttTimingSetupSchema source)
        {
            bool rc = true;

            if (
                (target.LicenseRef != source.LicenseRef) ||

                (target.SetupMin != source.SetupMin) ||
                (target.SetupMax != source.SetupMax) ||
                (target.DeviceFlags != source.DeviceFlags) ||

                (target.Active_FlagA != source.Active_FlagA) ||
                (target.Active_StatusMin != source.Active_StatusMin) ||
                (target.Active_StatusMax != source.Active_StatusMax) ||
                (target.Active_SlowMax != source.Active_SlowMax) ||
                (target.Active_CellNodeMin != source.Active_CellNodeMin) ||
                (target.Active_CellNodeMax != source.Active_CellNodeMax) ||
                (target.Active_CellNodeBypMax != source.Active_CellNodeBypMax) ||
                (target.Active_SessionNom != source.Active_SessionNom) ||

                (target.Bkgnd_FlagA != source.Bkgnd_FlagA) ||
                (target.Bkgnd_StatusMin != source.Bkgnd_StatusMin) ||
                (target.Bkgnd_StatusMax != source.Bkgnd_StatusMax) ||
                (target.Bkgnd_SlowMax != source.Bkgnd_SlowMax) ||
                (target.Bkgnd_CellNodeMin != source.Bkgnd_CellNodeMin) ||
                (target.Bkgnd_CellNodeMax != source.Bkgnd_CellNodeMax) ||
                (target.Bkgnd_CellNodeBypMax != source.Bkgnd_CellNodeBypMax) ||
                (target.Bkgnd_SessionNom != source.Bkgnd_SessionNom))
            {
                rc = false;
            }

            return rc;
        }


        /// <summary>
        /// Lists each differing field by its exact property name, in the order Copy uses, joined by
        /// ", ". For example, a differing SetupMax and Bkgnd_SlowMax give "SetupMax,
        /// Bkgnd_SlowMax", and no difference gives an empty string.
        /// </summary>
        public static string WhatIsDifferent(this IMqttTimingSetupSchema target, IMqttTimingSetupSchema source)
        {
            StringBuilder sb = new StringBuilder();

            if (target.LicenseRef != source.LicenseRef)
            {
                sb.Append($"LicenseRef, ");
            }

            if (target.SetupMin != source.SetupMin)
            {
                sb.Append($"SetupMin, ");
            }

            if (target.SetupMax != source.SetupMax)
            {
                sb.Append($"SetupMax, ");
            }

            if (target.DeviceFlags != source.DeviceFlags)
            {
                sb.Append($"DeviceFlags, ");
            }

            if (target.Active_FlagA != source.Active_FlagA)
            {
                sb.Append($"Active_FlagA, ");
            }

            if (target.Active_StatusMin != source.Active_StatusMin)
            {
                sb.Append($"Active_StatusMin, ");
            }

            if (target.Active_StatusMax != source.Active_StatusMax)
            {
                sb.Append($"Active_StatusMax, ");
            }

            if (target.Active_SlowMax != source.Active_SlowMax)
            {
                sb.Append($"Active_SlowMax, ");
            }

            if (target.Active_CellNodeMin != source.Active_CellNodeMin)
            {
                sb.Append($"Active_CellNodeMin, ");
            }

            if (target.Active_CellNodeMax != source.Active_CellNodeMax)
            {
                sb.Append($"Active_CellNodeMax, ");
            }

            if (target.Active_CellNodeBypMax != source.Active_CellNodeBypMax)
            {
                sb.Append($"Active_CellNodeBypMax, ");
            }

            if (target.Active_SessionNom != source.Active_SessionNom)
            {
                sb.Append($"Active_SessionNom, ");
            }


            if (target.Bkgnd_FlagA != source.Bkgnd_FlagA)
            {
                sb.Append($"Bkgnd_FlagA, ");
            }

            if (target.Bkgnd_StatusMin != source.Bkgnd_StatusMin)
            {
                sb.Append($"Bkgnd_StatusMin, ");
            }

            if (target.Bkgnd_StatusMax != source.Bkgnd_StatusMax)
            {
                sb.Append($"Bkgnd_StatusMax, ");
            }

            if (target.Bkgnd_SlowMax != source.Bkgnd_SlowMax)
            {
                sb.Append($"Bkgnd_SlowMax, ");
            }

            if (target.Bkgnd_CellNodeMin != source.Bkgnd_CellNodeMin)
            {
                sb.Append($"Bkgnd_CellNodeMin, ");
            }

            if (target.Bkgnd_CellNodeMax != source.Bkgnd_CellNodeMax)
            {
                sb.Append($"Bkgnd_CellNodeMax, ");
            }

            if (target.Bkgnd_CellNodeBypMax != source.Bkgnd_CellNodeBypMax)
            {
                sb.Append($"Bkgnd_CellNodeBypMax, ");
            }

            if (target.Bkgnd_SessionNom != source.Bkgnd_SessionNom)
            {
                sb.Append($"Bkgnd_SessionNom, ");
            }

            // Removes the trailing ", " left by the last label; this is skipped when nothing was
            // appended.
            if (sb.Length > 2)
            {
                sb.Length -= 2;
            }
            return sb.ToString();
        }
    }
}
