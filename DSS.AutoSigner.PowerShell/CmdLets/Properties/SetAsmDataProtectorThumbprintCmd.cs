/*
 * PowerShell cmdlet that stores a new data-protector thumbprint in the Config.xml path given by
 * CurrentExecutionFolderConfigFileProvider and logs the old and new values. It derives from
 * PSCmdlet rather than AsmBaseCmdLet and builds its own LightInject container in BeginProcessing,
 * only to obtain a logger. ProcessRecord creates the file from the instance template if it is
 * absent and the user agrees, then loads, changes and saves it through
 * AutoSignerFileConfigurationManager. Dispose releases the scope and the container and removes the
 * assembly-resolve hook that BeginProcessing added.
 */
using System.Management.Automation;
using DSS.AutoSigner.Diagnostics;
using DSS.AutoSigner.PowerShell.Infrastructure;
using DSS.AutoSigner.PowerShell.Logging;
using DSS.AutoSigner.WebController.Configuration;
using System;
using System.IO;
using System.Text;
using DSS.AutoSigner.PowerShell.Properties;
using LightInject;
using System.Reflection;

namespace DSS.AutoSigner.PowerShell.CmdLets.Properties
{
    [Cmdlet(VerbsCommon.Set, "AsmDataProtectorThumbprint", SupportsShouldProcess = true)]
    public class SetAsmDataProtectorThumbprintCmd : PSCmdlet, IDisposable
    {
        private AsmServiceHostBuilder builder;

        /// <summary>
        /// Opened on the container in BeginProcessing and disposed before the container in Dispose.
        /// </summary>
        private Scope scope;

        private ServiceContainer serviceContainer;

        /// <summary>
        /// Mandatory, but AllowEmptyString lets an empty value through, and it is saved as given;
        /// no format check is made.
        /// </summary>
        [Parameter(Mandatory = true, HelpMessage = "Отпечаток сертификата, используемого для защиты данных МАП")]
        [AllowEmptyString]
        public string DataProtectorThumbprint { get; set; }

        /// <summary>
        /// Skips only the ShouldContinue prompt for creating a missing config file; ShouldProcess,
        /// which honours -WhatIf and -Confirm, is still consulted.
        /// </summary>
        [Parameter(Mandatory = false)]
        public SwitchParameter Force { get; set; }

        /// <summary>
        /// Resolved in BeginProcessing, so ProcessRecord depends on that step having run first.
        /// </summary>
        protected IAutoSignerLogger<AsmBaseCmdLet> Logger { get; set; }

        protected override void BeginProcessing()
        {
            base.BeginProcessing();

            // Hooked before the container is built and logging is set up; Dispose unhooks the same
            // handler.
            AppDomain.CurrentDomain.AssemblyResolve += AsmBaseCmdLet.CurrentDomainBindingRedirect;

            builder = new AsmServiceHostBuilder();
            serviceContainer = new ServiceContainer();
            // The container has to be initialized and logging registered before the scope is begun
            // and the logger is resolved.
            builder.Initialize(serviceContainer, "Asm", "PowerShell");
            builder.UseLogging();
            scope = serviceContainer.BeginScope();
            Logger = GetService<IAutoSignerLogger<AsmBaseCmdLet>>();
        }

        protected T GetService<T>()
        {
            return serviceContainer.GetInstance<T>();
        }

        /// <summary>
        /// The null-conditional calls cover a BeginProcessing that never ran or failed partway
        /// through. The scope is disposed before the container that owns it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                scope?.Dispose();
                serviceContainer?.Dispose();
                AppDomain.CurrentDomain.AssemblyResolve -= AsmBaseCmdLet.CurrentDomainBindingRedirect;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            var loggingHelper = new LoggingHelper<AutoSignerFileConfigurationManager>();

            var executionFolderProvider = new CurrentExecutionFolderConfigFileProvider();
            var configFile = executionFolderProvider.LoadConfig(@"Config.xml");

            if (!File.Exists(configFile))
            {
                // Creating the file needs ShouldProcess to pass and then either -Force or a yes to
                // ShouldContinue; if either declines, the cmdlet returns and nothing is written.
                if (ShouldProcess("Файл конфигурации не существует", $"Будет создан файл {configFile}", "Создание файла конфигурации."))
                {
                    if (Force || ShouldContinue($"Создание файла {configFile}", "Создание файла конфигурации"))
                    {
                        var manager = new AutoSignerFileConfigurationManager();
                        // The version and the local time are passed to the template as format
                        // arguments 0 and 1, and the result is encoded as UTF-8.
                        byte[] initConfig = Encoding.UTF8.GetBytes(
                            string.Format(PowerShell.Properties.Resources.InstanceConfigurationTemplate, manager.GetCurrentVersion(), DateTime.Now)
                        );
                        using (FileStream fs = File.Create(configFile))
                        {
                            fs.Write(initConfig, 0, initConfig.Length);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            // The existing or just-created file is loaded first, so its other settings survive the
            // save below.
            var configurationManager = new AutoSignerFileConfigurationManager(configFile);
            configurationManager.LoadConfiguration();

            // The old value is read before the assignment; reversing these two steps would log the
            // new value as both old and new.
            loggingHelper.AddParamToLog(
                nameof(AutoSignerFileConfiguration.DataProtectorThumbprint),
                configurationManager.DataProtectorThumbprint,
                DataProtectorThumbprint);
            configurationManager.DataProtectorThumbprint = DataProtectorThumbprint;
            configurationManager.SaveConfiguration();

            // This runs only after SaveConfiguration returns, so a failed save throws before any
            // change is reported.
            Logger.ConfigurationChanged(loggingHelper.GetMessage());
        }

        /// <summary>
        /// Answers a request for Newtonsoft.Json of any version with the assembly already loaded
        /// for JsonSerializer. For every other name it returns null, and the runtime's normal
        /// resolution failure then applies.
        /// </summary>
        public static Assembly CurrentDomainBindingRedirect(object sender, ResolveEventArgs args)
        {
            AssemblyName assemblyName = new AssemblyName(args.Name);

            switch (assemblyName.Name)
            {
                case "Newtonsoft.Json":
                    return typeof(Newtonsoft.Json.JsonSerializer).Assembly;
                default:
                    return null;
            }
        }
    }
}
