/*
 * Binds the generic logger factory to AutoSignerEventSourceLogger and AutoSignerEventSource. The
 * constructor only forwards its event source and instance id to the base.
 */
using CryptoPro.DSS.Common.Utils.Logging.EventSource;
using CryptoPro.DSS.Common.Utils.Logging;

namespace DSS.AutoSigner.Diagnostics.EventSource
{
    /// <summary>
    /// Фабрика объектов логгирования для AutoSigner
    /// </summary>
    public class AutoSignerEventSourceLoggerFactory : EventSourceLoggerFactory<AutoSignerEventSourceLogger, AutoSignerEventSource>
    {
        public AutoSignerEventSourceLoggerFactory(AutoSignerEventSource eventSource, string instanceUniqueId) 
            : base(eventSource, instanceUniqueId)
        {
        }
    }
}
