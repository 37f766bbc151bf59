// Замена CryptoPro.DSS.Common (библиотека производителя DSS): загрузчик метаданных службы — читает WSDL службы по HTTP GET и строит конечную точку для каждого порта.
using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Xml;
using CryptoPro.DSS.Common.Service;

namespace CryptoPro.DSS.Common.MetadataLoader
{
    /// <summary>
    /// Загрузчик метаданных службы проверки подписи
    /// </summary>
    public class ServiceMetadataLoader
    {
        private const string WsdlNamespace = "http://schemas.xmlsoap.org/wsdl/";
        private const string SoapNamespace = "http://schemas.xmlsoap.org/wsdl/soap/";
        private const string MexSuffix = "/mex";

        /// <summary>
        /// Адрес метаданных службы (адрес службы с окончанием "/mex")
        /// </summary>
        public string ServiceMetadataAddress { get; set; }

        /// <summary>
        /// Конечные точки службы, прочитанные из метаданных
        /// </summary>
        public ServiceEndpointCollection Endpoints { get; private set; }

        /// <summary>
        /// Загружает описание службы и заполняет <see cref="Endpoints"/>
        /// </summary>
        public void CreateConfig()
        {
            if (string.IsNullOrEmpty(ServiceMetadataAddress))
            {
                throw new InvalidOperationException("Не задан адрес метаданных службы");
            }

            var serviceAddress = ServiceMetadataAddress;
            if (serviceAddress.EndsWith(MexSuffix, StringComparison.OrdinalIgnoreCase))
            {
                serviceAddress = serviceAddress.Substring(0, serviceAddress.Length - MexSuffix.Length);
            }

            var wsdl = new XmlDocument();
            try
            {
                using (var client = new WebClient())
                {
                    wsdl.LoadXml(client.DownloadString(serviceAddress + "?wsdl"));
                }
            }
            catch (Exception ex) when (ex is WebException || ex is XmlException)
            {
                throw new InvalidOperationException($"Не удалось загрузить метаданные службы [{serviceAddress}]", ex);
            }

            var namespaces = new XmlNamespaceManager(wsdl.NameTable);
            namespaces.AddNamespace("wsdl", WsdlNamespace);
            namespaces.AddNamespace("soap", SoapNamespace);

            var contract = ContractDescription.GetContract(typeof(IVerificationService));
            var endpoints = new ServiceDescription().Endpoints;

            foreach (XmlElement port in wsdl.SelectNodes("/wsdl:definitions/wsdl:service/wsdl:port", namespaces))
            {
                var location = (port.SelectSingleNode("soap:address/@location", namespaces) as XmlAttribute)?.Value;
                if (string.IsNullOrEmpty(location))
                {
                    continue;
                }

                var address = new Uri(location);
                var binding = address.Scheme == Uri.UriSchemeHttps
                    ? new BasicHttpBinding(BasicHttpSecurityMode.Transport)
                    : new BasicHttpBinding();

                endpoints.Add(new ServiceEndpoint(contract, binding, new EndpointAddress(address)));
            }

            if (endpoints.Count == 0)
            {
                throw new InvalidOperationException($"В метаданных службы [{serviceAddress}] нет конечных точек SOAP");
            }

            Endpoints = endpoints;
        }
    }
}
