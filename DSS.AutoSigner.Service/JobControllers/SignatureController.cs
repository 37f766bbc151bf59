/*
 * Runs a signing job over files. AttachJob checks a payload of one or two signers, each with
 * exactly one certificate id and PIN, and stores them along with the policy's default timestamp
 * service address. SignFiles and ActionOnEvent pass each file to SignFile. SignFile checks the
 * extension, signs the bytes through the DSS manager as PDF or CAdES, writes the results to
 * OutPath and records statistics for each signer. Any failure moves the file to ErrPath instead,
 * and AttachJob must run first because signing reads the state it fills.
 */
using DSS.AutoSigner.Diagnostics;
using DSS.AutoSigner.Service.JobControllers.Exceptions;
using DSS.AutoSigner.WebController;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.WebController.Helpers;
using DSS.AutoSigner.WebController.Managers;
using DSS.AutoSigner.WebController.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace DSS.AutoSigner.Service.JobControllers
{
    class SignatureController : JobController
    {
        private readonly ICertificateManager certificateManager;
        private readonly IUserManager userManager;
        private readonly IDssControllManager dssManager;
        private readonly IStatManager statManager;
        /// <summary>
        /// AttachJob fills this in the payload's enumeration order. The first entry signs, and a
        /// second entry co-signs or adds a second PDF signature.
        /// </summary>
        private List<SignatureCreationInfo> signatureCreationInfo;
        /// <summary>
        /// The default timestamp service address from the DSS policy, used when a certificate has
        /// no address of its own.
        /// </summary>
        private string tspAddress;

        public SignatureController(
            IDssControllManager dssManager,
            IJobManager jobManager,
            IUserManager userManager,
            IStatManager statManager,
            ICertificateManager certificateManager,
            AutoSignerConfigurationManager configurationManager,
            IAutoSignerLogger<SignatureController> logger) : base(jobManager, configurationManager, logger)
        {
            this.dssManager = dssManager ?? throw new ArgumentNullException(nameof(dssManager));
            this.userManager = userManager ?? throw new ArgumentNullException(nameof(userManager));
            this.statManager = statManager ?? throw new ArgumentNullException(nameof(statManager));
            this.certificateManager = certificateManager ?? throw new ArgumentNullException(nameof(certificateManager));
        }

        public override async Task AttachJob(Job jobConfig, Dictionary<string, JobStartRequest> payload)
        {
            await base.AttachJob(jobConfig, payload);

            Policy policy = await dssManager.GetDssPolicyAsync();
            tspAddress = policy.TspAddress;

            // Only payloads with more than two entries are rejected here. An empty payload passes
            // and leaves signatureCreationInfo empty, so signing later fails on its first index
            // and every file goes to ErrPath.
            if (payload.Count > 2)
            {
                throw new Exception($"Некорректное содержимое поля [payload]: Неожиданное количество пользователей [{payload.Count}]. Ожидалось [1,2]");
            }

            signatureCreationInfo = new List<SignatureCreationInfo>();

            foreach (KeyValuePair<string, JobStartRequest> request in payload)
            {
                // CertificateIds maps certificate id text to its PIN and must hold exactly one
                // pair per user. For a pair whose key is 17, the parsed CertificateId is 17.
                if (request.Value.CertificateIds.Count != 1)
                {
                    throw new Exception($"Некорректное содержимое поля [payload]: Неожиданное сертификатов пользователя [{request.Value.CertificateIds.Count}]. Ожидалось [1]");
                }

                User user = await userManager.GetUserAsync(request.Key, loadKeys: false);

                if (user is null)
                {
                    throw new Exception($"Пользователь с идентификатором [{request.Key}] не найден в базе данных. Возможно он был удалён.");
                }

                string certIdText = request.Value.CertificateIds.FirstOrDefault().Key;
                // A non-numeric id throws here, when the job is attached, rather than later when a
                // file is processed.
                if (!int.TryParse(certIdText, out int certId))
                {
                    throw new Exception($"Некорректное содержимое поля [payload]: Не удалось привести поле [{nameof(certId)}] с содержимым [{certIdText}] к типу [{typeof(int)}]");
                }

                string pin = request.Value.CertificateIds.FirstOrDefault().Value;

                signatureCreationInfo.Add(new SignatureCreationInfo
                {
                    CertificateId = certId,
                    Pin = pin,
                    UserName = user.Login,
                    UserId = user.Id
                });
            }
        }

        public async Task SignFiles(CancellationToken token)
        {
            // GetFiles returns a snapshot of the top-level files only, so files added while the
            // loop runs are not seen.
            string[] filePaths = Directory.GetFiles(InPath);

            foreach (string filePath in filePaths)
            {
                // Cancellation is checked only between files, so a file already being signed runs
                // to completion. SignFile catches the failures of its own steps, so one bad file
                // does not stop the loop.
                token.ThrowIfCancellationRequested();
                await SignFile(filePath);
            }
        }

        private async Task SignFile(string filePath)
        {
            string fileName = Path.GetFileName(filePath);

            try
            {
                // The comparison ignores case. With InputFileExtension set to pdf, a file named
                // A.PDF passes, while A.txt raises a WarningException and goes to ErrPath.
                if (!string.Equals(Path.GetExtension(filePath), $".{JobConfig.JobParams.InputFileExtension}", StringComparison.OrdinalIgnoreCase))
                {
                    throw new WarningException($"Формат файла [{filePath}] отличается от ожидаемого [{JobConfig.JobParams.InputFileExtension}] и не будет обработан.");
                }

                byte[] fileBytes;

                try
                {
                    fileBytes = ReadAllBytesSafe(filePath);
                }
                catch (Exception ex)
                {
                    throw new Exception($"Произошла ошибка при чтении файла [{filePath}].", ex);
                }

                switch (JobConfig.JobParams.SignatureType)
                {
                    case WebController.Enums.SignatureType.Pdf:
                        byte[] signatureBytes;
                        try
                        {
                            // Signing errors are wrapped in WebException, which the outer catch
                            // handles as an ordinary error, not a warning.
                            signatureBytes = await SignDataPdf(fileBytes);
                        }
                        catch (Exception ex)
                        {
                            throw new WebException($"Произошла ошибка при подписи файла [{filePath}].", ex);
                        }

                        string outputPath = Path.Combine(OutPath, fileName);
                        try
                        {
                            // FileMode.Create overwrites any file with the same name already in
                            // OutPath. The signed PDF keeps the input file's name.
                            using (FileStream fs = new FileStream(outputPath, FileMode.Create, FileAccess.Write))
                            {
                                fs.Write(signatureBytes, 0, signatureBytes.Length);
                            }
                            Logger.JobFileTransfer(JobConfig.JobName, JobConfig.Id, filePath, outputPath);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception($"Произошла ошибка при записи файла [{outputPath}].", ex);
                        }
                        try
                        {
                            // The source is deleted only after the signed copy has been written.
                            // File.Delete does not throw when the file is already gone. A file
                            // that survives deletion is only logged as a warning, and the file
                            // still counts as a success.
                            File.Delete(filePath);
                            if (File.Exists(filePath))
                            {
                                Logger.JobWarning(JobConfig.JobName, JobConfig.Id, new WarningException($"Файл {filePath} не был удалён"));
                            }
                            else
                            {
                                Logger.JobFileDeleted(JobConfig.JobName, JobConfig.Id, filePath);
                            }
                        }
                        catch (Exception ex)
                        {
                            throw new Exception($"Произошла ошибка при удалении файла [{filePath}].", ex);
                        }
                        break;

                    case WebController.Enums.SignatureType.Cades:
                        byte[] signature;
                        // Unlike in the PDF branch, signing errors here reach the outer catch
                        // unwrapped.
                        signature = await SignDataCades(fileBytes);

                        string outputFileName = OutputFileExtensionHelper.GetNewFileNameWithExtensionFormat(fileName, JobConfig.JobParams.OutputFileExtension);
                        string outputSignaturePath = Path.Combine(OutPath, outputFileName);
                        try
                        {
                            using (FileStream fs = new FileStream(outputSignaturePath, FileMode.Create, FileAccess.Write))
                            {
                                fs.Write(signature, 0, signature.Length);
                            }
                            Logger.JobFileTransfer(JobConfig.JobName, JobConfig.Id, filePath, outputSignaturePath);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception($"Произошла ошибка при записи файла [{outputSignaturePath}].", ex);
                        }
                        try
                        {
                            // The original is moved next to its signature under its own name.
                            // File.Move throws if that name already exists in OutPath. In that
                            // case the signature file written above stays, and the catch tries to
                            // move the original to ErrPath.
                            string outputOriginalFilePath = Path.Combine(OutPath, fileName);
                            File.Move(filePath, outputOriginalFilePath);
                            Logger.JobFileTransfer(JobConfig.JobName, JobConfig.Id, filePath, outputOriginalFilePath);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception($"Произошла ошибка при перемешении файла [{filePath}].", ex);
                        }

                        break;

                    default:
                        throw new Exception($"Неподдерживаемый тип подписи {JobConfig.JobParams.SignatureType}");
                }
                // One success record is added per signer. These calls sit inside the try, so a
                // failure here also reaches the catch, which then adds failure records for the
                // same file.
                foreach (var info in signatureCreationInfo)
                {
                    await statManager.AddRecord(new StatisticRecord()
                    {
                        CertId = info.CertificateId.ToString(),
                        FilePath = filePath,
                        SuccessAction = true,
                        JobId = JobConfig.Id,
                        JobType = JobConfig.JobType,
                        Time = DateTime.UtcNow,
                        UserId = info.UserId
                    });
                }
            }
            catch (Exception ex)
            {
                foreach (var info in signatureCreationInfo)
                {
                    await statManager.AddRecord(new StatisticRecord()
                    {
                        CertId = info.CertificateId.ToString(),
                        FilePath = filePath,
                        SuccessAction = false,
                        JobId = JobConfig.Id,
                        JobType = JobConfig.JobType,
                        Time = DateTime.UtcNow,
                        UserId = info.UserId
                    });
                }

                // Only WarningException is logged as a warning. Every other exception, including
                // the wrapped ones above, is logged as an error.
                if (ex is WarningException)
                {
                    Logger.JobWarning(JobConfig.JobName, JobConfig.Id, ex);
                }
                else
                {
                    Logger.JobError(JobConfig.JobName, JobConfig.Id, ex);
                }

                try
                {
                    // The failed file keeps its name in ErrPath. A failure to move it is logged
                    // and swallowed, so this step never makes SignFile throw.
                    string outputErrorFilePath = Path.Combine(ErrPath, fileName);
                    File.Move(filePath, outputErrorFilePath);
                    Logger.JobFileTransfer(JobConfig.JobName, JobConfig.Id, filePath, outputErrorFilePath);
                }
                catch (Exception ex1)
                {
                    Exception exeptionToThrow = new Exception($"Произошла ошибка при удалении или перемещении файла [{filePath}]", ex1);
                    Logger.JobError(JobConfig.JobName, JobConfig.Id, exeptionToThrow);
                }
            }
        }
        private async Task<byte[]> SignDataCades(byte[] data)
        {
            // SignCadesAsync and CoSignCadesAsync return Base64 text. The co-sign call receives
            // the decoded first signature together with the original data, and its result replaces
            // the first. With two signers, the returned bytes are therefore the co-signed result.
            string selectedTspAddress = await GetTspServiceForCertificate(signatureCreationInfo[0].CertificateId.ToString());
            string signature = await dssManager.SignCadesAsync(signatureCreationInfo[0].UserName, string.Empty, data, signatureCreationInfo[0].CertificateId, signatureCreationInfo[0].Pin, selectedTspAddress);

            if (signatureCreationInfo.Count == 2)
            {
                selectedTspAddress = await GetTspServiceForCertificate(signatureCreationInfo[1].CertificateId.ToString());
                signature = await dssManager.CoSignCadesAsync(signatureCreationInfo[1].UserName, string.Empty, Convert.FromBase64String(signature), data, signatureCreationInfo[1].CertificateId, signatureCreationInfo[1].Pin, selectedTspAddress);
            }

            return Convert.FromBase64String(signature);
        }

        private async Task<byte[]> SignDataPdf(byte[] data)
        {
            string selectedTspAddress = await GetTspServiceForCertificate(signatureCreationInfo[0].CertificateId.ToString());
            string signature = await dssManager.SignPdfAsync(signatureCreationInfo[0].UserName, string.Empty, data, signatureCreationInfo[0].CertificateId, signatureCreationInfo[0].Pin, selectedTspAddress);

            // JobConfig.UserCount, not the list size, decides whether a second signature is made,
            // so the two must agree. The second call receives the decoded output of the first
            // call, not the original bytes.
            if (JobConfig.UserCount == 2)
            {
                selectedTspAddress = await GetTspServiceForCertificate(signatureCreationInfo[1].CertificateId.ToString());
                signature = await dssManager.SignPdfAsync(signatureCreationInfo[1].UserName, string.Empty, Convert.FromBase64String(signature), signatureCreationInfo[1].CertificateId, signatureCreationInfo[1].Pin, selectedTspAddress);
            }

            return Convert.FromBase64String(signature);
        }
        private async Task<string> GetTspServiceForCertificate(string certId)
        {
            Certificate certificate = await certificateManager.GetCertificateAsync(certId);
            // A certificate's own address is used when it is non-empty. A missing certificate,
            // missing AdditionalInfo or empty address falls back to the policy address stored by
            // AttachJob.
            if (!string.IsNullOrEmpty(certificate?.AdditionalInfo?.TspAddress))
            {
                return certificate.AdditionalInfo.TspAddress;
            }

            return tspAddress;
        }

        protected override async Task ActionOnEvent(string objectPath, CancellationToken token)
        {
            // Handles one file arriving through an event. Unlike SignFiles, it does not check the
            // cancellation token.
            await SignFile(objectPath);
        }

        private string CreateCertDescription()
        {
            string result = string.Empty;

            foreach (string cert in JobConfig.JobParams.ReceiverCertificateIds)
            {
                result += $"Сертификат МАП, id = {cert}" + "\n";
            }

            return result;
        }
    }
    /// <summary>
    /// Holds one signer's data, built by AttachJob. UserName is the user's login, and it is passed
    /// with CertificateId and Pin to every DSS signing call.
    /// </summary>
    class SignatureCreationInfo
    {
        public string UserName { get; set; }
        public string UserId { get; set; }
        public int CertificateId { get; set; }
        public string Pin { get; set; }
    }
}
