// Замена CryptoPro DSS: HTTP-служба (Сервис Подписи REST, Центр Идентификации с выдачей токенов и управлением пользователями) на 127.0.0.1.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DssServer
{
    public static class Program
    {
        private const string SignServerApp = "SignServer";
        private const string StsApp = "STS";

        // RDN, зарегистрированные в политике DSS
        private static readonly (int Id, string Oid)[] Rdns =
        {
            (1, "2.5.4.3"), (2, "2.5.4.4"), (3, "2.5.4.42"), (4, "2.5.4.12"), (5, "2.5.4.10"), (6, "2.5.4.11"), (7, "2.5.4.7"),
            (8, "2.5.4.8"), (9, "2.5.4.9"), (10, "2.5.4.6"), (11, "1.2.840.113549.1.9.1"), (12, "2.5.4.5"), (13, "1.2.643.3.131.1.1"),
            (14, "1.2.643.100.1"), (15, "1.2.643.100.3"), (16, "1.2.643.100.4")
        };

        private static readonly ConcurrentDictionary<string, string> Tokens = new ConcurrentDictionary<string, string>();
        private static DataStore store;
        private static string tspAddress;

        public static int Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            for (var i = 1; i + 1 < args.Length; i += 2)
            {
                options[args[i].TrimStart('-')] = args[i + 1];
            }
            var command = args.FirstOrDefault();
            if (!options.TryGetValue("data", out var data)
                || command == "serve" && !options.ContainsKey("port")
                || command == "issue" && (!options.ContainsKey("user") || !options.ContainsKey("pin"))
                || command != "serve" && command != "issue")
            {
                Console.Error.WriteLine("Использование: DssServer serve --data DIR --port N | DssServer issue --data DIR --user LOGIN --pin PIN");
                return 1;
            }
            store = new DataStore(data);

            if (command == "issue")
            {
                var (id, certificate) = store.Issue(options["user"], options["pin"]);
                Console.WriteLine($"{id} {Convert.ToBase64String(certificate.RawData)}");
                return 0;
            }

            var prefix = $"http://127.0.0.1:{int.Parse(options["port"])}/";
            tspAddress = prefix + "TSP/tsp.srf";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("DSS: " + prefix);
            while (true)
            {
                var context = listener.GetContext();
                Task.Run(() => Handle(context));
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            int status = 200;
            object result;
            try
            {
                string body;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                var path = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
                result = Route(request.HttpMethod, path, body, request);
            }
            catch (DssException ex)
            {
                status = ex.StatusCode;
                result = new { Message = ex.Message };
            }
            catch (Exception ex)
            {
                status = 500;
                result = new { Message = ex.Message };
            }

            var response = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = response.Length;
            context.Response.OutputStream.Write(response, 0, response.Length);
            context.Response.Close();
        }

        private static object Route(string method, string[] path, string body, HttpListenerRequest request)
        {
            var route = method + " " + string.Join("/", path);
            if (path.Length >= 2 && path[0] == StsApp)
            {
                if (route == $"POST {StsApp}/oauth/token")
                {
                    return IssueToken(HttpUtility.ParseQueryString(body));
                }
                if (route == $"POST {StsApp}/users")
                {
                    return AddUser(JObject.Parse(body));
                }
                if (route == $"GET {StsApp}/users")
                {
                    return store.Use(s => s.FindUser(request.QueryString["login"])) ?? throw new DssException(404, "Пользователь не найден");
                }
                if (method == "PUT" && path.Length == 4 && path[1] == "users" && path[3] == "dn")
                {
                    return SetDistinguishedName(path[2], JObject.Parse(body));
                }
                if (method == "POST" && path.Length == 5 && path[1] == "users" && path[3] == "auth" && path[4] == "certificate")
                {
                    return AssignCertificateAuth(path[2]);
                }
            }
            if (route == $"GET {SignServerApp}/rest/api/policy")
            {
                return new { TspAddress = tspAddress, Rdns = Rdns.Select(r => new { r.Id, r.Oid }) };
            }
            if (path.Length >= 3 && path[0] == SignServerApp && method == "POST")
            {
                var login = Authenticate(request);
                var json = JObject.Parse(body);
                var content = Convert.FromBase64String((string)json["Content"] ?? throw new DssException(400, "Не задано поле Content"));
                switch (string.Join("/", path.Skip(1)))
                {
                    case "rest/api/documents":
                        return Convert.ToBase64String(Sign(login, content, (JObject)json["Signature"] ?? throw new DssException(400, "Не задано поле Signature")));
                    case "rest/api/encryption/encrypt":
                        var recipients = (json["Recipients"] ?? new JArray()).Select(r => X509CertificateLoader.LoadCertificate(Convert.FromBase64String((string)r)));
                        return Convert.ToBase64String(CmsOperations.Encrypt(content, recipients));
                    case "rest/api/encryption/decrypt":
                        return Convert.ToBase64String(CmsOperations.Decrypt(content, OpenKey(login, (int)json["CertificateId"], (string)json["PinCode"])));
                    case "rest/api/encryption/parse":
                        var certificates = store.Use(s => s.Certificates.Where(c => SameLogin(c.Login, login)).Select(c => c.Id).ToList());
                        return CmsOperations.FindRecipients(content, certificates.Select(id => (id, store.GetCertificate(id))));
                }
            }
            throw new DssException(404, $"Неизвестный запрос {route}");
        }

        private static byte[] Sign(string login, byte[] content, JObject signature)
        {
            var certificate = OpenKey(login, (int)signature["CertificateId"], (string)signature["PinCode"]);
            // Only Type, CertificateId, PinCode and OriginalContent are read, and any other
            // signature parameters are ignored. So CAdES here always gives a detached CAdES-BES
            // and PDF always gives an invisible signature. The real service takes the signature
            // form from the request's parameters.
            switch ((string)signature["Type"])
            {
                case "CAdES":
                    var original = (string)signature["OriginalContent"];
                    return original == null
                        ? CmsOperations.SignCades(content, certificate, null)
                        : CmsOperations.SignCades(Convert.FromBase64String(original), certificate, content);
                case "PDF":
                    return PdfSigning.Sign(content, certificate);
                default:
                    throw new DssException(400, $"Неподдерживаемый тип подписи [{signature["Type"]}]");
            }
        }

        private static object IssueToken(System.Collections.Specialized.NameValueCollection form)
        {
            var login = form["username"];
            // Only grant_type and a non-empty client_id are checked, and the password field is
            // never read, so any login already in dss.json gets a token. The real token service
            // rejects an unregistered client or a wrong password.
            if (form["grant_type"] != "password" || string.IsNullOrEmpty(form["client_id"]))
            {
                throw new DssException(400, "Неподдерживаемый запрос токена");
            }
            if (store.Use(s => s.FindUser(login)) == null)
            {
                throw new DssException(401, $"Пользователь [{login}] не найден");
            }
            // Tokens are random hex strings kept only in this process's memory and have no
            // lifetime, so they stay valid until the service stops and are lost on restart. The
            // real token service issues tokens that expire.
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
            Tokens[token] = login;
            return new { access_token = token, token_type = "bearer" };
        }

        private static string Authenticate(HttpListenerRequest request)
        {
            var header = request.Headers["Authorization"] ?? string.Empty;
            if (!header.StartsWith("Bearer ") || !Tokens.TryGetValue(header.Substring(7), out var login))
            {
                throw new DssException(401, "Требуется действительный токен доступа");
            }
            return login;
        }

        /// <summary>
        /// Сертификат пользователя с ключом, открытым ПИН-кодом
        /// </summary>
        private static X509Certificate2 OpenKey(string login, int certificateId, string pin)
        {
            if (!store.Use(s => s.Certificates.Any(c => c.Id == certificateId && SameLogin(c.Login, login))))
            {
                throw new DssException(404, $"Сертификат [{certificateId}] пользователя [{login}] не найден");
            }
            try
            {
                return store.OpenKey(certificateId, pin);
            }
            catch (CryptographicException)
            {
                throw new DssException(403, $"Неверный ПИН-код ключа сертификата [{certificateId}]");
            }
        }

        private static object AddUser(JObject user)
        {
            var login = (string)user["Login"];
            if (string.IsNullOrWhiteSpace(login))
            {
                throw new DssException(400, "Не задан логин пользователя");
            }
            var created = store.Use(s => s.FindUser(login) == null ? s.AddUser(login, (string)user["LoginType"] ?? "Password") : null, change: true);
            return created != null ? new { created.Id } : throw new DssException(409, $"Пользователь [{login}] уже существует");
        }

        private static object SetDistinguishedName(string login, JObject rdns)
        {
            var dn = new Dictionary<int, string>();
            foreach (var rdn in rdns.Properties())
            {
                if (!int.TryParse(rdn.Name, out var rdnId) || Rdns.All(r => r.Id != rdnId))
                {
                    throw new DssException(400, $"RDN [{rdn.Name}] не зарегистрирован в политике DSS");
                }
                dn[rdnId] = (string)rdn.Value;
            }
            return store.Use(s =>
            {
                var user = s.FindUser(login) ?? throw new DssException(404, $"Пользователь [{login}] не найден");
                user.Dn = dn;
                return new { user.Id };
            }, change: true);
        }

        private static object AssignCertificateAuth(string login)
        {
            return store.Use(s =>
            {
                var user = s.FindUser(login) ?? throw new DssException(404, $"Пользователь [{login}] не найден");
                if (user.Dn.Count == 0)
                {
                    throw new DssException(409, $"Для входа по сертификату у пользователя [{login}] должно быть задано имя (DN)");
                }
                user.CertificateAuth = true;
                return new { user.Id };
            }, change: true);
        }

        private static bool SameLogin(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
