using System;
using IXVEVO.TouchpointAnalyticsClient.Commons;
using IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces;
using IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper;
using Ov = IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using Dc = IXVEVO.TouchpointAnalyticsClient.DataClasses.DeviceConsent;

namespace IXVEVO.TouchpointAnalyticsClient.Providers.DeviceConsent{

    public class DeviceConsentProvider : Provider
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(DeviceConsentProvider));

        public override string Name => "DeviceConsent";

        public override Type DataClassType => typeof(Dc.DeviceConsentDataClass);

        public override Ov.WindowsEventCodes DefaultErrorCode => Ov.WindowsEventCodes.DEVICE_CONSENT_CLIENT_ERROR;

        /// <summary>
        /// If the read fails, the record is null and nothing is collected. The exception does not
        /// propagate from here.
        /// </summary>
        public override void CollectNewDataClasses(ProviderStateFile providerStateFile, IDataClassCollector dataClassCollector)
        {
            Ov.ConsentRecord consentRecord = GetConsentRecord();
            if(consentRecord != null)
            {
                CollectIfNew(new Dc.DeviceConsentDataClass(consentRecord), providerStateFile, dataClassCollector);
            }
        }

        /// <summary>
        /// An override replaces the record source. Any exception from Load is logged as a warning,
        /// raised as an event warning with code DEVICE_CONSENT_CLIENT_READ_ERROR, and turned into
        /// null.
        /// </summary>
        protected virtual Ov.ConsentRecord GetConsentRecord()
        {
            try
            {
                return Ov.ConsentRecord.Load();
            }
            catch(Exception e)
            {
                var msg = "Error reading consent: " + e.Message;
                LOG.Warn(msg, e);
                LogWindowsEventWarning(msg, Ov.WindowsEventCodes.DEVICE_CONSENT_CLIENT_READ_ERROR);
            }
            return null;
        }
    }
}
