/*
 * Creates and configures DSS users through the Identity Center and reads the Signature Server
 * policy. Every call goes through a DssHttpClient built on the shared configuration manager. None
 * of these calls passes a bearer token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using CryptoPro.DSS.Common.UserManagementService;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.WebController.Models;

namespace DSS.AutoSigner.WebController.Dss
{
    /// <summary>
    /// Управление пользователями DSS от имени оператора (Центр Идентификации)
    /// </summary>
    public class MyDssClient
    {
        private readonly DssHttpClient client;

        public MyDssClient(AutoSignerConfigurationManager configurationManager)
        {
            client = new DssHttpClient(configurationManager);
        }

        /// <summary>
        /// Создаёт пользователя DSS или находит существующего; возвращает его идентификатор
        /// </summary>
        public async Task<string> AddOrGetUserAsync(string login, UserLoginType loginType)
        {
            try
            {
                // The user is created first. A 409 Conflict means the login already exists, and
                // the catch then looks the user up by login.
                var created = await client.SendAsync<DssUser>(HttpMethod.Post, client.StsUri("users"), new { Login = login, LoginType = loginType.ToString() }).ConfigureAwait(false);
                return created.Id;
            }
            catch (DssRequestException ex) when (ex.StatusCode == HttpStatusCode.Conflict)
            {
                // The login is escaped so that characters such as "&" or "=" cannot break the
                // query string.
                var existing = await client.SendAsync<DssUser>(HttpMethod.Get, client.StsUri("users?login=" + Uri.EscapeDataString(login)), null).ConfigureAwait(false);
                return existing.Id;
            }
        }

        public Task<Policy> GetDssPolicyAsync()
        {
            return client.SendAsync<Policy>(HttpMethod.Get, client.SignServerUri("rest/api/policy"), null);
        }

        /// <summary>
        /// Задаёт имя пользователя DSS: идентификатор RDN из политики DSS и его значение
        /// </summary>
        public Task SetUserDistinguishedName(string login, Dictionary<int, string> dnRdns)
        {
            // RDN ids become string keys of a JSON object. For example, {2: "Test"} is sent as
            // {"2": "Test"}.
            var rdns = dnRdns.ToDictionary(r => r.Key.ToString(), r => r.Value);
            // The response is deserialized as object and discarded.
            return client.SendAsync<object>(HttpMethod.Put, client.StsUri($"users/{Uri.EscapeDataString(login)}/dn"), rdns);
        }

        /// <summary>
        /// Разрешает пользователю DSS вход по сертификату
        /// </summary>
        public Task AssignCertificateAuthAsync(string login)
        {
            return client.SendAsync<object>(HttpMethod.Post, client.StsUri($"users/{Uri.EscapeDataString(login)}/auth/certificate"), null);
        }

        /// <summary>
        /// Only the Id of the DSS user response is read.
        /// </summary>
        private class DssUser
        {
            public string Id { get; set; }
        }
    }
}
