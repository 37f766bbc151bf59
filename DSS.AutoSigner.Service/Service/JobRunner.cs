/*
 * Runs one job. Start resolves the job's controller in a new container scope and hands it the job
 * and payload. It then watches the input folder and queues the files already there. Every file
 * goes onto a single task chain, so only one file is processed at a time, whether it came from the
 * watcher or from the initial listing. Stop cancels, closes the watcher, waits a configured time
 * for the chain to finish and then disposes the scope. Start must come before Stop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DSS.AutoSigner.Diagnostics;
using DSS.AutoSigner.Service.JobControllers;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.WebController.Enums;
using DSS.AutoSigner.WebController.Models;
using LightInject;

namespace DSS.AutoSigner.Service.Service
{
    /// <summary>
    /// Выполнение одной задачи: контроллер задачи в собственной области контейнера обрабатывает
    /// файлы входного каталога по одному — сначала уже лежащие в нём, затем каждый новый.
    /// </summary>
    internal class JobRunner
    {
        private readonly Dictionary<string, JobStartRequest> payload;
        private readonly ServiceContainer container;
        private readonly IAutoSignerLogger<JobRunner> logger;
        /// <summary>
        /// This is cancelled only in Stop. After that Enqueue adds nothing, queued files are
        /// skipped, and the controller sees the token.
        /// </summary>
        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();
        /// <summary>
        /// Guards both the cancellation check and the replacement of work, so no file can be
        /// chained after Stop has taken the tail.
        /// </summary>
        private readonly object sync = new object();

        private Scope scope;
        private JobController controller;
        private FileSystemWatcher watcher;
        /// <summary>
        /// Tail of the processing chain. It starts as a completed task, so the first Enqueue has
        /// something to chain onto, and Stop can wait on it even if nothing was queued.
        /// </summary>
        private Task work = Task.FromResult<object>(null);

        public JobRunner(Job job, Dictionary<string, JobStartRequest> payload, ServiceContainer container)
        {
            Job = job ?? throw new ArgumentNullException(nameof(job));
            this.payload = payload ?? throw new ArgumentNullException(nameof(payload));
            this.container = container ?? throw new ArgumentNullException(nameof(container));
            logger = container.GetInstance<IAutoSignerLogger<JobRunner>>("JobRunner");
        }

        public Job Job { get; }

        public void Start()
        {
            // The controller is resolved from a scope of its own, and Stop disposes that scope.
            scope = container.BeginScope();
            controller = (JobController)scope.GetInstance(GetControllerType(Job.JobType));
            // Blocks until the controller has the job and payload; no file is queued before this
            // returns.
            controller.AttachJob(Job, payload).GetAwaiter().GetResult();

            // The watcher is enabled before the existing files are listed, so a file that arrives
            // during the listing is still seen, possibly twice.
            watcher = new FileSystemWatcher(Job.InFolderPath);
            // Watcher events arrive on other threads, which is why Enqueue takes the lock.
            watcher.Created += (sender, args) => Enqueue(args.FullPath, true);
            watcher.Renamed += (sender, args) => Enqueue(args.FullPath, true);
            watcher.EnableRaisingEvents = true;

            // Only top-level files are listed, and these are logged as timer runs.
            foreach (var filePath in Directory.GetFiles(Job.InFolderPath))
            {
                Enqueue(filePath, false);
            }
        }

        public void Stop()
        {
            logger.RunnerStopBegin(Job.JobName, Job.Id);

            Task pending;
            lock (sync)
            {
                // Because cancellation happens inside the lock, any later Enqueue sees it, so
                // pending is the final tail of the chain.
                cancellation.Cancel();
                pending = work;
            }

            watcher?.Dispose();

            var timeout = container.GetInstance<AutoSignerConfigurationManager>().AsmConfiguration.JobStopTimeOut;
            // On timeout only a warning is logged; Stop still goes on to dispose the scope.
            if (!pending.Wait(timeout))
            {
                logger.RunnerActionWarning(Job.JobName, Job.Id,
                    new TimeoutException($"Обработка файла не завершилась за время остановки задачи [{timeout}]"));
            }

            scope?.Dispose();
            logger.RunnerStopEnd(Job.JobName, Job.Id);
        }

        private static Type GetControllerType(JobType jobType)
        {
            switch (jobType)
            {
                case JobType.Signature: return typeof(SignatureController);
                case JobType.Encryption: return typeof(EncryptionController);
                case JobType.Decryption: return typeof(DecryptionController);
                case JobType.Verification: return typeof(VerificationController);
                // Any other JobType throws here, before the watcher exists.
                default: throw new NotSupportedException($"Неподдерживаемый тип задачи [{jobType}]");
            }
        }

        // файлы обрабатываются строго по очереди
        private void Enqueue(string filePath, bool onEvent)
        {
            lock (sync)
            {
                if (!cancellation.IsCancellationRequested)
                {
                    // ContinueWith runs after the previous step whatever its outcome. Unwrap makes
                    // the new tail complete only when ProcessFileAsync's task completes, so each
                    // file starts after the previous one has finished.
                    work = work.ContinueWith(t => ProcessFileAsync(filePath, onEvent), TaskScheduler.Default).Unwrap();
                }
            }
        }

        private async Task ProcessFileAsync(string filePath, bool onEvent)
        {
            // файл мог быть уже обработан (событие пришло повторно) или это каталог
            if (cancellation.IsCancellationRequested || !File.Exists(filePath))
            {
                return;
            }

            if (onEvent) logger.RunnerStartOnEvent(Job.JobName, Job.Id);
            else logger.RunnerStartOnTimer(Job.JobName, Job.Id);

            try
            {
                // The token lets the controller stop partway through a file when Stop cancels.
                await controller.PerformActionOnEventAsync(filePath, cancellation.Token);
            }
            catch (JobControllers.Exceptions.WarningException ex)
            {
                // Errors are logged and not rethrown, so this step completes normally.
                logger.RunnerActionWarning(Job.JobName, Job.Id, ex);
            }
            catch (Exception ex)
            {
                logger.RunnerActionError(Job.JobName, Job.Id, ex);
            }

            if (onEvent) logger.RunnerEndOnEvent(Job.JobName, Job.Id);
            else logger.RunnerEndOnTimer(Job.JobName, Job.Id);
        }
    }
}
