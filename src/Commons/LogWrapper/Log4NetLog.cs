using System;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper
{
    /// <summary>
    /// Hands each call on to log4net's logger.
    /// </summary>
    public class Log4NetLog : ILog
    {
        private readonly log4net.ILog log;

        public Log4NetLog(log4net.ILog log)
        {
            this.log = log;
        }

        public void Warn(string message, Exception exception)
        {
            log.Warn(message, exception);
        }
    }
}
