// Замена CryptoPro.DSS.Common (библиотека производителя DSS): только члены, которые вызывает проект.
namespace CryptoPro.DSS.Common.Utils.Logging
{
    /// <summary>
    /// Объект журналирования
    /// </summary>
    public interface ILogger
    {
    }

    /// <summary>
    /// Фабрика объектов журналирования
    /// </summary>
    public interface ILoggerFactory
    {
        ILogger CreateLogger(string name);
    }

    /// <summary>
    /// Журнал для типа <typeparamref name="T"/>, пишущий через объект <typeparamref name="TLogger"/> фабрики
    /// </summary>
    public abstract class Logger<T, TLogger>
        where TLogger : class, ILogger
    {
        protected Logger(ILoggerFactory factory)
        {
            LoggerInstance = (TLogger)factory.CreateLogger(typeof(T).Name);
        }

        protected TLogger LoggerInstance { get; }
    }
}
