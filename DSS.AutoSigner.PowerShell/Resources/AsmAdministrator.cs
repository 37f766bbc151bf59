/*
 * Output shape for a user: login, role names and group names, filled by ToAsmAdministrator.
 */
using System.Collections.Generic;

namespace DSS.AutoSigner.PowerShell.Resources
{
    internal class AsmAdministrator
    {
        public string Login { get; set; }
        public List<string> Roles { get; set; }
        public List<string> Groups { get; set; }
    }
}
