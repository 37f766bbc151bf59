/*
 * Runs the service's job types end to end through ServiceEnvironment, dropping files into a job's
 * input folder and checking what lands in its output and error folders. Each test waits inside
 * env.Run until env.Statistics reaches the expected count, so the folder assertions run only after
 * the job has handled the files. Signature tests verify detached CMS signatures with
 * CheckDetached, including the one embedded in a PDF built by MinimalPdf. Encryption tests encrypt
 * or decrypt through IDssControllManager, resolved from a scope of env.Container.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.Pkcs;
using System.Text;
using System.Text.RegularExpressions;
using DSS.AutoSigner.WebController.Enums;
using DSS.AutoSigner.WebController.Managers;
using DSS.AutoSigner.WebController.Models;
using LightInject;
using Xunit;

namespace DSS.AutoSigner.Service.Tests
{
    /// <summary>
    /// Задачи службы: JobRunner и контроллеры из контейнера службы против тестовой базы и заменителя DSS
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// The same bytes are signed or encrypted in every test and compared back after processing.
        /// </summary>
        private static readonly byte[] Data = Encoding.UTF8.GetBytes("Договор поставки № 1");

        [Fact]
        public void SignatureJobPutsDetachedCadesBesideTheOriginal()
        {
            using (var env = new ServiceEnvironment())
            {
                var user = env.AddUser("signer");
                var job = env.AddJob(JobType.Signature, new JobParams { InputFileExtension = "txt", OutputFileExtension = "sig", SignatureType = SignatureType.Cades }, null, user);
                // Dropped before Run and again while running, to show that files already present
                // at start are handled as well as new ones.
                ServiceEnvironment.Drop(job.In, "before.txt", Data);

                env.Run(job, () =>
                {
                    ServiceEnvironment.Drop(job.In, "after.txt", Data);
                    // The count for true must reach 2, one for each file, before the action
                    // returns.
                    ServiceEnvironment.WaitFor(() => env.Statistics(job, true) == 2);
                });

                // The input is emptied; the output holds a copy of each original plus name +
                // ".sig", e.g. before.txt and before.txt.sig.
                Assert.Empty(Directory.GetFiles(job.In));
                foreach (var name in new[] { "before.txt", "after.txt" })
                {
                    Assert.Equal(Data, File.ReadAllBytes(Path.Combine(job.Out, name)));
                    var signers = CheckDetached(Data, File.ReadAllBytes(Path.Combine(job.Out, name + ".sig")));
                    Assert.Equal(new[] { user.Certificate.Thumbprint }, signers);
                }
            }
        }

        [Fact]
        public void SignatureJobOfTwoUsersCoSigns()
        {
            using (var env = new ServiceEnvironment())
            {
                var first = env.AddUser("first-signer");
                var second = env.AddUser("second-signer", "5678");
                // Two users on one job give one signature file that carries both signers.
                var job = env.AddJob(JobType.Signature, new JobParams { InputFileExtension = "txt", OutputFileExtension = "p7s", SignatureType = SignatureType.Cades }, null, first, second);

                env.Run(job, () =>
                {
                    ServiceEnvironment.Drop(job.In, "act.txt", Data);
                    ServiceEnvironment.WaitFor(() => env.Statistics(job, true) == 2);
                });

                var signers = CheckDetached(Data, File.ReadAllBytes(Path.Combine(job.Out, "act.txt.p7s")));
                // Both sides are sorted because the order of SignerInfos is not fixed.
                Assert.Equal(new[] { first.Certificate.Thumbprint, second.Certificate.Thumbprint }.OrderBy(t => t), signers.OrderBy(t => t));
            }
        }

        [Fact]
        public void SignatureJobSignsPdf()
        {
            using (var env = new ServiceEnvironment())
            {
                var user = env.AddUser("pdf-signer");
                // No OutputFileExtension is set: the signed PDF keeps its name in the output
                // folder.
                var job = env.AddJob(JobType.Signature, new JobParams { InputFileExtension = "pdf", SignatureType = SignatureType.Pdf }, null, user);

                env.Run(job, () =>
                {
                    ServiceEnvironment.Drop(job.In, "form.pdf", MinimalPdf());
                    ServiceEnvironment.WaitFor(() => env.Statistics(job, true) == 1);
                });

                Assert.False(File.Exists(Path.Combine(job.In, "form.pdf")));
                var signed = File.ReadAllBytes(Path.Combine(job.Out, "form.pdf"));
                // ISO-8859-1 maps each byte to one char, so string indexes equal the byte offsets
                // the ByteRange numbers refer to.
                var text = Encoding.GetEncoding("ISO-8859-1").GetString(signed);
                // Takes the last ByteRange in the file; its four numbers give the offset and
                // length of the part before the signature hex string and of the part after it.
                var range = Regex.Matches(text, @"/ByteRange\s*\[\s*(\d+)\s+(\d+)\s+(\d+)\s+(\d+)\s*\]").Cast<Match>().Last().Groups;
                int Number(int i) => int.Parse(range[i].Value);
                // Example: [0 100 300 50] gives bytes 0–99 plus 300–349, which is the signed
                // content without the Contents value.
                var content = signed.Skip(Number(1)).Take(Number(2)).Concat(signed.Skip(Number(3)).Take(Number(4))).ToArray();
                // The <hex> string lies between the ranges: starting at b+1 skips '<', and the
                // length c-b-2 drops both brackets. With b=100 and c=300, that is 198 chars from
                // index 101.
                var hex = text.Substring(Number(2) + 1, Number(3) - Number(2) - 2);
                // Two hex chars make one byte; trailing zero padding is cut off later by
                // CheckDetached using the DER length.
                var der = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
                Assert.Equal(new[] { user.Certificate.Thumbprint }, CheckDetached(content, der));
            }
        }

        [Fact]
        public void FileOfAnotherExtensionGoesToTheErrorFolder()
        {
            using (var env = new ServiceEnvironment())
            {
                var user = env.AddUser("careful-signer");
                var job = env.AddJob(JobType.Signature, new JobParams { InputFileExtension = "txt", OutputFileExtension = "sig", SignatureType = SignatureType.Cades }, null, user);

                env.Run(job, () =>
                {
                    ServiceEnvironment.Drop(job.In, "notes.doc", Data);
                    // The file fails the extension check, so the count for false rises and the
                    // file is moved unchanged to the error folder.
                    ServiceEnvironment.WaitFor(() => env.Statistics(job, false) == 1);
                });

                Assert.Equal(Data, File.ReadAllBytes(Path.Combine(job.Err, "notes.doc")));
                Assert.Empty(Directory.GetFiles(job.Out));
            }
        }

        [Fact]
        public void EncryptionJobEncryptsForTheReceiverAndDeletesTheSource()
        {
            using (var env = new ServiceEnvironment())
            {
                var sender = env.AddUser("sender");
                var receiver = env.AddUser("receiver", "4321");
                var job = env.AddJob(JobType.Encryption, new JobParams
                {
                    InputFileExtension = "txt",
                    OutputFileExtension = "enc",
                    ReceiverCertificateIds = new List<string> { receiver.CertificateId.ToString() }
                }, null, sender);

                env.Run(job, () =>
                {
                    ServiceEnvironment.Drop(job.In, "secret.txt", Data);
                    ServiceEnvironment.WaitFor(() => env.Statistics(job, true) == 1);
                });

                Assert.Empty(Directory.GetFiles(job.In));
                var encrypted = File.ReadAllBytes(Path.Combine(job.Out, "secret.txt.enc"));
                using (var scope = env.Container.BeginScope())
                {
                    // Decrypts with the receiver's certificate id and PIN; the result is base64
                    // text.
                    var decrypted = scope.GetInstance<IDssControllManager>().DecryptAsync(receiver.Login, string.Empty, encrypted, receiver.CertificateId, receiver.Pin).Result;
                    Assert.Equal(Data, Convert.FromBase64String(decrypted));
                }
            }
        }

        [Fact]
        public void DecryptionJobDecryptsAndTransfersTheSource()
        {
            using (var env = new ServiceEnvironment())
            {
                var reader = env.AddUser("reader");
                // With Transfer, the encrypted source ends up in the output folder beside the
                // decrypted file.
                var job = env.AddJob(JobType.Decryption, new JobParams { InputFileExtension = "enc", OutputFiles = OutputFilesTypes.Transfer }, null, reader);
                var encrypted = Encrypt(env, reader, reader);

                env.Run(job, () =>
                {
                    ServiceEnvironment.Drop(job.In, "letter.txt.enc", encrypted);
                    ServiceEnvironment.WaitFor(() => env.Statistics(job, true) == 1);
                });

                Assert.Empty(Directory.GetFiles(job.In));
                Assert.Equal(Data, File.ReadAllBytes(Path.Combine(job.Out, "letter.txt")));
                Assert.Equal(encrypted, File.ReadAllBytes(Path.Combine(job.Out, "letter.txt.enc")));
            }
        }

        [Fact]
        public void FileNoCertificateCanDecryptGoesToTheErrorFolder()
        {
            using (var env = new ServiceEnvironment())
            {
                var reader = env.AddUser("reader");
                var stranger = env.AddUser("stranger");
                // Although Remove is set, a file that cannot be decrypted is kept in the error
                // folder and nothing is written to the output folder.
                var job = env.AddJob(JobType.Decryption, new JobParams { InputFileExtension = "enc", OutputFiles = OutputFilesTypes.Remove }, null, reader);

                env.Run(job, () =>
                {
                    ServiceEnvironment.Drop(job.In, "alien.txt.enc", Encrypt(env, stranger, stranger));
                    ServiceEnvironment.WaitFor(() => env.Statistics(job, false) == 1);
                });

                Assert.True(File.Exists(Path.Combine(job.Err, "alien.txt.enc")));
                Assert.Empty(Directory.GetFiles(job.Out));
            }
        }

        /// <summary>
        /// Encrypts Data as the sender for the receiver's raw certificate and decodes the base64
        /// result into bytes.
        /// </summary>
        private static byte[] Encrypt(ServiceEnvironment env, TestUser sender, TestUser receiver)
        {
            using (var scope = env.Container.BeginScope())
            {
                var encrypted = scope.GetInstance<IDssControllManager>().EncryptAsync(sender.Login, string.Empty, Data, new List<byte[]> { receiver.Certificate.RawData }).Result;
                return Convert.FromBase64String(encrypted);
            }
        }

        /// <summary>
        /// Проверяет отсоединённую подпись CMS и возвращает отпечатки сертификатов подписантов
        /// </summary>
        internal static IEnumerable<string> CheckDetached(byte[] data, byte[] signature)
        {
            // DER length: if the second byte is below 0x80, it is the length itself. Otherwise its
            // low 7 bits count the big-endian length bytes that follow. Example: 30 82 01 2C gives
            // 2 length bytes, length 300 and header 4, so 304 bytes are decoded and any trailing
            // bytes are dropped.
            var length = signature[1] < 0x80 ? signature[1] : signature.Skip(2).Take(signature[1] & 0x7f).Aggregate(0, (n, b) => n * 256 + b);
            var header = signature[1] < 0x80 ? 2 : 2 + (signature[1] & 0x7f);
            // true marks the signature as detached, with data supplied as the content.
            var cms = new SignedCms(new ContentInfo(data), true);
            cms.Decode(signature.Take(header + length).ToArray());
            // true checks only the signatures, not certificate chains or validity.
            cms.CheckSignature(true);
            // Returns one thumbprint per SignerInfo, in their order.
            return cms.SignerInfos.Cast<SignerInfo>().Select(s => s.Certificate.Thumbprint).ToList();
        }

        /// <summary>
        /// Одностраничный PDF с верной таблицей xref
        /// </summary>
        internal static byte[] MinimalPdf()
        {
            // Objects are numbered from 1 in array order: catalog, page tree, page.
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                // The offset is recorded before writing; ASCII makes char count equal byte offset,
                // so object 1 starts at 9, right after "%PDF-1.4\n".
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            var xref = pdf.Length;
            // The xref section covers objects 0 to n: entry 0 is free with generation 65535, and
            // each object then gets a 10-digit offset in a 20-byte entry ending in space and
            // newline.
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append($"{o:D10} 00000 n \n"));
            // Size is n+1 to count object 0; startxref gives the byte offset of the xref keyword.
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }
}
