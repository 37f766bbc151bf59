/*
 * Replaces the user, operator and auditor group lists in the ASM configuration, each only when its
 * list is supplied. Old and new lists are logged as comma-separated text. The configuration is
 * saved once if any list was given, and -PassThru writes the mapping in the ToAsmRoleMapping
 * shape.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using DSS.AutoSigner.PowerShell.Extensions;
using DSS.AutoSigner.PowerShell.Logging;
using DSS.AutoSigner.WebController.Configuration;

namespace DSS.AutoSigner.PowerShell.CmdLets.RoleMapping
{
    [Cmdlet(VerbsCommon.Set, "AsmRoleMapping", SupportsShouldProcess = false)]
    public class SetAsmRoleMappingCmd : AsmBaseCmdLet
    {
        /// <summary>
        /// ValidateNotNullOrEmpty rejects an empty list, so this cmdlet can replace a role's groups
        /// but cannot clear them to none.
        /// </summary>
        [Parameter(Mandatory = false, HelpMessage = "Список названий групп пользователей, являющихся пользователями МАП.")]
        [ValidateNotNullOrEmpty]
        public List<string> UserGroups { get; set; }

        [Parameter(Mandatory = false, HelpMessage = "Список названий групп пользователей, являющихся администраторами МАП.")]
        [ValidateNotNullOrEmpty]
        public List<string> OperatorGroups { get; set; }

        [Parameter(Mandatory = false, HelpMessage = "Список названий групп пользователей, являющихся аудиторами МАП.")]
        [ValidateNotNullOrEmpty]
        public List<string> AuditorGroups { get; set; }

        [Parameter(Mandatory = false)]
        public SwitchParameter PassThru { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            var loggingHelper = new LoggingHelper<AsmConfiguration>();
            var asmConfiguration = ConfigurationManager.AsmConfiguration;

            var changed = false;
            if (UserGroups != null)
            {
                // A null stored list is logged as an empty string; for example, the list Admins,
                // Ops is logged as "Admins, Ops".
                loggingHelper.AddParamToLog(
                    nameof(UserGroups),
                    asmConfiguration.UserGroups == null ? string.Empty : String.Join(", ", asmConfiguration.UserGroups),
                    String.Join(", ", UserGroups));
                // The list replaces the stored one instead of merging with it; for example, stored
                // A, B plus -UserGroups C leaves only C.
                asmConfiguration.UserGroups = UserGroups;
                changed = true;
            }

            if (OperatorGroups != null)
            {
                loggingHelper.AddParamToLog(
                    nameof(OperatorGroups),
                    asmConfiguration.OperatorGroups == null ? string.Empty : String.Join(", ", asmConfiguration.OperatorGroups),
                    String.Join(", ", OperatorGroups));
                asmConfiguration.OperatorGroups = OperatorGroups;
                changed = true;
            }

            if (AuditorGroups != null)
            {
                loggingHelper.AddParamToLog(
                    nameof(AuditorGroups),
                    asmConfiguration.AuditorGroups == null ? string.Empty : String.Join(", ", asmConfiguration.AuditorGroups),
                    String.Join(", ", AuditorGroups));
                asmConfiguration.AuditorGroups = AuditorGroups;
                changed = true;
            }

            // A call without any list leaves the file unsaved and writes no log entry.
            if (changed)
            {
                ConfigurationManager.SaveConfiguration();
                Logger.ConfigurationChanged(loggingHelper.GetMessage());
            }

            // The mapping is written even when nothing changed.
            if (PassThru.IsPresent)
            {
                WriteObject(asmConfiguration.ToAsmRoleMapping());
            }
        }
    }
}
