using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.WebController.Enums;
using DSS.AutoSigner.WebController.Managers;
using DSS.AutoSigner.WebController.Models;
using LightInject;
using Xunit;

namespace DSS.AutoSigner.Service.Tests
{
    /// <summary>
    /// Задача проверки подписи: VerificationController, SvsWsHttpChannel и ServiceMetadataLoader против заменителя SVS
    /// (ASM_SVS_STANDIN) на 127.0.0.1; подписи создаёт заменитель DSS через клиент DSS службы
    /// </summary>
    public class VerificationTests : IDisposable
    {
        private static readonly byte[] Data = Encoding.UTF8.GetBytes("Акт сверки № 7");

        /// <summary>
        /// A field initializer runs before the constructor body, so env.Container is ready when the
        /// constructor uses it.
        /// </summary>
        private readonly ServiceEnvironment env = new ServiceEnvironment();
        private readonly Process svs;
        private readonly TestUser user;

        public VerificationTests()
        {
            var standIn = Environment.GetEnvironmentVariable("ASM_SVS_STANDIN")
                ?? throw new InvalidOperationException("ASM_SVS_STANDIN не задан: тесты запускаются через run-tests.sh");
            var address = $"http://127.0.0.1:{ServiceEnvironment.FreePort()}/SVS/Service.svc";
            svs = Process.Start(new ProcessStartInfo("mono", $"{standIn} --address {address}") { RedirectStandardOutput = true, UseShellExecute = false });
            if (!svs.StandardOutput.ReadLineAsync().Wait(TimeSpan.FromSeconds(30)))
            {
                throw new InvalidOperationException("Заменитель SVS не запустился");
            }

            // The address is changed on the configuration object and persisted with
            // SaveConfiguration.
            var configuration = env.Container.GetInstance<AutoSignerConfigurationManager>();
            configuration.DssConfiguration.SvsServiceAddress = address;
            configuration.SaveConfiguration();

            user = env.AddUser("verifier");
        }

        [Fact]
        public void VerifiedDetachedPairGoesToOutputFolder()
        {
            var job = AddDetachedJob();
            ServiceEnvironment.Drop(job.In, "data", Data);
            // The detached signature carries the "sig" extension the job expects and names its
            // data file by dropping that extension.
            ServiceEnvironment.Drop(job.In, "data.sig", Sign(user, Data, pdf: false));

            // The job runs until one success row is recorded in Statistics.
            env.Run(job, () => ServiceEnvironment.WaitFor(() => env.Statistics(job, true) == 1));

            // With OutputFiles All, both the unchanged data and its signature land in Out, leaving
            // In and Err empty.
            Assert.Equal(Data, File.ReadAllBytes(Path.Combine(job.Out, "data")));
            Assert.True(File.Exists(Path.Combine(job.Out, "data.sig")));
            Assert.Empty(Directory.GetFiles(job.In));
            Assert.Empty(Directory.GetFiles(job.Err));
        }

        [Fact]
        public void TamperedPairGoesToErrorFolder()
        {
            var job = AddDetachedJob();
            var signature = Sign(user, Data, pdf: false);
            // The signature is made over "№ 7" but the dropped data reads "№ 8", so verification
            // has to fail.
            ServiceEnvironment.Drop(job.In, "data", Encoding.UTF8.GetBytes("Акт сверки № 8"));
            ServiceEnvironment.Drop(job.In, "data.sig", signature);

            env.Run(job, () => ServiceEnvironment.WaitFor(() => File.Exists(Path.Combine(job.Err, "data")) && File.Exists(Path.Combine(job.Err, "data.sig"))));

            Assert.Equal(1, env.Statistics(job, false));
            Assert.Empty(Directory.GetFiles(job.Out));
        }

        [Fact]
        public void PdfJobPassesOnlySignersWithValidPowerOfAttorney()
        {
            var stranger = env.AddUser("stranger");
            var former = env.AddUser("former");
            var now = DateTime.UtcNow;
            var jobParams = new JobParams { InputFileExtension = "pdf", SignatureType = SignatureType.Pdf };
            // The user's thumbprint is lowercased, while Thumbprint returns uppercase hex, so
            // matching must ignore case. former's window ended yesterday, and stranger is not
            // listed at all.
            jobParams.AdditionalInfo.SignerCertificateThumbprints = new List<CertiicatePowerOfAttorney>
            {
                new CertiicatePowerOfAttorney { CertificateThumbprint = user.Certificate.Thumbprint.ToLowerInvariant(), NotBefore = now.AddDays(-1), NotAfter = now.AddDays(1) },
                new CertiicatePowerOfAttorney { CertificateThumbprint = former.Certificate.Thumbprint, NotBefore = now.AddDays(-30), NotAfter = now.AddDays(-1) }
            };
            var job = env.AddJob(JobType.Verification, jobParams, null, user);
            ServiceEnvironment.Drop(job.In, "attorney.pdf", Sign(user, JobTests.MinimalPdf(), pdf: true));
            ServiceEnvironment.Drop(job.In, "stranger.pdf", Sign(stranger, JobTests.MinimalPdf(), pdf: true));
            ServiceEnvironment.Drop(job.In, "former.pdf", Sign(former, JobTests.MinimalPdf(), pdf: true));

            // Waits until all three files have a Statistics row and In is empty.
            env.Run(job, () => ServiceEnvironment.WaitFor(() => env.Statistics(job, true) + env.Statistics(job, false) == 3 && Directory.GetFiles(job.In).Length == 0));

            // Names sorts by ordinal, so the expected arrays are in a fixed order.
            Assert.Equal(new[] { "attorney.pdf" }, Names(job.Out));
            Assert.Equal(new[] { "former.pdf", "stranger.pdf" }, Names(job.Err));
        }

        private TestJob AddDetachedJob()
        {
            return env.AddJob(JobType.Verification,
                new JobParams { InputFileExtension = "sig", SignatureType = SignatureType.Detached, OutputFiles = OutputFilesTypes.All }, null, user);
        }

        // Подпись тем же клиентом DSS, что и у задачи подписи
        private byte[] Sign(TestUser signer, byte[] data, bool pdf)
        {
            using (var scope = env.Container.BeginScope())
            {
                var dss = scope.GetInstance<IDssControllManager>();
                // PDF content is signed with SignPdfAsync and anything else with SignCadesAsync.
                // The call blocks on Result, and the base64 reply is decoded to bytes.
                var signature = pdf
                    ? dss.SignPdfAsync(signer.Login, string.Empty, data, signer.CertificateId, signer.Pin, null).Result
                    : dss.SignCadesAsync(signer.Login, string.Empty, data, signer.CertificateId, signer.Pin, null).Result;
                return Convert.FromBase64String(signature);
            }
        }

        private static string[] Names(string folder)
        {
            var names = Array.ConvertAll(Directory.GetFiles(folder), Path.GetFileName);
            Array.Sort(names, StringComparer.Ordinal);
            return names;
        }

        public void Dispose()
        {
            svs.Kill();
            svs.WaitForExit();
            svs.Dispose();
            env.Dispose();
        }
    }
}
