/*
 * Encrypts each input file of a job for a set of receiver certificates and moves the files through
 * the job's folders. AttachJob must run first. It resolves the single user in the payload and
 * collects the receiver certificates into encryptionInfo, which every later call reads.
 * Certificates come both by id from the certificate store and as raw bytes from the job
 * parameters. EncryptFile checks the extension, reads the file while waiting out locks, sends the
 * bytes to the DSS encryption call, writes the result to the output folder and deletes the source.
 * On any failure it records failed statistics, logs the problem and moves the source to the error
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using DSS.AutoSigner.Diagnostics;
using DSS.AutoSigner.Service.JobControllers.Exceptions;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.WebController.Helpers;
using DSS.AutoSigner.WebController.Managers;
using DSS.AutoSigner.WebController.Models;

namespace DSS.AutoSigner.Service.JobControllers
{
	/// <summary>
	/// Controller for encryption jobs: ActionOnEvent handles the single file named by an event,
	/// while EncryptFiles sweeps the whole input folder.
	/// </summary>
	internal class EncryptionController : JobController
	{
		private readonly ICertificateManager certificateManager;
		private readonly IUserManager userManager;
		private readonly IDssControllManager dssControllManager;
		private readonly IStatManager statManager;

		/// <summary>
		/// Set only by AttachJob; EncryptFile, EncryptDataCades and CreateCertDescription
		/// dereference it, so calling them before AttachJob ends in a NullReferenceException.
		/// </summary>
		private EncryptionCreationInfo encryptionInfo;

		public EncryptionController(IDssControllManager controllManager,
			IJobManager jobManager,
			IUserManager userManager,
			ICertificateManager certificateManager,
			IStatManager statManager,
			AutoSignerConfigurationManager configurationManager,
			IAutoSignerLogger<EncryptionController> logger)
			: base(jobManager, configurationManager, logger)
		{
			dssControllManager = controllManager ?? throw new ArgumentNullException(nameof(controllManager));
			this.certificateManager = certificateManager ?? throw new ArgumentNullException(nameof(certificateManager));
			this.userManager = userManager ?? throw new ArgumentNullException(nameof(userManager));
			this.statManager = statManager ?? throw new ArgumentNullException(nameof(statManager));
		}

		public override async Task AttachJob(Job jobConfig, Dictionary<string, JobStartRequest> payload)
		{
			await base.AttachJob(jobConfig, payload);

			// Exactly one user entry is accepted, and an empty or multi-user payload is rejected;
			// by this point the base call has already stored the job config and folder paths.
			if (payload.Count != 1)
			{
				throw new Exception($"Некорректное содержимое поля [payload]: Неожиданное количество пользователей [{payload.Count}]. Ожидалось [1]");
			}

			// работа с одним пользователем одновременно
			var userId = payload.Keys.FirstOrDefault();

			var user = await userManager.GetUserAsync(userId);
			if (user == null)
			{
				throw new Exception($"Пользователь с идентификатором [{userId}] не найден в базе данных. Возможно он был удалён.");
			}

			// получение сертификатов из БД
			var rawCertificates = new List<byte[]>();
			// Both certificate sources are optional and are concatenated, certificates found by id
			// first. A job with neither source passes an empty list to the encryption call.
			if (jobConfig.JobParams.ReceiverCertificateIds != null)
			{
				foreach (var certId in jobConfig.JobParams.ReceiverCertificateIds)
				{
					var cert = await certificateManager.GetCertificateAsync(certId);
					// The stored certificate is base64 text, so it is decoded here to the raw
					// bytes the encryption call expects.
					rawCertificates.Add(Convert.FromBase64String(cert.RawCertificate));
				}
			}

			if (jobConfig.JobParams.ReceiverCertificates != null)
			{
				foreach (var cert in jobConfig.JobParams.ReceiverCertificates)
				{
					rawCertificates.Add(cert);
				}
			}

			encryptionInfo = new EncryptionCreationInfo
			{
				UserId = user.Id,
				UserName = user.Login,
				RawReceiverCertificates = rawCertificates
			};
		}

		/// <summary>
		/// Files are taken in the order Directory.GetFiles returns them. Cancellation is checked
		/// only between files, so a file already in progress finishes. A failing file does not stop
		/// the loop, because EncryptFile catches its own errors.
		/// </summary>
		public async Task EncryptFiles(CancellationToken token)
		{
			var filePaths = Directory.GetFiles(InPath);
			foreach (var filePath in filePaths)
			{
				token.ThrowIfCancellationRequested();
				await EncryptFile(filePath);
			}
		}

		private async Task EncryptFile(string filePath)
		{
			var fileName = Path.GetFileName(filePath);

			try
			{
				// Matches the last extension only, ignoring case: with InputFileExtension "txt",
				// "a.TXT" passes but "a.txt.bak" (extension ".bak") does not.
				if (!string.Equals(Path.GetExtension(filePath), $".{JobConfig.JobParams.InputFileExtension}",
						StringComparison.OrdinalIgnoreCase))
				{
					// Thrown as a WarningException so the catch below logs it as a warning rather
					// than an error; the file still goes to the error folder.
					throw new WarningException(
						$"Формат файла [{filePath}] отличается от ожидаемого [{JobConfig.JobParams.InputFileExtension}] и не будет обработан.");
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

				// Encryption runs before anything is written, so a failed DSS call leaves no
				// partial output file.
				var encryptedData = await EncryptDataCades(fileBytes);

				var outputFileName = OutputFileExtensionHelper.GetNewFileNameWithExtensionFormat(fileName,
					JobConfig.JobParams.OutputFileExtension);

				var outputEncryptedFilePath = Path.Combine(OutPath, outputFileName);

				try
				{
					// FileMode.Create overwrites an existing output file of the same name.
					using (var fs = new FileStream(outputEncryptedFilePath, FileMode.Create, FileAccess.Write))
					{
						fs.Write(encryptedData, 0, encryptedData.Length);
					}

					Logger.JobFileTransfer(JobConfig.JobName, JobConfig.Id, filePath, outputEncryptedFilePath);
				}
				catch (Exception ex)
				{
					throw new Exception($"Произошла ошибка при записи файла [{outputEncryptedFilePath}].", ex);
				}

				try
				{
					// The source is deleted only after the output was written, so a failed write
					// never loses the original. File.Delete does not throw for a missing file,
					// hence the existence check to tell a real deletion from a silent one.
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

				var certs = CreateCertDescription();

				// One record per certificate id. Certificates supplied only as raw bytes get no
				// record, and a job with no ids records nothing.
				foreach (var cert in JobConfig.JobParams.ReceiverCertificateIds ?? Enumerable.Empty<string>())
				{
					await statManager.AddRecord(new StatisticRecord
					{
						CertId = cert,
						FilePath = filePath,
						SuccessAction = true,
						JobId = JobConfig.Id,
						JobType = JobConfig.JobType,
						Time = DateTime.UtcNow,
						UserId = encryptionInfo.UserId
					});
				}
			}
			catch (Exception ex)
			{
				// This also runs when the output was already written and only the delete failed;
				// the output file then stays in the output folder while the source is moved to the
				// error folder.
				foreach (var cert in JobConfig.JobParams.ReceiverCertificateIds ?? Enumerable.Empty<string>())
				{
					await statManager.AddRecord(new StatisticRecord
					{
						CertId = cert,
						FilePath = filePath,
						SuccessAction = false,
						JobId = JobConfig.Id,
						JobType = JobConfig.JobType,
						Time = DateTime.UtcNow,
						UserId = encryptionInfo.UserId
					});
				}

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
					var outputErrorFilePath = Path.Combine(ErrPath, fileName ?? "");
					// File.Move throws if the error folder already holds a file of that name; the
					// failure is only logged, and the source stays in the input folder.
					File.Move(filePath, outputErrorFilePath);
					Logger.JobFileTransfer(JobConfig.JobName, JobConfig.Id, filePath, outputErrorFilePath);
				}
				catch (Exception ex1)
				{
					var exeptionToThrow = new Exception($"Произошла ошибка при удалении или перемещении файла [{filePath}]", ex1);

					Logger.JobError(JobConfig.JobName, JobConfig.Id, exeptionToThrow);
				}
			}
		}

		/// <summary>
		/// The DSS call returns the encrypted message as base64, which is decoded to the bytes
		/// written to disk.
		/// </summary>
		public async Task<byte[]> EncryptDataCades(byte[] data)
		{
			var encrypted = await dssControllManager.EncryptAsync(encryptionInfo.UserName, string.Empty, data,
				encryptionInfo.RawReceiverCertificates);
			return Convert.FromBase64String(encrypted);
		}

		protected override async Task ActionOnEvent(string objectPath, CancellationToken token)
		{
			await EncryptFile(objectPath);
		}

		/// <summary>
		/// Builds one line per certificate id and one per raw certificate, giving the thumbprint
		/// and subject. Because the raw list also holds the certificates fetched by id, those
		/// certificates appear twice. The X509Certificate2 constructor throws on bytes it cannot
		/// parse.
		/// </summary>
		private string CreateCertDescription()
		{
			string certificates = string.Empty;
			// формирование строки с информацией о сертификатах
			foreach (var id in JobConfig.JobParams.ReceiverCertificateIds ?? Enumerable.Empty<string>())
			{
				certificates += $"Сертификат МАП, id = {id}\n";
			}

			foreach (var raw in encryptionInfo.RawReceiverCertificates)
			{
				var cert = new X509Certificate2(raw);
				certificates += $"Внешний сертификат, оптечаток = {cert.Thumbprint}, {cert.SubjectName.Name}\n";
			}

			return certificates;
		}
	}

	/// <summary>
	/// Per-job state built by AttachJob: the user's id and login and the combined receiver
	/// certificate bytes.
	/// </summary>
	internal class EncryptionCreationInfo
	{
		public string UserName { get; set; }
		public string UserId { get; set; }
		public List<byte[]> RawReceiverCertificates { get; set; }
	}
}
