using System;
using System.Collections.Generic;
using DSS.AutoSigner.WebController.Enums;

namespace DSS.AutoSigner.WebController.Models
{
    /// <summary>
    /// Задача МАП
    /// </summary>
    public class Job
    {
        public string Id { get; set; }
        public string JobName { get; set; }
        public JobType JobType { get; set; }
        public JobState State { get; set; }
        // Заявка на запуск задачи
        public string TaskId { get; set; }
        // Время создания (изменения) задачи
        public DateTime CreationTime { get; set; }
        public DateTime? LastStartTime { get; set; }
        public string InFolderPath { get; set; }
        public string OutFolderPath { get; set; }
        public string ErrFolderPath { get; set; }
        // Количество подписантов
        public int UserCount { get; set; }
        public JobParams JobParams { get; set; } = new JobParams();
    }

    /// <summary>
    /// Параметры задачи
    /// </summary>
    public class JobParams
    {
        public string InputFileExtension { get; set; }
        public string OutputFileExtension { get; set; }
        public OutputFilesTypes OutputFiles { get; set; }
        public SignatureType SignatureType { get; set; }
        // Сертификаты получателей из базы МАП
        public List<string> ReceiverCertificateIds { get; set; }
        // Внешние сертификаты получателей
        public List<byte[]> ReceiverCertificates { get; set; }
        public JobAdditionalInfo AdditionalInfo { get; set; } = new JobAdditionalInfo();
    }

    /// <summary>
    /// Дополнительные параметры задачи
    /// </summary>
    public class JobAdditionalInfo
    {
        // Доверенности допустимых подписантов
        public List<CertiicatePowerOfAttorney> SignerCertificateThumbprints { get; set; }
    }
}
