/*
 * Holds the service container, name and instance id that a host passes to Initialize, and adds an
 * extension that reads them back to register logging. UseLogging must run after Initialize,
 * because it takes both the container and the instance id from the builder.
 */
namespace DSS.AutoSigner.Diagnostics
{
    using CryptoPro.DSS.Common.Utils.Host;
    using CryptoPro.DSS.Common.Utils.Logging;
    using DSS.AutoSigner.Diagnostics.EventSource;
    using LightInject;

    /// <summary>
    /// Построитель узла МАП: контейнер служб, имя и идентификатор экземпляра
    /// </summary>
    public class AsmServiceHostBuilder : IServiceHostBuilder
    {
        public ServiceContainer AvaibleServices { get; private set; }

        public string Name { get; private set; }

        public string InstanceId { get; private set; }

        public void Initialize(ServiceContainer container, string name, string instanceId)
        {
            AvaibleServices = container;
            Name = name;
            InstanceId = instanceId;
        }
    }

    public static class AsmServiceHostBuilderExtensions
    {
        /// <summary>
        /// Регистрирует журналирование в источник событий CryptoPro-DSS-AutoSigner
        /// </summary>
        public static void UseLogging(this IServiceHostBuilder builder)
        {
            var container = builder.AvaibleServices;
            // The cast throws InvalidCastException for any other IServiceHostBuilder
            // implementation.
            var instanceId = ((AsmServiceHostBuilder)builder).InstanceId;

            // PerContainerLifetime gives a single factory per container, and the instance id
            // captured here is passed to it.
            container.Register<ILoggerFactory>(f => new AutoSignerEventSourceLoggerFactory(AutoSignerEventSource.Log, instanceId), new PerContainerLifetime());
            // This is an open generic registration, so IAutoSignerLogger<T> resolves to
            // AutoSignerLogger<T> for the same T.
            container.Register(typeof(IAutoSignerLogger<>), typeof(AutoSignerLogger<>));
        }
    }
}
