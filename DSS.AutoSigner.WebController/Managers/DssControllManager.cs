/*
 * Calls the DSS signing server over REST. Every user operation builds a JSON body with Base64
 * content, and SendAsync first gets a token for the given login and password and then POSTs the
 * body to a server path. Only the policy request goes without a token or body. The three signing
 * calls share SignAsync and differ only in type and original content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.WebController.Dss;
using DSS.AutoSigner.WebController.Models;

namespace DSS.AutoSigner.WebController.Managers
{
    /// <summary>
    /// Операции Сервиса Подписи DSS (REST) с токеном Центра Идентификации, выданным пользователю МАП
    /// </summary>
    public class DssControllManager : IDssControllManager
    {
        /// <summary>
        /// Built once from the configuration and reused by every call.
        /// </summary>
        private readonly DssHttpClient client;

        public DssControllManager(AutoSignerConfigurationManager configurationManager)
        {
            client = new DssHttpClient(configurationManager);
        }

        public Task<Policy> GetDssPolicyAsync()
        {
            // Uses GET with a null body and no token.
            return client.SendAsync<Policy>(HttpMethod.Get, client.SignServerUri("rest/api/policy"), null);
        }

        public Task<string> SignCadesAsync(string login, string password, byte[] data, int certificateId, string pin, string tspAddress)
        {
            return SignAsync(login, password, data, "CAdES", certificateId, pin, tspAddress, null);
        }

        public Task<string> CoSignCadesAsync(string login, string password, byte[] signature, byte[] data, int certificateId, string pin, string tspAddress)
        {
            // The existing signature goes into Content and the data into OriginalContent, the
            // reverse of the parameter order.
            return SignAsync(login, password, signature, "CAdES", certificateId, pin, tspAddress, data);
        }

        public Task<string> SignPdfAsync(string login, string password, byte[] data, int certificateId, string pin, string tspAddress)
        {
            return SignAsync(login, password, data, "PDF", certificateId, pin, tspAddress, null);
        }

        public Task<string> EncryptAsync(string login, string password, byte[] data, List<byte[]> receiverCertificates)
        {
            // A null data array or certificate list throws ArgumentNullException here, before any
            // request is made.
            var body = new { Content = Convert.ToBase64String(data), Recipients = receiverCertificates.Select(Convert.ToBase64String).ToList() };
            return SendAsync<string>(login, password, "rest/api/encryption/encrypt", body);
        }

        public Task<string> DecryptAsync(string login, string password, byte[] data, int certificateId, string pin)
        {
            var body = new { Content = Convert.ToBase64String(data), CertificateId = certificateId, PinCode = pin };
            return SendAsync<string>(login, password, "rest/api/encryption/decrypt", body);
        }

        public Task<List<int>> ParseDocumentAsync(string login, string password, byte[] data)
        {
            return SendAsync<List<int>>(login, password, "rest/api/encryption/parse", new { Content = Convert.ToBase64String(data) });
        }

        private Task<string> SignAsync(string login, string password, byte[] content, string type, int certificateId, string pin, string tspAddress, byte[] originalContent)
        {
            // This object's property names and nesting are the request shape sent to the documents
            // endpoint.
            var body = new
            {
                Content = Convert.ToBase64String(content),
                Signature = new
                {
                    Type = type,
                    CertificateId = certificateId,
                    PinCode = pin,
                    TspAddress = tspAddress,
                    OriginalContent = originalContent == null ? null : Convert.ToBase64String(originalContent)
                }
            };
            return SendAsync<string>(login, password, "rest/api/documents", body);
        }

        private async Task<T> SendAsync<T>(string login, string password, string path, object body)
        {
            // A token is requested on every call to SendAsync.
            var token = await client.GetTokenAsync(login, password).ConfigureAwait(false);
            return await client.SendAsync<T>(HttpMethod.Post, client.SignServerUri(path), body, token).ConfigureAwait(false);
        }
    }
}
