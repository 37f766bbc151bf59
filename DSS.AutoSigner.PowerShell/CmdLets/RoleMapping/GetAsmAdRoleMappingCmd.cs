/*
 * Get-AsmAdRoleMapping reads the AD user, operator and auditor group lists from the loaded ASM
 * configuration and writes them to the pipeline as one AsmRoleMapping.
 */
using DSS.AutoSigner.PowerShell.Extensions;
using DSS.AutoSigner.PowerShell.Logging;
using System.Management.Automation;
using DSS.AutoSigner.WebController.Configuration;

namespace DSS.AutoSigner.PowerShell.CmdLets.RoleMapping
{
    [Cmdlet(VerbsCommon.Get, "AsmAdRoleMapping", SupportsShouldProcess = false)]
    public class GetAsmAdRoleMappingCmd : AsmBaseCmdLet
    {
        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            AsmConfiguration asmConfiguration = ConfigurationManager.AsmConfiguration;

            WriteObject(asmConfiguration.ToAsmAdRoleMapping());
        }
    }
}
