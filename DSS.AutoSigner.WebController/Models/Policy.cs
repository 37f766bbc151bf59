using System.Collections.Generic;

namespace DSS.AutoSigner.WebController.Models
{
    /// <summary>
    /// Политика DSS
    /// </summary>
    public class Policy
    {
        // Адрес службы штампов времени по умолчанию
        public string TspAddress { get; set; }
        // Зарегистрированные в DSS RDN
        public List<RdnInfo> Rdns { get; set; }
    }

    /// <summary>
    /// RDN, зарегистрированный в DSS
    /// </summary>
    public class RdnInfo
    {
        public int Id { get; set; }
        public string Oid { get; set; }
    }
}
