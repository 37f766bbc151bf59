/*
 * Base class for the Asm cmdlets. BeginProcessing first hooks an assembly resolver. It then builds
 * a LightInject container through AsmServiceHostBuilder, opens a scope, and checks that Config.xml
 * loads. Finally it resolves the two configuration managers and the logger that derived cmdlets
 * use in ProcessRecord. Those properties and GetService work only after BeginProcessing has run.
 * Dispose releases the scope, then the container, and removes the resolver.
 */
using DSS.AutoSigner.Diagnostics;
using DSS.AutoSigner.PowerShell.Infrastructure;
using DSS.AutoSigner.WebController.Configuration;
using LightInject;
using System;
using System.Management.Automation;
using System.Reflection;

namespace DSS.AutoSigner.PowerShell.CmdLets
{
    public abstract class AsmBaseCmdLet : PSCmdlet, IDisposable
    {
        private AsmServiceHostBuilder builder;
        private Scope scope;
        private ServiceContainer serviceContainer;

        protected AutoSignerConfigurationManager ConfigurationManager { get; private set; }

        protected AutoSignerFileConfigurationManager FileConfigurationManager { get; private set; }

        protected IAutoSignerLogger<AsmBaseCmdLet> Logger { get; set; }

        protected override void BeginProcessing()
        {
            base.BeginProcessing();

            // The handler is static and applies to the whole AppDomain; Dispose detaches it again.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomainBindingRedirect;

            builder = new AsmServiceHostBuilder();
            serviceContainer = new ServiceContainer();

            builder.Initialize(serviceContainer, "Asm", "PowerShell");

            builder.UseManagersAsm(new CurrentExecutionFolderConfigFileProvider());
            builder.UseLogging();

            // The scope is opened after all registrations and is disposed before the container in
            // Dispose.
            scope = serviceContainer.BeginScope();

            var configFileProvider = new CurrentExecutionFolderConfigFileProvider();
            var path = configFileProvider.LoadConfig("Config.xml");

            // This instance only checks that the file loads. On failure the cmdlet stops with the
            // aggregated error text and the path as target; the managers below come from the
            // container, not from this instance.
            var fileConfigurationManager = new AutoSignerFileConfigurationManager(path, false);
            if (!fileConfigurationManager.LoadConfiguration())
            {
                ThrowTerminatingError(new ErrorRecord(
                    new InvalidOperationException("Не удалось загрузить файл конфигурации: " + fileConfigurationManager.AggregatedErrorMessage),
                    null, ErrorCategory.InvalidOperation, path));
            }

            FileConfigurationManager = GetService<AutoSignerFileConfigurationManager>();
            ConfigurationManager = GetService<AutoSignerConfigurationManager>();
            Logger = GetService<IAutoSignerLogger<AsmBaseCmdLet>>();
        }

        protected T GetService<T>()
        {
            return serviceContainer.GetInstance<T>();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                scope?.Dispose();
                serviceContainer?.Dispose();
                AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomainBindingRedirect;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// For any request whose simple name is Newtonsoft.Json, whatever version it asks for,
        /// returns the Newtonsoft.Json assembly this module references. Other names return null, so
        /// this handler leaves them unresolved.
        /// </summary>
        public static Assembly CurrentDomainBindingRedirect(object sender, ResolveEventArgs args)
        {
            var name = new AssemblyName(args.Name);

            switch (name.Name)
            {
                case "Newtonsoft.Json": return typeof(Newtonsoft.Json.JsonSerializer).Assembly;
                default:
                    return null;
            }
        }
    }
}
