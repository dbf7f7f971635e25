/*
 * Base for a provider that collects one kind of data class for a collector. Subclasses supply the
 * name, the data class type and the default error code. CollectIfNew uses the state file to drop
 * repeats, and warnings go to the event log under the provider's name.
 */
using System;
using System.Diagnostics;
using IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;

namespace IXVEVO.TouchpointAnalyticsClient.Commons
{
    public abstract class Provider
    {
        public abstract string Name { get; }

        public abstract Type DataClassType { get; }

        public abstract WindowsEventCodes DefaultErrorCode { get; }

        public abstract void CollectNewDataClasses(ProviderStateFile providerStateFile, IDataClassCollector dataClassCollector);

        /// <summary>
        /// Hands the data class on and records it, unless it Equals the last one recorded.
        /// </summary>
        protected void CollectIfNew(DataClass dataClass, ProviderStateFile providerStateFile, IDataClassCollector dataClassCollector)
        {
            // With no state file the stored value is null. Because Collect runs before the write,
            // a collector that throws leaves the old state, and the item is offered again on the
            // next run.
            if (dataClass.Equals(providerStateFile.ReadLastDataClass(DataClassType))) return;
            dataClassCollector.Collect(dataClass);
            providerStateFile.WriteLastDataClass(dataClass);
        }

        protected void LogWindowsEventWarning(string message, WindowsEventCodes code)
        {
            EventLog.WriteEntry(Name, message, EventLogEntryType.Warning, (int) code);
        }
    }
}
