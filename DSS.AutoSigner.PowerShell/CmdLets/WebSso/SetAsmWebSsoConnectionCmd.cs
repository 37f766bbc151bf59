/*
 * Set-AsmWebSsoConnection updates the web SSO logout URL, app credentials and service address from
 * whichever parameters are passed, and both URLs must be absolute URIs. Edits are made in memory
 * in that order and saved once at the end, so a terminating error on the service address leaves
 * earlier edits unsaved. The change log records the URLs and the app name but masks the password.
 * With -PassThru the cmdlet writes the resulting connection.
 */
using DSS.AutoSigner.PowerShell.Extensions;
using DSS.AutoSigner.PowerShell.Logging;
using System;
using System.Management.Automation;
using DSS.AutoSigner.WebController.Configuration;

namespace DSS.AutoSigner.PowerShell.CmdLets.WebSso
{
    [Cmdlet(VerbsCommon.Set, "AsmWebSsoConnection", SupportsShouldProcess = false)]
    public class SetAsmWebSsoConnectionCmd : AsmBaseCmdLet
    {
        /// <summary>
        /// The user name becomes the app name, and the password is extracted to a plain string and
        /// assigned to WebSsoAppPass.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateNotNull]
        public PSCredential Credential { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateNotNullOrEmpty]
        public string LogoutUrl { get; set; }

        [Parameter(Mandatory = false)]
        [ValidateNotNullOrEmpty]
        public string WebSsoServiceAddress { get; set; }

        [Parameter(Mandatory = false)]
        public SwitchParameter PassThru { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            var logHelper = new LoggingHelper<AsmConfiguration>();

            WebSsoConnectionConfiguration webSsoConfiguration = ConfigurationManager.WebSsoConfiguration;

            var changed = false;

            if (LogoutUrl != null)
            {
                if (!LogoutUrl.IsValidUri())
                {
                    // ThrowTerminatingError ends the cmdlet here, so SaveConfiguration below is
                    // not reached.
                    ThrowTerminatingError(new ErrorRecord(
                        new InvalidOperationException("Invalid LogOut URL."),
                        null, ErrorCategory.InvalidArgument, LogoutUrl));
                    return;
                }

                logHelper.AddParamToLog("LogoutHostUrl", webSsoConfiguration.LogoutHostUrl, LogoutUrl);
                webSsoConfiguration.LogoutHostUrl = LogoutUrl;
                changed = true;
            }

            if (Credential != null)
            {
                logHelper.AddParamToLog("WebSsoAppName", webSsoConfiguration.WebSsoAppName, Credential.UserName);
                webSsoConfiguration.WebSsoAppName = Credential.UserName;
                var password = Credential.DangerousGetPassword();

                // Placeholders keep both the old and the new password out of the log text.
                logHelper.AddParamToLog("WebSsoAppPass", "[old encrypted password]", "[new encrypted password]");
                webSsoConfiguration.WebSsoAppPass = password;
                changed = true;
            }

            if (WebSsoServiceAddress != null)
            {
                if (!WebSsoServiceAddress.IsValidUri())
                {
                    ThrowTerminatingError(new ErrorRecord(
                        new InvalidOperationException("Invalid Web Sso address URL."),
                        null, ErrorCategory.InvalidArgument, WebSsoServiceAddress));
                    return;
                }
                logHelper.AddParamToLog("WebSsoServiceAddress", webSsoConfiguration.WebSsoServiceAddress, WebSsoServiceAddress);
                webSsoConfiguration.WebSsoServiceAddress = WebSsoServiceAddress;
                changed = true;
            }

            // Saving and logging happen only if at least one parameter was applied.
            if (changed)
            {
                ConfigurationManager.SaveConfiguration();
                Logger.ConfigurationChanged(logHelper.GetMessage());
            }

            // PassThru writes the connection even when nothing was changed.
            if (PassThru.IsPresent)
            {
                var connection = webSsoConfiguration.ToAsmWebSsoConnection();

                WriteObject(connection);
            }
        }
    }
}
