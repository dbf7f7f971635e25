/*
 * Turns a loaded ConsentRecord into a flat, serializable snapshot of device consent. The
 * constructor copies the record's identifiers, privacy document URLs and versions, and permission
 * bits into properties whose JSON keys are the numbers 1 to 13. Equality and hashing cover those
 * thirteen values but not DateTime, so two snapshots of the same consent taken at different
 * moments compare equal.
 */
using System;
using Newtonsoft.Json;
using IXVEVO.TouchpointAnalyticsClient.Commons.Json;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects.Attributes;

namespace IXVEVO.TouchpointAnalyticsClient.DataClasses.DeviceConsent {
    [DataClassKey("7.51")]
    public class DeviceConsentDataClass : DataClass {

        /// <summary>
        /// Every value is copied once, at construction. A null consentRecord, PrivacyDocuments or
        /// ProcessingPermissions throws NullReferenceException here instead of producing a partly
        /// filled object.
        /// </summary>
        public DeviceConsentDataClass(ConsentRecord consentRecord) {
            // This is the local time the snapshot was built, not the consent's own timestamp,
            // which goes to ConsentTimestamp.
            DateTime = DateTime.Now;
            ConsentId = consentRecord.ConsentId;
            ConsentTimestamp = consentRecord.Timestamp;
            CountryCode = consentRecord.CountryCode;
            Managed = consentRecord.Managed;
            TenantId = consentRecord.Tenant;
            ConsentSource = consentRecord.ConsentSource;
            PrivacyUrl = consentRecord.PrivacyDocuments.PrivacyDocURL;
            TelemetryUrl = consentRecord.PrivacyDocuments.TelemetryDocURL;
            WarrantyUrl = consentRecord.PrivacyDocuments.WarrantyDocURL;
            PrivacyVer = consentRecord.PrivacyDocuments.PrivacyDocVersion;
            TelemetryVer = consentRecord.PrivacyDocuments.TelemetryDocVersion;
            WarrantyVer = consentRecord.PrivacyDocuments.WarrantyDocVersion;
            // The permission bits are stored as a plain int, so they serialize as a number under
            // key 13.
            UsagePermissions = (int) consentRecord.ProcessingPermissions.GetBits();
        }

        public override string ClassVersion => "1.1";

        public override DateTime DateTime { get; set; }

        /// <summary>
        /// The JSON keys are these numeric strings. Renaming a property leaves the output
        /// unchanged, while changing or reusing a number changes what readers of the JSON see.
        /// </summary>
        [JsonProperty("1")]
        public string ConsentId { get; set; }

        /// <summary>
        /// This property is written through the custom converter instead of Newtonsoft's default
        /// date format.
        /// </summary>
        [JsonProperty("2")]
        [JsonConverter(typeof(TouchpointAnalyticsClientDateTimeConverter))]
        public DateTime ConsentTimestamp { get; set; }

        [JsonProperty("3")]
        public string CountryCode { get; set; }

        [JsonProperty("4")]
        public bool Managed { get; set; }

        [JsonProperty("5")]
        public string TenantId { get; set; }

        [JsonProperty("6")]
        public string ConsentSource { get; set; }

        [JsonProperty("7")]
        public string PrivacyUrl { get; set; }

        [JsonProperty("8")]
        public string TelemetryUrl { get; set; }

        [JsonProperty("9")]
        public string WarrantyUrl { get; set; }

        [JsonProperty("10")]
        public string PrivacyVer { get; set; }

        [JsonProperty("11")]
        public string TelemetryVer { get; set; }

        [JsonProperty("12")]
        public string WarrantyVer { get; set; }

        [JsonProperty("13")]
        public int UsagePermissions { get; set; }
        
        /// <summary>
        /// Lists the thirteen serialized values in key order; DateTime is left out.
        /// </summary>
        public override string ToString()
        {
            return $"{ConsentId}, {ConsentTimestamp}, {CountryCode}, {Managed}, {TenantId}, {ConsentSource}, {PrivacyUrl}, {TelemetryUrl}, {WarrantyUrl}, {PrivacyVer}, {TelemetryVer}, {WarrantyVer}, {UsagePermissions}";
        }

        /// <summary>
        /// Strings are compared with string.Equals, where two nulls count as equal. DateTime is not
        /// compared, so a later snapshot of unchanged consent is equal to an earlier one.
        /// </summary>
        protected bool Equals(DeviceConsentDataClass other)
        {
            return string.Equals(ConsentId, other.ConsentId) && ConsentTimestamp == other.ConsentTimestamp && string.Equals(CountryCode, other.CountryCode) && Managed == other.Managed && string.Equals(TenantId, other.TenantId) && string.Equals(ConsentSource, other.ConsentSource) && string.Equals(PrivacyUrl, other.PrivacyUrl) && string.Equals(TelemetryUrl, other.TelemetryUrl) && string.Equals(WarrantyUrl, other.WarrantyUrl) && string.Equals(PrivacyVer, other.PrivacyVer) && string.Equals(TelemetryVer, other.TelemetryVer) && string.Equals(WarrantyVer, other.WarrantyVer) && UsagePermissions == other.UsagePermissions;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The types must match exactly, so an instance of a derived class never equals a
            // DeviceConsentDataClass, even when every value matches.
            if (obj.GetType() != GetType()) return false;
            return Equals((DeviceConsentDataClass) obj);
        }

        public override int GetHashCode()
        {
            // Each step multiplies the running value by 397 and XORs in the next field's hash.
            // Null strings contribute 0, and the multiplication wraps on overflow in the default
            // unchecked context. The fields are the same ones Equals compares, so objects that are
            // equal get equal hashes.
            var hashCode = (ConsentId != null ? ConsentId.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ ConsentTimestamp.GetHashCode();
            hashCode = (hashCode * 397) ^ (CountryCode != null ? CountryCode.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ Managed.GetHashCode();
            hashCode = (hashCode * 397) ^ (TenantId != null ? TenantId.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (ConsentSource != null ? ConsentSource.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (PrivacyUrl != null ? PrivacyUrl.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (TelemetryUrl != null ? TelemetryUrl.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (WarrantyUrl != null ? WarrantyUrl.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (PrivacyVer != null ? PrivacyVer.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (TelemetryVer != null ? TelemetryVer.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (WarrantyVer != null ? WarrantyVer.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ UsagePermissions.GetHashCode();
            return hashCode;
        }
    }
}
