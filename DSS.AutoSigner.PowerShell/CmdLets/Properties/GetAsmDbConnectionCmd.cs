/*
 * PowerShell cmdlet that writes the database connection string held by FileConfigurationManager to
 * the pipeline, after the base ProcessRecord step.
 */
using System.Management.Automation;
using DSS.AutoSigner.PowerShell.Extensions;
using DSS.AutoSigner.PowerShell.Logging;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.Diagnostics;

namespace DSS.AutoSigner.PowerShell.CmdLets.Properties
{
    [Cmdlet(VerbsCommon.Get, "AsmDbConnection", SupportsShouldProcess = false)]
    public class GetAsmDbConnectionCmd : AsmBaseCmdLet
    {
        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            // The string is output as stored; unlike the log entry in Set-AsmDbConnection, no
            // password masking is applied here.
            WriteObject(FileConfigurationManager.ConnectionString);
        }
    }
}
