/*
 * Verifies signatures on a job's input files through a remote SVS verification service and routes
 * each file to the output or error folder by the outcome. AttachJob resolves the single payload
 * user and takes the service address from configuration into verificationInfo, which every later
 * call reads. VerifyFile handles two modes chosen by the job parameters. In PDF mode a file
 * carries embedded signatures, which can also be checked against allowed signers and their
 * validity periods. In detached mode a data file is paired by extension with a CAdES signature
 * file. Each handled file gets one statistics record, and failed files are logged and moved to the
 * error folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel.Description;
using System.Threading;
using System.Threading.Tasks;
using CryptoPro.DSS.Common;
using CryptoPro.DSS.Common.Service;
using DSS.AutoSigner.Diagnostics;
using DSS.AutoSigner.Service.Channel;
using DSS.AutoSigner.Service.JobControllers.Exceptions;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.WebController.Enums;
using DSS.AutoSigner.WebController.Managers;
using DSS.AutoSigner.WebController.Models;
using SignatureType = DSS.AutoSigner.WebController.Enums.SignatureType;
using DssSignatureType = CryptoPro.DSS.Common.Service.SignatureType;

namespace DSS.AutoSigner.Service.JobControllers
{
	internal class VerificationController : JobController
	{
		private readonly IUserManager userManager;
		private readonly IStatManager statManager;
		/// <summary>
		/// Kept here as well because the base class's copy is private; the base constructor has
		/// already rejected null.
		/// </summary>
		private readonly AutoSignerConfigurationManager configurationManager;

		private VerificationInfo verificationInfo;

		public VerificationController(IJobManager jobManager,
			IUserManager userManager,
			IStatManager statManager,
			AutoSignerConfigurationManager configurationManager,
			IAutoSignerLogger<VerificationController> logger)
			: base(jobManager, configurationManager, logger)
		{
			this.configurationManager = configurationManager;
			this.userManager = userManager ?? throw new ArgumentNullException(nameof(userManager));
			this.statManager = statManager ?? throw new ArgumentNullException(nameof(statManager));
		}

		public override async Task AttachJob(Job jobConfig, Dictionary<string, JobStartRequest> payload)
		{
			await base.AttachJob(jobConfig, payload);

			// Exactly one user entry is accepted; the base call has already stored the job config
			// and paths.
			if (payload.Count != 1)
			{
				throw new Exception($"Некорректное содержимое поля [payload]: Неожиданное количество пользователей [{payload.Count}]. Ожидалось [1]");
			}

			// работа с одним пользователем одновременно
			var userId = payload.Keys.FirstOrDefault();

			var user = await userManager.GetUserAsync(userId);
			if (user == null)
			{
				throw new InvalidOperationException(
					$"Пользователь с идентификатором [{userId}] не найден в базе данных. Возможно он был удалён.");
			}

			// UserId comes from the payload key and UserName from the stored user's login.
			verificationInfo = new VerificationInfo
			{
				SvsAddress = configurationManager.DssConfiguration.SvsServiceAddress,
				UserId = userId,
				UserName = user.Login
			};
		}

		private async Task VerifyFiles(CancellationToken token)
		{
			// Cancellation is checked only between files; VerifyFile catches each file's own
			// failures.
			var filePaths = Directory.GetFiles(InPath);
			foreach (var filePath in filePaths)
			{
				token.ThrowIfCancellationRequested();
				await VerifyFile(filePath);
			}
		}


		private async Task VerifyFile(string filePath)
		{
			// A path that is gone, for example the partner of a detached pair already moved while
			// the other file was handled, is skipped without a statistics record.
			if (!File.Exists(filePath))
			{
				return;
			}


			try
			{
				switch (JobConfig.JobParams.SignatureType)
				{
					case SignatureType.Pdf:
						{
							byte[] fileBytes;
							try
							{
								// The file is read before the extension check, so a file with the
								// wrong extension still waits for its lock before being rejected.
								fileBytes = ReadAllBytesSafe(filePath);
							}
							catch (Exception ex)
							{
								throw new Exception($"Произошла ошибка при чтении файла [{filePath}].", ex);
							}

							var fileName = Path.GetFileName(filePath);
							if (!string.Equals(Path.GetExtension(filePath),
									$".{JobConfig.JobParams.InputFileExtension}",
									StringComparison.OrdinalIgnoreCase))
							{
								throw new WarningException(
									$"Формат файла [{filePath}] отличается от ожидаемого [{JobConfig.JobParams.InputFileExtension}] и не будет обработан.");
							}

							List<VerificationResultEx> verificationResults;
							try
							{
								verificationResults = VerifyDataPdf(fileBytes);
							}
							catch (Exception ex)
							{
								// Wrapped as a WebException, which is not a WarningException, so a
								// service failure is logged as an error.
								throw new WebException($"Произошла ошибка при проверке файла [{filePath}].", ex);
							}

							// All returns true for an empty list, so a PDF with no signatures
							// passes unless the signer check below rejects it.
							var totalResult = verificationResults.All(vr => vr.Result);

							string reason = null;

							var certificates = JobConfig.JobParams?.AdditionalInfo.SignerCertificateThumbprints;
							if (certificates != null)
							{
								// When allowed signers are configured, every signature must match
								// one of them. Because of &=, ValidateSigners runs even when a
								// signature already failed, and its reason is then reported.
								totalResult &= ValidateSigners(certificates, verificationResults, out reason);
							}

							if (!totalResult)
							{
								if (reason != null)
								{
									throw new WarningException($"Проверка одной или нескольких подписей файла [{filePath}] не была подтверждена: [{reason}]");
								}
								throw new WarningException($"Проверка одной или нескольких подписей файла [{filePath}] не была подтверждена");
							}

							// The file keeps its name in the output folder; File.Move throws if
							// that name is already taken there.
							var outputPath = Path.Combine(OutPath, fileName);

							try
							{
								File.Move(filePath, outputPath);
								Logger.JobFileTransfer(JobConfig.JobName, JobConfig.Id, filePath, outputPath);
							}
							catch (Exception ex)
							{
								throw new Exception($"Произошла ошибка при записи файла [{outputPath}].", ex);
							}

							break;
						}
					case SignatureType.Detached:
						{
							// Returns without statistics and without moving anything when the
							// partner file is missing, leaving the lone file in the input folder
							// for a later event.
							if (!GetFileSignaturePairPaths(filePath, out var signatureFile, out var dataFile))
							{
								return;
							}

							byte[] signatureBytes;
							try
							{
								signatureBytes = ReadAllBytesSafe(signatureFile);
							}
							catch (Exception ex)
							{
								throw new Exception($"Произошла ошибка при чтении файла [{signatureFile}].", ex);
							}

							byte[] dataBytes;
							try
							{
								dataBytes = ReadAllBytesSafe(dataFile);
							}
							catch (Exception ex)
							{
								throw new Exception($"Произошла ошибка при чтении файла [{dataFile}].", ex);
							}

							List<VerificationResultEx> verificationResults;
							try
							{
								// The data file comes first and the signature second, matching the
								// detached verification call.
								verificationResults = VerifyDataCades(dataBytes, signatureBytes);
							}
							catch (Exception ex)
							{
								throw new Exception($"Произошла ошибка при проверке файла [{signatureFile}].", ex);
							}


							var totalResult = verificationResults.All(vr => vr.Result);

							if (!totalResult)
							{
								throw new WarningException(
									$"Проверка одной или нескольких подписей файла [{signatureFile}] не была подтверждена");
							}

							// записываем обычный файл в выходную папку
							var dataFileName = Path.GetFileName(dataFile);
							var outputOriginalFilePath = Path.Combine(OutPath, dataFileName ?? "");
							try
							{
								File.Move(dataFile, outputOriginalFilePath);
								Logger.JobFileTransfer(JobConfig.JobName, JobConfig.Id, dataFile,
									outputOriginalFilePath);
							}
							catch (Exception ex)
							{
								throw new Exception($"Произошла ошибка при перемешении файла [{dataFile}].", ex);
							}

							try
							{
								// удаляем файл подписи или перемещаем в папку с обработанными файлами
								if (JobConfig.JobParams.OutputFiles == OutputFilesTypes.All)
								{
									var signatureFileName = Path.GetFileName(signatureFile);
									var outputsignatureFilePath =
										Path.Combine(OutPath, signatureFileName ?? "");
									File.Move(signatureFile, outputsignatureFilePath);
									Logger.JobFileTransfer(JobConfig.JobName, JobConfig.Id, signatureFile,
										outputsignatureFilePath);
								}

								if (JobConfig.JobParams.OutputFiles == OutputFilesTypes.SingleSignature)
								{
									File.Delete(signatureFile);
									if (File.Exists(signatureFile))
									{
										Logger.JobWarning(JobConfig.JobName, JobConfig.Id,
											new WarningException($"Файл {signatureFile} не был удалён"));
									}
									else
									{
										Logger.JobFileDeleted(JobConfig.JobName, JobConfig.Id, signatureFile);
									}
								}
							}
							catch (Exception ex)
							{
								throw new Exception($"Произошла ошибка при удалении или перемещении файла [{signatureFile}].", ex);
							}

							break;
						}
					default:
						throw new Exception(
							$@"Неподдерживаемый тип подписи {JobConfig.JobParams.SignatureType}");
				}

				// Verification records carry no CertId, unlike encryption records.
				await statManager.AddRecord(new StatisticRecord
				{
					FilePath = filePath,
					SuccessAction = true,
					JobId = JobConfig.Id,
					JobType = JobConfig.JobType,
					Time = DateTime.UtcNow,
					UserId = verificationInfo.UserId
				});
			}
			catch (Exception ex)
			{
				await statManager.AddRecord(new StatisticRecord
				{
					FilePath = filePath,
					SuccessAction = false,
					JobId = JobConfig.Id,
					JobType = JobConfig.JobType,
					Time = DateTime.UtcNow,
					UserId = verificationInfo.UserId
				});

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
					if (JobConfig.JobParams.SignatureType == SignatureType.Detached)
					{
						// The pair is recomputed here; the returned flag is ignored because both
						// paths are always assigned, and the File.Exists checks guard each move.
						GetFileSignaturePairPaths(filePath, out var signatureFile, out var dataFile);

						if (File.Exists(signatureFile))
						{
							var fileName = Path.GetFileName(signatureFile);
							var outputErrorSigantureFilePath = Path.Combine(ErrPath, fileName ?? "");
							File.Move(signatureFile, outputErrorSigantureFilePath);
							Logger.JobFileTransfer(JobConfig.JobName, JobConfig.Id, signatureFile,
								outputErrorSigantureFilePath);
						}

						if (File.Exists(dataFile))
						{
							var fileName = Path.GetFileName(dataFile);
							var outputErrorDataFilePath = Path.Combine(ErrPath, fileName ?? "");
							File.Move(dataFile, outputErrorDataFilePath);
							Logger.JobFileTransfer(JobConfig.JobName, JobConfig.Id, dataFile,
								outputErrorDataFilePath);
						}
					}

					// For an unsupported signature type neither branch runs, so the file stays in
					// the input folder.
					if (JobConfig.JobParams.SignatureType == SignatureType.Pdf)
					{
						var fileName = Path.GetFileName(filePath);
						var outputErrorFilePath = Path.Combine(ErrPath, fileName ?? "");
						File.Move(filePath, outputErrorFilePath);
						Logger.JobFileTransfer(JobConfig.JobName, JobConfig.Id, filePath, outputErrorFilePath);
					}
				}
				catch (Exception ex1)
				{
					var exeptionToThrow = new Exception($"Произошла ошибка при удалении или перемещении файла [{filePath}]", ex1);

					Logger.JobError(JobConfig.JobName, JobConfig.Id, exeptionToThrow);
				}
			}
		}

		private List<VerificationResultEx> VerifyDataPdf(byte[] data)
		{
			// A new channel is built for each call, loading the service metadata from the SVS
			// address every time before calling the PDF verification with no extra parameters.
			IDssChannelFactory channelFactory = new SvsWsHttpChannel();

			channelFactory.LoadMetadata(verificationInfo.SvsAddress, out ServiceEndpoint serviceEndpoint);
			channelFactory.Initialize(serviceEndpoint);

			var result = channelFactory.GetChannel<IVerificationService>()
				.VerifySignatureAllEx(DssSignatureType.PDF, data, new Dictionary<VerifyParams, string>());

			return new List<VerificationResultEx>(result);
		}

		private List<VerificationResultEx> VerifyDataCades(byte[] data, byte[] signature)
		{
			// Same channel setup as VerifyDataPdf, but calls detached CAdES verification with the
			// data and signature bytes.
			IDssChannelFactory channelFactory = new SvsWsHttpChannel();

			channelFactory.LoadMetadata(verificationInfo.SvsAddress, out ServiceEndpoint serviceEndpoint);
			channelFactory.Initialize(serviceEndpoint);

			var result = channelFactory.GetChannel<IVerificationService>().VerifyDetachedSignatureAllEx(DssSignatureType.CAdES, data, signature, new Dictionary<VerifyParams, string>());

			return new List<VerificationResultEx>(result);
		}

		protected override async Task ActionOnEvent(string objectPath, CancellationToken token)
		{
			await VerifyFile(objectPath);
		}

		/// <summary>
		/// With InputFileExtension "sig", "a.pdf.sig" is the signature and "a.pdf" the data, while
		/// "a.pdf" is the data and "a.pdf.sig" the signature. Returns false when the other file of
		/// the pair does not exist.
		/// </summary>
		private bool GetFileSignaturePairPaths(string filePath, out string signaturePath, out string dataPath)
		{
			if (string.Equals(Path.GetExtension(filePath), $".{JobConfig.JobParams.InputFileExtension}", StringComparison.OrdinalIgnoreCase))
			{
				signaturePath = filePath;
				dataPath = filePath.Substring(0,
					filePath.LastIndexOf($@".{JobConfig.JobParams.InputFileExtension}",
						StringComparison.Ordinal));
				if (!File.Exists(dataPath))
				{
					return false;
				}
			}
			else
			{
				dataPath = filePath;
				signaturePath = filePath + $".{JobConfig.JobParams.InputFileExtension}";

				if (!File.Exists(signaturePath))
				{
					return false;
				}

			}

			return true;
		}

		/// <summary>
		/// Stops at the first failing signature and reports why. Thumbprints are compared ignoring
		/// case. The signing time is parsed from the signature info, and the window is inclusive: a
		/// time equal to NotBefore or NotAfter passes. A date that cannot be parsed throws, sending
		/// the file down the error path. An empty result list returns true.
		/// </summary>
		private bool ValidateSigners(IReadOnlyList<CertiicatePowerOfAttorney> allowedSigners, List<VerificationResultEx> verificationResults, out string reason)
		{
			foreach (var verificationResult in verificationResults)
			{
				var signer =
					allowedSigners.FirstOrDefault(als => als.CertificateThumbprint.Equals(verificationResult.SignerCertificateInfo[CertificateInfoParams.CertThumbprintString],
						StringComparison.OrdinalIgnoreCase));

				if (signer == null)
				{
					reason = $"Не найдена доверенность подписанта с отпечатком сертификата [{verificationResult.SignerCertificateInfo[CertificateInfoParams.CertThumbprintString]}]";
					return false;
				}

				var signingTime = DateTimeOffset.Parse(verificationResult.SignatureInfo[SignatureInfoParams.Date]);

				if (signingTime > signer.NotAfter || signingTime < signer.NotBefore)
				{
					reason = $"Срок действия доверенности подписанта с отпечатком сертификата [{verificationResult.SignerCertificateInfo[CertificateInfoParams.CertThumbprintString]}] истёк или ещё не наступил";
					return false;
				}
			}

			reason = null;
			return true;
		}
	}

	/// <summary>
	/// Per-job state built by AttachJob: the payload user's id and login and the SVS service
	/// address.
	/// </summary>
	internal class VerificationInfo
	{
		public string UserName { get; set; }
		public string UserId { get; set; }
		public string SvsAddress { get; set; }
	}
}
