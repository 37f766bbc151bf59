/*
 * Supplies the verification service channel. It loads the service metadata, picks the endpoint
 * whose scheme matches the given address, and rebuilds that endpoint's binding with larger size
 * limits and 15-minute timeouts. Initialize then builds from that endpoint the ChannelFactory that
 * creates each channel.
 */
using CryptoPro.DSS.Common.Service;
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace DSS.AutoSigner.Service.Channel
{
    class SvsWsHttpChannel : DssChannelBase<IVerificationService>
    {
        public override void InitializeInternal(ServiceEndpoint serviceEndpoint)
        {
            // This must run before GetChannelInternal, which dereferences InnerChannelFactory.
            InnerChannelFactory = new ChannelFactory<IVerificationService>(serviceEndpoint.Binding, serviceEndpoint.Address);
        }

        public override object Clone()
        {
            // The clone is a new, uninitialized instance that shares no state with this one, so it
            // needs its own LoadMetadata and Initialize.
            return new SvsWsHttpChannel();
        }

        protected override IVerificationService GetChannelInternal()
        {
            return InnerChannelFactory.CreateChannel();
        }

        protected override ServiceEndpoint LoadServiceMetadata(string svsAddress)
        {
            var allEndpoints = MetadataHelper.LoadMetadata(svsAddress);

            Uri url = new Uri(svsAddress);

            // Endpoints are matched on scheme only, so an https address selects an https endpoint.
            // If several endpoints share the scheme, the first one wins.
            var filtered = allEndpoints.FirstOrDefault(x => x.Address.Uri.Scheme == url.Scheme);

            if (filtered == null)
            {
                throw new InvalidOperationException("Не удалось найти конечную точку SVS: [" + svsAddress + "]");
            }

            // Изменяем привязку 

            var bindings = filtered.Binding.CreateBindingElements();
            if (bindings.Contains(typeof(TextMessageEncodingBindingElement)))
            {
                var encoding = bindings.Find<TextMessageEncodingBindingElement>();
                // The same limit of 500000000 bytes, about 477 MB, is applied to reader array
                // length, received message size and buffer size.
                encoding.ReaderQuotas.MaxArrayLength = 500000000;
            }

            if (bindings.Contains(typeof(HttpTransportBindingElement)))
            {
                var transport = bindings.Find<HttpTransportBindingElement>();
                transport.MaxReceivedMessageSize = 500000000;
                transport.MaxBufferSize = 500000000;
            }

            bool requireClientCert = false;

            if (bindings.Contains(typeof(HttpsTransportBindingElement)))
            {
                var transport = bindings.Find<HttpsTransportBindingElement>();
                transport.MaxReceivedMessageSize = 500000000;
                transport.MaxBufferSize = 500000000;

                requireClientCert = transport.RequireClientCertificate;
            }

            // The CustomBinding is built from the edited element collection and replaces the
            // endpoint's binding before the endpoint is returned.
            CustomBinding newBinding = new CustomBinding(bindings)
            {
                ReceiveTimeout = new TimeSpan(0, 15, 0),
                SendTimeout = new TimeSpan(0, 15, 0),
            };

            filtered.Binding = newBinding;

            return filtered;
        }
    }
}
