/*
 * Registers the named DSS user for certificate login. When the configured client certificate can
 * be found, it also copies that certificate's subject into the user's distinguished name and
 * assigns certificate authentication. It works through MyDssClient built from
 * ConfigurationManager, blocking on each async call, and looks up the certificate by thumbprint in
 * the LocalMachine My store. A missing thumbprint or certificate only produces a warning, after
 * the user call has already been made.
 */
using CryptoPro.DSS.Common.Service;
using CryptoPro.DSS.Common.UserManagementService;
using CryptoPro.DSS.Common.Utils;
using DSS.AutoSigner.WebController.Dss;
using DSS.AutoSigner.WebController.Enums;
using DSS.AutoSigner.WebController.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Security.Cryptography.X509Certificates;

namespace DSS.AutoSigner.PowerShell.CmdLets.Properties
{
    [Cmdlet(VerbsCommon.Set, "AsmRecoveryAgent", SupportsShouldProcess = false)]
    public class SetAsmRecoveryAgentCmd : AsmBaseCmdLet
    {
        /// <summary>
        /// Optional: when it is omitted, ProcessRecord does nothing.
        /// </summary>
        [Parameter(Mandatory = false, HelpMessage = "Имя агента воостановления")]
        [ValidateNotNull]
        public string Login { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();
            var appSettings = ConfigurationManager.DssConfiguration;
            if (Login != null)
            {
                var client = new MyDssClient(ConfigurationManager);
                // This runs before the certificate checks, so the account call is made even when a
                // warning follows. GetResult rethrows the original exception, not an
                // AggregateException.
                client.AddOrGetUserAsync(Login, UserLoginType.Certificate).GetAwaiter().GetResult();
                if (appSettings.ClientThumbprint == null)
                {
                    WriteWarning("Сертификат пользователя агента восстановления не задан");
                }
                else
                {
                    var user = FindCertificate(appSettings.ClientThumbprint);
                    if (user == null)
                    {
                        WriteWarning($"Сертификат пользователя DSS (отпечаток {appSettings.ClientThumbprint}) " +
                            $"не найден в хранилище My Локального комьютера или не действителен.");
                    }
                    else
                    {
                        // The policy is fetched for its list of RDN OIDs and their DSS ids.
                        Policy dssPolicy = client.GetDssPolicyAsync().GetAwaiter().GetResult();

                        var name = new DistinguishName(user.Subject);
                        // получаем из DSS ID каждого RDN, входящего в DN сертификата пользователя
                        Dictionary<int, string> rdnDict = new Dictionary<int, string>();
                        // An OID missing from the policy throws inside the loop, so no DN is set
                        // and certificate auth is not assigned.
                        name.RDNs.ToList().ForEach(r =>
                        {
                            RdnInfo rdnInfo = dssPolicy.Rdns.FirstOrDefault(rdn => rdn.Oid == r.OID);
                            if (rdnInfo == null)
                            {
                                throw new Exception("RDN с OID [" + r.OID + "] не зарегистрирован в DSS");
                            }
                            // тип RDN, повторённый в имени (например, два OU): в DN пользователя DSS остаётся первое значение
                            rdnDict.TryAdd(rdnInfo.Id, r.Value);
                        });

                        // The DN is set first and certificate auth is assigned after it; an
                        // exception from either call stops the rest.
                        client.SetUserDistinguishedName(login: Login, dnRdns: rdnDict).GetAwaiter().GetResult();
                        client.AssignCertificateAuthAsync(Login).GetAwaiter().GetResult();
                    }
                }
            }
        }

        /// <summary>
        /// Вычисляет сертификат уполномоченного пользователя DSS
        /// </summary>
        static private X509Certificate2 FindCertificate(string thumbprint)
        {
            // The local machine store is opened read-only and is closed by the using block.
            using (X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
            {
                store.Open(OpenFlags.ReadOnly);

                // With validOnly set to true, only certificates that pass validation are returned,
                // so an expired or untrusted match counts as not found.
                X509Certificate2Collection certCollection =
                    store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, true);

                // Returns null for zero matches and for more than one, and both cases produce the
                // same warning in ProcessRecord.
                return (certCollection.Count == 0 || certCollection.Count > 1) ? null : certCollection[0];
            }
        }
    }
}
