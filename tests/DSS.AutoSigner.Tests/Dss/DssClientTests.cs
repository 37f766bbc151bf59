/*
 * Calls the WebController's DSS client against a DssStandIn fixture shared by every test in the
 * class. Users issued there persist across tests, so each test uses its own logins. The tests
 * check three things: a refused PIN becomes a DssRequestException with 403, parsing an encrypted
 * document names only the caller's certificates among its recipients, and creating a DSS user
 * twice yields the same id.
 */
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using CryptoPro.DSS.Common.UserManagementService;
using DSS.AutoSigner.WebController.Dss;
using DSS.AutoSigner.WebController.Managers;
using LightInject;
using Xunit;

namespace DSS.AutoSigner.Tests.Dss
{
    public class DssClientTests : IClassFixture<DssStandIn>
    {
        private readonly DssStandIn dss;

        public DssClientTests(DssStandIn dss)
        {
            this.dss = dss;
        }

        [Fact]
        public async Task RefusedPinIsAnErrorOfTheClient()
        {
            // The certificate is issued with PIN "1234", and the signing call below passes "4321".
            var (certificateId, _) = dss.Issue("pin-user", "1234");
            var manager = dss.Container.GetInstance<IDssControllManager>();

            var error = await Assert.ThrowsAsync<DssRequestException>(() =>
                manager.SignCadesAsync("pin-user", string.Empty, Encoding.UTF8.GetBytes("документ"), certificateId, "4321", null));

            Assert.Equal(HttpStatusCode.Forbidden, error.StatusCode);
            Assert.Contains("ПИН", error.Message);
        }

        [Fact]
        public async Task ParseNamesExactlyTheUsersCertificatesThatDecrypt()
        {
            // "reader" gets two certificates, with PINs "1" and "2". The document is encrypted for
            // reader's second certificate and for other-reader's.
            dss.Issue("reader", "1");
            var second = dss.Issue("reader", "2");
            var other = dss.Issue("other-reader", "3");
            var manager = dss.Container.GetInstance<IDssControllManager>();
            var encrypted = System.Convert.FromBase64String(await manager.EncryptAsync("other-reader", string.Empty, new byte[] { 1, 2, 3 },
                new List<byte[]> { second.Certificate.RawData, other.Certificate.RawData }));

            var certificates = await manager.ParseDocumentAsync("reader", string.Empty, encrypted);

            // Only reader's second certificate is returned: not the unused first one, and not
            // other-reader's.
            Assert.Equal(new[] { second.Id }, certificates);
        }

        [Fact]
        public async Task UserIsCreatedOnceAndFoundTheSecondTime()
        {
            // The client is constructed directly over the fixture's configuration manager.
            var client = new MyDssClient(dss.ConfigurationManager);

            var created = await client.AddOrGetUserAsync("recovery-agent", UserLoginType.Certificate);
            var found = await client.AddOrGetUserAsync("recovery-agent", UserLoginType.Certificate);

            Assert.False(string.IsNullOrEmpty(created));
            // The second call finds the user created by the first and returns the same id.
            Assert.Equal(created, found);
        }
    }
}
