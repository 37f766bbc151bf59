/*
 * Set-AsmAdRoleMapping replaces whichever of the three AD group lists are passed. It then saves
 * the configuration once and logs an old-to-new summary. With -PassThru it writes the resulting AD
 * mapping.
 */
using DSS.AutoSigner.PowerShell.Extensions;
using DSS.AutoSigner.PowerShell.Logging;
using System;
using System.Collections.Generic;
using System.Management.Automation;
using DSS.AutoSigner.WebController.Configuration;

namespace DSS.AutoSigner.PowerShell.CmdLets.RoleMapping
{
    [Cmdlet(VerbsCommon.Set, "AsmAdRoleMapping", SupportsShouldProcess = false)]
    public class SetAsmAdRoleMappingCmd : AsmBaseCmdLet
    {
        /// <summary>
        /// When given, ValidateNotNullOrEmpty rejects an empty list or a null or empty group name;
        /// leaving the parameter out keeps the stored list.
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

            var logHelper = new LoggingHelper<AsmConfiguration>();

            AsmConfiguration asmConfiguration = ConfigurationManager.AsmConfiguration;

            // Saving and logging happen only if at least one of the three lists was passed.
            var changed = false;

            if (UserGroups != null)
            {
                // Both lists are logged comma-joined, and a missing old list is logged as an empty
                // string; e.g. old null and new [A, B] log " -> A, B".
                logHelper.AddParamToLog("UserAdGroups", asmConfiguration.UserAdGroups == null ? String.Empty : String.Join(", ", asmConfiguration.UserAdGroups), String.Join(", ", UserGroups));
                // The passed list replaces the stored one entirely; groups are not merged.
                asmConfiguration.UserAdGroups = UserGroups;
                changed = true;
            }

            if (OperatorGroups != null)
            {
                logHelper.AddParamToLog("OperatorAdGroups", asmConfiguration.OperatorAdGroups == null ? String.Empty : String.Join(", ", asmConfiguration.OperatorAdGroups), String.Join(", ", OperatorGroups));
                asmConfiguration.OperatorAdGroups = OperatorGroups;
                changed = true;
            }

            if (AuditorGroups != null)
            {
                logHelper.AddParamToLog("AuditorAdGroups", asmConfiguration.AuditorAdGroups == null ? String.Empty : String.Join(", ", asmConfiguration.AuditorAdGroups), String.Join(", ", AuditorGroups));
                asmConfiguration.AuditorAdGroups = AuditorGroups;
                changed = true;
            }

            if (changed)
            {
                // The configuration is saved before the change is logged.
                ConfigurationManager.SaveConfiguration();
                Logger.ConfigurationChanged(logHelper.GetMessage());
            }

            // PassThru writes the mapping even when no list was passed.
            if (PassThru.IsPresent)
            {
                var roleMapping = asmConfiguration.ToAsmAdRoleMapping();

                WriteObject(roleMapping);
            }
        }
    }
}
