// Замена CryptoPro.DSS.Common (библиотека производителя DSS): контракт службы проверки подписи (SVS), только члены, которые вызывает проект.
using System.Collections.Generic;
using System.ServiceModel;

namespace CryptoPro.DSS.Common.Service
{
    /// <summary>
    /// Служба проверки подписи
    /// </summary>
    [ServiceContract]
    public interface IVerificationService
    {
        [OperationContract]
        VerificationResultEx[] VerifySignatureAllEx(SignatureType signatureType, byte[] document, Dictionary<VerifyParams, string> verifyParams);

        [OperationContract]
        VerificationResultEx[] VerifyDetachedSignatureAllEx(SignatureType signatureType, byte[] document, byte[] signature, Dictionary<VerifyParams, string> verifyParams);
    }
}
