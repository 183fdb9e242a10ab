/*
 * Stores one preference as a string Value under a SharedName and KeyName, with an auto-incremented
 * Id.
 */
using Garlelio.DataObjects.Base;
using SQLite;

namespace Garlelio.DataObjects
{
    [Table("Preferences")]
    public class PreferenceDto : DataObjectBase
    {
        public string SharedName { set; get; }

        public string KeyName { set; get; }

        public string Value { set; get; }
    }
}
