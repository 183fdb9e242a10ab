/*
 * Loads the table of compatible version combinations once, from an XML file embedded in the
 * executing assembly, into the shared static Items list. The static constructor calls Load the
 * first time the class is used. Load turns each item under the Compatibility root into a
 * WatchmonCompatibleVersionItem, using lenient parsers that fall back to 0, false or
 * ProxyTxModes.None, and GetDocument reads and parses the resource. Errors are swallowed, so Items
 * can be empty, or only partly filled if a failure happens partway through.
 */
using Garlelio.Core.ToolkitBase.Data.Agent;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Garlelio.Core.ToolkitBase.Data.Agent
{
    public class WatchmonFwCompatibleVersionSource
    {
        public static List<WatchmonCompatibleVersionItem> Items;
        static WatchmonFwCompatibleVersionSource()
        {
            Items = new List<WatchmonCompatibleVersionItem>();
            try
            {
                Load();
            }
            catch (Exception)
            {
            }
        }
        private static void Load()
        {
            var document = GetDocument("Garlelio.Core.ToolkitBase.WatchmonCompatibility.xml");
            // A missing Compatibility root makes Element return null, so this line throws and the
            // load ends with no items.
            var items = from x in document.Element("Compatibility").Elements("item")
                        select new WatchmonCompatibleVersionItem
                        {
                            UsbVersion = (string)x.Attribute("USB"),
                            HardwareVersion = (string)x.Attribute("HW"),
                            FirmwareVersion = (string)x.Attribute("FW"),
                            SoftwareVersion = (string)x.Attribute("SW"),
                            BuildNo = ParseUInt16((string)x.Attribute("Build")),
                            ProxyTxMode = ParseProxyTxMode((string)x.Attribute("ProxyTx")),
                            EnableWifiRx = ParseBool((string)x.Attribute("WR")),
                            EnableWifiTx = ParseBool((string)x.Attribute("WT")),
                            EnableUsbRx = ParseBool((string)x.Attribute("UR")),
                            EnableUsbTx = ParseBool((string)x.Attribute("UT")),
                            FirmwareUpdateAvailable = ParseBool((string)x.Attribute("NewFwAvail")),
                            ESP32Api = ParseBool((string)x.Attribute("ESP")),
                            ReleaseDate = (string)x.Attribute("RelDate"),
                            Notes = (string)x.Attribute("Notes")
                        };
            // Items are added as the query is enumerated, so an exception in a later element keeps
            // the earlier ones.
            foreach (var item in items)
                Items.Add(item);
        }
        private static ushort ParseUInt16(string input)
        {
            ushort value = 0;
            ushort.TryParse(input, out value);
            return value;
        }
        private static bool ParseBool(string input)
        {
            bool value = false;
            // Only text that bool.TryParse accepts, such as "true" or "False", counts; "1" or a
            // missing attribute gives false.
            bool.TryParse(input, out value);
            return value;
        }
        private static ProxyTxModes ParseProxyTxMode(string input)
        {
            ProxyTxModes value = ProxyTxModes.None;
            // Matching is exact and case-sensitive: "V03" gives V03, while "v03", an unknown code
            // or a missing attribute gives None.
            switch (input)
            {
                case "V05": value = ProxyTxModes.V05; break;
                case "V04": value = ProxyTxModes.V04; break;
                case "V03": value = ProxyTxModes.V03; break;
                case "V02": value = ProxyTxModes.V02; break;
                case "V01": value = ProxyTxModes.V01; break;
            }
            return value;
        }

        private static XDocument GetDocument(string docName)
        {
            var assembly = Assembly.GetExecutingAssembly();
            // GetManifestResourceStream returns null for an unknown name, which makes the
            // StreamReader constructor throw.
            using (var resStream = assembly.GetManifestResourceStream(docName))
            using (var reader = new StreamReader(resStream))
            {
                return XDocument.Parse(reader.ReadToEnd());
            }
        }
    }
}
