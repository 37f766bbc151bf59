/*
 * Runs the built service as a real process under mono-service and checks what it does from
 * outside. The polling test creates jobs in the test database, drops files into job folders and
 * watches error folders and Jobs rows while the service runs. It then stops the service with
 * SIGTERM and checks the exit code and the status file. Other tests run installutil on the
 * executable and start the service against a database that does not exist. ServiceProcess copies
 * the test output folder into <root>/Service, keeps the lock and status files in <root>, and
 * passes the status file path through ASM_SCM_STATUS_FILE.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using DSS.AutoSigner.WebController.Enums;
using DSS.AutoSigner.WebController.Models;
using Xunit;

namespace DSS.AutoSigner.Service.Tests
{
    /// <summary>
    /// Служба целиком под mono-service: установка &lt;root&gt;/Service и &lt;root&gt;/Config.xml, опрос базы, остановка, код выхода
    /// </summary>
    public class ServiceProcessTests
    {
        /// <summary>
        /// The jobs accept only "txt" input, so this content dropped as ".bin" is moved to Err by
        /// any job that is running.
        /// </summary>
        private static readonly byte[] Probe = Encoding.UTF8.GetBytes("не тот формат");

        [Fact]
        public void PollingStopsDeletedChangedAndExpiredJobs()
        {
            using (var env = new ServiceEnvironment())
            {
                var user = env.AddUser("poller");
                var jobParams = new JobParams { InputFileExtension = "txt" };
                var deleted = env.AddJob(JobType.Encryption, jobParams, null, user);
                var changed = env.AddJob(JobType.Encryption, jobParams, null, user);
                // EndingTime one minute in the past, so this job's only user has already expired.
                var expired = env.AddJob(JobType.Encryption, jobParams, DateTime.UtcNow.AddMinutes(-1), user);
                // у второго пользователя срок истёк, у первого ещё нет или не ограничен: задача работает до самого позднего срока
                var second = env.AddUser("poller2");
                // These two jobs have two users. The first user ends in an hour for one job and
                // has no limit for the other.
                var laterEnding = env.AddJob(JobType.Encryption, jobParams, DateTime.UtcNow.AddHours(1), user, second);
                var unlimited = env.AddJob(JobType.Encryption, jobParams, null, user, second);
                // Sets only the second user's EndingTime to a past date in both task payloads. The
                // user id is quoted in the JSON path because it is a GUID containing dashes.
                env.Database.Execute("UPDATE Tasks SET Payload = JSON_SET(Payload, CONCAT('$.\"', @user, '\".EndingTime'), '2020-01-01T00:00:00Z') WHERE Id IN (@a, @b)",
                    ("@user", second.Id), ("@a", laterEnding.Job.TaskId), ("@b", unlimited.Job.TaskId));

                // The service gets the test database's root, so it reads that database's
                // Config.xml.
                using (var service = new ServiceProcess(env.Database.Root))
                {
                    // файл не того расширения уходит в каталог ошибок: так видно, что задача выполняется
                    ServiceEnvironment.Drop(deleted.In, "probe.bin", Probe);
                    ServiceEnvironment.Drop(changed.In, "probe.bin", Probe);
                    // Probes reaching both Err folders show that the service has started those two
                    // jobs.
                    ServiceEnvironment.WaitFor(() => File.Exists(Path.Combine(deleted.Err, "probe.bin")) && File.Exists(Path.Combine(changed.Err, "probe.bin")));
                    // The expired job is expected to end in State InProgress with TaskId cleared.
                    ServiceEnvironment.WaitFor(() => (long)env.Database.Scalar("SELECT COUNT(*) FROM Jobs WHERE Id = @id AND State = 'InProgress' AND TaskId IS NULL", ("@id", expired.Job.Id)) == 1);

                    // изменённая задача перезапускается с новыми параметрами (изменение задачи обновляет CreationTime)
                    var newIn = Directory.CreateDirectory(Path.Combine(changed.In, "new")).FullName;
                    env.Database.Execute("DELETE FROM Jobs WHERE Id = @id", ("@id", deleted.Job.Id));
                    // Bumping CreationTime marks the job as changed, next to the new InFolderPath.
                    env.Database.Execute("UPDATE Jobs SET InFolderPath = @in, CreationTime = UTC_TIMESTAMP(6) WHERE Id = @id", ("@id", changed.Job.Id), ("@in", newIn));
                    ServiceEnvironment.Drop(newIn, "second.bin", Probe);
                    // second.bin reaching Err shows that the restarted job watches the new folder.
                    ServiceEnvironment.WaitFor(() => File.Exists(Path.Combine(changed.Err, "second.bin")));

                    // задачи, удалённые и просроченные, больше не обрабатывают файлы
                    ServiceEnvironment.Drop(deleted.In, "second.bin", Probe);
                    ServiceEnvironment.Drop(expired.In, "second.bin", Probe);
                    // A fixed wait is used because the check is that nothing happens. WaitFor
                    // cannot wait for an absence.
                    Thread.Sleep(3000);
                    Assert.True(File.Exists(Path.Combine(deleted.In, "second.bin")));
                    Assert.True(File.Exists(Path.Combine(expired.In, "second.bin")));
                    // Both jobs keep Completed and their TaskId because one user is still in time.
                    // Scalar must return a boxed long to equal 2L.
                    Assert.Equal(2L, env.Database.Scalar("SELECT COUNT(*) FROM Jobs WHERE Id IN (@a, @b) AND State = 'Completed' AND TaskId IS NOT NULL",
                        ("@a", laterEnding.Job.Id), ("@b", unlimited.Job.Id)));

                    // база недоступна во время опроса: служба продолжает работу и затем запускает новые задачи
                    env.Database.Execute("RENAME TABLE Jobs TO JobsAway");
                    Thread.Sleep(3000);
                    env.Database.Execute("RENAME TABLE JobsAway TO Jobs");
                    // A job added after the table returns must still be picked up, which shows
                    // that polling resumed.
                    var added = env.AddJob(JobType.Encryption, jobParams, null, user);
                    ServiceEnvironment.Drop(added.In, "probe.bin", Probe);
                    ServiceEnvironment.WaitFor(() => File.Exists(Path.Combine(added.Err, "probe.bin")));

                    // Stop sends SIGTERM and returns the exit code. The status file must show the
                    // service reached SERVICE_RUNNING.
                    Assert.Equal(0, service.Stop());
                    Assert.Contains("SERVICE_RUNNING", File.ReadAllText(service.StatusFile));
                }
            }
        }

        [Fact]
        public void InstallUtilRunsTheProjectInstaller()
        {
            // installutil.exe лежит рядом с mscorlib.dll профиля 4.5 Mono
            var installUtilPath = Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), "installutil.exe");
            // The executable name is relative, so it is resolved against WorkingDirectory, the
            // test output folder.
            var start = new ProcessStartInfo("mono", $"{installUtilPath} DSS.AutoSigner.Service.exe")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
            };
            using (var installUtil = Process.Start(start))
            {
                // Output is read to the end before waiting, so a full stdout pipe cannot block the
                // child.
                var output = installUtil.StandardOutput.ReadToEnd();
                installUtil.WaitForExit();

                Assert.Equal(0, installUtil.ExitCode);
                Assert.Contains("OnCommitted", output);
            }
        }

        [Fact]
        public void StartWithoutDatabaseEndsWithExitCode2()
        {
            // If the variable is unset, Data Source is left empty.
            var socket = Environment.GetEnvironmentVariable("ASM_TEST_MYSQL_SOCKET");
            // A unique root under the temp folder, removed in finally.
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "asm_" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                // Config.xml carries only a connection string to the catalog no_such_database.
                File.WriteAllText(Path.Combine(root, "Config.xml"),
                    $"<AutoSignerConfiguration Version=\"1.0.0.0\"><ConnectionString>Data Source={socket};Initial Catalog=no_such_database;User ID=root;Password=</ConnectionString></AutoSignerConfiguration>");
                using (var service = new ServiceProcess(root))
                {
                    // Within 60 seconds the service must exit with code 2, never report
                    // SERVICE_RUNNING and leave no lock file.
                    Assert.True(service.Process.WaitForExit(60000));
                    Assert.Equal(2, service.Process.ExitCode);
                    Assert.DoesNotContain("SERVICE_RUNNING", File.ReadAllText(service.StatusFile));
                    Assert.False(File.Exists(service.LockFile));
                }
            }
            finally
            {
                // Runs after ServiceProcess has been disposed, because the using block sits inside
                // try.
                Directory.Delete(root, true);
            }
        }
    }

    /// <summary>
    /// mono-service на копии выходного каталога тестов в &lt;root&gt;/Service (в нём служба и заменитель диспетчера служб);
    /// Config.xml служба находит в &lt;root&gt;
    /// </summary>
    internal sealed class ServiceProcess : IDisposable
    {
        public ServiceProcess(string root)
        {
            var service = Directory.CreateDirectory(Path.Combine(root, "Service")).FullName;
            // Only top-level files of the output folder are copied. File.Copy throws on a name
            // that already exists, so each root can hold one ServiceProcess.
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                File.Copy(file, Path.Combine(service, Path.GetFileName(file)));
            }
            StatusFile = Path.Combine(root, "scm.log");
            LockFile = Path.Combine(root, "cpasm.lock");
            // --no-daemon keeps mono-service in the foreground, so Process is the service itself
            // and its exit code is the service's. -d sets the service folder and -l the lock file.
            var start = new ProcessStartInfo("mono-service", $"--no-daemon -d:{service} -l:{LockFile} DSS.AutoSigner.Service.exe") { UseShellExecute = false };
            start.EnvironmentVariables["ASM_SCM_STATUS_FILE"] = StatusFile;
            Process = Process.Start(start);
        }

        public Process Process { get; }
        public string StatusFile { get; }
        public string LockFile { get; }

        /// <summary>
        /// Останавливает службу сигналом SIGTERM, как mono-service ожидает; возвращает код выхода
        /// </summary>
        public int Stop()
        {
            // kill with no signal option sends SIGTERM.
            using (var kill = Process.Start("kill", Process.Id.ToString()))
            {
                kill.WaitForExit();
            }
            // Fails the test if the service does not exit within 60 seconds after the signal.
            Assert.True(Process.WaitForExit(60000));
            return Process.ExitCode;
        }

        public void Dispose()
        {
            // Kills the service only if it is still running, for example after a failed assertion.
            if (!Process.HasExited)
            {
                Process.Kill();
            }
            Process.Dispose();
        }
    }
}
