/*
 * Runs one collection pass of the device-consent provider from the command line. The first
 * argument replaces the consent record path and the second names the state file. The program
 * itself is the collector, so each item handed on is printed to standard output as JSON. An
 * exception from the pass goes to the event log as an error under the provider's name and default
 * error code, and is not rethrown.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using IXVEVO.TouchpointAnalyticsClient.Commons;
using IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using IXVEVO.TouchpointAnalyticsClient.Providers.DeviceConsent;
using Newtonsoft.Json;

namespace IXVEVO.TouchpointAnalyticsClient.Examples.DeviceConsent
{
    /// <summary>
    /// Does the service's part: runs the provider once and prints each data class it hands on.
    /// Usage: CONSENT.json STATE.json
    /// </summary>
    public class Program : IDataClassCollector
    {
        public static void Main(string[] args)
        {
            log4net.Config.BasicConfigurator.Configure(log4net.LogManager.GetRepository(Assembly.GetEntryAssembly()));
            // FilePath is static, so it has to be set before the provider loads the record.
            ConsentRecord.FilePath = args[0];
            var provider = new DeviceConsentProvider();
            try
            {
                provider.CollectNewDataClasses(new ProviderStateFile(args[1]), new Program());
            }
            catch(Exception e)
            {
                EventLog.WriteEntry(provider.Name, e.ToString(), EventLogEntryType.Error, (int) provider.DefaultErrorCode);
            }
        }

        public void Collect(DataClass dataClass)
        {
            Console.WriteLine(JsonConvert.SerializeObject(dataClass));
        }
    }
}
