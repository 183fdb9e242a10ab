/*
 * Copies, compares and formats system setup values held behind ISystemSetupSchema, and renders
 * packed 16-bit version numbers as text. Copy carries every listed property across. EqualTo checks
 * only the identity, permission and display properties and skips PresetID, the hardware and
 * firmware version fields, SerialNo, the batch and build numbers, and SetupVers. Strings are
 * compared through AreEqual, which treats null and empty as the same. Each version formatter
 * splits a value into its high and low byte, and appends a third part only when it is requested
 * and nonzero.
 */
using System;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class SystemSetupExtension
    {
        public static void Copy(this ISystemSetupSchema target, ISystemSetupSchema source)
        {
            target.SystemID = source.SystemID;
            target.SysCode = source.SysCode;
            target.SysName = source.SysName;
            target.AssetCode = source.AssetCode;
            target.HubID = source.HubID;
            target.AllowTechAuthUsb = source.AllowTechAuthUsb;
            target.AllowTechAuthWifi = source.AllowTechAuthWifi;
            target.AllowTechAuthMqtt = source.AllowTechAuthMqtt;
            target.AllowProgUpdateWifi = source.AllowProgUpdateWifi;
            target.AllowProgUpdateMqtt = source.AllowProgUpdateMqtt;
            target.AllowQuickSession = source.AllowQuickSession;
            target.QuickSessionInterval = source.QuickSessionInterval;
            target.ShowScheduler = source.ShowScheduler;
            target.ShowStripCycle = source.ShowStripCycle;
            target.ShowMqtt = source.ShowMqtt;
            target.PresetID = source.PresetID;
            target.HardwareVers = source.HardwareVers;
            target.SerialNo = source.SerialNo;
            target.FirmwareVers = source.FirmwareVers;
            target.BuildNo = source.BuildNo;
            target.HwBatchNo = source.HwBatchNo;
            target.SetupVers = source.SetupVers;
        }
        /// <summary>
        /// A false result means at least one compared property differs. A setup whose serial number
        /// or version fields changed, but nothing else, still counts as equal.
        /// </summary>
        public static bool EqualTo(this ISystemSetupSchema target, ISystemSetupSchema source)
        {
            bool result = true;
            if (target.SystemID != source.SystemID
                || !AreEqual(target.SysCode, source.SysCode)
                || !AreEqual(target.SysName, source.SysName)
                || !AreEqual(target.AssetCode, source.AssetCode)
                || target.HubID != source.HubID
                || target.AllowTechAuthUsb != source.AllowTechAuthUsb
                || target.AllowTechAuthWifi != source.AllowTechAuthWifi
                || target.AllowTechAuthMqtt != source.AllowTechAuthMqtt
                || target.AllowProgUpdateWifi != source.AllowProgUpdateWifi
                || target.AllowProgUpdateMqtt != source.AllowProgUpdateMqtt
                || target.AllowQuickSession != source.AllowQuickSession
                || target.QuickSessionInterval != source.QuickSessionInterval
                || target.ShowScheduler != source.ShowScheduler
                || target.ShowStripCycle != source.ShowStripCycle
                || target.ShowMqtt != source.ShowMqtt
                )
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Null and empty strings match each other. Otherwise the comparison is ordinal and
        /// case-sensitive, so "ab" and "AB" differ.
        /// </summary>
        static bool AreEqual(string a, string b)
        {
            if (string.IsNullOrEmpty(a))
            {
                return string.IsNullOrEmpty(b);
            }
            else
            {
                return a.Equals(b);
            }
        }
        public static string FirmWareVersToString(this ISystemSetupSchema source, bool ShowBuildNo = true)
        {
            if (ShowBuildNo && source.BuildNo != 0)
            {
                // Example: FirmwareVers 0x0203 with BuildNo 15 gives "2.3.15". The n0 format
                // follows the current culture, so under an English culture a build number of 1234
                // shows as "1,234".
                return $"{(source.FirmwareVers >> 8 & 0xFF):n0}.{(source.FirmwareVers & 0xFF):n0}.{(source.BuildNo):n0}";
            }
            else
            {
                // This calls the parameterless overload rather than itself, because C# prefers a
                // candidate that needs no default arguments filled in.
                return source.FirmWareVersToString();
            }
        }
        public static string FirmWareVersToString(this ISystemSetupSchema source)
        {
            return $"{(source.FirmwareVers >> 8 & 0xFF):n0}.{(source.FirmwareVers & 0xFF):n0}";
        }
        public static string HardwareVersToString(this ISystemSetupSchema source, bool ShowHwBatchNo = true)
        {
            if (ShowHwBatchNo && source.HwBatchNo != 0)
            {
                return $"{(source.HardwareVers >> 8 & 0xFF):n0}.{(source.HardwareVers & 0xFF):n0}.{(source.HwBatchNo):n0}";
            }
            else
            {
                return source.HardwareVersToString();
            }
        }
        public static string HardwareVersToString(this ISystemSetupSchema source)
        {
            return $"{(source.HardwareVers >> 8 & 0xFF):n0}.{(source.HardwareVers & 0xFF):n0}";
        }
        /// <summary>
        /// Works the same way on a bare ushort: version 0x0102 with number 7 gives "1.2.7", and
        /// number 0 gives "1.2" whatever showBuild is.
        /// </summary>
        public static string VersionToString(this ushort version,ushort number,bool showBuild = true)
        {
            if(showBuild && number != 0)
            {
                return $"{(version >> 8 & 0xFF):n0}.{(version & 0xFF):n0}.{(number):n0}";
            }
            else
            {
                return version.VersionToString();
            }
        }
        public static string VersionToString(this ushort version)
        {
            return $"{(version >> 8 & 0xFF):n0}.{(version & 0xFF):n0}";
        }
    }
}
