/*
 * Get-AsmWebSsoConnection writes the web SSO logout URL, app name and service address from the
 * loaded configuration as an AsmWebSsoConnection; the app password is not part of the output.
 */
using DSS.AutoSigner.PowerShell.Extensions;
using System.Management.Automation;
using DSS.AutoSigner.WebController.Configuration;

namespace DSS.AutoSigner.PowerShell.CmdLets.WebSso
{
    [Cmdlet(VerbsCommon.Get, "AsmWebSsoConnection", SupportsShouldProcess = false)]
    public class GetAsmWebSsoConnectionCmd : AsmBaseCmdLet
    {
        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            WebSsoConnectionConfiguration webSsoConfiguration = ConfigurationManager.WebSsoConfiguration;

            var connection = webSsoConfiguration.ToAsmWebSsoConnection();    

            WriteObject(connection);
        }
    }
}
