/*
 * DSS connection settings written to the pipeline; ToAsmDssConnection fills the six strings but
 * does not set either certificate.
 */
using System.Security.Cryptography.X509Certificates;

namespace DSS.AutoSigner.PowerShell.Resources
{
    public class AsmDssConnection
    {
        public string DssHostName { get; set; }
        public string SvsServiceAddress { get; set; }
        public string SsAppName { get; set; }
        public string StsAppName { get; set; }
        public string OauthClientId { get; set; }
        public string OauthRedirectUri { get; set; }

        public X509Certificate2 OperatorCertificate { get; set; }
        public X509Certificate2 ClientCertificate { get; set; }
    }
}
