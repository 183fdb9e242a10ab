/*
 * Shows a date as text unless it equals one of three sentinel values, in which case it shows an
 * empty string. Also sets a field control's range, step and display format in one call.
 */
using Garlelio.Core.ToolkitBase.UI.Defaults;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class DateExtension
    {
        readonly static DateTime MaxDate = new (2106, 2, 7, 6, 28, 15, DateTimeKind.Utc);

        public static string LoadDate(this DateTime input)
        {
            if(!input.UndefinedDate()) return input.ToString("G");
            else return "";
        }

        /// <summary>
        /// DateTime == compares ticks only, so a value with MaxDate's ticks also counts as
        /// undefined whatever its Kind.
        /// </summary>
        public static bool UndefinedDate(this DateTime input) => input == DateTime.MinValue || input == TimeUtils.Jan1St1970 || input == MaxDate;

        public static void CustomAdjustLimits(this IFieldControl input, decimal MaxValue = 1000, decimal MinValue = 1, decimal Increment = 1, string TextFormat = "{0:N0}") 
        {
            input.Maximum = MaxValue;
            input.Minimum = MinValue;
            input.Increment = Increment;
            input.TextFormat = TextFormat;
        }
    }
}
