using System;

namespace Obravel.Common
{
    public static class CustomDate
    {
        /// <summary>
        /// The current UTC time in whole seconds since 1970-01-01.
        /// </summary>
        public static int Now => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        /// <summary>
        /// Today's UTC day in whole days since DateTime.MinValue, counted as ImportUser counts it.
        /// </summary>
        public static int Days => new TimeSpan(DateTimeFromSeconds(Now).Date.Ticks).Days;

        public static DateTime DateTimeFromSeconds(int seconds)
        {
            return DateTime.UnixEpoch.AddSeconds(seconds);
        }
    }
}
