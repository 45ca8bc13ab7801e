using System;
using System.Globalization;

namespace Engine
{
    public static class DateTimeExtensions
    {
        public static string To24HourTimeStringWithSeconds(this DateTime dt)
        {
            return dt.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The date and time written out in full, for example "Monday, 3 March 2025 14:05:09".
        /// </summary>
        public static string ToDescriptiveDateString(this DateTime dt)
        {
            return dt.ToString("dddd, d MMMM yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static DateTime GetNearestToSecondsSnap(this DateTime dt, int seconds) { return GetNearestSnap(dt, TimeSpan.FromSeconds(seconds)); }

        public static DateTime GetNearestToMinutesSnap(this DateTime dt, int minutes) { return GetNearestSnap(dt, TimeSpan.FromMinutes(minutes)); }

        public static DateTime GetNearestToHoursSnap(this DateTime dt, int hours) { return GetNearestSnap(dt, TimeSpan.FromHours(hours)); }

        public static DateTime GetNearestToDaysSnap(this DateTime dt, int days) { return GetNearestSnap(dt, TimeSpan.FromDays(days)); }

        /// <summary>
        /// Rounds to the nearest whole multiple of step counted from year 1; halves round up.
        /// </summary>
        private static DateTime GetNearestSnap(DateTime dt, TimeSpan step)
        {
            return new DateTime((dt.Ticks + step.Ticks / 2) / step.Ticks * step.Ticks, dt.Kind);
        }

        /// <summary>
        /// The first day of the week holding dt, by the current culture's first day of the week.
        /// </summary>
        public static DateTime FirstDayOfWeek(this DateTime dt)
        {
            int diff = (7 + (dt.DayOfWeek - CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek)) % 7;
            return dt.Date.AddDays(-diff);
        }

        public static DateTime LastDayOfWeek(this DateTime dt)
        {
            return dt.FirstDayOfWeek().AddDays(6);
        }

        /// <summary>
        /// Unix time in seconds to a UTC date.
        /// </summary>
        public static DateTime ToDateTimeUtc(this long unixTime)
        {
            return DateTimeOffset.FromUnixTimeSeconds(unixTime).UtcDateTime;
        }

        /// <summary>
        /// Seconds from 1970-01-01 to dt as shown on the local clock, so local days start at whole
        /// multiples of 86400; ToDateTimeLocal turns it back.
        /// </summary>
        public static long ToUnixTimeLocal(this DateTime dt)
        {
            return (long)(dt.ToLocalTime() - DateTime.UnixEpoch).TotalSeconds;
        }

        public static DateTime ToDateTimeLocal(this long unixTimeLocal)
        {
            return DateTime.SpecifyKind(DateTime.UnixEpoch.AddSeconds(unixTimeLocal), DateTimeKind.Local);
        }
    }
}
