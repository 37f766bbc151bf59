// TEMPORARY placeholder: replaced by the DSS issue's implementation
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.WebController.Models;

namespace DSS.AutoSigner.WebController.Managers
{
    public class DssControllManager : IDssControllManager
    {
        public DssControllManager(AutoSignerConfigurationManager configurationManager) { }
        public Task<Policy> GetDssPolicyAsync() => throw new NotImplementedException();
        public Task<string> SignCadesAsync(string login, string password, byte[] data, int certificateId, string pin, string tspAddress) => throw new NotImplementedException();
        public Task<string> CoSignCadesAsync(string login, string password, byte[] signature, byte[] data, int certificateId, string pin, string tspAddress) => throw new NotImplementedException();
        public Task<string> SingPdfAsync(string login, string password, byte[] data, int certificateId, string pin, string tspAddress) => throw new NotImplementedException();
        public Task<string> EncryptAsync(string login, string password, byte[] data, List<byte[]> receiverCertificates) => throw new NotImplementedException();
        public Task<string> DecryptAsync(string login, string password, byte[] data, int certificateId, string pin) => throw new NotImplementedException();
        public Task<List<int>> ParseDocumentAsync(string login, string password, byte[] data) => throw new NotImplementedException();
    }
}
