// Заменитель службы проверки подписи CryptoPro DSS (SVS): проверка отсоединённых подписей CAdES (SignedCms) и подписей PDF по /ByteRange и /Contents.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using CryptoPro.DSS.Common.Service;

namespace SvsServer
{
    internal class VerificationService : IVerificationService
    {
        private const string SigningTimeOid = "1.2.840.113549.1.9.5";

        private static readonly Regex ByteRangeRegex =
            new Regex(@"/ByteRange\s*\[\s*(\d+)\s+(\d+)\s+(\d+)\s+(\d+)\s*\]", RegexOptions.Compiled);

        /// <summary>
        /// signatureType and verifyParams are never read here, so every detached signature is
        /// decoded as CMS, whereas the DSS verification service uses the signature type to choose
        /// how to verify.
        /// </summary>
        public VerificationResultEx[] VerifyDetachedSignatureAllEx(SignatureType signatureType, byte[] document, byte[] signature,
            Dictionary<VerifyParams, string> verifyParams)
        {
            if (document == null || signature == null)
            {
                throw new FaultException("Не переданы документ или подпись");
            }

            return Verify(document, signature).ToArray();
        }

        public VerificationResultEx[] VerifySignatureAllEx(SignatureType signatureType, byte[] document,
            Dictionary<VerifyParams, string> verifyParams)
        {
            // Only PDF is accepted in this stub, whereas the DSS verification service also
            // verifies attached signatures of other types such as CMS; verifyParams is never read
            // either.
            if (signatureType != SignatureType.PDF)
            {
                throw new FaultException($"Неподдерживаемый тип подписи [{signatureType}]");
            }

            if (document == null)
            {
                throw new FaultException("Не передан документ");
            }

            // Байты PDF как строка один-к-одному: смещения в строке совпадают со смещениями в файле
            var text = Encoding.GetEncoding("ISO-8859-1").GetString(document);
            var results = new List<VerificationResultEx>();

            foreach (Match match in ByteRangeRegex.Matches(text))
            {
                var range = Enumerable.Range(1, 4).Select(i => long.Parse(match.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
                if (range[0] != 0 || range[0] + range[1] > range[2] || range[2] + range[3] > document.Length)
                {
                    throw new FaultException("Некорректный диапазон /ByteRange");
                }

                var signed = new byte[range[1] + range[3]];
                Array.Copy(document, range[0], signed, 0, range[1]);
                Array.Copy(document, range[2], signed, range[1], range[3]);

                var contents = text.Substring((int)(range[0] + range[1]), (int)(range[2] - range[0] - range[1])).Trim();
                if (!contents.StartsWith("<") || !contents.EndsWith(">"))
                {
                    throw new FaultException("Значение /Contents подписи не найдено");
                }

                results.AddRange(Verify(signed, TrimDer(HexToBytes(contents.Substring(1, contents.Length - 2)))));
            }

            if (results.Count == 0)
            {
                throw new FaultException("Подписи в документе не найдены");
            }

            return results.ToArray();
        }

        private static List<VerificationResultEx> Verify(byte[] content, byte[] signature)
        {
            var cms = new SignedCms(new ContentInfo(content), true);
            try
            {
                cms.Decode(signature);
            }
            catch (CryptographicException ex)
            {
                throw new FaultException("Не удалось разобрать подпись: " + ex.Message);
            }

            var results = new List<VerificationResultEx>();
            foreach (var signer in cms.SignerInfos)
            {
                bool valid;
                try
                {
                    // Сертификаты заменителя DSS самоподписанные: проверяется только подпись
                    signer.CheckSignature(true);
                    valid = true;
                }
                catch (CryptographicException)
                {
                    valid = false;
                }

                var result = new VerificationResultEx
                {
                    Result = valid,
                    SignerCertificateInfo = new Dictionary<CertificateInfoParams, string>(),
                    SignatureInfo = new Dictionary<SignatureInfoParams, string>()
                };

                if (signer.Certificate != null)
                {
                    result.SignerCertificateInfo[CertificateInfoParams.CertThumbprintString] = signer.Certificate.Thumbprint;
                }

                var signingTime = GetSigningTime(signer);
                if (signingTime != null)
                {
                    result.SignatureInfo[SignatureInfoParams.Date] = signingTime.Value.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
                }

                results.Add(result);
            }

            return results;
        }

        // Время подписи: атрибут signingTime среди подписанных атрибутов, иначе среди неподписанных (так его ставит PDFsharp)
        private static DateTime? GetSigningTime(SignerInfo signer)
        {
            foreach (var attribute in signer.SignedAttributes.Cast<CryptographicAttributeObject>().Concat(signer.UnsignedAttributes.Cast<CryptographicAttributeObject>()))
            {
                if (attribute.Oid.Value != SigningTimeOid || attribute.Values.Count == 0)
                {
                    continue;
                }

                var value = attribute.Values[0] as Pkcs9SigningTime ?? new Pkcs9SigningTime(attribute.Values[0].RawData);
                var time = value.SigningTime;
                return time.Kind == DateTimeKind.Local ? time.ToUniversalTime() : DateTime.SpecifyKind(time, DateTimeKind.Utc);
            }

            return null;
        }

        private static byte[] HexToBytes(string hex)
        {
            hex = Regex.Replace(hex, @"\s", "");
            if (hex.Length % 2 != 0)
            {
                hex += "0";
            }

            var bytes = new byte[hex.Length / 2];
            for (var i = 0; i < bytes.Length; i++)
            {
                bytes[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }

            return bytes;
        }

        // /Contents дополнен нулями до зарезервированного размера: оставляем только саму структуру DER
        private static byte[] TrimDer(byte[] data)
        {
            if (data.Length < 2 || data[0] != 0x30 || data[1] == 0x80)
            {
                return data;
            }

            long length = data[1];
            var header = 2;
            if ((data[1] & 0x80) != 0)
            {
                var count = data[1] & 0x7F;
                length = 0;
                for (var i = 0; i < count && 2 + i < data.Length; i++)
                {
                    length = (length << 8) | data[2 + i];
                }

                header += count;
            }

            var total = header + length;
            return total < data.Length ? data.Take((int)total).ToArray() : data;
        }
    }
}
