/*
 * Web interface settings, stored as one JSON section of the Configuration table through
 * AutoSignerConfigurationManager. Every value is kept as a string, including the port.
 */
namespace DSS.AutoSigner.WebController.Configuration
{
    /// <summary>
    /// Параметры веб-интерфейса
    /// </summary>
    public class FrontendConfiguration
    {
        public string PublicUri { get; set; }
        public string ReactAppApiScheme { get; set; }
        public string ReactAppApiHost { get; set; }
        public string ReactAppApiPort { get; set; }
        public string ReactAppApiPath { get; set; }
    }
}
