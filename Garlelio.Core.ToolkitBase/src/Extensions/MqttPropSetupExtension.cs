/*
 * Copies, compares and reports differences between two MQTT connection setups seen through
 * IMqttPropSetupSchema. EqualTo and WhatIsDifferent share the private AreEqual helper, which
 * treats null and empty strings as the same. They do not check the same fields: EqualTo relies on
 * PwdCrc16 and skips Password and CloudKey, while WhatIsDifferent also names Password and
 * CloudKey. As a result, WhatIsDifferent can list a difference while EqualTo returns true. Neither
 * one looks at SetupVers, which only Copy touches.
 */
namespace Garlelio.Core.ToolkitBase.Extensions
{
    using System.Text;
    using Garlelio.Core.ToolkitBase.Interfaces;


    public static class MqttPropSetupExtension
    {
        /// <summary>
        /// Overwrites every setup value on target with source's, including Password, CloudKey and
        /// SetupVers; both arguments must be non-null.
        /// </summary>
        public static void Copy(this IMqttPropSetupSchema target, IMqttPropSetupSchema source)
        {
            target.MqttProfile = source.MqttProfile;
            target.SecureMethod = source.SecureMethod;
            target.Port = source.Port;
            target.Server = source.Server;
            target.ClientID = source.ClientID;
            target.User = source.User;
            target.Password = source.Password;
            target.PwdCrc16 = source.PwdCrc16;
            target.CloudKey = source.CloudKey;

            target.SetupVers = source.SetupVers;
        }

        /// <summary>
        /// Returns false if MqttProfile, SecureMethod, Port, Server, ClientID, User or PwdCrc16
        /// differ; the || chain stops at the first difference. Two setups that differ only in
        /// Password, but have the same PwdCrc16, compare equal.
        /// </summary>
        public static bool EqualTo(this IMqttPropSetupSchema target, IMqttPropSetupSchema source)
        {
            bool rc = true;

            if (
                (target.MqttProfile != source.MqttProfile) ||
                (target.SecureMethod != source.SecureMethod) ||
                (target.Port != source.Port) ||
                (!AreEqual(target.Server, source.Server)) ||
                (!AreEqual(target.ClientID, source.ClientID)) ||
                (!AreEqual(target.User, source.User)) ||
                (target.PwdCrc16 != source.PwdCrc16)
               )
            {
                rc = false;
            }

            return rc;
        }
        
        /// <summary>
        /// Null and empty count as the same value, so (null, "") and ("", null) both return true.
        /// Any other pair goes through string.Equals, an ordinal, case-sensitive match, so "Host"
        /// and "host" differ.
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
        /// Builds a comma-separated list of labels for the fields that differ, in a fixed order, or
        /// returns an empty string when none differ. Each label is the property name, except that
        /// SecureMethod is reported as SecurityMode.
        /// </summary>
        public static string WhatIsDifferent(this IMqttPropSetupSchema target, IMqttPropSetupSchema source)
        {
            StringBuilder sb = new StringBuilder();

            if (source.MqttProfile != target.MqttProfile)
            {
                sb.Append($"MqttProfile, ");
            }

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

            if (!AreEqual(source.Password, target.Password))
            {
                sb.Append($"Password, ");
            }

            if (source.PwdCrc16 != target.PwdCrc16)
            {
                sb.Append($"PwdCrc16, ");
            }

            if (!AreEqual(source.CloudKey, target.CloudKey))
            {
                sb.Append($"CloudKey, ");
            }

            // Each label ends with ", ", so cutting the last two characters removes the trailing
            // separator: "Port, User, " becomes "Port, User". When nothing was appended, the
            // length stays 0 and the result is empty.
            if (sb.Length > 2)
            {
                sb.Length -= 2;
            }
            return sb.ToString();
        }




    }
}
