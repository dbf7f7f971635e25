/*
 * Tests the device-consent provider against a consent file and a state file in a fresh temporary
 * folder, with the test class as collector gathering items into a list. The tests check that a
 * record is handed on only when it changes, and that a missing record produces one logged warning
 * and a matching event log line but no item. They also check the payload's numeric JSON keys and
 * that items differing only in DateTime are equal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXVEVO.TouchpointAnalyticsClient.Commons;
using IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using IXVEVO.TouchpointAnalyticsClient.DataClasses.DeviceConsent;
using IXVEVO.TouchpointAnalyticsClient.Providers.DeviceConsent;
using log4net.Appender;
using log4net.Config;
using Newtonsoft.Json.Linq;
using Xunit;

namespace IXVEVO.TouchpointAnalyticsClient.Tests
{
    public class DeviceConsentProviderTests : IDataClassCollector
    {
        /// <summary>
        /// The offset timestamp 11:00:00.123+01:00 is read as UTC and becomes 10:00:00.123.
        /// Permissions Privacy=true, Telemetry=false, Warranty=true give bits 1|4 = 5.
        /// </summary>
        private const string Record = @"{""ConsentId"":""c1"",""Timestamp"":""2026-03-01T11:00:00.123+01:00"",""CountryCode"":""DE"",
            ""Managed"":true,""Tenant"":""t1"",""ConsentSource"":""oobe"",""PrivacyDocuments"":{""PrivacyDocURL"":""p"",
            ""TelemetryDocURL"":""t"",""WarrantyDocURL"":""w"",""PrivacyDocVersion"":""1"",""TelemetryDocVersion"":""2"",
            ""WarrantyDocVersion"":""3""},""ProcessingPermissions"":{""Privacy"":true,""Telemetry"":false,""Warranty"":true}}";

        private readonly List<DataClass> collected = new List<DataClass>();
        private readonly string statePath;

        public DeviceConsentProviderTests()
        {
            // Each test gets its own folder, so no state file is left over from another test.
            // ConsentRecord.FilePath is static and is reset here for every test.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            ConsentRecord.FilePath = Path.Combine(dir, "consent.json");
            statePath = Path.Combine(dir, "state.json");
        }

        void IDataClassCollector.Collect(DataClass dataClass) => collected.Add(dataClass);

        private void Run() => new DeviceConsentProvider().CollectNewDataClasses(new ProviderStateFile(statePath), this);

        [Fact]
        public void CollectsTheRecordOnlyWhenItChanged()
        {
            File.WriteAllText(ConsentRecord.FilePath, Record);
            // The first run finds no state file, so it collects and writes state. The second run
            // reads an equal item back, so nothing new is collected.
            Run();
            Run();
            var item = Assert.IsType<DeviceConsentDataClass>(Assert.Single(collected));
            // DateTime equality ignores Kind, so the unspecified-kind expected value matches the
            // UTC one.
            Assert.Equal(("c1", new DateTime(2026, 3, 1, 10, 0, 0, 123), "DE", true, "t1", "oobe", "p", "t", "w", "1", "2", "3", 5),
                (item.ConsentId, item.ConsentTimestamp, item.CountryCode, item.Managed, item.TenantId, item.ConsentSource, item.PrivacyUrl,
                item.TelemetryUrl, item.WarrantyUrl, item.PrivacyVer, item.TelemetryVer, item.WarrantyVer, item.UsagePermissions));
            // Changing only the ConsentId makes the stored item unequal, so the third run collects
            // again.
            File.WriteAllText(ConsentRecord.FilePath, Record.Replace("c1", "c2"));
            Run();
            Assert.Equal("c2", Assert.IsType<DeviceConsentDataClass>(collected[1]).ConsentId);
        }

        [Fact]
        public void MissingRecordIsLoggedAndCollectsNothing()
        {
            var appender = new MemoryAppender();
            // The MemoryAppender captures what the provider logs through log4net. The consent file
            // was never written, so loading it fails.
            BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(DeviceConsentProvider).Assembly), appender);
            var events = new StringWriter();
            // EventLog.WriteEntry prints each entry as one line on standard error, so redirecting
            // it captures the event.
            Console.SetError(events);
            Run();
            Assert.Empty(collected);
            var warning = Assert.Single(appender.GetEvents());
            Assert.Equal("WARN", warning.Level.Name);
            Assert.StartsWith("Error reading consent", warning.RenderedMessage);
            // The line format is "source type id: message": the provider name, Warning, ID 2, and
            // the same text that was logged.
            Assert.Equal($"DeviceConsent Warning {(int) WindowsEventCodes.DEVICE_CONSENT_CLIENT_READ_ERROR}: {warning.RenderedMessage}", events.ToString().Trim());
        }

        [Fact]
        public void PayloadCarriesTheRecordUnderNumericKeys()
        {
            File.WriteAllText(ConsentRecord.FilePath, Record);
            var item = new DeviceConsentDataClass(ConsentRecord.Load());
            // This copy differs only by one hour in DateTime.
            var later = new DeviceConsentDataClass(ConsentRecord.Load()) { DateTime = item.DateTime.AddHours(1) };
            var json = JObject.FromObject(item);
            Assert.All(Enumerable.Range(1, 13), key => Assert.NotNull(json[key.ToString()]));
            // Key 2 uses the millisecond UTC format with a trailing Z. Key 13 holds the permission
            // bits, 5.
            Assert.Equal(("c1", "2026-03-01T10:00:00.123Z", 5), ((string) json["1"], (string) json["2"], (int) json["13"]));
            // Equality and hash code must ignore DateTime; otherwise CollectIfNew would hand on
            // the same record on every run.
            Assert.Equal(item, later);
            Assert.Equal(item.GetHashCode(), later.GetHashCode());
        }
    }
}
