/*
 * Updates the frontend section of the configuration from whichever optional parameters are
 * supplied, then saves once if anything changed. Each supplied value is logged with its old and
 * new value and copied onto the FrontendConfiguration held by ConfigurationManager, which is
 * created when absent. With -PathThru the resulting object goes to the pipeline whether or not it
 * changed.
 */
using System.Management.Automation;
using DSS.AutoSigner.PowerShell.Extensions;
using DSS.AutoSigner.PowerShell.Logging;
using DSS.AutoSigner.WebController.Configuration;

namespace DSS.AutoSigner.PowerShell.CmdLets.Properties
{
    [Cmdlet(VerbsCommon.Set, "AsmFrontendProperties", SupportsShouldProcess = false)]
    public class SetAsmFrontendPropertiesCmd : AsmBaseCmdLet
    {
        /// <summary>
        /// Must be non-empty, but it is not checked as a URL.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateNotNullOrEmpty]
        public string PublicUrl { get; set; }

        /// <summary>
        /// The match is case-sensitive, so "HTTPS" is rejected.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateSet("https", "http", IgnoreCase = false)]
        public string ApiScheme { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateNotNullOrEmpty]
        public string ApiHost { get; set; }

        /// <summary>
        /// Null means the parameter was not given; a value must fall between 1 and 65535.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateRange(1, 65535)]
        public int? ApiPort { get; set; }

        /// <summary>
        /// ValidateNotNull alone lets an empty string through, which clears the stored path.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateNotNull]
        public string ApiPath { get; set; }

        /// <summary>
        /// Writes the section even when no parameter changed it.
        /// </summary>
        [Parameter(Mandatory = false)]
        public SwitchParameter PathThru { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            var properties = SetAsmFrontendProperties();

            if (PathThru)
            {
                WriteObject(properties);
            }
        }

        private FrontendConfiguration SetAsmFrontendProperties()
        {
            // Titled with a fixed label instead of a configuration type.
            var loggingHelper = new LoggingHelper("FrontEnd Configuration");
            var frontendConfiguration = ConfigurationManager.FrontendConfiguration;

            bool changed = false;

            // init frontEndConfiguration 
            if (frontendConfiguration == null)
            {
                // A newly created section counts as a change, so a call with no parameters still
                // saves the empty section.
                frontendConfiguration = new FrontendConfiguration();
                // Attached to the manager so that SaveConfiguration writes it.
                ConfigurationManager.FrontendConfiguration = frontendConfiguration;
                changed = true;
            }

            // Each block runs only for a parameter that was actually supplied, since an unsupplied
            // one stays null.
            if (ApiHost != null)
            {
                loggingHelper.AddParamToLog(
                    nameof(FrontendConfiguration.ReactAppApiHost),
                    frontendConfiguration.ReactAppApiHost,
                    ApiHost);
                frontendConfiguration.ReactAppApiHost = ApiHost;
                changed = true;
            }

            if (PublicUrl != null)
            {
                loggingHelper.AddParamToLog(
                    nameof(FrontendConfiguration.PublicUri),
                    frontendConfiguration.PublicUri,
                    PublicUrl);
                frontendConfiguration.PublicUri = PublicUrl;
                changed = true;
            }

            if (ApiPath != null)
            {
                loggingHelper.AddParamToLog(
                    nameof(FrontendConfiguration.ReactAppApiPath),
                    frontendConfiguration.ReactAppApiPath,
                    ApiPath);
                frontendConfiguration.ReactAppApiPath = ApiPath;
                changed = true;
            }

            if (ApiScheme != null)
            {
                loggingHelper.AddParamToLog(
                    nameof(FrontendConfiguration.ReactAppApiScheme),
                    frontendConfiguration.ReactAppApiScheme,
                    ApiScheme);
                frontendConfiguration.ReactAppApiScheme = ApiScheme;
                changed = true;
            }

            if (ApiPort != null)
            {
                loggingHelper.AddParamToLog(
                    nameof(FrontendConfiguration.ReactAppApiPort),
                    frontendConfiguration.ReactAppApiPort,
                    ApiPort.Value.ToString());
                // The port is stored as a decimal string; for example, 8443 becomes "8443".
                frontendConfiguration.ReactAppApiPort = ApiPort.Value.ToString();
                changed = true;
            }

            // With nothing supplied on an existing section, nothing is saved and nothing is
            // logged.
            if (changed)
            {
                ConfigurationManager.SaveConfiguration();
                Logger.ConfigurationChanged(loggingHelper.GetMessage());
            }

            return frontendConfiguration;
        }
    }
}
