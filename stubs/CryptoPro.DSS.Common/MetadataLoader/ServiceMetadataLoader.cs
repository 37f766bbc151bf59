// TEMPORARY placeholder: replaced by the SVS issue's implementation
using System;
using System.ServiceModel.Description;
namespace CryptoPro.DSS.Common.MetadataLoader
{
    public class ServiceMetadataLoader
    {
        public string ServiceMetadataAddress { get; set; }
        public ServiceEndpointCollection Endpoints { get; private set; }
        public void CreateConfig() => throw new NotImplementedException();
    }
}
