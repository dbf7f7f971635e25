using System;
using System.IO;
using System.Runtime.CompilerServices;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using Newtonsoft.Json;

namespace IXVEVO.TouchpointAnalyticsClient.Commons
{
    /// <summary>
    /// Keeps, as JSON, the last data class a provider collected.
    /// </summary>
    public class ProviderStateFile
    {
        private readonly string filePath;

        public ProviderStateFile(string filePath)
        {
            this.filePath = filePath;
        }

        /// <summary>
        /// Null when nothing was recorded yet. The data class's constructor is not run.
        /// </summary>
        public DataClass ReadLastDataClass(Type dataClassType)
        {
            if (!File.Exists(filePath)) return null;
            var dataClass = RuntimeHelpers.GetUninitializedObject(dataClassType);
            JsonConvert.PopulateObject(File.ReadAllText(filePath), dataClass);
            return (DataClass) dataClass;
        }

        public void WriteLastDataClass(DataClass dataClass)
        {
            File.WriteAllText(filePath, JsonConvert.SerializeObject(dataClass));
        }
    }
}
