using System.Xml.Serialization;

namespace DSS.AutoSigner.WebController.Configuration
{
    /// <summary>
    /// Содержимое файла Config.xml
    /// </summary>
    [XmlRoot("AutoSignerConfiguration")]
    public class AutoSignerFileConfiguration
    {
        [XmlAttribute]
        public string Version { get; set; }

        [XmlAttribute]
        public string Created { get; set; }

        // Строка подключения к базе данных МАП
        public string ConnectionString { get; set; }

        // Отпечаток сертификата защиты данных МАП
        public string DataProtectorThumbprint { get; set; }
    }
}
