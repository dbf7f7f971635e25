using System;
using System.IO;
using Newtonsoft.Json;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Objects
{
    /// <summary>
    /// The device's consent record, as kept in a JSON file.
    /// </summary>
    public class ConsentRecord
    {
        public static string FilePath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TouchpointAnalyticsClient", "ConsentRecord.json");

        public string ConsentId { get; set; }
        public DateTime Timestamp { get; set; }
        public string CountryCode { get; set; }
        public bool Managed { get; set; }
        public string Tenant { get; set; }
        public string ConsentSource { get; set; }
        public PrivacyDocuments PrivacyDocuments { get; set; }
        public ProcessingPermissions ProcessingPermissions { get; set; }

        /// <summary>
        /// Reads the file at FilePath; throws when it is missing or malformed. Times are read as
        /// UTC, so that they equal what the state file gives back.
        /// </summary>
        public static ConsentRecord Load()
        {
            return JsonConvert.DeserializeObject<ConsentRecord>(File.ReadAllText(FilePath),
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });
        }
    }

    public class PrivacyDocuments
    {
        public string PrivacyDocURL { get; set; }
        public string TelemetryDocURL { get; set; }
        public string WarrantyDocURL { get; set; }
        public string PrivacyDocVersion { get; set; }
        public string TelemetryDocVersion { get; set; }
        public string WarrantyDocVersion { get; set; }
    }

    public class ProcessingPermissions
    {
        public bool Privacy { get; set; }
        public bool Telemetry { get; set; }
        public bool Warranty { get; set; }

        /// <summary>
        /// Privacy is bit 0, Telemetry bit 1, Warranty bit 2.
        /// </summary>
        public uint GetBits()
        {
            return (Privacy ? 1u : 0) | (Telemetry ? 2u : 0) | (Warranty ? 4u : 0);
        }
    }
}
