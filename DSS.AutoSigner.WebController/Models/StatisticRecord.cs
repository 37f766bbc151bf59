/*
 * Holds one outcome of processing a file: the job and its type, the user, certificate and file
 * involved, whether the action succeeded, and when.
 */
using System;
using DSS.AutoSigner.WebController.Enums;

namespace DSS.AutoSigner.WebController.Models
{
    /// <summary>
    /// Запись статистики обработки файла
    /// </summary>
    public class StatisticRecord
    {
        public string JobId { get; set; }
        public JobType JobType { get; set; }
        public string UserId { get; set; }
        public string CertId { get; set; }
        public string FilePath { get; set; }
        public bool SuccessAction { get; set; }
        public DateTime Time { get; set; }
    }
}
