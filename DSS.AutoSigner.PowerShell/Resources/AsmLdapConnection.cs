/*
 * LDAP connection settings filled by ToAsmLdapConnection; there is no password member.
 */
namespace DSS.AutoSigner.PowerShell.Resources
{
    public class AsmLdapConnection
    {
        public string Address { get; set; }
        public bool LdapUseSsl { get; set; }
        public int Port { get; set; }
        public string LdapUser { get; set; }
        public string UserContainer { get; set; }
        public string GroupContainer { get; set; }
    }
}
