// Замена CryptoPro DSS: хранилище пользователей, сертификатов и ключей DSS в каталоге данных.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Newtonsoft.Json;

namespace DssServer
{
    public class DssUser
    {
        public string Id { get; set; }
        public string Login { get; set; }
        public string LoginType { get; set; }
        public Dictionary<int, string> Dn { get; set; } = new Dictionary<int, string>();
        public bool CertificateAuth { get; set; }
    }

    public class DssCertificate
    {
        public int Id { get; set; }
        public string Login { get; set; }
    }

    public class DssState
    {
        public List<DssUser> Users { get; set; } = new List<DssUser>();
        public List<DssCertificate> Certificates { get; set; } = new List<DssCertificate>();

        public DssUser FindUser(string login)
        {
            return Users.FirstOrDefault(u => string.Equals(u.Login, login, StringComparison.OrdinalIgnoreCase));
        }

        public DssUser AddUser(string login, string loginType)
        {
            var user = new DssUser { Id = Guid.NewGuid().ToString(), Login = login, LoginType = loginType };
            Users.Add(user);
            return user;
        }
    }

    /// <summary>
    /// Каталог данных: dss.json (пользователи и сертификаты), certificates/{id}.cer и {id}.pfx (ключ защищён ПИН-кодом)
    /// </summary>
    public class DataStore
    {
        private readonly string root;

        public DataStore(string root)
        {
            this.root = Directory.CreateDirectory(root).FullName;
            Directory.CreateDirectory(Path.Combine(this.root, "certificates"));
        }

        /// <summary>
        /// Читает (и при change сохраняет) состояние под блокировкой файла, общей для процессов serve и issue
        /// </summary>
        public T Use<T>(Func<DssState, T> action, bool change = false)
        {
            using (Lock())
            {
                var path = Path.Combine(root, "dss.json");
                var state = File.Exists(path) ? JsonConvert.DeserializeObject<DssState>(File.ReadAllText(path)) : new DssState();
                var result = action(state);
                if (change)
                {
                    File.WriteAllText(path, JsonConvert.SerializeObject(state, Formatting.Indented));
                }
                return result;
            }
        }

        public X509Certificate2 GetCertificate(int id)
        {
            return X509CertificateLoader.LoadCertificateFromFile(CertificatePath(id, "cer"));
        }

        /// <summary>
        /// Сертификат с закрытым ключом; неверный ПИН-код даёт CryptographicException
        /// </summary>
        public X509Certificate2 OpenKey(int id, string pin)
        {
            return X509CertificateLoader.LoadPkcs12FromFile(CertificatePath(id, "pfx"), pin ?? string.Empty);
        }

        /// <summary>
        /// Выпускает самоподписанный сертификат RSA 2048 с CN = логин пользователя (пользователь создаётся при необходимости)
        /// </summary>
        public (int Id, X509Certificate2 Certificate) Issue(string login, string pin)
        {
            return Use(state =>
            {
                if (state.FindUser(login) == null)
                {
                    state.AddUser(login, "Password");
                }
                var id = state.Certificates.Select(c => c.Id).DefaultIfEmpty(0).Max() + 1;

                var name = new X500DistinguishedNameBuilder();
                name.AddCommonName(login);
                // Certificates here are self-signed and made locally with an RSA key. The real DSS
                // has user certificates issued by a certification authority, usually for GOST
                // keys.
                using (var rsa = RSA.Create(2048))
                {
                    var request = new CertificateRequest(name.Build(), rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                    request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.NonRepudiation
                        | X509KeyUsageFlags.KeyEncipherment | X509KeyUsageFlags.DataEncipherment, false));
                    request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));
                    using (var certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(2)))
                    {
                        File.WriteAllBytes(CertificatePath(id, "pfx"), certificate.Export(X509ContentType.Pkcs12, pin ?? string.Empty));
                        File.WriteAllBytes(CertificatePath(id, "cer"), certificate.RawData);
                    }
                }
                state.Certificates.Add(new DssCertificate { Id = id, Login = login });
                return (id, GetCertificate(id));
            }, change: true);
        }

        private string CertificatePath(int id, string extension)
        {
            return Path.Combine(root, "certificates", id + "." + extension);
        }

        private FileStream Lock()
        {
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    return new FileStream(Path.Combine(root, "dss.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException) when (attempt < 200)
                {
                    Thread.Sleep(50);
                }
            }
        }
    }
}
