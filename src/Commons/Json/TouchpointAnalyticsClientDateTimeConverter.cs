using System.Globalization;
using Newtonsoft.Json.Converters;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Json
{
    /// <summary>
    /// Writes a DateTime in UTC as ISO 8601 with milliseconds, e.g. 2026-03-01T10:00:00.123Z.
    /// </summary>
    public class TouchpointAnalyticsClientDateTimeConverter : IsoDateTimeConverter
    {
        public TouchpointAnalyticsClientDateTimeConverter()
        {
            DateTimeFormat = "yyyy-MM-dd'T'HH:mm:ss.fff'Z'";
            DateTimeStyles = DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal;
        }
    }
}
