/*
 * Web SSO settings written by the web SSO cmdlets, without the app password.
 */
namespace DSS.AutoSigner.PowerShell.Resources
{
    public class AsmWebSsoConnection
    {
        public string WebSsoAppName { get; set; }
        public string LogoutUrl { get; set; }
        public string WebSsoServiceAddress { get; set; }
    }
}
