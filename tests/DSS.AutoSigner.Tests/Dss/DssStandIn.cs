using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using DSS.AutoSigner.WebController.Configuration;
using LightInject;
using Newtonsoft.Json;

namespace DSS.AutoSigner.Tests.Dss
{
    /// <summary>
    /// Заменитель DSS (ASM_DSS_STANDIN) на свободном порту 127.0.0.1 и база МАП, в конфигурации которой DssHostName указывает на него
    /// </summary>
    public sealed class DssStandIn : IDisposable
    {
        /// <summary>
        /// A field initializer, so the unique data folder exists before the constructor starts the
        /// server in it.
        /// </summary>
        private readonly string data = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dss_" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly Process server;

        public DssStandIn()
        {
            // Port 0 lets the OS pick a free loopback port. The listener is released so the server
            // can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            server = Start($"serve --data {data} --port {port}");
            if (!server.StandardOutput.ReadLineAsync().Wait(TimeSpan.FromSeconds(30)))
            {
                throw new InvalidOperationException("Заменитель DSS не запустился");
            }

            var configuration = new { DssHostName = $"http://127.0.0.1:{port}", SsAppName = "SignServer", StsAppName = "STS", OauthClientId = "autosigner" };
            // Only the DssConfiguration row is rewritten, and its whole JSON value is replaced.
            Database.Execute("UPDATE Configuration SET Value = @value WHERE Name = 'DssConfiguration'", ("@value", JsonConvert.SerializeObject(configuration)));
            Container = WebControllerTests.CreateContainer(Database.ConfigPath);
        }

        public TestDatabase Database { get; } = new TestDatabase();

        public ServiceContainer Container { get; }

        /// <summary>
        /// Resolved from the container on each access.
        /// </summary>
        public AutoSignerConfigurationManager ConfigurationManager => Container.GetInstance<AutoSignerConfigurationManager>();

        /// <summary>
        /// Выпускает сертификат пользователю командой issue заменителя
        /// </summary>
        public (int Id, X509Certificate2 Certificate) Issue(string login, string pin)
        {
            using (var issue = Start($"issue --data {data} --user {login} --pin {pin}"))
            {
                // The output is "<certificate id> <base64 certificate>". It is read to the end
                // before waiting so a full pipe cannot block the child.
                var parts = issue.StandardOutput.ReadToEnd().Trim().Split(' ');
                issue.WaitForExit();
                return (int.Parse(parts[0]), X509CertificateLoader.LoadCertificate(Convert.FromBase64String(parts[1])));
            }
        }

        private static Process Start(string arguments)
        {
            var standIn = Environment.GetEnvironmentVariable("ASM_DSS_STANDIN")
                ?? throw new InvalidOperationException("ASM_DSS_STANDIN не задан: тесты запускаются через run-tests.sh");
            return Process.Start(new ProcessStartInfo("dotnet", $"{standIn} {arguments}") { RedirectStandardOutput = true, UseShellExecute = false });
        }

        public void Dispose()
        {
            server.Kill();
            server.WaitForExit();
            server.Dispose();
            Database.Dispose();
            // The folder is deleted after the server has exited.
            Directory.Delete(data, true);
        }
    }
}
