/*
 * Runs a Windows service that keeps one JobRunner alive for each active signing job in the
 * database. OnStart builds the DI container, logging and configuration, and on any failure records
 * an error code and stops. Otherwise a timer drives OnTimer. Each tick stops runners whose job
 * vanished, changed, left the Completed state or passed its ending time, then starts runners for
 * active jobs not yet running. The `updating` semaphore serializes ticks with OnStop, and a null
 * `timer` tells a waiting tick that the service has stopped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceProcess;
using System.Timers;
using DSS.AutoSigner.Diagnostics;
using DSS.AutoSigner.Service.Configuration;
using DSS.AutoSigner.Service.Helpers;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.WebController.Enums;
using DSS.AutoSigner.WebController.Infrastructure.Extensions.CustomExtensions;
using DSS.AutoSigner.WebController.Managers;
using DSS.AutoSigner.WebController.Models;
using LightInject;
using Newtonsoft.Json;

namespace DSS.AutoSigner.Service.Service
{
    public class DssAutoSigningService : ServiceBase
    {
        public const string AsmServiceName = "cpasm";

        /// <summary>
        /// Created anew by every InitializeService call and disposed in OnStop; each tick resolves
        /// its managers from a child scope of it.
        /// </summary>
        private ServiceContainer container;
        /// <summary>
        /// Runners currently started; only OnTimer and OnStop touch it after startup, both while
        /// holding `updating`.
        /// </summary>
        private List<JobRunner> jobRunners;
        private IAutoSignerLogger<DssAutoSigningService> logger;
        private AsmConfiguration configuration;
        /// <summary>
        /// Null once OnStop has run; OnTimer reads that as "do not poll or reschedule".
        /// </summary>
        private Timer timer;
        // опрос задач и остановка службы не выполняются одновременно
        private readonly System.Threading.SemaphoreSlim updating = new System.Threading.SemaphoreSlim(1, 1);
        private IContainer components = null;

        #region ErrorCodes

        /// <summary>
        /// These values become ExitCode and, through Main, the process exit code.
        /// </summary>
        private static class ErrorCodes
        {
            public const uint NoError = 0;
            public const uint LogInitFail = 1;
            public const uint ConfigInitFail = 2;
        }

        #endregion ErrorCodes

        public DssAutoSigningService()
        {
            InitializeComponent();

            AutoLog = false;
            ServiceName = AsmServiceName;
        }

        /// <summary>
        /// Logging is set up before configuration so that configuration failures can be logged; the
        /// first failing step decides the returned code. The `logger` and `configuration` fields
        /// are assigned only on success, which is why OnStop uses `logger?.`.
        /// </summary>
        private uint InitializeService()
        {
            container = new ServiceContainer();
            jobRunners = new List<JobRunner>();

            AsmServiceHostBuilder asmHostBuilder = new AsmServiceHostBuilder();
            asmHostBuilder.Initialize(container, "DssAutoSigningService", "0");

            // Инициализируем логирование
            try
            {
                asmHostBuilder.UseServiceLogging();
            }
            catch (Exception)
            {
                return ErrorCodes.LogInitFail;
            }

            AutoSignerConfigurationManager configurationManager;
            // Инициализируем конфигурацию
            try
            {
                asmHostBuilder.UseServiceAsm();
            }
            catch (Exception e)
            {
                // The field is not assigned yet, so the named logger is resolved directly from the
                // container.
                IAutoSignerLogger<DssAutoSigningService> logger =
                    container.GetInstance<IAutoSignerLogger<DssAutoSigningService>>("DssAutoSigningService");

                logger?.ConfigurationLoadError(new List<Exception> { e });
                return ErrorCodes.ConfigInitFail;
            }

            configurationManager = container.GetInstance<AutoSignerConfigurationManager>();
            // Loading can fail without throwing; the manager then exposes the collected errors.
            if (!configurationManager.LoadConfiguration())
            {
                IAutoSignerLogger<DssAutoSigningService> logger =
                    container.GetInstance<IAutoSignerLogger<DssAutoSigningService>>("DssAutoSigningService");

                logger?.ConfigurationLoadError(configurationManager.Errors);
                return ErrorCodes.ConfigInitFail;
            }

            logger = container.GetInstance<IAutoSignerLogger<DssAutoSigningService>>("DssAutoSigningService");
            configuration = configurationManager.AsmConfiguration;

            return ErrorCodes.NoError;
        }

        protected override void OnStart(string[] args)
        {
            // Reports the pending state before the slower initialization runs.
            SvcStateHelper.SetPending(ServiceHandle);

            uint result = InitializeService();
            if (result != ErrorCodes.NoError)
            {
                ExitCode = (int)result;
                // ExitCode is set first so the stop and Main both see the failure code.
                Stop();
                // без диспетчера служб (mono-service) Stop() не завершает процесс: прерываем запуск, код вернёт Main
                if (ServiceHandle == IntPtr.Zero) throw new InvalidOperationException($"Служба не запущена, код ошибки {ExitCode}");
            }
            else
            {
                logger.ServiceStaring();

                timer = new Timer();
                // The first poll comes one second after start; later intervals are set at the end
                // of each tick from configuration.
                timer.Interval = 1000;
                timer.Elapsed += OnTimer;
                timer.Start();

                SvcStateHelper.SetRunning(ServiceHandle);
                logger.ServiceStarted();
            }
        }

        protected override void OnStop()
        {
            logger?.ServiceStopping();

            // Waits for a running tick to finish, so runners are not stopped while OnTimer is
            // adding or removing them.
            updating.Wait();
            timer?.Stop();
            logger?.AwaitingForJobsStop();

            foreach (var runner in jobRunners)
            {
                try
                {
                    // A failing Stop is logged and the loop goes on, so every runner still gets
                    // its Stop call.
                    runner.Stop();
                }
                catch (Exception e)
                {
                    logger?.ServiceUpdateProcessRemovedError(runner.Job.JobName, runner.Job.Id, e);
                }
            }

            timer?.Dispose();
            // A tick already queued on the semaphore sees null and exits without polling.
            timer = null;

            logger?.ServiceStoped();
            container.Dispose();
            updating.Release();
        }

        /// <summary>
        /// The timer is stopped on entry and restarted only at the end, so ticks never overlap even
        /// if a poll takes longer than the interval.
        /// </summary>
        private async void OnTimer(object sender, ElapsedEventArgs args)
        {
            timer?.Stop();
            await updating.WaitAsync();
            if (timer == null)
            {
                // служба остановлена, пока опрос ждал её остановки
                updating.Release();
                return;
            }
            logger.ServiceUpdateStart();

            // The job and task managers are scoped to this tick and released when it ends.
            using (var scope = container.BeginScope())
            {
                var jobManager = scope.GetInstance<IJobManager>();
                var taskManager = scope.GetInstance<ITaskManager>();

                // считываю запущенные задачи
                List<JobRunner> jobRunnersToRemove = new List<JobRunner>();
                // First pass decides which runners to stop; removal happens later because changing
                // `jobRunners` during this loop would break its enumeration.
                foreach (JobRunner runner in jobRunners)
                {
                    try
                    {
                        var loadedJob = await jobManager.GetJobAsync(runner.Job.Id);

                        // A Completed job whose payload end times have all passed is stopped, set
                        // back to InProgress with its TaskId cleared, and saved; `continue` skips
                        // the second check.
                        if (loadedJob != null && loadedJob.State == JobState.Completed && loadedJob.TaskId != null)
                        {
                            var task = await taskManager.GetTaskAsync(loadedJob.TaskId);

                            var payload = JsonConvert
                                .DeserializeObject<Dictionary<string, JobStartRequest>>(task.Payload);

                            if (CheckIfRunningTimeExpired(payload))
                            {
                                runner.Stop();
                                jobRunnersToRemove.Add(runner);

                                loadedJob.State = JobState.InProgress;
                                loadedJob.TaskId = null;

                                await jobManager.UpdateJobAsync(loadedJob);

                                continue;
                            }
                        }

                        // A runner is also stopped when its job is gone, was recreated (different
                        // CreationTime), points to a different task, or is no longer Completed.
                        if (loadedJob == null || loadedJob.CreationTime != runner.Job.CreationTime ||
                            loadedJob.TaskId != runner.Job.TaskId || loadedJob.State != JobState.Completed)
                        {
                            runner.Stop();
                            jobRunnersToRemove.Add(runner);
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.ServiceUpdateProcessRemovedError(runner.Job.JobName, runner.Job.Id, ex);
                    }
                }

                // убираю остановленные задачи
                foreach (JobRunner runner in jobRunnersToRemove)
                {
                    try
                    {
                        jobRunners.Remove(runner);
                        logger.ServiceUpdateProcessRemoved(runner.Job.JobName, runner.Job.Id);
                    }
                    catch (Exception ex)
                    {
                        logger.ServiceUpdateProcessRemovedError(runner.Job.JobName, runner.Job.Id, ex);
                    }
                }

                // запускаю новые
                List<Job> activeJobs;
                try
                {
                    // An empty list lets the tick finish and reschedule normally.
                    activeJobs = await jobManager.GetAllActiveJobsAsync();
                }
                catch (Exception ex)
                {
                    // база недоступна: новые задачи запускаются при следующем опросе
                    logger.WriteJobsLoadError(ex);
                    activeJobs = new List<Job>();
                }

                IList<string> currentJobIds;
                try
                {
                    currentJobIds = jobRunners.Select(jr => jr.Job.Id).ToList();
                }
                catch (Exception ex)
                {
                    logger.WriteJobsLoadError(ex);
                    updating.Release();
                    return;
                }

                foreach (Job job in activeJobs)
                {
                    // Compared only against runners that existed before this loop started.
                    if (currentJobIds.Contains(job.Id))
                    {
                        // задача с таким id уже запущена
                        continue;
                    }

                    try
                    {
                        // If the task lookup or payload parsing throws, the error is logged and
                        // the job is retried on the next tick.
                        var task = await taskManager.GetTaskAsync(job.TaskId);

                        var payload = JsonConvert
                            .DeserializeObject<Dictionary<string, JobStartRequest>>(task.Payload);

                        var runner = new JobRunner(job, payload, container);

                        // The runner is added before Start, so it stays in the list even if Start
                        // throws. Its id then counts as running on later ticks, and OnStop still
                        // calls Stop on it.
                        jobRunners.Add(runner);

                        try
                        {
                            runner.Start();
                            logger.JobCreatingSuccsess(job.JobName, job.Id);
                        }
                        catch (Exception ex)
                        {
                            logger.JobCreationError(runner.Job.JobName, runner.Job.Id, ex);
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.ServiceUpdateStarJobError(job.JobName, job.Id, ex);
                    }
                }
            }

            logger.ServiceUpdateEnd();

            if (timer != null)
            {
                // Later ticks use the configured database polling period instead of the initial
                // one second.
                timer.Interval = configuration.AsmDbResponseTime.TotalMilliseconds;
                timer.Start();
            }

            updating.Release();
        }

        /// <summary>
        /// Returns true only when every payload entry has an EndingTime and the latest of them is
        /// before UtcNow; an empty payload or any entry without an ending gives false. Example:
        /// endings 10:00 and 12:00 UTC give 12:00, which is expired at 12:05 but not at 11:00.
        /// </summary>
        private static bool CheckIfRunningTimeExpired(Dictionary<string, JobStartRequest> payload)
        {
            DateTime? lastEndingTime = null;

            foreach (var pair in payload)
            {
                // срок работы не ограничен пользователем: задача не истекает
                if (pair.Value.EndingTime == null)
                    return false;

                // Keeps the maximum ending time seen so far.
                if (lastEndingTime == null ||
                    lastEndingTime.Value.SafeCompare(pair.Value.EndingTime) < 0)
                {
                    lastEndingTime = pair.Value.EndingTime;
                }
            }

            if (lastEndingTime == null)
                return false;

            return lastEndingTime.Value.SafeCompare(DateTime.UtcNow) < 0;
        }

        protected override void Dispose(bool disposing)
        {
            // `components` is never assigned here, so only the base disposal actually runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }
    }
}
