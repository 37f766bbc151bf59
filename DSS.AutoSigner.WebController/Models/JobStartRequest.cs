using System;
using System.Collections.Generic;

namespace DSS.AutoSigner.WebController.Models
{
    /// <summary>
    /// Запрос пользователя на запуск задачи
    /// </summary>
    public class JobStartRequest
    {
        // Идентификатор сертификата -> ПИН-код
        public Dictionary<string, string> CertificateIds { get; set; } = new Dictionary<string, string>();
        // Время, до которого пользователь разрешил работу задачи
        public DateTime? EndingTime { get; set; }
    }
}
