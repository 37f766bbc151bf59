/*
 * PowerShell cmdlet that reads the ASM section from ConfigurationManager and writes it to the
 * pipeline in the ToAsmProperties shape, the same shape Set-AsmProperties returns with -PassThru.
 */
using System.Management.Automation;
using DSS.AutoSigner.PowerShell.Extensions;
using DSS.AutoSigner.WebController.Configuration;

namespace DSS.AutoSigner.PowerShell.CmdLets.Properties
{
    [Cmdlet(VerbsCommon.Get, "AsmProperties", SupportsShouldProcess = false)]
    public class GetAsmPropertiesCmd : AsmBaseCmdLet
    {
        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            var asmConfiguration = ConfigurationManager.AsmConfiguration;

            WriteObject(asmConfiguration.ToAsmProperties());
        }
    }
}
