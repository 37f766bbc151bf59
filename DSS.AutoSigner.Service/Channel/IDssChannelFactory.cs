using System;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace DSS.AutoSigner.Service.Channel
{
    /// <summary>
    /// Non-generic view, so factories for different contracts can be held together.
    /// SvsWsHttpChannel's Clone returns a new, uninitialized instance.
    /// </summary>
    interface IDssChannelFactory : ICloneable
    {
        /// <summary>
        /// Признак того, что фабрика была инициализирована.
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Загружает метаданные из указанного сервиса.
        /// </summary>
        /// <param name="svsAddress">Адрес сервиса.</param>
        /// <param name="serviceEndpoint">Конечная точка сервиса.</param>
        void LoadMetadata(string svsAddress, out ServiceEndpoint serviceEndpoint);

        /// <summary>
        /// Инициализация внутренней фабрики.
        /// </summary>
        /// <param name="serviceEndpoint">Конечная точка сервиса.</param>
        void Initialize(
        ServiceEndpoint serviceEndpoint);

        /// <summary>
        /// Возвращает внутренний канал.
        /// </summary>
        T GetChannel<T>()
            where T : class;

        /// <summary>
        /// Закрывает кеширующий прокси.
        /// </summary>
        void CloseChannel();
    }

    /// <summary>
    /// Covariant T lets a factory for a derived contract be used as one for its base contract.
    /// </summary>
    interface IDssChannelFactory<out T> : IDssChannelFactory
        where T : class
    {
        T GetChannel();
    }
}
