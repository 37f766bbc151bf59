using System.Collections.Generic;

namespace DSS.AutoSigner.Service.JobControllers
{
    internal class DecryptionCreationInfo
    {
        /// <summary>
        /// Данные сертификата
        /// </summary>
        public class CerInfo
        {
            /// <summary>
            /// Идентификатор сертификата
            /// </summary>
            public int CertificateId { get; set; }

            /// <summary>
            /// Пин-код сертификата, может быть null
            /// </summary>
            public string Pin { get; set; }
        }

        public DecryptionCreationInfo()
        {
            // Starts with an empty list so callers can add certificates without a null check,
            // though the public setter can still assign null.
            this.CertInfos = new List<CerInfo>();
        }
        public string UserName { get; set; }
        public string UserId { get; set; }
        public List<CerInfo> CertInfos { get; set; }
    }
}
