namespace DSS.AutoSigner.WebController.Models
{
    /// <summary>
    /// Сертификат пользователя в DSS
    /// </summary>
    public class Certificate
    {
        public string Id { get; set; }
        public string UserId { get; set; }
        // Сертификат в Base64
        public string RawCertificate { get; set; }
        public CertificateAdditionalInfo AdditionalInfo { get; set; }
    }

    /// <summary>
    /// Дополнительные параметры сертификата
    /// </summary>
    public class CertificateAdditionalInfo
    {
        public string TspAddress { get; set; }
    }
}
