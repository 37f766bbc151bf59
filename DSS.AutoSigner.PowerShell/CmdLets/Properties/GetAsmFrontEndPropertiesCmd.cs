/*
 * PowerShell cmdlet that reads the frontend section from ConfigurationManager and writes the
 * object to the pipeline unchanged.
 */
using System.Management.Automation;
using DSS.AutoSigner.PowerShell.Extensions;
using DSS.AutoSigner.WebController.Configuration;

namespace DSS.AutoSigner.PowerShell.CmdLets.Properties
{
    [Cmdlet(VerbsCommon.Get, "AsmFrontendProperties", SupportsShouldProcess = false)]
    public class GetAsmFrontendPropertiesCmd : AsmBaseCmdLet
    {
        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            var frontendConfiguration = ConfigurationManager.FrontendConfiguration;

            // An absent section is not created here; only Set-AsmFrontendProperties builds one.
            WriteObject(frontendConfiguration);
        }
    }
}
