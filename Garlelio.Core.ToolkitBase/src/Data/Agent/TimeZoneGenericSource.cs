/*
 * Loads a list of time-zone location records once, from an XML file embedded in the executing
 * assembly, into the shared static Items list. The static constructor runs Load the first time the
 * class is used. Load reads each item element's attributes through lenient parsers, and
 * GetDocument supplies the parsed XML. Any failure is swallowed, so Items may be empty or may hold
 * only the records read before the error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Garlelio.Core.ToolkitBase.Data.Agent
{
    public class TimeZoneGenericSource
    {
        public static List<TimeZoneLocationGenericItem> Items;

        static TimeZoneGenericSource()
        {
            Items = new List<TimeZoneLocationGenericItem>();
            try
            {
                Load();
            }
            catch (System.Exception)
            {

            }
        }

        private static void Load()
        {
            var document = GetDocument("Garlelio.WatchMonToolkit.Resources.TimeZoneGeneric.xml");
            // The root must be a Location element. If it is absent, Element returns null and this
            // line throws, which the static constructor catches.
            var items = from x in document.Element("Location").Elements("item")
                        select new TimeZoneLocationGenericItem
                        {
                            LocationID = ParseUInt16((string)x.Attribute("LID")),
                            AreaID = ParseUInt16((string)x.Attribute("AID")),
                            LocationName = (string)x.Attribute("Name"),
                            AlternateDST = ParseBool((string)x.Attribute("Alt")),
                            StandardRule = (string)x.Attribute("TZ"),
                            DaylightRule = (string)x.Attribute("DST")
                        };

            foreach (var item in items)
                TimeZoneGenericSource.Items.Add(item);
        }

        private static ushort ParseUInt16(string input)
        {
            ushort value = 0;
            // A missing or non-numeric attribute, or a value over 65535, leaves 0.
            ushort.TryParse(input, out value);
            return value;
        }

        private static bool ParseBool(string input)
        {
            bool value = false;
            bool.TryParse(input, out value);
            return value;
        }

        private static XDocument GetDocument(string docName)
        {
            var assembly = Assembly.GetExecutingAssembly();
            using (var resStream = assembly.GetManifestResourceStream(docName))
            using (var reader = new StreamReader(resStream))
            {
                return XDocument.Parse(reader.ReadToEnd());
            }
        }
    }
}
