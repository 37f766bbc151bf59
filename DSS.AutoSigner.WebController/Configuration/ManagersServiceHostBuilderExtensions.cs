/*
 * Registers the two configuration managers and the database and DSS managers in the host's
 * LightInject container. The file configuration is loaded while the container builds the first
 * instance.
 */
using CryptoPro.DSS.Common.Utils.Host;
using DSS.AutoSigner.WebController.Managers;
using LightInject;

namespace DSS.AutoSigner.WebController.Configuration
{
    public static class ManagersServiceHostBuilderExtensions
    {
        /// <summary>
        /// Регистрирует конфигурацию МАП (файл Config.xml от <paramref name="configFileProvider"/> и разделы в базе данных) и менеджеры
        /// </summary>
        public static void UseManagersAsm(this IServiceHostBuilder builder, IConfigFileProvider configFileProvider)
        {
            var container = builder.AvaibleServices;

            container.RegisterInstance(configFileProvider);
            // This factory runs once per container. It resolves the path of Config.xml, loads the
            // file without throwing, and returns the manager even if loading failed. Any load
            // errors stay in its Errors list, where AutoSignerConfigurationManager reports them.
            container.Register(f =>
            {
                var manager = new AutoSignerFileConfigurationManager(configFileProvider.LoadConfig("Config.xml"), false);
                manager.LoadConfiguration();
                return manager;
            }, new PerContainerLifetime());
            // One instance per container, so every consumer shares the same section cache.
            container.Register<AutoSignerConfigurationManager>(new PerContainerLifetime());

            // No lifetime is given, so LightInject's default transient lifetime applies and each
            // resolve creates a new manager.
            container.Register<IJobManager, JobManager>();
            container.Register<ITaskManager, TaskManager>();
            container.Register<IUserManager, UserManager>();
            container.Register<ICertificateManager, CertificateManager>();
            container.Register<IStatManager, StatManager>();
            container.Register<IDssControllManager, DssControllManager>();
        }
    }
}
