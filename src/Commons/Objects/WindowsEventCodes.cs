/*
 * Numeric event IDs that go with device-consent event log entries.
 */
namespace IXVEVO.TouchpointAnalyticsClient.Commons.Objects
{
    public enum WindowsEventCodes
    {
        DEVICE_CONSENT_CLIENT_ERROR = 1,
        DEVICE_CONSENT_CLIENT_READ_ERROR = 2
    }
}
