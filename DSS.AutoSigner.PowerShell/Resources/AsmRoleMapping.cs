/*
 * Three group lists for a role mapping; AuditorGroups is a concrete List, the other two IList.
 */
using System.Collections.Generic;

namespace DSS.AutoSigner.PowerShell.Resources
{
    public class AsmRoleMapping
    {
        public IList<string> UserGroups { get; set; }

        public IList<string> OperatorGroups { get; set; }

        public List<string> AuditorGroups { get; set; }
    }
}
