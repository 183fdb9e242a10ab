/*
 * Returns the DescriptionAttribute text on an enum value's field, or the value's name if it has
 * none.
 */
using System.ComponentModel;
namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class EnumUtils
    {
        public static string GetDescription(this Enum value)
        {
            if (value == null) throw new ArgumentNullException("value");

            string description = value.ToString();
            // GetField returns null for undefined numbers and flag combinations, because their
            // ToString text is not a field name, so that text is returned unchanged.
            var fieldInfo = value.GetType().GetField(description);
            var attributes = fieldInfo == null ? null : (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes != null && attributes.Length > 0)
                description = attributes[0].Description;
            return description;
        }
    }
}
