/*
 * Tests for the web controller. Database tests build a TestDatabase, seed or save data, then
 * resolve managers from a LightInject container set up like the service host but reading the test
 * Config.xml. The remaining tests check the DateTime comparison and output file naming helpers
 * without a database.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DSS.AutoSigner.Diagnostics;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.WebController.Helpers;
using DSS.AutoSigner.WebController.Infrastructure.Extensions.CustomExtensions;
using DSS.AutoSigner.WebController.Managers;
using LightInject;
using Xunit;

namespace DSS.AutoSigner.Tests
{
    public class WebControllerTests
    {
        /// <summary>
        /// Ignores the requested file name and always returns the path it was built with, so
        /// managers read the test's Config.xml.
        /// </summary>
        private sealed class FixedConfigFileProvider : IConfigFileProvider
        {
            private readonly string path;

            public FixedConfigFileProvider(string path)
            {
                this.path = path;
            }

            public string LoadConfig(string fileName)
            {
                return path;
            }
        }

        /// <summary>
        /// Each call builds a separate container, so managers from two calls share no in-memory
        /// state, and the fixed provider makes them load configPath.
        /// </summary>
        internal static ServiceContainer CreateContainer(string configPath)
        {
            var container = new ServiceContainer();
            var builder = new AsmServiceHostBuilder();
            builder.Initialize(container, "Asm", "Tests");
            builder.UseLogging();
            builder.UseManagersAsm(new FixedConfigFileProvider(configPath));
            return container;
        }

        private static void AddJob(TestDatabase db, string id, string state, string taskId)
        {
            // Fills all twelve Jobs columns by position; only id, state and task id vary, and a
            // null taskId is stored as SQL NULL.
            db.Execute("INSERT INTO Jobs VALUES (@id, 'job', 'Signature', @state, @taskId, UTC_TIMESTAMP(6), NULL, '/in', '/out', '/err', 1, '{}')",
                ("@id", id), ("@state", state), ("@taskId", taskId));
        }

        [Fact]
        public async Task ActiveJobsAreConfirmedJobsWithTask()
        {
            using (var db = new TestDatabase())
            {
                // Only the Completed job that has a task id is expected back: awaiting is excluded
                // by its InProgress state and stopped by its missing task.
                AddJob(db, "running", "Completed", "task1");
                AddJob(db, "awaiting", "InProgress", "task2");
                AddJob(db, "stopped", "Completed", null);

                var jobs = await CreateContainer(db.ConfigPath).GetInstance<IJobManager>().GetAllActiveJobsAsync();

                Assert.Equal(new[] { "running" }, jobs.Select(j => j.Id));
                Assert.Equal("task1", jobs[0].TaskId);
            }
        }

        [Fact]
        public void SavedSectionIsReadBackByFreshManager()
        {
            using (var db = new TestDatabase())
            {
                var manager = CreateContainer(db.ConfigPath).GetInstance<AutoSignerConfigurationManager>();
                manager.AsmConfiguration.JobStopTimeOut = TimeSpan.FromSeconds(42);
                manager.FrontendConfiguration = new FrontendConfiguration { ReactAppApiHost = "asm.example" };
                manager.SaveConfiguration();

                // A second container forces the values to come from storage rather than from the
                // first manager's memory; AsmDbResponseTime was not set in this test, so 10
                // seconds is the value it loads with.
                var fresh = CreateContainer(db.ConfigPath).GetInstance<AutoSignerConfigurationManager>();
                Assert.True(fresh.LoadConfiguration());
                Assert.Equal(TimeSpan.FromSeconds(42), fresh.AsmConfiguration.JobStopTimeOut);
                Assert.Equal(TimeSpan.FromSeconds(10), fresh.AsmConfiguration.AsmDbResponseTime);
                Assert.Equal("asm.example", fresh.FrontendConfiguration.ReactAppApiHost);
            }
        }

        [Fact]
        public void LoadConfigurationFailsForMissingFileAndUnreachableDatabase()
        {
            // With a path that does not exist, loading fails with exactly one error, and that
            // error names the path.
            var missing = CreateContainer("/nonexistent/Config.xml").GetInstance<AutoSignerConfigurationManager>();
            Assert.False(missing.LoadConfiguration());
            Assert.Contains("/nonexistent/Config.xml", missing.Errors.Single().Message);

            using (var db = new TestDatabase())
            {
                // Config.xml is rewritten to point at a socket that does not exist; Dispose still
                // drops the real database because it uses its own ConnectionString.
                System.IO.File.WriteAllText(db.ConfigPath,
                    "<AutoSignerConfiguration><ConnectionString>Data Source=/nonexistent/mysqld.sock;Initial Catalog=asm;User ID=root;Password=</ConnectionString></AutoSignerConfiguration>");
                var unreachable = CreateContainer(db.ConfigPath).GetInstance<AutoSignerConfigurationManager>();
                Assert.False(unreachable.LoadConfiguration());
                Assert.StartsWith("Не удалось загрузить конфигурацию из базы данных", unreachable.Errors.Single().Message);
            }
        }

        [Fact]
        public void SafeCompareNormalisesKindAndTreatsMissingAsLatest()
        {
            var utc = new DateTime(2026, 1, 1, 12, 0, 0, DateTimeKind.Utc);
            // The same clock value with Unspecified kind or converted to local time compares
            // equal, so the kind is normalised before comparing; a null argument sorts after any
            // date.
            Assert.Equal(0, utc.SafeCompare(DateTime.SpecifyKind(utc, DateTimeKind.Unspecified)));
            Assert.Equal(0, utc.SafeCompare(utc.ToLocalTime()));
            Assert.True(utc.SafeCompare(utc.AddSeconds(1)) < 0);
            Assert.True(utc.SafeCompare(null) < 0);
        }

        [Fact]
        public void OutputFileNameAddsExtensionWithOrWithoutDot()
        {
            // A dot is added when the extension lacks one and is not doubled when it is present;
            // an empty extension leaves the name unchanged.
            Assert.Equal("a.txt.sig", OutputFileExtensionHelper.GetNewFileNameWithExtensionFormat("a.txt", "sig"));
            Assert.Equal("a.txt.sig", OutputFileExtensionHelper.GetNewFileNameWithExtensionFormat("a.txt", ".sig"));
            Assert.Equal("a.txt", OutputFileExtensionHelper.GetNewFileNameWithExtensionFormat("a.txt", ""));
        }
    }
}
