/*
 * WebSSO connection settings. They are stored in the Configuration table under the property name
 * WebSsoConfiguration, not under this class name.
 */
namespace DSS.AutoSigner.WebController.Configuration
{
    /// <summary>
    /// Параметры подключения к WebSSO
    /// </summary>
    public class WebSsoConnectionConfiguration
    {
        public string LogoutHostUrl { get; set; }
        public string WebSsoAppName { get; set; }
        public string WebSsoAppPass { get; set; }
        public string WebSsoServiceAddress { get; set; }
    }
}
