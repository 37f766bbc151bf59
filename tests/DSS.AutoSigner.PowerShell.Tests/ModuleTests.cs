/*
 * Runs the DSS.AutoSigner PowerShell module's cmdlets in an in-process PowerShell session. It
 * checks what they write to Config.xml and the test database, what they return and which change
 * events they raise. InstalledModule copies the built module into a temporary directory once for
 * the whole class. Each ModuleTests instance gets a fresh TestDatabase and copies its Config.xml
 * over the module's, so every test starts from that database's configuration. Run imports the
 * module by dll path, executes a script and collects output, errors, warnings and change messages.
 * Several tests then use ResolveHandlersLeft to check that the module left no resolve handlers
 * registered.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using DSS.AutoSigner.Tests;
using Xunit;

namespace DSS.AutoSigner.PowerShell.Tests
{
    /// <summary>
    /// Модуль, установленный как у пользователя: &lt;root&gt;/PowerShell/DSS.AutoSigner.PowerShell.dll и &lt;root&gt;/Config.xml.
    /// Сборка модуля загружается в процесс один раз, поэтому каталог один на все тесты.
    /// </summary>
    public sealed class InstalledModule : IDisposable
    {
        /// <summary>
        /// Copies every file under the test output's module folder, keeping its subfolders, into
        /// Root/PowerShell of a new directory named with a GUID, so each fixture instance works on
        /// its own copy.
        /// </summary>
        public InstalledModule()
        {
            Root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "asm_ps_" + Guid.NewGuid().ToString("N"))).FullName;
            var source = Path.Combine(AppContext.BaseDirectory, "module");
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                // The relative path keeps the layout, e.g. module/x/y.dll becomes
                // Root/PowerShell/x/y.dll.
                var target = Path.Combine(Root, "PowerShell", Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        public string Root { get; }

        /// <summary>
        /// Config.xml sits in Root, one level above the folder holding the dll; tests overwrite,
        /// read and delete it here.
        /// </summary>
        public string ConfigPath => Path.Combine(Root, "Config.xml");

        public string Dll => Path.Combine(Root, "PowerShell", "DSS.AutoSigner.PowerShell.dll");

        public void Dispose()
        {
            // Recursive delete removes the copied module together with whatever Config.xml the
            // last test left.
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// xUnit builds InstalledModule once for all tests of this class and a new ModuleTests for each
    /// test, so the database is per test while the module directory and the loaded assembly are
    /// shared.
    /// </summary>
    public sealed class ModuleTests : IClassFixture<InstalledModule>, IDisposable
    {
        private readonly InstalledModule module;
        private readonly TestDatabase db = new TestDatabase();

        public ModuleTests(InstalledModule module)
        {
            this.module = module;
            // Overwrites the config left by an earlier test, or recreates it after a test deleted
            // it, with the one for this test's database.
            File.Copy(db.ConfigPath, module.ConfigPath, true);
        }

        public void Dispose()
        {
            // Only the database is disposed here; the module directory belongs to the fixture.
            db.Dispose();
        }

        private sealed class Result
        {
            public List<object> Output;
            public List<ErrorRecord> Errors;
            public List<string> Warnings;
            // Сообщения события ConfigurationChanged (15001) источника CryptoPro-DSS-AutoSigner
            public List<string> Changes;
        }

        /// <summary>
        /// EventListener also calls OnEventSourceCreated for sources that already exist when it is
        /// constructed, so events are enabled even if the module's source was created by an earlier
        /// test.
        /// </summary>
        private sealed class ChangesListener : EventListener
        {
            public List<string> Messages { get; } = new List<string>();

            protected override void OnEventSourceCreated(EventSource eventSource)
            {
                if (eventSource.Name == "CryptoPro-DSS-AutoSigner")
                {
                    // Verbose with all keywords, so no event of the source is filtered out before
                    // OnEventWritten sees it.
                    EnableEvents(eventSource, EventLevel.Verbose, EventKeywords.All);
                }
            }

            protected override void OnEventWritten(EventWrittenEventArgs eventData)
            {
                if (eventData.EventId == 15001)
                {
                    // Keeps only the second payload item, the message text; the lock guards the
                    // list because events arrive on whatever thread writes them.
                    lock (Messages) Messages.Add((string)eventData.Payload[1]);
                }
            }
        }

        /// <summary>
        /// Creates a fresh listener and runspace for each call; the listener is disposed on return,
        /// so Changes holds only the events raised during this script.
        /// </summary>
        private Result Run(string script)
        {
            using (var listener = new ChangesListener())
            using (var shell = System.Management.Automation.PowerShell.Create(InitialSessionState.CreateDefault2()))
            {
                // AddStatement makes Import-Module a separate statement that completes before the
                // script runs, so the script can call the module's cmdlets.
                shell.AddCommand("Import-Module").AddArgument(module.Dll).AddStatement().AddScript(script);
                // A failing statement does not stop the following ones, which is why one script
                // can yield several errors. BaseObject then unwraps each PSObject, so tests
                // compare plain values such as 10 or strings.
                var output = shell.Invoke();
                return new Result
                {
                    Output = output.Select(o => o.BaseObject).ToList(),
                    Errors = shell.Streams.Error.ToList(),
                    Warnings = shell.Streams.Warning.Select(w => w.Message).ToList(),
                    Changes = listener.Messages.ToList()
                };
            }
        }

        private static object Get(object item, string property)
        {
            // Reading through the PSObject adapter works for .NET objects and PowerShell custom
            // objects alike.
            return PSObject.AsPSObject(item).Properties[property].Value;
        }

        // обработчики AssemblyResolve модуля, оставшиеся в процессе после выполнения команд
        private static int ResolveHandlersLeft()
        {
            // Reads the event through its non-public static backing field; null means no handler
            // is attached, and the count is then 0.
            var handlers = (Delegate)typeof(System.Runtime.Loader.AssemblyLoadContext).GetField("AssemblyResolve", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Counts only handlers whose method is named CurrentDomainBindingRedirect, so handlers
            // added by other code do not change the result.
            return handlers?.GetInvocationList().Count(h => h.Method.Name == "CurrentDomainBindingRedirect") ?? 0;
        }

        private string Section(string name)
        {
            // Sections hold JSON text, which the tests match by substring, e.g.
            // "JobStopTimeOut":"00:00:45".
            return (string)db.Scalar($"SELECT Value FROM Configuration WHERE Name = '{name}'");
        }

        [Fact]
        public void DbConnectionIsStoredNormalisedReadBackAndUsedByTheModule()
        {
            var socket = Environment.GetEnvironmentVariable("ASM_TEST_MYSQL_SOCKET");
            var result = Run($"Set-AsmDbConnection -ConnectionString 'Server={socket};Database={db.Name};Uid=root;Pwd='; Get-AsmDbConnection; (Get-AsmProperties).DbResponseTime");

            Assert.Empty(result.Errors);
            // The stored string is normalised: Server becomes Data Source, Database becomes
            // Initial Catalog and Uid becomes User ID, and the empty Pwd is dropped. The second
            // item, 10, is DbResponseTime as the untouched test configuration holds it.
            Assert.Equal(new object[] { $"Data Source={socket};Initial Catalog={db.Name};User ID=root", 10 }, result.Output);
            // Exactly one change event, and it names the connection string.
            Assert.Contains("ConnectionString", Assert.Single(result.Changes));
            Assert.Equal(0, ResolveHandlersLeft());
        }

        [Fact]
        public void MissingConfigFileIsCreatedFromTemplateWithForce()
        {
            // Without a config file, -Force must create one from the template.
            File.Delete(module.ConfigPath);

            var result = Run($"Set-AsmDbConnection -ConnectionString '{db.ConnectionString}' -Force; Get-AsmProperties");

            Assert.Empty(result.Errors);
            var config = XDocument.Load(module.ConfigPath).Root;
            // The Version attribute must match the WebController assembly shipped beside the
            // module dll.
            var version = AssemblyName.GetAssemblyName(Path.Combine(module.Root, "PowerShell", "DSS.AutoSigner.WebController.dll")).Version;
            Assert.Equal(version.ToString(), (string)config.Attribute("Version"));
            // Created is parsed with the current culture and must lie within one minute before
            // now.
            Assert.InRange(DateTime.Now - DateTime.Parse((string)config.Attribute("Created")), TimeSpan.Zero, TimeSpan.FromMinutes(1));
            // The stored string equals the test connection string with its ";Password=" part
            // removed.
            Assert.Equal(db.ConnectionString.Replace(";Password=", ""), (string)config.Element("ConnectionString"));
            Assert.Equal(10, Get(Assert.Single(result.Output), "DbResponseTime"));
        }

        [Fact]
        public void PasswordIsHiddenInTheLoggedConnectionString()
        {
            // The test string ends in "Password=", so the appended text becomes the password
            // value. The config file must keep that value while the logged message shows it
            // masked.
            var result = Run($"Set-AsmDbConnection -ConnectionString '{db.ConnectionString}s3cret'");

            Assert.Empty(result.Errors);
            var message = Assert.Single(result.Changes);
            Assert.Contains("Password=*****", message);
            Assert.DoesNotContain("s3cret", message);
            Assert.Contains("Password=s3cret", File.ReadAllText(module.ConfigPath));
        }

        [Fact]
        public void InvalidConnectionStringIsRefusedAndConfigFileKept()
        {
            // Captured so the test can prove that refused input leaves the file text unchanged.
            var before = File.ReadAllText(module.ConfigPath);

            var result = Run("Set-AsmDbConnection -ConnectionString 'no connection string'");

            // One error, whose exception is ArgumentException or a type derived from it.
            Assert.IsAssignableFrom<ArgumentException>(Assert.Single(result.Errors).Exception);
            Assert.Equal(before, File.ReadAllText(module.ConfigPath));
            Assert.Empty(result.Changes);
        }

        [Fact]
        public void DataProtectorThumbprintIsStoredAndReadBack()
        {
            var result = Run("Set-AsmDataProtectorThumbprint -DataProtectorThumbprint 'A1B2C3'; Get-AsmDataProtectorThumbprint");

            Assert.Empty(result.Errors);
            Assert.Equal(new object[] { "A1B2C3" }, result.Output);
            Assert.Equal("A1B2C3", (string)XDocument.Load(module.ConfigPath).Root.Element("DataProtectorThumbprint"));
            Assert.Contains("DataProtectorThumbprint", Assert.Single(result.Changes));
            Assert.Equal(0, ResolveHandlersLeft());
        }

        [Fact]
        public void PropertiesAreStoredAndReadBack()
        {
            // -PassThru emits the saved object and Get-AsmProperties reads it back, so both
            // outputs are checked alike.
            var result = Run("Set-AsmProperties -DbResponseTime 15 -UserSessionTimeOut 600 -JobStopTimeOut 45 -FileLockedTimeOut 5 -PassThru; Get-AsmProperties");

            Assert.Empty(result.Errors);
            Assert.Equal(2, result.Output.Count);
            foreach (var properties in result.Output)
            {
                Assert.Equal(new object[] { 15, 600, 45, 5 },
                    new[] { "DbResponseTime", "UserSessionTimeOut", "JobStopTimeOut", "FileLockedTimeOut" }.Select(p => Get(properties, p)));
            }
            // TimeSpan values are stored as hh:mm:ss in the AsmConfiguration JSON: 45 seconds
            // gives 00:00:45. The event names the stored key AsmDbResponseTime rather than the
            // parameter name.
            Assert.Contains("\"JobStopTimeOut\":\"00:00:45\"", Section("AsmConfiguration"));
            Assert.Contains("AsmDbResponseTime", Assert.Single(result.Changes));
        }

        [Fact]
        public void BadValuesAreRefusedByParameterValidation()
        {
            // Each command fails at parameter binding: DbResponseTime 0, scheme ftp, port 0 and
            // port 65536 are all refused. Because the cmdlets never run, the default of 10 seconds
            // stays, no FrontendConfiguration value is written and no event is raised.
            var result = Run("Set-AsmProperties -DbResponseTime 0; Set-AsmFrontendProperties -ApiScheme ftp; Set-AsmFrontendProperties -ApiPort 0; Set-AsmFrontendProperties -ApiPort 65536");

            Assert.Equal(4, result.Errors.Count);
            Assert.All(result.Errors, e => Assert.StartsWith("ParameterArgumentValidationError,", e.FullyQualifiedErrorId));
            Assert.Contains("\"AsmDbResponseTime\":\"00:00:10\"", Section("AsmConfiguration"));
            Assert.Null(Section("FrontendConfiguration"));
            Assert.Empty(result.Changes);
        }

        [Fact]
        public void RoleMappingIsStoredAndReadBack()
        {
            // The comma list binds as an array, giving two user groups.
            var result = Run("Set-AsmRoleMapping -UserGroups users1,users2 -OperatorGroups operators -AuditorGroups auditors -PassThru; Get-AsmRoleMapping");

            Assert.Empty(result.Errors);
            Assert.Equal(2, result.Output.Count);
            foreach (var mapping in result.Output)
            {
                Assert.Equal(new[] { "users1", "users2" }, (IEnumerable<string>)Get(mapping, "UserGroups"));
                Assert.Equal(new[] { "operators" }, (IEnumerable<string>)Get(mapping, "OperatorGroups"));
                Assert.Equal(new[] { "auditors" }, (IEnumerable<string>)Get(mapping, "AuditorGroups"));
            }
            Assert.Contains("UserGroups", Assert.Single(result.Changes));
        }

        [Fact]
        public void AdRoleMappingIsStoredAndReadBack()
        {
            var result = Run("Set-AsmAdRoleMapping -UserGroups 'CN=Users' -OperatorGroups 'CN=Ops' -AuditorGroups 'CN=Audit' -PassThru; Get-AsmAdRoleMapping; Get-AsmRoleMapping");

            Assert.Empty(result.Errors);
            Assert.Equal(3, result.Output.Count);
            // The first two outputs come from -PassThru and Get-AsmAdRoleMapping. The third comes
            // from Get-AsmRoleMapping, whose null UserGroups shows that AD groups are kept apart
            // from the plain role mapping.
            foreach (var mapping in result.Output.Take(2))
            {
                Assert.Equal(new[] { "CN=Users" }, (IEnumerable<string>)Get(mapping, "UserGroups"));
                Assert.Equal(new[] { "CN=Ops" }, (IEnumerable<string>)Get(mapping, "OperatorGroups"));
                Assert.Equal(new[] { "CN=Audit" }, (IEnumerable<string>)Get(mapping, "AuditorGroups"));
            }
            Assert.Null(Get(result.Output[2], "UserGroups"));
            Assert.Contains("UserAdGroups", Assert.Single(result.Changes));
        }

        [Fact]
        public void WebSsoConnectionIsStoredAndReadBack()
        {
            // The credential's user name is expected back as WebSsoAppName.
            var result = Run(@"$password = ConvertTo-SecureString 'sso-pass' -AsPlainText -Force
                Set-AsmWebSsoConnection -Credential ([PSCredential]::new('asm-app', $password)) -LogoutUrl 'https://sso.local/logout' -WebSsoServiceAddress 'https://sso.local/svc' -PassThru
                Get-AsmWebSsoConnection");

            Assert.Empty(result.Errors);
            Assert.Equal(2, result.Output.Count);
            foreach (var connection in result.Output)
            {
                Assert.Equal(new object[] { "asm-app", "https://sso.local/logout", "https://sso.local/svc" },
                    new[] { "WebSsoAppName", "LogoutUrl", "WebSsoServiceAddress" }.Select(p => Get(connection, p)));
            }
            // The password is stored as plain text in the WebSsoConfiguration JSON, but the change
            // event must not contain it.
            Assert.Contains("\"WebSsoAppPass\":\"sso-pass\"", Section("WebSsoConfiguration"));
            Assert.DoesNotContain("sso-pass", Assert.Single(result.Changes));
        }

        [Fact]
        public void InvalidUrisAreRefusedAndNothingSaved()
        {
            var result = Run("Set-AsmWebSsoConnection -LogoutUrl 'not a uri'; Set-AsmWebSsoConnection -WebSsoServiceAddress 'not a uri'");

            // Messages appear in statement order; the section stays "{}", so neither command saved
            // anything.
            Assert.Equal(new[] { "Invalid LogOut URL.", "Invalid Web Sso address URL." }, result.Errors.Select(e => e.Exception.Message));
            Assert.All(result.Errors, e => Assert.Equal(ErrorCategory.InvalidArgument, e.CategoryInfo.Category));
            Assert.Equal("{}", Section("WebSsoConfiguration"));
            Assert.Empty(result.Changes);
        }

        [Fact]
        public void FrontendPropertiesAreStoredAndReadBack()
        {
            var result = Run("Set-AsmFrontendProperties -PublicUrl '/asm' -ApiScheme https -ApiHost asm.local -ApiPort 8443 -ApiPath '/api' -PathThru; Get-AsmFrontendProperties");

            Assert.Empty(result.Errors);
            Assert.Equal(2, result.Output.Count);
            foreach (var properties in result.Output)
            {
                // The port comes back as the string "8443", not as a number.
                Assert.Equal(new object[] { "/asm", "https", "asm.local", "8443", "/api" },
                    new[] { "PublicUri", "ReactAppApiScheme", "ReactAppApiHost", "ReactAppApiPort", "ReactAppApiPath" }.Select(p => Get(properties, p)));
            }
            Assert.Contains("ReactAppApiHost", Assert.Single(result.Changes));
        }

        [Fact]
        public async Task RecoveryAgentIsCreatedInDssThenFoundAndWarnsWithoutClientCertificate()
        {
            // Binding to port 0 lets the OS pick a free port, which is released again for the
            // server process to take.
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            var port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            var data = Directory.CreateDirectory(Path.Combine(db.Root, "dss")).FullName;
            // The path of the DSS server assembly comes from the environment; the test throws if
            // it is not set.
            var standIn = Environment.GetEnvironmentVariable("ASM_DSS_STANDIN")
                ?? throw new InvalidOperationException("ASM_DSS_STANDIN не задан: тесты запускаются через run-tests.sh");
            // Stdout is redirected so the test can await the server's first line.
            using (var dss = Process.Start(new ProcessStartInfo("dotnet", $"{standIn} serve --data {data} --port {port}") { RedirectStandardOutput = true }))
            {
                try
                {
                    // The first output line is taken as the sign that the server is listening;
                    // WaitAsync throws TimeoutException after 30 seconds.
                    await dss.StandardOutput.ReadLineAsync().WaitAsync(TimeSpan.FromSeconds(30));
                    // Points the module's DSS settings at this server; the STS app name matches
                    // the /STS path queried below.
                    db.Execute("UPDATE Configuration SET Value = @value WHERE Name = 'DssConfiguration'",
                        ("@value", $"{{\"DssHostName\":\"http://127.0.0.1:{port}\",\"SsAppName\":\"SignServer\",\"StsAppName\":\"STS\",\"OauthClientId\":\"autosigner\"}}"));

                    // The same command runs twice: the first creates the user in DSS and the
                    // second finds it. Both warn because no client certificate is set, hence two
                    // identical warnings.
                    var result = Run("Set-AsmRecoveryAgent -Login recovery-agent; Set-AsmRecoveryAgent -Login recovery-agent");

                    Assert.Empty(result.Errors);
                    Assert.Equal(Enumerable.Repeat("Сертификат пользователя агента восстановления не задан", 2), result.Warnings);
                    using (var http = new HttpClient())
                    {
                        // Asks the server directly whether the user exists and carries a
                        // certificate.
                        var user = await http.GetAsync($"http://127.0.0.1:{port}/STS/users?login=recovery-agent");
                        Assert.Equal(HttpStatusCode.OK, user.StatusCode);
                        Assert.Contains("Certificate", await user.Content.ReadAsStringAsync());
                    }
                }
                finally
                {
                    // Killed in finally so the server does not outlive a failing test; WaitForExit
                    // lets it end before the process is disposed.
                    dss.Kill();
                    dss.WaitForExit();
                }
            }
        }
    }
}
