namespace DSS.AutoSigner.WebController.Models
{
    /// <summary>
    /// Параметры подключения к DSS
    /// </summary>
    public class DssConfiguration
    {
        // Имя узла DSS (может содержать схему и порт: http://host:port)
        public string DssHostName { get; set; }
        // Адрес службы проверки подписи
        public string SvsServiceAddress { get; set; }
        // Имя приложения Сервиса Подписи
        public string SsAppName { get; set; }
        // Имя приложения Центра Идентификации
        public string StsAppName { get; set; }
        public string OauthClientId { get; set; }
        public string OauthRedirectUri { get; set; }
        // Отпечаток сертификата агента восстановления
        public string ClientThumbprint { get; set; }
    }
}
