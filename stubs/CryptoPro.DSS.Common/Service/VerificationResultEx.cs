// Замена CryptoPro.DSS.Common (библиотека производителя DSS): контракт службы проверки подписи (SVS), только члены, которые вызывает проект.
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CryptoPro.DSS.Common.Service
{
    /// <summary>
    /// Тип подписи
    /// </summary>
    [DataContract]
    public enum SignatureType
    {
        [EnumMember] CAdES,
        [EnumMember] PDF
    }

    /// <summary>
    /// Параметры проверки подписи
    /// </summary>
    [DataContract]
    public enum VerifyParams
    {
    }

    /// <summary>
    /// Сведения о сертификате подписанта
    /// </summary>
    [DataContract]
    public enum CertificateInfoParams
    {
        [EnumMember] CertThumbprintString
    }

    /// <summary>
    /// Сведения о подписи
    /// </summary>
    [DataContract]
    public enum SignatureInfoParams
    {
        [EnumMember] Date
    }

    /// <summary>
    /// Результат проверки одной подписи
    /// </summary>
    [DataContract]
    public class VerificationResultEx
    {
        [DataMember] public bool Result { get; set; }

        [DataMember] public Dictionary<CertificateInfoParams, string> SignerCertificateInfo { get; set; }

        [DataMember] public Dictionary<SignatureInfoParams, string> SignatureInfo { get; set; }
    }
}
