/*
 * Get-AsmRoleMapping writes the plain, non-AD user, operator and auditor group lists of the ASM
 * configuration as one AsmRoleMapping.
 */
using DSS.AutoSigner.PowerShell.Extensions;
using System.Management.Automation;
using DSS.AutoSigner.WebController.Configuration;

namespace DSS.AutoSigner.PowerShell.CmdLets.RoleMapping
{
    [Cmdlet(VerbsCommon.Get, "AsmRoleMapping", SupportsShouldProcess = false)]
    public class GetAsmRoleMappingCmd : AsmBaseCmdLet
    {
        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            AsmConfiguration asmConfiguration = ConfigurationManager.AsmConfiguration;

            WriteObject(asmConfiguration.ToAsmRoleMapping());
        }
    }
}
