/*
 * Logging seam for providers; it offers only warnings that carry an exception.
 */
using System;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper
{
    public interface ILog
    {
        void Warn(string message, Exception exception);
    }
}
