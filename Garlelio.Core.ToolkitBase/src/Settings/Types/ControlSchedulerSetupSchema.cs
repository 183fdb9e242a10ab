/*
 * Keeps a weekly schedule as 168 bytes, one per hour from Sunday 00 to Saturday 23, and exposes it
 * to XML as seven Base64 strings of 24 bytes each. Reading a day property copies that day's slice
 * out and encodes it. Setting a day property decodes the string and writes the bytes back into the
 * shared buffer, so deserializing the seven elements rebuilds the whole array.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Settings.Types
{
    [Serializable]
    public class ControlSchedulerSetupSchema : IControlSchedulerSetupSchema
    {
        [DefaultValue(0)] public ushort SetupVers { get; set; }
        [DefaultValue(false)] public bool MasterEnable { get; set; }

        /// <summary>
        /// Excluded from XML so the hours travel only through the day strings. TimeSlots returns
        /// and replaces this same array, not a copy.
        /// </summary>
        [NonSerialized] [XmlIgnore] public byte[] buffer = new byte[168];
        // weekly 24 hours for 7 days
        private const int weeklyHrs = 168;

        [XmlIgnore]
        public byte[] TimeSlots
        {
            get => buffer;
            set => buffer = value;
        }


        /// <summary>
        /// The getter always encodes 24 bytes into a 32-character string, never an empty one, so
        /// DefaultValue("") never suppresses a day element.
        /// </summary>
        [XmlElement("Sun")]
        [DefaultValue("")]
        public string Sunday
        {
            get => DecodeX64Day(DayOfWeek.Sunday);
            set => EncodeX64Day(DayOfWeek.Sunday, value);
        }

        [XmlElement("Mon")]
        [DefaultValue("")]
        public string Monday
        {
            get => DecodeX64Day(DayOfWeek.Monday);
            set => EncodeX64Day(DayOfWeek.Monday, value);
        }

        [XmlElement("Tues")]
        [DefaultValue("")]
        public string Tuesday
        {
            get => DecodeX64Day(DayOfWeek.Tuesday);
            set => EncodeX64Day(DayOfWeek.Tuesday, value);
        }

        [XmlElement("Wed")]
        [DefaultValue("")]
        public string Wednesday
        {
            get => DecodeX64Day(DayOfWeek.Wednesday);
            set => EncodeX64Day(DayOfWeek.Wednesday, value);
        }

        [XmlElement("Thurs")]
        [DefaultValue("")]
        public string Thursday
        {
            get => DecodeX64Day(DayOfWeek.Thursday);
            set => EncodeX64Day(DayOfWeek.Thursday, value);
        }

        [XmlElement("Fri")]
        [DefaultValue("")]
        public string Friday
        {
            get => DecodeX64Day(DayOfWeek.Friday);
            set => EncodeX64Day(DayOfWeek.Friday, value);
        }

        [XmlElement("Sat")]
        [DefaultValue("")]
        public string Saturday
        {
            get => DecodeX64Day(DayOfWeek.Saturday);
            set => EncodeX64Day(DayOfWeek.Saturday, value);
        }

        [NonSerialized] internal readonly Object thisLock = new Object();

        private void EncodeX64Day(DayOfWeek weekDay, string value)
        {
            // decode from x64 and store here in TimeSlots array
            byte[] x24 = Convert.FromBase64String(value);
            // DayOfWeek runs from Sunday = 0 to Saturday = 6, so Wednesday gives offset 72 and
            // bytes 72 to 95. Decoded data shorter than 24 bytes, or an empty string, leaves the
            // rest of that day unchanged. Longer data runs into the next day, and past byte 168
            // Array.Copy throws. A null or non-Base64 value throws in FromBase64String.
            int offset = (int) weekDay * 24;
            Array.Copy(x24, 0, buffer, offset, x24.Length);
        }

        private string DecodeX64Day(DayOfWeek weekDay)
        {
            // encode into X64 and send to setting store
            byte[] x24 = new byte[24];
            int offset = (int) weekDay * 24;
            Array.Copy(buffer, offset, x24, 0, 24);
            return Convert.ToBase64String(x24);
        }


        public void Copy(IControlSchedulerSetupSchema source)
        {
            // Hands off to the same-named class in Data.Schema, with this instance as the first
            // argument and the source as the second.
            Data.Schema.ControlSchedulerSetupSchema.Copy(this, source);
        }
    }
}
