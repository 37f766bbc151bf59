/*
 * Turns AutoSigner service, job runner, web API and configuration happenings into typed events on
 * the event source that the base class exposes as EventLog. Every public method follows the same
 * path: it asks the event source whether its chosen level and channel are enabled, returns at once
 * if not, and otherwise builds any text payload and calls one event method with the inherited Name
 * as the first argument. Exception arguments are flattened into message text by the two private
 * helpers, except in the web service error method, which uses the full exception string. Service
 * life, configuration and error events mostly check the Admin channel, while progress and web
 * request events check the Operational one.
 */
using DSS.AutoSigner.Diagnostics;
using DSS.AutoSigner.Diagnostics.EventSource;
using CryptoPro.DSS.Common.Utils.Logging;
using CryptoPro.DSS.Common.Utils.Logging.EventSource;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;

namespace DSS.AutoSigner.Diagnostics.EventSource
{
    /// <summary>
    /// Реализация ILogger для AutoSigner
    /// </summary>
    public class AutoSignerEventSourceLogger : EventSourceLogger<AutoSignerEventSource>, DSS.AutoSigner.Diagnostics.IAutoSignerLogger
    {
        #region ServiceLifeEvents

        // Запуск сервиса
        public void ServiceStaring()
        {
            // The guard uses EventSource.IsEnabled with all keywords, so only the level and the
            // channel decide. When they are disabled, the method costs just this check and builds
            // nothing. Every method in the class opens with a guard like this one, differing only
            // in level and channel.
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Admin)) return;
            EventLog.ServiceStarting(Name);
        }

        // Запуск сервиса завершен
        public void ServiceStarted()
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Admin)) return;
            EventLog.ServiceStarted(Name);
        }

        // Запуск загрузки задач в контроллер
        public void JobCreating()
        {
            // Loading jobs into the controller is checked against the Operational channel, unlike
            // the surrounding service start and stop events, which check Admin. A listener that
            // enables only Admin therefore sees the service start but not this step.
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.TasksCreating(Name);
        }

        // Задача создана без ошибок
        public void JobCreatingSuccsess(string jobName, string jobId)
        {
            // Informational on Operational, the same guard as JobCreating. Note that jobId is
            // passed before jobName in the event call, while the method's parameters list jobName
            // first.
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.JobCreatedSuccsess(Name, jobId, jobName);
        }

        // Ошибка создания задачи
        public void JobCreationError(string jobName, string jobId, Exception ex)
        {
            // Error events check EventLevel.Error on Admin before AggregateExceptionMessages runs,
            // so the walk over inner exceptions happens only when a listener is enabled.
            if (!EventLog.IsEnabled(EventLevel.Error, EventKeywords.All, EventChannel.Admin)) return;
            // ex must not be null, because the helper reads ex.Message before anything else.
            var exMessages = AggregateExceptionMessages(ex);
            EventLog.TaskCreationError(Name, jobId, jobName, exMessages);
        }

        // Запуск остановки сервиса
        public void ServiceStopping()
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Admin)) return;
            EventLog.ServiceStopping(Name);
        }

        // Ожидание запущенных задач
        public void AwaitingForJobsStop()
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Admin)) return;
            EventLog.AwaitingForJobCompletion(Name);
        }

        // Остановка сервиса завершена
        public void ServiceStoped()
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Admin)) return;
            EventLog.ServiceStopped(Name);
        }

        // Ошибка загрузки конфигурации сервиса
        public void ConfigurationLoadError(List<Exception> exeptionList)
        {
            // Takes a list of exceptions rather than one, and it formats them differently from the
            // other error methods. Only each exception's own Message is used, and inner exceptions
            // are not followed.
            if (!EventLog.IsEnabled(EventLevel.Error, EventKeywords.All, EventChannel.Admin)) return;
            // A null list makes Select throw ArgumentNullException after the guard has passed. An
            // empty list flows on and yields string.Empty.
            var messages = exeptionList.Select(e => e.Message);
            // The fold is seeded with string.Empty and prefixes each message with a comma and
            // space. Messages "A" and "B" give "" + ", " + "A" = ", A", then ", A, B", so the text
            // starts with the separator.
            var exMessages = messages.Aggregate(string.Empty, (s, s1) => s + ", " + s1);
            EventLog.ConfigurationLoadFailed(Name, exMessages);
        }

        // Ошибка загрузки конфигурации задач сервиса
        public void WriteJobsLoadError(Exception ex)
        {
            // Unlike ConfigurationLoadError, this takes a single exception and flattens its whole
            // inner chain with the shared helper.
            if (!EventLog.IsEnabled(EventLevel.Error, EventKeywords.All, EventChannel.Admin)) return;
            var exMessages = AggregateExceptionMessages(ex);
            EventLog.WriteJobsLoadError(Name, exMessages);
        }

        #endregion ServiceLifeEvents

        #region ServiceUpdateEvents

        // Запуск обновления задач
        public void ServiceUpdateStart()
        {
            // Start and end markers of a job update pass bracket the removal and start error
            // events between them. They are informational and check the Operational channel.
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.ServiceUpdateStarting(Name);
        }

        // Окончание обновления задач
        public void ServiceUpdateEnd()
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.ServiceUpdateEnd(Name);
        }

        // Задача удалена
        public void ServiceUpdateProcessRemoved(string jobName, string jobId)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.ServiceUpdateProcessRemoved(Name, jobId, jobName);
        }

        // Ошибка удаления задачи при обновлении
        public void ServiceUpdateProcessRemovedError(string jobName, string jobId, Exception ex)
        {
            // A removal failure during an update is an Error on Admin, even though the successful
            // removal above is only Informational on Operational.
            if (!EventLog.IsEnabled(EventLevel.Error, EventKeywords.All, EventChannel.Admin)) return;
            var exMessages = AggregateExceptionMessages(ex);
            EventLog.ServiceUpdateProcessRemovedError(Name, jobId, jobName, exMessages);
        }

        // Ошибка запуска новой задачи при обновлении
        public void ServiceUpdateStarJobError(string jobName, string jobId, Exception exception)
        {
            if (!EventLog.IsEnabled(EventLevel.Error, EventKeywords.All, EventChannel.Admin)) return;
            // The exception text comes from the same helper, so its inner exceptions are included,
            // each separated by blank lines.
            var exMessages = AggregateExceptionMessages(exception);
            EventLog.ServiceUpdateStarJobError(Name, jobName, jobId, exMessages);
        }

        #endregion ServiceUpdateEvents

        #region JobRunnerEvents

        // Почала остановки JobRunner
        public void RunnerStopBegin(string jobName, string jobId)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.RunnerStopBegin(Name, jobId, jobName);
        }

        // Конец остановки JobRunner
        public void RunnerStopEnd(string jobName, string jobId)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.RunnerStopEnd(Name, jobId, jobName);
        }

        // Истёк срок действия сертификата
        public void RunnerExpired(string jobName, string jobId)
        {
            // Logged at Warning level, so a listener enabled only down to Error skips it.
            // EventLevel.Warning has a higher numeric value than EventLevel.Error.
            if (!EventLog.IsEnabled(EventLevel.Warning, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.RunnerExpired(Name, jobId, jobName);
        }

        // Начало отсчета таймера
        public void RunnerStartOnTimer(string jobName, string jobId)
        {
            // Timer-driven runs are reported as a start and end pair. The event-driven pair below
            // follows the same pattern.
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.RunnerStartOnTimer(Name, jobId, jobName);
        }

        // Конец отсчета таймера
        public void RunnerEndOnTimer(string jobName, string jobId)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.RunnerEndOnTimer(Name, jobId, jobName);
        }

        // Начало обработки события FileSystemWatcher
        public void RunnerStartOnEvent(string jobName, string jobId)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.RunnerStartOnEvent(Name, jobId, jobName);
        }

        // Конец обработки события FileSystemWatcher
        public void RunnerEndOnEvent(string jobName, string jobId)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.RunnerEndOnEvent(Name, jobId, jobName);
        }

        // Ошибка действия задачи
        public void RunnerActionError(string jobName, string jobId, Exception exception)
        {
            if (!EventLog.IsEnabled(EventLevel.Error, EventKeywords.All, EventChannel.Admin)) return;
            var exMessages = AggregateExceptionMessages(exception);
            EventLog.RunnerActionError(Name, jobId, jobName, exMessages);
        }

        // Предупреждение действия задачи
        public void RunnerActionWarning(string jobName, string jobId, Exception exception)
        {
            // A runner warning carries the same flattened exception text as an error, but it
            // checks Warning on the Operational channel. JobWarning further down checks Warning on
            // Admin instead.
            if (!EventLog.IsEnabled(EventLevel.Warning, EventKeywords.All, EventChannel.Operational)) return;
            var exMessages = AggregateExceptionMessages(exception);
            EventLog.RunnerActionWarning(Name, jobId, jobName, exMessages);
        }
        #endregion JobRunnerEvents

        #region JobRunnerActionsEvents

        // Перемещение файла
        public void JobFileTransfer(string jobName, string jobId, string oldFilePath, string newFilePath)
        {
            // The old and new paths are passed through unchanged after the job id and name.
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.JobFileTransfer(Name, jobId, jobName, oldFilePath, newFilePath);
        }

        // Файл удалён
        public void JobFileDeleted(string jobName, string jobId, string filePath)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.JobFileDeleted(Name, jobId, jobName, filePath);
        }

        // Произошла ошибка задачи
        public void JobError(string jobName, string jobId, Exception ex)
        {
            // Job errors check Error on Admin and send the flattened message chain, the same way
            // as RunnerActionError.
            if (!EventLog.IsEnabled(EventLevel.Error, EventKeywords.All, EventChannel.Admin)) return;
            var exMessages = AggregateExceptionMessages(ex);
            EventLog.JobError(Name, jobId, jobName, exMessages);
        }

        // Произошло предупреждение задачи
        public void JobWarning(string jobName, string jobId, Exception ex)
        {
            // This checks Warning level against the Admin channel, unlike RunnerActionWarning,
            // which checks Operational.
            if (!EventLog.IsEnabled(EventLevel.Warning, EventKeywords.All, EventChannel.Admin)) return;
            var exMessages = AggregateExceptionMessages(ex);
            EventLog.JobWarning(Name, jobId, jobName, exMessages);
        }
        #endregion JobRunnerActionsEvents

        #region WebServiceEvents
        // Произошла неожиданая ошибка WebAPI
        public void InternalWebServiceError(Exception ex)
        {
            if (!EventLog.IsEnabled(EventLevel.Error, EventKeywords.All, EventChannel.Admin)) return;
            // Exception.ToString includes the type name, the message, the inner exceptions and the
            // stack trace. This gives more than the message-only text the other error methods
            // build, and it also throws if ex is null.
            var exMessages = ex.ToString();
            EventLog.InternalWebServiceError(Name, exMessages);
        }

        // Новая сессия пользователя
        public void NewUserSession(string user)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            // The user string is passed as given, and no session id is part of the event.
            EventLog.WebServiceNewUserSession(Name, user);
        }

        // Разлогин пользователя
        public void UserLogout(string user)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebServiceUserLogout(Name, user);
        }

        // Ошибка аутентификации
        public void Unauthorized(string path, string msg)
        {
            // An authentication failure has no user id yet, so only the request path and a message
            // are logged, at Error on Admin.
            if (!EventLog.IsEnabled(EventLevel.Error, EventKeywords.All, EventChannel.Admin)) return;
            EventLog.WebServiceUnauthorizedError(Name, path, msg);
        }

        // Ошибка доступа операции
        public void Forbidden(string userId, string path)
        {
            // For a forbidden operation the user id comes before the path, the reverse of
            // Unauthorized, where the path comes first.
            if (!EventLog.IsEnabled(EventLevel.Error, EventKeywords.All, EventChannel.Admin)) return;
            EventLog.WebServiceForbiddenError(Name, userId, path);
        }

        public void WebServiceInvalidObjectStateError(string userId, string path, string msg)
        {
            // Rejections for invalid object state and invalid requests share one shape: the acting
            // user, the request path and a message, logged at Error on Admin.
            if (!EventLog.IsEnabled(EventLevel.Error, EventKeywords.All, EventChannel.Admin)) return;
            EventLog.WebServiceInvalidObjectStateError(Name, userId, path, msg);
        }

        public void WebServiceInvalidRequestError(string userId, string path, string msg)
        {
            if (!EventLog.IsEnabled(EventLevel.Error, EventKeywords.All, EventChannel.Admin)) return;
            EventLog.WebServiceInvalidRequestError(Name, userId, path, msg);
        }

        /// <summary>
        /// Запрос на создание пользователя
        /// </summary>
        /// <param name="userId">Идентификатор пользователя</param>
        /// <param name="userLoginToCreate">Логин создаваемого пользователя</param>
        /// <param name="taskId">Идентификатор задачи на создание пользователя</param>
        public void WebCreateUserRequest(string userId, string userLoginToCreate, string taskId)
        {
            // Request events carry the acting user and a task id. The matching completion event,
            // WebCreateUser, takes only the created login and id.
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebCreateUserRequest(Name, userId,
                userLoginToCreate,taskId);
        }

        /// <summary>
        /// Создание пользователя
        /// </summary>
        /// <param name="createdUserLogin">Логин созданного пользователя</param>
        /// <param name="createdUserId">Идентификатор созданного пользователя</param>
        public void WebCreateUser(string createdUserLogin, string createdUserId)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebCreateUser(Name, createdUserLogin, createdUserId);
        }

        /// <summary>
        /// Запрос на создание задачи
        /// </summary>
        /// <param name="userId">Идентификатор пользователя</param>
        /// <param name="jobNameToCreate">Название создаваемой задачи</param>
        /// <param name="jobTypeToCreate">Тип создаваемой задачи</param>
        /// <param name="taskId">Идентификатор задачи на создание задачи</param>
        public void WebCreateJobRequest(string userId, string jobNameToCreate, string jobTypeToCreate, string taskId)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebCreateJobRequest(Name, userId, jobNameToCreate, jobTypeToCreate, taskId);
        }

        public void WebCreateJob(string createdJobName, string createdJobType, string createdJobId)
        {
            // This is the completion counterpart of WebCreateJobRequest. It takes the created
            // job's name, type and new id, and it has no acting user or task id.
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebCreateJob(Name, createdJobName, createdJobType, createdJobId);
        }

        /// <summary>
        /// Запрос на создание сертификата
        /// </summary>
        /// <param name="userId">Идентификатор пользователя</param>
        /// <param name="certificateNameToCreate">Название создаваемого сертификата</param>
        /// <param name="certOwnerId">ИД пользователя владельца сертификата</param>
        /// <param name="taskId">Идентификатор задачи на создание сертификата</param>
        public void WebCreateCertificareRequest(string userId, string certificateNameToCreate, string certOwnerId, string taskId)
        {
            // Certificate creation requests also name the owner separately from the acting user,
            // so the two ids can differ.
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebCreateCertificareRequest(Name, userId, certificateNameToCreate, certOwnerId, taskId);
        }

        /// <summary>
        /// Создание сертификата
        /// </summary>
        /// <param name="createdCertificateName">Название созданного сертификата</param>
        /// <param name="createdCertificateId">Идентификатор созданного сертификата</param>
        /// <param name="certOwnerId">ИД пользователя владельца сертификата</param>
        public void WebCreateCertificate(string createdCertificateName, string createdCertificateId, string certOwnerId)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebCreateCertificate(Name, createdCertificateName, createdCertificateId, certOwnerId);
        }

        /// <summary>
        /// Запрос на добавление сертификата
        /// </summary>
        /// <param name="userId">Идентификатор создателя </param>
        /// <param name="certificateNameToCreate">Название добавляемого  сертификата</param>
        /// <param name="certOwnerId">ИД пользователя владельца сертификата</param>
        /// <param name="taskId">Идентификатор задачи на создание сертификата</param>
        public void WebUploadCertificareRequest(string userId, string certificateNameToCreate, string certOwnerId, string taskId)
        {
            // An upload has the same argument shape as a creation request but is sent as a
            // separate event, so the two can be told apart in the log.
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebUploadCertificareRequest(Name, userId, certificateNameToCreate, certOwnerId, taskId);
        }

        /// <summary>
        /// Добавление сертификата
        /// </summary>
        /// <param name="createdCertificateName">Название загруженного сертификата  сертификата</param>
        /// <param name="createdCertificateId">Идентификатор добавленного сертификата</param>
        /// <param name="certOwnerId">ИД пользователя владельца сертификата</param>
        public void WebUploadCertificate(string createdCertificateName, string createdCertificateId, string certOwnerId)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebUploadCertificate(Name, createdCertificateName, createdCertificateId, certOwnerId);
        }

        // WebBlockUserRequest: Запрос на блокировку пользователя
        public void WebBlockUserRequest(string userId,
        string userIdToBlock, string userNameToBlock, string taskId)
        {
            // Block and unblock requests name both the acting user and the target, then the task
            // id, and they are all informational.
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebBlockUserRequest(Name, userId,
                userIdToBlock, userNameToBlock,taskId);
        }

        // WebBlockJobRequest: Запрос на блокировку ресурса Job
        public void WebBlockJobRequest(string userId, string jobId, string jobName, string taskId)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebBlockJobRequest(Name, userId, jobId, jobName, taskId);
        }

        // WebUnblockUserRequest: Запрос на разблокировку пользователя
        public void WebUnblockUserRequest( string userId,
string userIdToUnblock, string userNameToUnblock, string taskId)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebUnblockUserRequest(Name, userId,
                userIdToUnblock, userNameToUnblock, taskId);
        }

        // WebUnblockJobRequest: Запрос на разблокировку ресурса Job
        public void WebUnblockJobRequest(string userId, string jobId, string jobName, string taskId)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            // Unblocking a job mirrors WebBlockJobRequest: the acting user, the job id and name,
            // then the task id.
            EventLog.WebUnblockJobRequest(Name, userId, jobId, jobName, taskId);
        }

        #endregion WebServiceEvents

        #region AuxiliaryMethods

        /// <summary>
        /// Flattens an exception and its inner chain into one string for the error and warning
        /// events. It relies on GetAllInnerExceptionMessages for the ordered list.
        /// </summary>
        private static string AggregateExceptionMessages(Exception ex)
        {
            var messages = GetAllInnerExceptionMessages(ex);
            // The fold is seeded with string.Empty, and each message is prefixed by a blank line.
            // An outer "A" with an inner "B" gives "\n\nA", then "\n\nA\n\nB". A lone exception
            // gives "\n\nA".
            var exMessages = messages.Aggregate(string.Empty, (s, s1) => s + "\n\n" + s1);
            return exMessages;
        }

        /// <summary>
        /// Collects messages from the outermost exception inward, so the list order follows the
        /// chain depth.
        /// </summary>
        private static List<string> GetAllInnerExceptionMessages(Exception ex)
        {
            var messages = new List<string>();
            messages.Add(ex.Message);
            // Each pass checks the current exception's InnerException, adds its message and steps
            // down, stopping at the innermost exception. An AggregateException's InnerException is
            // only the first of its inner exceptions, so the others are not listed.
            for (var e = ex; e.InnerException != null; e = e.InnerException)
            {
                messages.Add(e.InnerException.Message);
            }
            return messages;
        }

        #endregion AuxiliaryMethods
        public void WebPatchUserRequest(string userId, string userIdToPatch, string userName, string taskId)
        {
            // Patch requests for users and jobs log who asked, the target's id and name, and the
            // task id.
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebPatchUserRequest(Name, userId, userIdToPatch, userName, taskId);
        }

        public void WebPatchJobRequest(string userId, string jobId, string jobName, string taskId)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebPatchJobRequest(Name, userId, jobId, jobName, taskId);
        }

        public void WebSetCertPinRequest(string userId, string certId, string certName, string taskId)
        {
            // Only the certificate's id and name are logged, because the method takes no PIN value
            // at all.
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebSetCertPinRequest(Name, userId, certId, certName, taskId);
        }
        public void WebSetCertTspRequest(string userId, string certId, string certName, string tspAddress, string taskId)
        {
            // The time-stamping address is passed through as given, between the certificate name
            // and the task id.
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebSetCertTspRequest(Name, userId, certId, certName, tspAddress, taskId);
        }
        public void WebStartJobRequest(string userId, string jobId, string jobName, string taskId)
        {
            // Start and stop requests carry the acting user and task id. Their completion events,
            // WebJobStarted and WebStopJobStoped, carry only the job id and name.
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebStartJobRequest(Name, userId, jobId, jobName, taskId);
        }
        public void WebJobStarted(string jobId, string jobName)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebJobStarted(Name, jobId, jobName);
        }
        public void WebStopJobRequest(string userId, string jobId, string jobName, string taskId)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebStopJobRequest(Name, userId, jobId, jobName, taskId);
        }
        public void WebStopJobStoped(string jobId, string jobName)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebStopJobStoped(Name, jobId, jobName);
        }

        public void WebDeleteUserRequset(string userId, string userIdToDelete, string userNameToDelete, string taskId)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            // The method name is WebDeleteUserRequset, but it forwards to the event source's
            // WebDeleteUserRequest with its arguments in the same order.
            EventLog.WebDeleteUserRequest(Name, userId, userIdToDelete, userNameToDelete, taskId);
        }
        public void WebUserDeleted(string userId, string userName)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebUserDeleted(Name, userId, userName);
        }
        public void WebDeleteJobRequest(string userId, string jobId, string jobName, string taskId)
        {
            // Job and certificate deletions follow the same request-then-completion pattern as
            // user deletion.
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebDeleteJobRequest(Name, userId, jobId, jobName, taskId);
        }
        public void WebJobDeleted(string jobId, string jobName)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebJobDeleted(Name, jobId, jobName);
        }

        public void WebDeleteCertificateRequest(string userId, string certificateId, string certificateName, string taskId)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebDeleteCertificateRequest(Name, userId, certificateId, certificateName, taskId);
        }
        public void WebCertificateDeleted(string certificateId, string certificateName)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            EventLog.WebCertificateDeleted(Name, certificateId, certificateName);
        }
        public void WebTaskApproveRequest(string userId, string taskId, string taskType, string linkedObjectId)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            // A null or empty linkedObjectId is replaced by a fixed placeholder text, so the event
            // receives a non-empty value for that argument whenever this line runs.
            EventLog.WebTaskApproveRequest(Name, userId, taskId, taskType, string.IsNullOrEmpty(linkedObjectId) ? "Отсутсвует" : linkedObjectId);
        }
        public void WebTaskRejectRequest(string userId, string taskId, string taskType, string linkedObjectId)
        {
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Operational)) return;
            // Rejections substitute the same placeholder for a missing linked object, so approve
            // and reject events have matching payload shapes.
            EventLog.WebTaskRejectRequest(Name, userId, taskId, taskType, string.IsNullOrEmpty(linkedObjectId) ? "Отсутсвует" : linkedObjectId);
        }
        #region Конфигурация

        // Изменение конфигурации
        public void ConfigurationChanged(string message)
        {
            // Configuration events are informational but checked against Admin, like the service
            // life events. The message is passed as given.
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Admin)) return;
            EventLog.ConfigurationChanged(Name, message);
        }

        // Создан новый пользователь в конфигурации
        public void NewConfigurationUser(string userId, string userName)
        {
            // A user added through configuration is logged with its id and name on Admin. This is
            // separate from the web API's WebCreateUser event on Operational.
            if (!EventLog.IsEnabled(EventLevel.Informational, EventKeywords.All, EventChannel.Admin)) return;
            EventLog.NewConfigurationUser(Name, userId, userName);
        }
        #endregion Конфигурация
    }
}
