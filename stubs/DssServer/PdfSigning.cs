// Замена CryptoPro DSS: подпись PDF (/ByteRange и /Contents с отсоединённой CMS), вторая подпись добавляется инкрементным обновлением.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PdfSharp.Pdf.Signatures;

namespace DssServer
{
    public static class PdfSigning
    {
        public static byte[] Sign(byte[] pdf, X509Certificate2 certificate)
        {
            var signer = new CmsDigitalSigner(certificate);
            var text = Encoding.Latin1.GetString(pdf);
            if (!text.StartsWith("%PDF-"))
            {
                throw new DssException(400, "Документ не является документом PDF");
            }
            // PDFsharp переписывает файл целиком, что нарушило бы прежнюю подпись
            return text.Contains("/ByteRange") ? AppendSignature(pdf, text, signer) : SignNew(pdf, signer);
        }

        private static byte[] SignNew(byte[] pdf, IDigitalSigner signer)
        {
            using (var document = PdfReader.Open(new MemoryStream(pdf), PdfDocumentOpenMode.Modify))
            {
                DigitalSignatureHandler.ForDocument(document, signer, new DigitalSignatureOptions { Rectangle = new XRect(0, 0, 0, 0), AppName = "CryptoPro DSS" });
                var output = new MemoryStream();
                document.Save(output, false);
                return output.ToArray();
            }
        }

        /// <summary>
        /// Инкрементное обновление: словарь подписи, поле подписи и форма документа с новым полем, таблица ссылок с /Prev
        /// </summary>
        private static byte[] AppendSignature(byte[] pdf, string text, CmsDigitalSigner signer)
        {
            var trailerStart = text.LastIndexOf("trailer", StringComparison.Ordinal);
            var startXref = text.LastIndexOf("startxref", StringComparison.Ordinal);
            // A second signature is added here only to PDFs with a classic trailer and
            // cross-reference table. Others, such as files that use cross-reference streams, get a
            // 400 answer, whereas the real service signs those as well.
            if (trailerStart < 0 || startXref < trailerStart)
            {
                throw new DssException(400, "Добавление подписи поддерживается только для PDF с таблицей перекрёстных ссылок");
            }
            var trailer = text.Substring(trailerStart, startXref - trailerStart);
            var size = int.Parse(Regex.Match(trailer, @"/Size\s+(\d+)").Groups[1].Value);
            var root = int.Parse(Regex.Match(trailer, @"/Root\s+(\d+)\s+0\s+R").Groups[1].Value);
            var prevXref = Regex.Match(text.Substring(startXref), @"startxref\s+(\d+)").Groups[1].Value;
            var info = Regex.Match(trailer, @"/Info\s+\d+\s+\d+\s+R").Value;
            var id = Regex.Match(trailer, @"/ID\s*\[[^\]]*\]").Value;

            var catalog = LastObjectBody(text, root);
            var acroFormRef = Regex.Match(catalog, @"/AcroForm\s+(\d+)\s+0\s+R");
            var formNumber = acroFormRef.Success ? int.Parse(acroFormRef.Groups[1].Value) : root;
            var formBody = acroFormRef.Success ? LastObjectBody(text, formNumber) : catalog;
            var fields = new Regex(@"/Fields\s*\[");
            if (!fields.IsMatch(formBody))
            {
                throw new DssException(400, "В документе PDF нет формы с полями подписи");
            }

            int sigNumber = size, fieldNumber = size + 1;
            var fieldName = "Signature" + (Regex.Matches(text, @"/FT\s*/Sig").Count + 1);
            var contentsLength = 2 * signer.GetSignatureSizeAsync().GetAwaiter().GetResult();
            var offsets = new System.Collections.Generic.SortedDictionary<int, long>();
            var update = new StringBuilder("\n");
            long Position() => pdf.Length + update.Length;

            offsets[sigNumber] = Position();
            update.Append($"{sigNumber} 0 obj\n<</Type/Sig/Filter/Adobe.PPKLite/SubFilter/adbe.pkcs7.detached/M(D:{DateTime.UtcNow:yyyyMMddHHmmss}Z)/ByteRange[");
            var byteRangePosition = Position();
            update.Append(' ', 40).Append("]/Contents<");
            var contentsStart = Position() - 1;
            update.Append('0', contentsLength).Append(">>>\nendobj\n");
            var contentsEnd = contentsStart + contentsLength + 2;

            offsets[fieldNumber] = Position();
            update.Append($"{fieldNumber} 0 obj\n<</Type/Annot/Subtype/Widget/FT/Sig/T({fieldName})/V {sigNumber} 0 R/F 132/Rect[0 0 0 0]>>\nendobj\n");
            offsets[formNumber] = Position();
            update.Append($"{formNumber} 0 obj{fields.Replace(formBody, $"/Fields[{fieldNumber} 0 R ", 1)}endobj\n");

            var xrefPosition = Position();
            update.Append("xref\n");
            foreach (var entry in offsets)
            {
                update.Append($"{entry.Key} 1\n{entry.Value:D10} 00000 n \n");
            }
            update.Append($"trailer\n<</Size {size + 2}/Root {root} 0 R/Prev {prevXref}{info}{id}>>\nstartxref\n{xrefPosition}\n%%EOF\n");

            var result = pdf.Concat(Encoding.Latin1.GetBytes(update.ToString())).ToArray();
            var byteRange = $"0 {contentsStart} {contentsEnd} {result.Length - contentsEnd}";
            Encoding.ASCII.GetBytes(byteRange).CopyTo(result, byteRangePosition);

            var signed = new MemoryStream();
            signed.Write(result, 0, (int)contentsStart);
            signed.Write(result, (int)contentsEnd, (int)(result.Length - contentsEnd));
            signed.Position = 0;
            var signature = Convert.ToHexString(signer.GetSignatureAsync(signed).GetAwaiter().GetResult());
            Encoding.ASCII.GetBytes(signature).CopyTo(result, contentsStart + 1);
            return result;
        }

        /// <summary>
        /// Текст последней редакции объекта между "N 0 obj" и "endobj"
        /// </summary>
        private static string LastObjectBody(string text, int number)
        {
            var match = Regex.Matches(text, $@"(?<![0-9]){number}\s+0\s+obj(.*?)endobj", RegexOptions.Singleline).LastOrDefault()
                ?? throw new DssException(400, $"В документе PDF нет объекта {number}");
            return match.Groups[1].Value;
        }

        /// <summary>
        /// Подписант PDFsharp: отсоединённая CMS над диапазонами /ByteRange
        /// </summary>
        private class CmsDigitalSigner : IDigitalSigner
        {
            private readonly X509Certificate2 certificate;

            public CmsDigitalSigner(X509Certificate2 certificate)
            {
                this.certificate = certificate;
            }

            public string CertificateName => certificate.GetNameInfo(X509NameType.SimpleName, false);

            public Task<int> GetSignatureSizeAsync()
            {
                return Task.FromResult(CmsOperations.SignCades(new byte[] { 0 }, certificate, null).Length + 256);
            }

            public Task<byte[]> GetSignatureAsync(Stream stream)
            {
                var data = new byte[stream.Length];
                stream.Position = 0;
                stream.ReadExactly(data, 0, data.Length);
                return Task.FromResult(CmsOperations.SignCades(data, certificate, null));
            }
        }
    }
}
