/*
 * Keeps two comms-channel setups in step. Copy moves the CAN bus, Wi-Fi, USB and MQTT broadcast
 * settings plus SetupVers from source to target. EqualTo checks the same settings except
 * SetupVers, and WhatIsDifferent lists the names of those that disagree. Both comparisons read the
 * same ten properties, so a false from EqualTo goes with a non-empty list.
 */
using Garlelio.Core.ToolkitBase.Interfaces;
using System.Text;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class CommsChSetupExtension
    {
        /// <summary>
        /// Only target is written, through its setters. A null argument throws
        /// NullReferenceException at the first property access.
        /// </summary>
        public static void Copy(this ICommsChSetupSchema target, ICommsChSetupSchema source)
        {
            target.CanbusMode = source.CanbusMode;
            target.CanbusRemoteAddr = source.CanbusRemoteAddr;
            target.CanbusBaseAddr = source.CanbusBaseAddr;
            target.CanbusGroupAddr = source.CanbusGroupAddr;
            target.CanbusTxBroadcast = source.CanbusTxBroadcast;
            target.WifiUdpTxBroadcast = source.WifiUdpTxBroadcast;
            target.WifiBroadcastMode = source.WifiBroadcastMode;
            target.UsbTxBroadcast = source.UsbTxBroadcast;
            target.MqttTxBroadcast = source.MqttTxBroadcast;
            target.MqttBroadcastMode = source.MqttBroadcastMode;

            target.SetupVers = source.SetupVers;
        }

        /// <summary>
        /// Returns false at the first mismatch found by the short-circuiting || chain. SetupVers is
        /// not compared, so setups that differ only in version count as equal.
        /// </summary>
        public static bool EqualTo(this ICommsChSetupSchema target, ICommsChSetupSchema source)
        {
            var equal = true;
            if ((target.CanbusMode != source.CanbusMode) ||
                (target.CanbusTxBroadcast != source.CanbusTxBroadcast) ||
                (target.CanbusRemoteAddr != source.CanbusRemoteAddr) ||
                (target.CanbusBaseAddr != source.CanbusBaseAddr) ||
                (target.CanbusGroupAddr != source.CanbusGroupAddr) ||
                (target.WifiUdpTxBroadcast != source.WifiUdpTxBroadcast) ||
                (target.WifiBroadcastMode != source.WifiBroadcastMode) ||
                (target.UsbTxBroadcast != source.UsbTxBroadcast) ||
                (target.MqttTxBroadcast != source.MqttTxBroadcast) ||
                (target.MqttBroadcastMode != source.MqttBroadcastMode))
            {
                equal = false;
            }
            return equal;
        }

        /// <summary>
        /// Appends "Name, " for each differing property in a fixed order, then trims the last two
        /// characters. For example, if CanbusMode and UsbTxBroadcast differ, the builder holds
        /// "CanbusMode, UsbTxBroadcast, " and the method returns "CanbusMode, UsbTxBroadcast".
        /// </summary>
        public static string WhatIsDifferent(this ICommsChSetupSchema target, ICommsChSetupSchema source)
        {
            StringBuilder result = new StringBuilder();
            if (source.CanbusMode != target.CanbusMode)
            {
                result.Append("CanbusMode, ");
            }
            if (source.CanbusRemoteAddr != target.CanbusRemoteAddr)
            {
                result.Append("CanbusRemoteAddr, ");
            }
            if (source.CanbusBaseAddr != target.CanbusBaseAddr)
            {
                result.Append("CanbusBaseAddr, ");
            }
            if (source.CanbusGroupAddr != target.CanbusGroupAddr)
            {
                result.Append("CanbusGroupAddr, ");
            }
            if (source.CanbusTxBroadcast != target.CanbusTxBroadcast)
            {
                result.Append("CanbusTxBroadcast, ");
            }
            if (source.WifiUdpTxBroadcast != target.WifiUdpTxBroadcast)
            {
                result.Append("WifiUdpTxBroadcast, ");
            }
            if (source.WifiBroadcastMode != target.WifiBroadcastMode)
            {
                result.Append("WifiBroadcastMode, ");
            }
            if (source.UsbTxBroadcast != target.UsbTxBroadcast)
            {
                result.Append("UsbTxBroadcast, ");
            }
            if (source.MqttTxBroadcast != target.MqttTxBroadcast)
            {
                result.Append("MqttTxBroadcast, ");
            }
            if (source.MqttBroadcastMode != target.MqttBroadcastMode)
            {
                result.Append("MqttBroadcastMode, ");
            }

            // Every appended label is longer than two characters, so trimming is skipped only when
            // nothing differs and the result is "". Without the check, an empty builder would get
            // a negative Length, which StringBuilder rejects with ArgumentOutOfRangeException.
            if (result.Length > 2)
            {
                result.Length -= 2;
            }

            return result.ToString();
        }
    }
}
