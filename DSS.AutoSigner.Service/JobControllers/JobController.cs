/*
 * Base for controllers that react to files arriving in a job's input folder. AttachJob stores the
 * job config and its in, out and error folder paths, which subclasses read.
 * PerformActionOnEventAsync re-reads the job from the store, stamps its last start time and then
 * hands the file to the subclass's ActionOnEvent. ReadAllBytesSafe lets subclasses wait until a
 * file is free before reading it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DSS.AutoSigner.Diagnostics;
using DSS.AutoSigner.Service.JobControllers.Exceptions;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.WebController.Infrastructure.Extensions.CustomExtensions;
using DSS.AutoSigner.WebController.Managers;
using DSS.AutoSigner.WebController.Models;

namespace DSS.AutoSigner.Service.JobControllers
{
	internal abstract class JobController
	{
		private readonly AutoSignerConfigurationManager configurationManager;
		private readonly IJobManager jobManager;
		protected readonly IAutoSignerLogger Logger;

		protected string ErrPath;
		protected string InPath;
		protected Job JobConfig;
		protected string OutPath;

		protected JobController(IJobManager jobManager, AutoSignerConfigurationManager configurationManager, IAutoSignerLogger logger)
		{
			if (jobManager == null)
			{
				throw new ArgumentNullException(nameof(jobManager));
			}

			this.jobManager = jobManager;
			this.configurationManager = configurationManager ?? throw new ArgumentNullException(nameof(configurationManager));
			Logger = logger ?? throw new ArgumentNullException(nameof(logger));
		}

		/// <summary>
		/// Completes synchronously; subclasses await it first so that the paths and JobConfig are
		/// set before their own checks run.
		/// </summary>
		public virtual Task AttachJob(Job jobConfig, Dictionary<string, JobStartRequest> payload)

		{
			if (jobConfig == null)
			{
				throw new ArgumentNullException(nameof(jobConfig));
			}

			InPath = jobConfig.InFolderPath;
			OutPath = jobConfig.OutFolderPath;
			ErrPath = jobConfig.ErrFolderPath;

			JobConfig = jobConfig;

			return Task.FromResult<object>(null);
		}

		protected abstract Task ActionOnEvent(string objectPath, CancellationToken token);

		/// <summary>
		/// Opens the file for exclusive read/write access. Any IOException counts as locked,
		/// including a file that no longer exists; other exceptions, such as
		/// UnauthorizedAccessException, propagate to the caller.
		/// </summary>
		private static bool IsFileLocked(FileInfo file)
		{
			FileStream stream = null;

			try
			{
				stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
			}
			catch (IOException)
			{
				//the file is unavailable because it is:
				//still being written to
				//or being processed by another thread
				//or does not exist (has already been processed)
				return true;
			}
			finally
			{
				if (stream != null)
				{
					stream.Close();
				}
			}

			//file is not locked
			return false;
		}

		protected byte[] ReadAllBytesSafe(string filePath)
		{
			var timeout = configurationManager.AsmConfiguration.FileLockedTimeOut;
			var timeWhenShouldStop = DateTime.UtcNow.Add(timeout);
			// Polls every 500 ms and blocks the thread while waiting; with a 5-second timeout that
			// is roughly ten checks. Once the timeout passes, the file is read anyway, so a file
			// that is still locked makes ReadAllBytes throw.
			while (IsFileLocked(new FileInfo(filePath)) && DateTime.UtcNow.SafeCompare(timeWhenShouldStop) < 0)
			{
				Thread.Sleep(500);
			}
			return File.ReadAllBytes(filePath);
		}

		public async Task PerformActionOnEventAsync(string objectPath, CancellationToken token)
		{
			var loadedJob = await jobManager.GetJobAsync(JobConfig.Id);

			// A job deleted from the store stops the event before the subclass does any work.
			if (loadedJob == null)
			{
				throw new WarningException(
					"Процесс не был запущен, так как не был найден в базе данных. Возможно он был удалён");
			}

			try
			{
				loadedJob.LastStartTime = DateTime.UtcNow;

				// A concurrency conflict on this timestamp update is ignored, so the file is still
				// processed.
				await jobManager.UpdateJobAsync(loadedJob, false);
			}
			catch (System.Data.Entity.Infrastructure.DbUpdateConcurrencyException)
			{
				// неважно, возможно пользователь просто решил удалить работу и она успела измениться
			}

			await ActionOnEvent(objectPath, token);
		}
	}
}
