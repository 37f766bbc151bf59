/*
 * LDAP connection settings: the server address and port, the SSL switch, the account name, and the
 * containers for users and groups.
 */
namespace DSS.AutoSigner.WebController.Configuration
{
    /// <summary>
    /// Параметры подключения к LDAP
    /// </summary>
    public class LdapConnectionConfiguration
    {
        public string Address { get; set; }
        public int Port { get; set; }
        public bool LdapUseSsl { get; set; }
        public string LdapUser { get; set; }
        public string UserContainer { get; set; }
        public string GroupContainer { get; set; }
    }
}
