// Заменитель службы проверки подписи CryptoPro DSS (SVS): запуск ServiceHost на BasicHttpBinding с публикацией описания (?wsdl).
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using CryptoPro.DSS.Common.Service;

namespace SvsServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var address = "http://127.0.0.1:8091/SVS/Service.svc";
            for (var i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--address")
                {
                    address = args[i + 1];
                }
            }

            var uri = new Uri(address);
            var binding = uri.Scheme == Uri.UriSchemeHttps
                ? new BasicHttpBinding(BasicHttpSecurityMode.Transport)
                : new BasicHttpBinding();
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferSize = int.MaxValue;
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;

            var host = new ServiceHost(typeof(VerificationService), uri);
            host.AddServiceEndpoint(typeof(IVerificationService), binding, "");

            var metadata = new ServiceMetadataBehavior();
            if (uri.Scheme == Uri.UriSchemeHttps)
            {
                metadata.HttpsGetEnabled = true;
            }
            else
            {
                metadata.HttpGetEnabled = true;
            }
            host.Description.Behaviors.Add(metadata);
            host.Description.Behaviors.Find<ServiceDebugBehavior>().IncludeExceptionDetailInFaults = true;

            host.Open();
            Console.WriteLine("SVS: " + address);

            new ManualResetEvent(false).WaitOne();
            return 0;
        }
    }
}
