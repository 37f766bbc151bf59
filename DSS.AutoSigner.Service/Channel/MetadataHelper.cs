/*
 * Builds the metadata exchange address for a service by appending a mex segment, then loads the
 * service's endpoints from that address through ServiceMetadataLoader.
 */
using CryptoPro.DSS.Common.MetadataLoader;
using System;
using System.ServiceModel.Description;

namespace DSS.AutoSigner.Service.Channel
{
    static class MetadataHelper
    {
        public static ServiceEndpointCollection LoadMetadata(string serviceAddress)
        {
            string metaAddress = CreateMexAddress(serviceAddress);

            ServiceMetadataLoader loader = new ServiceMetadataLoader
            {
                ServiceMetadataAddress = metaAddress,
            };

            loader.CreateConfig();

            return loader.Endpoints;
        }

        static string CreateMexAddress(string serviceAddress)
        {
            string result = serviceAddress;

            // Null and empty addresses both throw ArgumentNullException. A slash is added only
            // when missing, so an address ending in svs and one ending in svs/ both yield svs/mex.
            if (string.IsNullOrEmpty(result))
            {
                throw new ArgumentNullException("serviceAddress");
            }

            if (!result.EndsWith("/"))
            {
                result += "/";
            }

            result += "mex";

            return result;
        }
    }
}
