// TEMPORARY placeholder: replaced by the DSS issue's implementation
using System.Collections.Generic;
namespace CryptoPro.DSS.Common.Utils
{
    public class DistinguishName
    {
        public DistinguishName(string name) { }
        public List<Rdn> RDNs { get; } = new List<Rdn>();
        public class Rdn { public string OID { get; set; } public string Value { get; set; } }
    }
}
