using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces
{
    /// <summary>
    /// Handed in by the service that loads providers.
    /// </summary>
    public interface IDataClassCollector
    {
        void Collect(DataClass dataClass);
    }
}
