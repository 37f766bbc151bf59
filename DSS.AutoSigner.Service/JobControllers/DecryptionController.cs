/*
 * Decrypts encrypted files for one user through the DSS control manager. AttachJob turns the
 * payload into that user's login, id and ordered list of certificate ids with PINs. Files are then
 * handled one at a time, either from a scan of the input directory or from folder events. For each
 * file, the extension is checked, the certificate is matched and the bytes are decrypted. The
 * result is written to the output directory, and the source is deleted or moved there. A statistic
 * record is added for every success or failure, and failed files are moved to the error directory.
 * AttachJob must run first, because every later step reads decryptionInfo.
 */
using DSS.AutoSigner.Diagnostics;
using DSS.AutoSigner.Service.JobControllers.Exceptions;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.WebController.Enums;
using DSS.AutoSigner.WebController.Managers;
using DSS.AutoSigner.WebController.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DSS.AutoSigner.Service.JobControllers
{
    /// <summary>
    /// Holds per-job state in decryptionInfo, which only AttachJob assigns. DecryptFile and
    /// DecryptDataCades dereference it, so they need an attached job.
    /// </summary>
    internal class DecryptionController : JobController
    {
        private readonly IUserManager userManager;
        private readonly IStatManager statManager;

        /// <summary>
        /// Used twice per file: once to list the certificates the document is encrypted for, and
        /// once to decrypt the document with the chosen certificate, returning base64 text.
        /// </summary>
        private readonly IDssControllManager dssControllManager;

        /// <summary>
        /// Параметры создания задачи расшифрования
        /// </summary>
        private DecryptionCreationInfo decryptionInfo;

        /// <summary>
        /// Only the three dependencies kept here are null-checked; the job manager, configuration
        /// manager and logger are passed on to the base class.
        /// </summary>
        public DecryptionController(IJobManager jobManager, IUserManager userManager, IDssControllManager dssControllManager, IStatManager statManager, AutoSignerConfigurationManager configurationManager, IAutoSignerLogger<DecryptionController> logger)
            : base(jobManager, configurationManager, logger)
        {
            this.dssControllManager = dssControllManager ?? throw new ArgumentNullException(nameof(dssControllManager));
            this.userManager = userManager ?? throw new ArgumentNullException(nameof(userManager));
            this.statManager = statManager ?? throw new ArgumentNullException(nameof(statManager));
        }

        /// <summary>
        /// Инициализация объекта задачи с конфигурацией и получение параметров задачи
        /// </summary>
        public override async Task AttachJob(Job jobConfig, Dictionary<string, JobStartRequest> payload)
        {
            await base.AttachJob(jobConfig, payload);
            // Exactly one entry is accepted: its key is the user id and its value is the request.
            // A payload with two users throws before any user lookup.
            if (payload.Count != 1)
                throw new Exception($"Некорректное содержимое поля [payload]: Неожиданное количество пользователей [{payload.Count}]. Ожидалось [1]");

            // With Count equal to 1, FirstOrDefault returns the single key.
            string userId = payload.Keys.FirstOrDefault();

            User user = await userManager.GetUserAsync(userId, false);
            if (user == null)
                throw new Exception($"Пользователь с идентификатором [{userId}] не найден в базе данных. Возможно он был удалён.");

            // Same single entry as the key above; a null value is rejected.
            JobStartRequest request = payload.Values.FirstOrDefault();
            if (request == null)
                throw new Exception("Некорректное содержимое поля [payload]: Не удалось распознать запрос");

            this.decryptionInfo = new DecryptionCreationInfo();
            this.decryptionInfo.UserName = user.Login;
            this.decryptionInfo.UserId = user.Id;

            // Each entry maps a certificate id string to its PIN; for example, "17" with "1234"
            // becomes CertificateId 17 and Pin "1234". List order sets priority in
            // DecryptDataCades. A non-numeric key aborts the attach. An empty collection is
            // accepted here but rejected on every file later.
            foreach (KeyValuePair<string, string> cert in request.CertificateIds)
            {
                if (!int.TryParse(cert.Key, out int certId))
                    throw new Exception($"Некорректное содержимое поля [payload]: Не удалось привести поле [{nameof(cert.Key)}] с содержимым [{cert.Key}] к типу [{typeof(int)}]");

                string pin = cert.Value;

                this.decryptionInfo.CertInfos.Add(new DecryptionCreationInfo.CerInfo()
                {
                    CertificateId = certId,
                    Pin = pin
                });
            }
        }

        /// <summary>
        /// Поиск и обработка содержимого входного каталога
        /// </summary>
        public async Task DecryptFiles(CancellationToken token)
        {
            // Takes a snapshot of the top-level files at call time, so files added during the loop
            // are not seen by this pass.
            string[] filePaths = Directory.GetFiles(InPath);
            foreach (string filePath in filePaths)
            {
                // Cancellation is checked only between files, so a file already being decrypted
                // finishes.
                token.ThrowIfCancellationRequested();
                // DecryptFile catches its own processing failures and moves the file to the error
                // directory, so one bad file does not stop the loop.
                await DecryptFile(filePath);
            }
        }

        /// <summary>
        /// Запуск процедуры декодирования
        /// </summary>
        private async Task DecryptFile(string filePath)
        {
            string fileName = Path.GetFileName(filePath);

            // Stays null until a certificate has been chosen, so failure records written before
            // decryption carry no certificate id.
            string usedCertId = null;
            try
            {
                // The configured extension gets a leading dot and is compared case-insensitively;
                // with "enc", "a.ENC" passes. A mismatch is a warning, but the file still goes to
                // the error directory.
                if (!string.Equals(Path.GetExtension(filePath), "." + JobConfig.JobParams.InputFileExtension, StringComparison.OrdinalIgnoreCase))
                    throw new WarningException($"Формат файла [{filePath}] отличается от ожидаемого [{JobConfig.JobParams.InputFileExtension}] и не будет обработан.");

                byte[] fileBytes;
                try { fileBytes = ReadAllBytesSafe(filePath); }
                catch (Exception ex) { throw new Exception($"Произошла ошибка при чтении файла [{filePath}].", ex); }

                var decryptionResult = await DecryptDataCades(fileBytes);
                usedCertId = decryptionResult.CertId.ToString();
                byte[] decryptedData = decryptionResult.DecryptedData;
                // Strips the final matching suffix: "report.pdf.enc" becomes "report.pdf". The
                // extension check above guarantees LastIndexOf finds it.
                string outputFileName = fileName.Substring(0, fileName.LastIndexOf("." + JobConfig.JobParams.InputFileExtension, StringComparison.OrdinalIgnoreCase));
                string outputDecryptedFilePath = Path.Combine(OutPath, outputFileName);

                try
                {
                    // FileMode.Create overwrites an existing output file with the same name.
                    using (FileStream fs = new FileStream(outputDecryptedFilePath, FileMode.Create, FileAccess.Write))
                    {
                        fs.Write(decryptedData, 0, decryptedData.Length);
                    }
                    Logger.JobFileTransfer(JobConfig.JobName, JobConfig.Id, filePath, outputDecryptedFilePath);
                }
                catch (Exception ex) { throw new Exception($"Произошла ошибка при записи файла [{outputDecryptedFilePath}].", ex); }

                try
                {
                    // Remove deletes the source and re-checks that it is gone before logging.
                    // Transfer moves the encrypted original into the output directory under its
                    // own name. Any other value leaves it in the input directory.
                    if (JobConfig.JobParams.OutputFiles == OutputFilesTypes.Remove)
                    {
                        File.Delete(filePath);
                        if (File.Exists(filePath))
                            Logger.JobWarning(JobConfig.JobName, JobConfig.Id, new WarningException($"Файл {filePath} не был удалён"));
                        else
                            Logger.JobFileDeleted(JobConfig.JobName, JobConfig.Id, filePath);
                    }
                    if (JobConfig.JobParams.OutputFiles == OutputFilesTypes.Transfer)
                    {
                        string ouputRawFilePath = Path.Combine(OutPath, fileName);
                        // File.Move throws if the target already exists. The outer catch then
                        // records a failure and tries the error directory, even though the
                        // decrypted output is already written.
                        File.Move(filePath, ouputRawFilePath);
                        Logger.JobFileTransfer(JobConfig.JobName, JobConfig.Id, filePath, ouputRawFilePath);
                    }
                }
                catch (Exception ex) { throw new Exception($"Произошла ошибка при удалении или перемещении файла [{filePath}].", ex); }

                // Written only after decryption, output and source handling have all succeeded.
                await this.statManager.AddRecord(new StatisticRecord()
                {
                    CertId = usedCertId,
                    FilePath = filePath,
                    SuccessAction = true,
                    JobId = JobConfig.Id,
                    JobType = JobConfig.JobType,
                    Time = DateTime.UtcNow,
                    UserId = decryptionInfo.UserId
                });

            }
            catch (Exception ex)
            {
                await this.statManager.AddRecord(new StatisticRecord()
                {
                    CertId = usedCertId,
                    FilePath = filePath,
                    SuccessAction = false,
                    JobId = JobConfig.Id,
                    JobType = JobConfig.JobType,
                    Time = DateTime.UtcNow,
                    UserId = decryptionInfo.UserId
                });
                // WarningException, from an extension mismatch or no matching certificate, is
                // logged as a warning; all other exceptions are logged as errors.
                if (ex is WarningException) Logger.JobWarning(JobConfig.JobName, JobConfig.Id, ex);
                else Logger.JobError(JobConfig.JobName, JobConfig.Id, ex);
                // A failed move to the error directory is logged and not rethrown, so the caller
                // continues with other files.
                try
                {
                    string outputErrorFilePath = Path.Combine(ErrPath, fileName);
                    File.Move(filePath, outputErrorFilePath);
                    Logger.JobFileTransfer(JobConfig.JobName, JobConfig.Id, filePath, outputErrorFilePath);
                }
                catch (Exception moveException)
                {
                    Exception exceptionToLog = new Exception($"Произошла ошибка при удалении или перемещении файла [{filePath}]", moveException);
                    Logger.JobError(JobConfig.JobName, JobConfig.Id, exceptionToLog);
                }
            }
        }
        /// <summary>
        /// Asks DSS which certificate ids the data is encrypted for, then picks the first
        /// configured certificate among them. For example, with configured [5, 9] and a document
        /// for {9, 12}, certificate 9 and its PIN are used. The returned base64 is then decoded.
        /// </summary>
        public async Task<DecryptionResult> DecryptDataCades(byte[] data)
        {
            // No configured certificates is an error, not a warning.
            if(decryptionInfo.CertInfos.Count < 1)
            {
                throw new Exception("Не указаны сертификаты для расшифровки");
            }
            var decryptingCertificates = await this.dssControllManager.ParseDocumentAsync(decryptionInfo.UserName, string.Empty, data);
            var decryptionCertInfo = decryptionInfo.CertInfos.FirstOrDefault(ci => decryptingCertificates.Contains(ci.CertificateId));
            if(decryptionCertInfo == null)
            {
                // A warning, because the job is valid but this file targets none of the user's
                // configured certificates.
                throw new WarningException("Не удалось подобрать сертификат для расшифровки");
            }
            var decryptedData64 = await this.dssControllManager
                .DecryptAsync(decryptionInfo.UserName, String.Empty, data, decryptionCertInfo.CertificateId, decryptionCertInfo.Pin);

            return new DecryptionResult
            {
                CertId = decryptionCertInfo.CertificateId,
                DecryptedData = Convert.FromBase64String(decryptedData64)
            };
        }
        /// <summary>
        /// Выполнить действие с данными при обнаружении события файла в папке
        /// </summary>
        protected override async Task ActionOnEvent(string objectPath, CancellationToken token)
        {
            // Event-driven files go through the same per-file path as the directory scan.
            await DecryptFile(objectPath);
        }
    }



    /// <summary>
    /// Carries the certificate actually used along with the decoded bytes, so DecryptFile can put
    /// that certificate in its statistic records.
    /// </summary>
    internal class DecryptionResult
    {
        public int CertId { get; set; }
        public byte[] DecryptedData { get; set; }
    }
}
