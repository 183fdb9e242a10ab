/*
 * Holds one time-zone location record whose XmlSerializer attribute names match those that
 * TimeZoneGenericSource reads. Copy transfers all six interface values from one record to another.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Garlelio.Core.ToolkitBase.Data.Agent
{
    public class TimeZoneLocationGenericItem : ITimeZoneLocationGeneric
    {
        [XmlAttribute("LID")]
        public ushort LocationID { get; set; }

        [XmlAttribute("AID")]
        public ushort AreaID { get; set; }

        [XmlAttribute("Name")]
        public string LocationName { get; set; }

        /// <summary>
        /// With DefaultValue set, XmlSerializer leaves the attribute out when the value equals that
        /// default.
        /// </summary>
        [XmlAttribute("Alt"), DefaultValue(false)]
        public bool AlternateDST { get; set; }

        [XmlAttribute("TZ")]
        public string StandardRule { get; set; }

        [XmlAttribute("DST"), DefaultValue("")]
        public string DaylightRule { get; set; }

        /// <summary>
        /// Copies value by value, so the strings end up shared between source and target.
        /// </summary>
        public static void Copy(ITimeZoneLocationGeneric source, ITimeZoneLocationGeneric target)
        {
            target.LocationID = source.LocationID;
            target.AreaID = source.AreaID;
            target.LocationName = source.LocationName;
            target.AlternateDST = source.AlternateDST;
            target.StandardRule = source.StandardRule;
            target.DaylightRule = source.DaylightRule;
        }
    }
}
