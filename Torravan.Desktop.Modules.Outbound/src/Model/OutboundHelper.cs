using System;

namespace Torravan.Desktop.Modules.Outbound.Model
{
    public static class OutboundHelper
    {
        public static TimeZoneInfo GetTimeZoneInfo(string timeZoneId, int timeZoneOffset)
        {
            // timeZoneOffset is read as seconds; 19800 gives 05:30:00.
            TimeSpan timeZoneOffsetOfDateTimeOffset = new TimeSpan(0, 0, timeZoneOffset);
            var allTimeZoneSystems = TimeZoneInfo.GetSystemTimeZones();
            foreach (var timeZone in allTimeZoneSystems)
            {
                // The id is taken only when its offset agrees with the record's offset.
                if (string.Equals(timeZone.Id, timeZoneId, StringComparison.OrdinalIgnoreCase)
                    && timeZone.GetUtcOffset(DateTime.Now) == timeZoneOffsetOfDateTimeOffset)
                {
                    return timeZone;
                }
            }
            foreach (var timeZone in allTimeZoneSystems)
            {
                // When no zone has the given id with a matching offset, the first zone whose offset
                // matches at the current local time is returned, so daylight saving affects which
                // zone matches.
                if (timeZone.GetUtcOffset(DateTime.Now) == timeZoneOffsetOfDateTimeOffset)
                {
                    return timeZone;
                }
            }
            return null;

        }
    }
}
