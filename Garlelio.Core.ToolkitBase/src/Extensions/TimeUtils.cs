/*
 * Converts between DateTime and 32-bit Unix seconds, reads the current Unix time, runs interval
 * timers and spots placeholder dates.
 */
using System;

namespace Garlelio.Core.ToolkitBase.Extensions
{
    public static class TimeUtils
    {
        public static readonly DateTime Jan1St1970 = new(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// MaxDate is the epoch plus uint.MaxValue (4294967295) seconds, the largest time a uint
        /// epoch can hold. UndefinedDate counts it as undefined.
        /// </summary>
        public static readonly DateTime MaxDate = new(2106, 2, 7, 6, 28, 15, DateTimeKind.Unspecified);
        public static readonly DateTime EpochValue = new(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
        public static uint ToEpoch(System.DateTime input)
        {
            try
            {
                // DateTime subtraction ignores DateTimeKind, so a UTC or local input is measured
                // from the same midnight epoch as an unspecified one.
                TimeSpan t = input.Subtract(EpochValue);
                return (uint)t.TotalSeconds;
            }
            catch { return 0; }
        }
        public static System.DateTime FromEpoch(uint epoch)
        {
            return EpochValue.AddSeconds(epoch);
        }
        public static long Millis
        {
            get
            {
                var Time = (DateTime.Now.ToUniversalTime() - Jan1St1970).TotalMilliseconds;
                return (long)Time;
            }
        }
        public static long Seconds
        {
            get
            {
                var Time = (DateTime.Now.ToUniversalTime() - Jan1St1970).TotalSeconds;
                return (long)Time;
            }
        }
        public static bool HasExpired(ref long prevTime, long interval)
        {
            long currentMillis = TimeUtils.Millis;
            // Fires only once more than interval milliseconds have passed, then restarts the timer
            // from now. Example: with prevTime 1000 and interval 500, a check at 1500 returns
            // false, and a check at 1501 returns true and sets prevTime to 1501.
            if (currentMillis - prevTime > interval)
            {
                prevTime = currentMillis;
                return true;
            }
            return false;
        }
        public static bool MissingRxTime(this DateTime input)
        {
            return (input == DateTime.MinValue || input == EpochValue);
        }
        public static bool MissingRxTime(this DateTime? input)
        {
            return (input == null || MissingRxTime(input.Value));
        }
        public static bool UndefinedDate(DateTime input)
        {
            return (input == DateTime.MinValue || input == EpochValue || input == MaxDate);
        }
        public static bool UndefinedDate(DateTime? input)
        {
            return (input == null || UndefinedDate(input.Value));
        }
    }
}
