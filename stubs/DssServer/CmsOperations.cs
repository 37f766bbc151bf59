// Замена CryptoPro DSS: операции Сервиса Подписи над CMS (подпись CAdES, зашифрование, расшифрование, разбор получателей).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;

namespace DssServer
{
    public static class CmsOperations
    {
        /// <summary>
        /// Отсоединённая подпись CAdES-BES; при <paramref name="existingSignature"/> добавляет подписанта к проверенной подписи
        /// </summary>
        public static byte[] SignCades(byte[] content, X509Certificate2 certificate, byte[] existingSignature)
        {
            var cms = new SignedCms(new ContentInfo(content), detached: true);
            if (existingSignature != null)
            {
                cms.Decode(existingSignature);
                try
                {
                    cms.CheckSignature(verifySignatureOnly: true);
                }
                catch (CryptographicException ex)
                {
                    throw new DssException(400, "Существующая подпись не соответствует документу: " + ex.Message);
                }
            }
            cms.ComputeSignature(CreateSigner(certificate), silent: true);
            return cms.Encode();
        }

        public static CmsSigner CreateSigner(X509Certificate2 certificate)
        {
            // The digest is fixed at SHA-256, and the key is the locally issued RSA key. The real
            // service signs with the algorithms of the user's key, which are GOST ones for GOST
            // certificates.
            var signer = new CmsSigner(SubjectIdentifierType.IssuerAndSerialNumber, certificate)
            {
                DigestAlgorithm = new Oid("2.16.840.1.101.3.4.2.1"),
                IncludeOption = X509IncludeOption.EndCertOnly
            };
            signer.SignedAttributes.Add(new Pkcs9SigningTime(DateTime.UtcNow));
            return signer;
        }

        public static byte[] Encrypt(byte[] content, IEnumerable<X509Certificate2> recipients)
        {
            var collection = new CmsRecipientCollection();
            foreach (var certificate in recipients)
            {
                collection.Add(new CmsRecipient(SubjectIdentifierType.IssuerAndSerialNumber, certificate));
            }
            if (collection.Count == 0)
            {
                throw new DssException(400, "Не заданы сертификаты получателей");
            }
            var envelope = new EnvelopedCms(new ContentInfo(content));
            envelope.Encrypt(collection);
            return envelope.Encode();
        }

        public static byte[] Decrypt(byte[] message, X509Certificate2 certificateWithKey)
        {
            var envelope = Decode(message);
            var recipient = envelope.RecipientInfos.Cast<RecipientInfo>().FirstOrDefault(r => IsRecipient(r.RecipientIdentifier, certificateWithKey))
                ?? throw new DssException(400, $"Документ зашифрован не в адрес сертификата [{certificateWithKey.Thumbprint}]");
            envelope.Decrypt(recipient, new X509Certificate2Collection(certificateWithKey));
            return envelope.ContentInfo.Content;
        }

        /// <summary>
        /// Идентификаторы сертификатов, на которых можно расшифровать сообщение
        /// </summary>
        public static List<int> FindRecipients(byte[] message, IEnumerable<(int Id, X509Certificate2 Certificate)> certificates)
        {
            var identifiers = Decode(message).RecipientInfos.Cast<RecipientInfo>().Select(r => r.RecipientIdentifier).ToList();
            return certificates.Where(c => identifiers.Any(i => IsRecipient(i, c.Certificate))).Select(c => c.Id).ToList();
        }

        private static EnvelopedCms Decode(byte[] message)
        {
            var envelope = new EnvelopedCms();
            try
            {
                envelope.Decode(message);
            }
            catch (CryptographicException ex)
            {
                throw new DssException(400, "Документ не является зашифрованным сообщением CMS: " + ex.Message);
            }
            return envelope;
        }

        private static bool IsRecipient(SubjectIdentifier identifier, X509Certificate2 certificate)
        {
            switch (identifier.Type)
            {
                case SubjectIdentifierType.IssuerAndSerialNumber:
                    var issuerSerial = (X509IssuerSerial)identifier.Value;
                    return string.Equals(issuerSerial.SerialNumber, certificate.SerialNumber, StringComparison.OrdinalIgnoreCase)
                        && issuerSerial.IssuerName == certificate.IssuerName.Name;
                case SubjectIdentifierType.SubjectKeyIdentifier:
                    var ski = certificate.Extensions.OfType<X509SubjectKeyIdentifierExtension>().FirstOrDefault();
                    return ski != null && string.Equals(ski.SubjectKeyIdentifier, (string)identifier.Value, StringComparison.OrdinalIgnoreCase);
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Ошибка, возвращаемая клиенту с кодом HTTP
    /// </summary>
    public class DssException : Exception
    {
        public DssException(int statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }
}
