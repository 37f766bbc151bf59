/*
 * Copies an LDAP connection configuration into an AsmLdapConnection and throws
 * ArgumentNullException for null.
 */
using DSS.AutoSigner.PowerShell.Resources;
using DSS.AutoSigner.WebController.Configuration;
using System;

namespace DSS.AutoSigner.PowerShell.Extensions
{
    internal static class LdapConfigurationExtensions
    {
        public static AsmLdapConnection ToAsmLdapConnection(this LdapConnectionConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            // Only address, port, SSL flag, user name and the two containers are copied; the
            // output type has no password member.
            return new AsmLdapConnection
            {
                UserContainer = configuration.UserContainer,
                GroupContainer = configuration.GroupContainer,
                Port = configuration.Port,
                Address = configuration.Address,
                LdapUser = configuration.LdapUser,
                LdapUseSsl = configuration.LdapUseSsl
            };
        }
    }
}
