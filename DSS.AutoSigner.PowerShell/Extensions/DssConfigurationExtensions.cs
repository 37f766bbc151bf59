/*
 * Copies the six DSS connection strings into an AsmDssConnection; the two certificate properties
 * are left unset.
 */
using DSS.AutoSigner.PowerShell.Resources;
using DSS.AutoSigner.WebController.Models;

namespace DSS.AutoSigner.PowerShell.Extensions
{
    internal static class DssConfigurationExtensions
    {
        public static AsmDssConnection ToAsmDssConnection(this DssConfiguration configuration)
        {
            // There is no null check, so a null configuration fails with NullReferenceException on
            // the first property read.
            return new AsmDssConnection
            {
                OauthClientId = configuration.OauthClientId,
                OauthRedirectUri = configuration.OauthRedirectUri,
                DssHostName = configuration.DssHostName,
                SsAppName = configuration.SsAppName,
                StsAppName = configuration.StsAppName,
                SvsServiceAddress = configuration.SvsServiceAddress
            };
        }
    }
}
