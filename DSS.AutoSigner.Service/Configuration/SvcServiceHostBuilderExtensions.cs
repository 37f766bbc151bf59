/*
 * Adds two setup steps to the service host builder. The first registers the manager assemblies,
 * using SvcConfigFileProvider to locate configuration, together with the seven job controller
 * types. The second enables logging and registers loggers for the service class and the job
 * runner.
 */
using CryptoPro.DSS.Common.Utils.Host;
using DSS.AutoSigner.Diagnostics;
using DSS.AutoSigner.Service.JobControllers;
using DSS.AutoSigner.Service.Service;
using DSS.AutoSigner.WebController.Configuration;

namespace DSS.AutoSigner.Service.Configuration
{
    public static class SvcServiceHostBuilderExtensions
    {
        public static void UseServiceAsm(this IServiceHostBuilder builder)
        {
            var container = builder.AvaibleServices;

            builder.UseManagersAsm(new SvcConfigFileProvider());

            container.Register<SignatureController>();
            container.Register<EncryptionController>();
            container.Register<DecryptionController>();
            container.Register<VerificationController>();
            container.Register<HashController>();
            container.Register<HashVerificationController>();
            container.Register<RestoreController>();

            // The default lifetime is set only after all the controller registrations above.
            container.SetDefaultLifetime<LightInject.PerScopeLifetime>();
        }

        public static void UseServiceLogging(this IServiceHostBuilder builder)
        {
            var container = builder.AvaibleServices;

            builder.UseLogging();

            // Each logger is registered under its own name with PerContainerLifetime, so the
            // container hands out one shared instance per name.
            container.Register(typeof(IAutoSignerLogger<DssAutoSigningService>), typeof(AutoSignerLogger<DssAutoSigningService>), "DssAutoSigningService", new LightInject.PerContainerLifetime());
            container.Register(typeof(IAutoSignerLogger<JobRunner>), typeof(AutoSignerLogger<JobRunner>), "JobRunner", new LightInject.PerContainerLifetime());
        }

    }
}
