/*
 * Supplies device consent data to the collection pipeline. CollectNewDataClasses loads the current
 * consent record through GetConsentRecord. When a record is returned, it wraps the record in a
 * DeviceConsentDataClass and passes it to CollectIfNew along with the state file and collector.
 */
using System;
using IXVEVO.TouchpointAnalyticsClient.Commons;
using IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces;
using IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using IXVEVO.TouchpointAnalyticsClient.DataClasses.DeviceConsent;

namespace IXVEVO.TouchpointAnalyticsClient.Providers.DeviceConsent{

    public class DeviceConsentProvider : Provider
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(DeviceConsentProvider));

        public override string Name => "DeviceConsent";

        public override Type DataClassType => typeof(DeviceConsentDataClass);

        public override WindowsEventCodes DefaultErrorCode => WindowsEventCodes.DEVICE_CONSENT_CLIENT_ERROR;

        public override void CollectNewDataClasses(ProviderStateFile providerStateFile, IDataClassCollector dataClassCollector)
        {
            ConsentRecord consentRecord = GetConsentRecord();
            if(consentRecord != null)
            {
                CollectIfNew(new DeviceConsentDataClass(consentRecord), providerStateFile, dataClassCollector);
            }
        }

        /// <summary>
        /// Any exception from ConsentRecord.Load is logged as a warning and reported as a Windows
        /// event with the read-error code. The exception is then swallowed, so the caller receives
        /// null and collects nothing on this run.
        /// </summary>
        protected virtual ConsentRecord GetConsentRecord()
        {
            try
            {
                return ConsentRecord.Load();
            }
            catch(Exception e)
            {
                var msg = "Error reading consent: " + e.Message;
                LOG.Warn(msg, e);
                LogWindowsEventWarning(msg, WindowsEventCodes.DEVICE_CONSENT_CLIENT_READ_ERROR);
            }
            return null;
        }
    }
}
