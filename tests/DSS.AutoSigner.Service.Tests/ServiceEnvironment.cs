using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using DSS.AutoSigner.Diagnostics;
using DSS.AutoSigner.Service.Configuration;
using DSS.AutoSigner.Service.Service;
using DSS.AutoSigner.Tests;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.WebController.Enums;
using DSS.AutoSigner.WebController.Managers;
using DSS.AutoSigner.WebController.Models;
using LightInject;
using Newtonsoft.Json;
using Xunit;

namespace DSS.AutoSigner.Service.Tests
{
    /// <summary>
    /// Тестовая база МАП, заменитель DSS (ASM_DSS_STANDIN) на свободном порту 127.0.0.1, на который указывает её конфигурация,
    /// и контейнер службы с её регистрациями
    /// </summary>
    internal sealed class ServiceEnvironment : IDisposable
    {
        /// <summary>
        /// The long-lived "serve" process. It is killed and awaited in Dispose.
        /// </summary>
        private readonly Process dss;

        public ServiceEnvironment()
        {
            // The server and the "issue" command in AddUser share the data folder under
            // Database.Root/dss, so certificates issued later are known to the running server.
            var port = FreePort();
            dss = StartDss($"serve --data {Path.Combine(Database.Root, "dss")} --port {port}");
            if (!dss.StandardOutput.ReadLineAsync().Wait(TimeSpan.FromSeconds(30)))
            {
                throw new InvalidOperationException("Заменитель DSS не запустился");
            }

            // SetConfiguration replaces the whole Value JSON of the row, so every field of the
            // section is given here.
            SetConfiguration("DssConfiguration", new { DssHostName = $"http://127.0.0.1:{port}", SsAppName = "SignServer", StsAppName = "STS", OauthClientId = "autosigner" });
            SetConfiguration("AsmConfiguration", new { AsmDbResponseTime = "00:00:01", JobStopTimeOut = "00:00:10", FileLockedTimeOut = "00:00:01" });
            // The container is created only after both Configuration rows have been rewritten.
            Container = CreateContainer(Database.ConfigPath);
        }

        /// <summary>
        /// An auto-property initializer runs before the constructor body, so Database.Root and
        /// Database.ConfigPath are already usable there.
        /// </summary>
        public TestDatabase Database { get; } = new TestDatabase();

        public ServiceContainer Container { get; }

        /// <summary>
        /// Контейнер, собранный как в DssAutoSigningService; Config.xml — тестовой базы
        /// (SvcConfigFileProvider ищет его у исполняемого файла процесса, здесь это программа запуска тестов)
        /// </summary>
        public static ServiceContainer CreateContainer(string configPath)
        {
            var container = new ServiceContainer();
            var builder = new AsmServiceHostBuilder();
            // Initializes the container with the service name "DssAutoSigningService" and the
            // version string "0", then adds the service logging and ASM registrations.
            builder.Initialize(container, "DssAutoSigningService", "0");
            builder.UseServiceLogging();
            builder.UseServiceAsm();
            // PerContainerLifetime gives one manager per container. The factory builds it from the
            // given Config.xml path and calls LoadConfiguration on first resolve.
            container.Register(f =>
            {
                var manager = new AutoSignerFileConfigurationManager(configPath, false);
                manager.LoadConfiguration();
                return manager;
            }, new PerContainerLifetime());
            return container;
        }

        public void SetConfiguration(string name, object section)
        {
            // Only an existing row is updated. If no row has this Name, the statement changes
            // nothing and raises no error.
            Database.Execute("UPDATE Configuration SET Value = @value WHERE Name = @name", ("@name", name), ("@value", JsonConvert.SerializeObject(section)));
        }

        /// <summary>
        /// Пользователь МАП с сертификатом, выпущенным заменителем DSS (строки Users и Certificates)
        /// </summary>
        public TestUser AddUser(string login, string pin = "1234")
        {
            using (var issue = StartDss($"issue --data {Path.Combine(Database.Root, "dss")} --user {login} --pin {pin}"))
            {
                // The issue output is expected as "<certificate id> <base64 certificate>". Reading
                // to the end before WaitForExit keeps the child from blocking on a full redirected
                // stdout buffer.
                var parts = issue.StandardOutput.ReadToEnd().Trim().Split(' ');
                issue.WaitForExit();
                var user = new TestUser { Id = Guid.NewGuid().ToString(), Login = login, Pin = pin, CertificateId = int.Parse(parts[0]), Certificate = new X509Certificate2(Convert.FromBase64String(parts[1])) };
                Database.Execute("INSERT INTO Users (Id, Login) VALUES (@id, @login)", ("@id", user.Id), ("@login", login));
                Database.Execute("INSERT INTO Certificates (Id, UserId, RawCertificate) VALUES (@id, @user, @raw)",
                    ("@id", user.CertificateId), ("@user", user.Id), ("@raw", parts[1]));
                return user;
            }
        }

        /// <summary>
        /// Запущенная задача (State = Completed) с заявкой от пользователей и каталогами In, Out, Err
        /// </summary>
        public TestJob AddJob(JobType type, JobParams jobParams, DateTime? endingTime, params TestUser[] users)
        {
            // The same GUID is used as both Tasks.Id and Jobs.Id, and Jobs.TaskId points at it.
            var id = Guid.NewGuid().ToString();
            var folder = Path.Combine(Database.Root, id);
            // Payload is keyed by user Id. Each entry holds a single certificate id mapped to that
            // user's PIN, and every user gets the same endingTime. ToDictionary throws if the same
            // user is passed twice.
            var job = new TestJob
            {
                Payload = users.ToDictionary(u => u.Id, u => new JobStartRequest
                {
                    CertificateIds = new Dictionary<string, string> { [u.CertificateId.ToString()] = u.Pin },
                    EndingTime = endingTime
                }),
                In = Directory.CreateDirectory(Path.Combine(folder, "in")).FullName,
                Out = Directory.CreateDirectory(Path.Combine(folder, "out")).FullName,
                Err = Directory.CreateDirectory(Path.Combine(folder, "err")).FullName
            };
            // The task payload is the JSON of that dictionary. Tests can later change one user's
            // EndingTime with the path $."<user id>".EndingTime.
            Database.Execute("INSERT INTO Tasks (Id, Payload) VALUES (@id, @payload)", ("@id", id), ("@payload", JsonConvert.SerializeObject(job.Payload)));
            // The row starts in State 'Completed' with a microsecond UTC CreationTime. JobType is
            // stored as the enum name and UserCount as the number of users passed.
            Database.Execute("INSERT INTO Jobs (Id, JobName, JobType, State, TaskId, CreationTime, InFolderPath, OutFolderPath, ErrFolderPath, UserCount, JobParams) " +
                "VALUES (@id, @name, @type, 'Completed', @id, UTC_TIMESTAMP(6), @in, @out, @err, @count, @params)",
                ("@id", id), ("@name", type + " job"), ("@type", type.ToString()), ("@in", job.In), ("@out", job.Out), ("@err", job.Err),
                ("@count", users.Length), ("@params", JsonConvert.SerializeObject(jobParams)));
            using (var scope = Container.BeginScope())
            {
                // The job is read back through the service's own IJobManager inside a scope,
                // blocking on the task. Job therefore holds the service's reading of these rows.
                job.Job = scope.GetInstance<IJobManager>().GetJobAsync(id).Result;
            }
            return job;
        }

        /// <summary>
        /// Выполняет задачу JobRunner'ом службы на время действия whileRunning
        /// </summary>
        public void Run(TestJob job, Action whileRunning)
        {
            var runner = new JobRunner(job.Job, job.Payload, Container);
            runner.Start();
            // Stop sits in finally, so the runner is stopped even when whileRunning throws, for
            // example when a WaitFor assertion fails.
            try
            {
                whileRunning();
            }
            finally
            {
                runner.Stop();
            }
        }

        public long Statistics(TestJob job, bool success)
        {
            // Convert.ToInt64 accepts whatever numeric type Scalar returns for COUNT(*).
            return Convert.ToInt64(Database.Scalar("SELECT COUNT(*) FROM Statistics WHERE JobId = @id AND SuccessAction = @success",
                ("@id", job.Job.Id), ("@success", success)));
        }

        /// <summary>
        /// Кладёт файл в каталог целиком (переносом), как его положил бы пользователь
        /// </summary>
        public static string Drop(string folder, string name, byte[] content)
        {
            // The content is written to a temporary file first and then moved in under its final
            // name. File.Move throws if a file with that name is already in the folder.
            var temporary = Path.GetTempFileName();
            File.WriteAllBytes(temporary, content);
            var path = Path.Combine(folder, name);
            File.Move(temporary, path);
            return path;
        }

        public static void WaitFor(Func<bool> condition, int seconds = 60)
        {
            // Polls every 100 ms until the condition holds or the deadline passes. With the
            // default 60 seconds, that is up to about 600 checks.
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition() && DateTime.UtcNow < until)
            {
                Thread.Sleep(100);
            }
            // The condition is evaluated once more for the assertion, so it must not change state
            // between calls.
            Assert.True(condition(), "Условие не выполнилось за отведённое время");
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static Process StartDss(string arguments)
        {
            // The variable holds the assembly path that is handed to "dotnet" as the program to
            // run.
            var standIn = Environment.GetEnvironmentVariable("ASM_DSS_STANDIN")
                ?? throw new InvalidOperationException("ASM_DSS_STANDIN не задан: тесты запускаются через run-tests.sh");
            // UseShellExecute must be false for RedirectStandardOutput. Callers read the readiness
            // line or the issue output from stdout.
            return Process.Start(new ProcessStartInfo("dotnet", $"{standIn} {arguments}") { RedirectStandardOutput = true, UseShellExecute = false });
        }

        public void Dispose()
        {
            Container.Dispose();
            dss.Kill();
            dss.WaitForExit();
            dss.Dispose();
            Database.Dispose();
        }
    }

    internal sealed class TestUser
    {
        public string Id { get; set; }
        public string Login { get; set; }
        public string Pin { get; set; }
        public int CertificateId { get; set; }
        public X509Certificate2 Certificate { get; set; }
    }

    /// <summary>
    /// A job created by AddJob. Payload is the same dictionary stored in Tasks and passed to
    /// JobRunner. In, Out and Err are full folder paths.
    /// </summary>
    internal sealed class TestJob
    {
        public Job Job { get; set; }
        public Dictionary<string, JobStartRequest> Payload { get; set; }
        public string In { get; set; }
        public string Out { get; set; }
        public string Err { get; set; }
    }
}
