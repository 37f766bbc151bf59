// TEMPORARY placeholder: replaced by the DSS issue's implementation
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CryptoPro.DSS.Common.UserManagementService;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.WebController.Models;

namespace DSS.AutoSigner.WebController.Dss
{
    public class MyDssClient
    {
        public MyDssClient(AutoSignerConfigurationManager configurationManager) { }
        public Task<string> AddOrGetUserAsync(string login, UserLoginType loginType) => throw new NotImplementedException();
        public Task<Policy> GetDssPolicyAsync() => throw new NotImplementedException();
        public Task SetUserDistinguishedName(string login, Dictionary<int, string> dnRdns) => throw new NotImplementedException();
        public Task AssignCertificateAuthAsync(string login) => throw new NotImplementedException();
    }
}
