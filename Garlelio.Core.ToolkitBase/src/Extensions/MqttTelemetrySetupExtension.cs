/*
 * Copies, compares and reports differences between two MQTT telemetry setups seen through
 * IMqttTelemetrySetupSchema. A setup holds broker connection details, credentials, a fingerprint,
 * poll and status timing, cell node limits and a set of Enable_ switches. EqualTo and
 * WhatIsDifferent share a private AreEqual helper, with the same logic as in
 * MqttPropSetupExtension, that treats null and empty strings as equal. EqualTo compares PwdCrc16
 * and FingerprintCrc16 instead of Password and Fingerprint, while WhatIsDifferent reports both the
 * raw values and the CRCs, so its list can be non-empty when EqualTo returns true. SetupVers is
 * touched only by Copy.
 */
namespace Garlelio.Core.ToolkitBase.Extensions
{
    using System.Text;
    using Garlelio.Core.ToolkitBase.Interfaces;


    public static class MqttTelemetrySetupExtension
    {
        /// <summary>
        /// Overwrites every telemetry setup value on target with source's, including the raw
        /// Password and Fingerprint, their CRCs and SetupVers. Both arguments must be non-null,
        /// because a null one throws NullReferenceException on first access.
        /// </summary>
        public static void Copy(this IMqttTelemetrySetupSchema target, IMqttTelemetrySetupSchema source)
        {
            target.SecureMethod = source.SecureMethod;
            target.Port = source.Port;
            target.Server = source.Server;
            target.ClientID = source.ClientID;
            target.User = source.User;
            target.Password = source.Password;
            target.PwdCrc16 = source.PwdCrc16;
            target.Prefix = source.Prefix;
            // Fingerprint and FingerprintCrc16 both come from source, so target keeps a matching
            // pair; EqualTo judges the fingerprint only by the CRC.
            target.Fingerprint = source.Fingerprint;
            target.FingerprintCrc16 = source.FingerprintCrc16;
            target.PollInterval = source.PollInterval;
            // StatusMin, StatusMax and the CellNode limits are copied as given; nothing here
            // checks that a Min is below its Max.
            target.StatusMin = source.StatusMin; 
            target.StatusMax = source.StatusMax;
            target.CellNodeMin = source.CellNodeMin;
            target.CellNodeMax = source.CellNodeMax;
            target.CellNodeBypMax = source.CellNodeBypMax;
            target.SendUtcTime = source.SendUtcTime;
            target.UseCredientials = source.UseCredientials;
            target.UsePassword = source.UsePassword;
            target.UseFingerprint = source.UseFingerprint;
            // Enable_Master is copied like the other Enable_ values; nothing here makes the others
            // depend on it.
            target.Enable_Master = source.Enable_Master;
            target.Enable_SysSetup = source.Enable_SysSetup;
            target.Enable_Limit = source.Enable_Limit;
            target.Enable_OpStatus = source.Enable_OpStatus;
            target.Enable_Exp = source.Enable_Exp;
            target.Enable_Shunt = source.Enable_Shunt;
            target.Enable_StatC = source.Enable_StatC;
            target.Enable_StatB = source.Enable_StatB;
            target.Enable_CellV = source.Enable_CellV;
            target.Enable_CellT = source.Enable_CellT;
            target.Enable_CellB = source.Enable_CellB;

            target.SetupVers = source.SetupVers;
        }

        /// <summary>
        /// Returns true only when all compared fields match: SecureMethod, Port, Server, ClientID,
        /// User, Prefix, PwdCrc16, FingerprintCrc16, PollInterval, the status and cell node limits,
        /// SendUtcTime, UseCredientials, UsePassword, UseFingerprint and every Enable_ value.
        /// Password and Fingerprint are judged only through their CRCs, and SetupVers is ignored.
        /// The || chain stops at the first difference.
        /// </summary>
        public static bool EqualTo(this IMqttTelemetrySetupSchema target, IMqttTelemetrySetupSchema source)
        {
            bool rc = true;

            if (
                (target.SecureMethod != source.SecureMethod) ||
                (target.Port != source.Port) ||
                (!AreEqual(target.Server, source.Server)) ||
                (!AreEqual(target.ClientID, source.ClientID)) ||
                (!AreEqual(target.User, source.User)) ||
                (!AreEqual(target.Prefix, source.Prefix)) ||
                (target.PwdCrc16 != source.PwdCrc16) ||
                (target.FingerprintCrc16 != source.FingerprintCrc16) ||
                (target.PollInterval != source.PollInterval) ||
                (target.StatusMin != source.StatusMin) ||
                (target.StatusMax != source.StatusMax) ||
                (target.CellNodeMin != source.CellNodeMin) ||
                (target.CellNodeMax != source.CellNodeMax) ||
                (target.CellNodeBypMax != source.CellNodeBypMax) ||
                (target.Enable_Master != source.Enable_Master) ||
                (target.SendUtcTime != source.SendUtcTime) ||
                (target.UseCredientials != source.UseCredientials) ||
                (target.UsePassword != source.UsePassword) ||
                (target.UseFingerprint != source.UseFingerprint) ||
                (target.Enable_SysSetup != source.Enable_SysSetup) ||
                (target.Enable_Limit != source.Enable_Limit) ||
                (target.Enable_OpStatus != source.Enable_OpStatus) ||
                (target.Enable_Exp != source.Enable_Exp) ||
                (target.Enable_Shunt != source.Enable_Shunt) ||
                (target.Enable_StatC != source.Enable_StatC) ||
                (target.Enable_StatB != source.Enable_StatB) ||
                (target.Enable_CellV != source.Enable_CellV) ||
                (target.Enable_CellT != source.Enable_CellT) ||
                (target.Enable_CellB != source.Enable_CellB)
               )
            {
                rc = false;
            }

            return rc;
        }

        
        /// <summary>
        /// Null and empty strings match each other; any other pair must match ordinally and
        /// case-sensitively, so "abc" against "ABC" returns false.
        /// </summary>
        private static bool AreEqual(string a, string b)
        {
            bool rc;
            if (string.IsNullOrEmpty(a))
            {
                rc = (string.IsNullOrEmpty(b));
            }
            else
            {
                rc = (string.Equals(a, b));
            }
            return rc;
        }


        /// <summary>
        /// Appends a label for each field that differs, in the fixed order below, and returns the
        /// labels joined by ", ", or an empty string when nothing differs. It covers every field
        /// EqualTo checks, plus Password and Fingerprint. Most labels are property names, but not
        /// all: SecureMethod appears as SecurityMode, Enable_Master as TxEnable, and the other
        /// Enable_ fields lose their prefix, so Enable_Shunt appears as Shunt.
        /// </summary>
        public static string WhatIsDifferent(this IMqttTelemetrySetupSchema target, IMqttTelemetrySetupSchema source)
        {
            StringBuilder sb = new StringBuilder();

            if (source.SecureMethod != target.SecureMethod)
            {
                sb.Append($"SecurityMode, ");
            }

            if (source.Port != target.Port)
            {
                sb.Append($"Port, ");
            }

            if (!AreEqual(source.Server, target.Server))
            {
                sb.Append($"Server, ");
            }

            if (!AreEqual(source.ClientID, target.ClientID))
            {
                sb.Append($"ClientID, ");
            }

            if (!AreEqual(source.User, target.User))
            {
                sb.Append($"User, ");
            }

            // Password is compared as raw text, unlike in EqualTo, so a difference is reported
            // here even if the two CRCs happen to match.
            if (!AreEqual(source.Password, target.Password))
            {
                sb.Append($"Password, ");
            }

            if (source.PwdCrc16 != target.PwdCrc16)
            {
                sb.Append($"PwdCrc16, ");
            }

            if (!AreEqual(source.Prefix, target.Prefix))
            {
                sb.Append($"Prefix, ");
            }

            if (!AreEqual(source.Fingerprint, target.Fingerprint))
            {
                sb.Append($"Fingerprint, ");
            }

            if (source.FingerprintCrc16 != target.FingerprintCrc16)
            {
                sb.Append($"FingerprintCrc16, ");
            }

            // From here on the operands are written target first; for != this does not change the
            // result.
            if (target.PollInterval != source.PollInterval) 
            {
                sb.Append($"PollInterval, ");
            }

            if (target.StatusMin != source.StatusMin) 
            {
                sb.Append($"StatusMin, ");
            }

            if (target.StatusMax != source.StatusMax) 
            {
                sb.Append($"StatusMax, ");
            }

            if (target.CellNodeMin != source.CellNodeMin) 
            {
                sb.Append($"CellNodeMin, ");
            }

            if (target.CellNodeMax != source.CellNodeMax) 
            {
                sb.Append($"CellNodeMax, ");
            }

            if (target.CellNodeBypMax != source.CellNodeBypMax) 
            {
                sb.Append($"CellNodeBypMax, ");
            }

            if (target.Enable_Master != source.Enable_Master) 
            {
                // Enable_Master is reported under the label TxEnable, so searching the text for
                // Enable_Master will not find it.
                sb.Append($"TxEnable, ");
            }

            if (target.SendUtcTime != source.SendUtcTime) 
            {
                sb.Append($"SendUtcTime, ");
            }

            if (target.UseCredientials != source.UseCredientials) 
            {
                sb.Append($"UseCredientials, ");
            }

            if (target.UsePassword != source.UsePassword) 
            {
                sb.Append($"UsePassword, ");
            }

            if (target.UseFingerprint != source.UseFingerprint) 
            {
                sb.Append($"UseFingerprint, ");
            }

            if (target.Enable_SysSetup != source.Enable_SysSetup) 
            {
                sb.Append($"SysSetup, ");
            }

            if (target.Enable_Limit != source.Enable_Limit) 
            {
                sb.Append($"Limit, ");
            }

            if (target.Enable_OpStatus != source.Enable_OpStatus) 
            {
                sb.Append($"OpStatus, ");
            }

            if (target.Enable_Exp != source.Enable_Exp) 
            {
                sb.Append($"Exp, ");
            }

            if (target.Enable_Shunt != source.Enable_Shunt) 
            {
                sb.Append($"Shunt, ");
            }

            if (target.Enable_StatC != source.Enable_StatC)
            {
                sb.Append($"StatC, ");
            }

            if (target.Enable_StatB != source.Enable_StatB) 
            {
                sb.Append($"StatB, ");
            }

            if (target.Enable_CellV != source.Enable_CellV) 
            {
                sb.Append($"CellV, ");
            }

            if (target.Enable_CellT != source.Enable_CellT) 
            {
                sb.Append($"CellT, ");
            }

            if (target.Enable_CellB != source.Enable_CellB)
            {
                sb.Append($"CellB, ");
            }


            // Removes the trailing ", " after the last label, so "Port, Prefix, " becomes "Port,
            // Prefix"; an empty builder is left as it is.
            if (sb.Length > 2)
            {
                sb.Length -= 2;
            }
            return sb.ToString();
        }
    }
}
