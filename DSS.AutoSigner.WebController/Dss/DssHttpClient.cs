/*
 * Sends JSON requests to DSS over HTTP. Each address is built from the DssConfiguration section:
 * the host, then the Signature Server or Identity Center application name, then the path. A
 * response with a non-success status becomes a DssRequestException that carries the status code
 * and the server's message. A successful body is deserialized into the requested type. The section
 * is read through the configuration manager on every call, so addresses follow a reload without
 * creating a new client.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.WebController.Models;
using Newtonsoft.Json;

namespace DSS.AutoSigner.WebController.Dss
{
    /// <summary>
    /// Обращения к DSS по HTTP (JSON), адреса приложений из раздела конфигурации DssConfiguration
    /// </summary>
    internal class DssHttpClient
    {
        /// <summary>
        /// One HttpClient is shared by all instances, since HttpClient is meant to be reused rather
        /// than created per request.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient();

        private readonly AutoSignerConfigurationManager configurationManager;

        public DssHttpClient(AutoSignerConfigurationManager configurationManager)
        {
            this.configurationManager = configurationManager ?? throw new ArgumentNullException(nameof(configurationManager));
        }

        public string SignServerUri(string path)
        {
            return $"{BaseUri()}/{Configuration.SsAppName}/{path}";
        }

        public string StsUri(string path)
        {
            return $"{BaseUri()}/{Configuration.StsAppName}/{path}";
        }

        /// <summary>
        /// Токен доступа Центра Идентификации для пользователя DSS
        /// </summary>
        public async Task<string> GetTokenAsync(string login, string password)
        {
            // Builds a password-grant form. A null password is sent as an empty field.
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "password",
                ["client_id"] = Configuration.OauthClientId,
                ["username"] = login,
                ["password"] = password ?? string.Empty
            });
            var response = await SendContentAsync<Dictionary<string, string>>(HttpMethod.Post, StsUri("oauth/token"), form, null).ConfigureAwait(false);
            // If the token response has no access_token key, the dictionary indexer throws
            // KeyNotFoundException.
            return response["access_token"];
        }

        public Task<T> SendAsync<T>(HttpMethod method, string uri, object body, string token = null)
        {
            // A null body sends no content, as in GET requests.
            var content = body == null ? null : new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            return SendContentAsync<T>(method, uri, content, token);
        }

        private async Task<T> SendContentAsync<T>(HttpMethod method, string uri, HttpContent content, string token)
        {
            using (var request = new HttpRequestMessage(method, uri) { Content = content })
            {
                // Calls without a token carry no Authorization header; the token request itself is
                // one of them.
                if (token != null)
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                }
                using (var response = await Http.SendAsync(request).ConfigureAwait(false))
                {
                    // The body is read before the status check so that an error can include the
                    // server's message.
                    var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new DssRequestException(response.StatusCode, $"DSS отказал в запросе {method} {uri}: {(int)response.StatusCode} {ErrorMessage(text)}");
                    }
                    // An empty successful body deserializes to null.
                    return JsonConvert.DeserializeObject<T>(text);
                }
            }
        }

        private DssConfiguration Configuration
        {
            // A missing section throws here, so every address builder fails before any request is
            // sent.
            get { return configurationManager.DssConfiguration ?? throw new InvalidOperationException("В конфигурации нет раздела [DssConfiguration]"); }
        }

        private string BaseUri()
        {
            var host = Configuration.DssHostName;
            if (string.IsNullOrWhiteSpace(host))
            {
                throw new InvalidOperationException("В конфигурации не задано имя узла DSS");
            }
            return (host.Contains("://") ? host : "https://" + host).TrimEnd('/');
        }

        private static string ErrorMessage(string text)
        {
            try
            {
                // Returns the Message field of a JSON error body. Plain text, an empty body or
                // JSON without Message falls back to the raw text.
                return JsonConvert.DeserializeAnonymousType(text, new { Message = "" })?.Message ?? text;
            }
            catch (JsonException)
            {
                return text;
            }
        }
    }

    /// <summary>
    /// Ошибка, которую вернул DSS
    /// </summary>
    public class DssRequestException : Exception
    {
        /// <summary>
        /// The HTTP status is kept so that callers can branch on it, as MyDssClient does for 409
        /// Conflict.
        /// </summary>
        public DssRequestException(System.Net.HttpStatusCode statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }

        public System.Net.HttpStatusCode StatusCode { get; }
    }
}
