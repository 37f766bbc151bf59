/*
 * Copies the web SSO logout URL, app name and service address into an AsmWebSsoConnection; the app
 * password is not copied, and a null configuration throws ArgumentNullException.
 */
using DSS.AutoSigner.PowerShell.Resources;
using DSS.AutoSigner.WebController.Configuration;
using System;

namespace DSS.AutoSigner.PowerShell.Extensions
{
    internal static class WebSsoConfigurationExtensions
    {
        public static AsmWebSsoConnection ToAsmWebSsoConnection(this WebSsoConnectionConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            return new AsmWebSsoConnection
            {
                LogoutUrl = configuration.LogoutHostUrl,
                WebSsoAppName = configuration.WebSsoAppName,
                WebSsoServiceAddress = configuration.WebSsoServiceAddress
            };
        }
    }
}
