// Замена CryptoPro.DSS.Common (библиотека производителя DSS): только члены, которые вызывает проект.
namespace CryptoPro.DSS.Common.Utils.Logging.EventSource
{
    /// <summary>
    /// Базовый источник событий (поверх System.Diagnostics.Tracing.EventSource)
    /// </summary>
    public abstract class EventSourceBase : System.Diagnostics.Tracing.EventSource
    {
        public abstract void Verbose(string instanceId, string loggerName, string message);
        public abstract void Info(string instanceId, string loggerName, string message);
        public abstract void Warn(string instanceId, string loggerName, string message);
        public abstract void Error(string instanceId, string loggerName, string message);
        public abstract void Critical(string instanceId, string loggerName, string message);
        public abstract void TraceStart(string instanceId, string loggerName, string message);
        public abstract void TraceStop(string instanceId, string loggerName, string message);
        public abstract void Suspend(string instanceId, string loggerName, string message);
        public abstract void Resume(string instanceId, string loggerName, string message);
        public abstract void Transfer(string instanceId, string loggerName, string message);
    }

    /// <summary>
    /// Объект журналирования, пишущий в источник событий <typeparamref name="TSource"/>
    /// </summary>
    public class EventSourceLogger<TSource> : ILogger
        where TSource : EventSourceBase
    {
        public TSource EventLog { get; internal set; }

        public string Name { get; internal set; }
    }

    /// <summary>
    /// Фабрика объектов <typeparamref name="TLogger"/> для одного источника и экземпляра службы
    /// </summary>
    public class EventSourceLoggerFactory<TLogger, TSource> : ILoggerFactory
        where TLogger : EventSourceLogger<TSource>, new()
        where TSource : EventSourceBase
    {
        private readonly TSource eventSource;
        private readonly string instanceUniqueId;

        public EventSourceLoggerFactory(TSource eventSource, string instanceUniqueId)
        {
            this.eventSource = eventSource;
            this.instanceUniqueId = instanceUniqueId;
        }

        public ILogger CreateLogger(string name)
        {
            return new TLogger { EventLog = eventSource, Name = instanceUniqueId + "/" + name };
        }
    }
}
