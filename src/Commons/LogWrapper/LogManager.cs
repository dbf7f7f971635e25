/*
 * Wraps log4net's logger for the given type behind the ILog interface.
 */
using System;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper
{
    public static class LogManager
    {
        public static ILog GetLogger(Type type)
        {
            return new Log4NetLog(log4net.LogManager.GetLogger(type));
        }
    }
}
