/*
 * Extension methods that copy an AsmConfiguration into the objects the cmdlets write. Timeouts
 * become whole seconds, and either the plain or the AD group lists become a role mapping. Each
 * method throws ArgumentNullException for a null configuration.
 */
using DSS.AutoSigner.PowerShell.Resources;
using DSS.AutoSigner.WebController.Configuration;
using System;

namespace DSS.AutoSigner.PowerShell.Extensions
{
    internal static class AsmConfigurationExtensions
    {
        public static AsmProperties ToAsmProperties(this AsmConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            // TotalSeconds is cast to int, so fractions are dropped: a 90.7-second timeout becomes
            // 90.
            return new AsmProperties
            {
                UserSessionTimeOut = (int)configuration.UserSessionTimeout.TotalSeconds,
                DbResponseTime = (int)configuration.AsmDbResponseTime.TotalSeconds,
                FileLockedTimeOut = (int)configuration.FileLockedTimeOut.TotalSeconds,
                JobStopTimeOut = (int)configuration.JobStopTimeOut.TotalSeconds
            };
        }

        /// <summary>
        /// Uses the plain group lists; Get-AsmRoleMapping writes this result.
        /// </summary>
        public static AsmRoleMapping ToAsmRoleMapping(this AsmConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            return new AsmRoleMapping
            {
                UserGroups = configuration.UserGroups,
                AuditorGroups = configuration.AuditorGroups,
                OperatorGroups = configuration.OperatorGroups
            };
        }

        /// <summary>
        /// Uses the AD group lists; Get-AsmAdRoleMapping and Set-AsmAdRoleMapping write this
        /// result.
        /// </summary>
        public static AsmRoleMapping ToAsmAdRoleMapping(this AsmConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            return new AsmRoleMapping
            {
                UserGroups = configuration.UserAdGroups,
                AuditorGroups = configuration.AuditorAdGroups,
                OperatorGroups = configuration.OperatorAdGroups
            };
        }
    }
}
