/*
 * Converts between whole Unix seconds and DateTime; a local time is shifted to UTC first, and
 * fractional seconds are dropped.
 */
using System;

namespace WordsGame.Extensions
{
    public static class DateTimeConverter
    {
        public static DateTime ConvertFromUnixTimestamp(int timestamp)
        {
            return DateTime.UnixEpoch.AddSeconds(timestamp);
        }

        public static int ConvertToUnixTimestamp(this DateTime date)
        {
            return (int)(date.ToUniversalTime() - DateTime.UnixEpoch).TotalSeconds;
        }
    }
}
