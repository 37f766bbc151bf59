/*
 * Publishes this program's diagnostic events through one EventSource instance, reached through
 * Log. The ten overrides at the top implement the generic logger calls that EventSourceBase
 * declares, each taking an instance identifier, a logger name and free text. The named methods
 * below record service lifecycle, job runner activity, web service requests and configuration
 * changes. Every method hands its event ID and its arguments straight to WriteEvent, so the
 * argument list becomes the event payload in that order. Callers need no setup, and WriteEvent
 * writes nothing while no listener has enabled the source.
 */
namespace DSS.AutoSigner.Diagnostics.EventSource
{
    using System.Diagnostics.Tracing;

    using CryptoPro.DSS.Common.Utils.Logging.EventSource;


    /// <summary>
    /// Listeners and event log tools subscribe by the Name given here, so changing it separates new
    /// events from existing subscriptions. Events below that set no Message take their text from
    /// the LocalizationResources resource set named here.
    /// </summary>
    [EventSource(Name = "CryptoPro-DSS-AutoSigner", LocalizationResources = "DSS.AutoSigner.Diagnostics.EventSource.AutoSignerEventSourceResources")]
    public sealed class AutoSignerEventSource : EventSourceBase
    {
        /// <summary>
        /// The one instance for the process. It is created the first time the class is used, and
        /// constructing it registers the provider.
        /// </summary>
        private static readonly AutoSignerEventSource LogInstance = new AutoSignerEventSource();

        /// <summary>
        /// Private, so Log is the only way to reach the source and no second provider with the same
        /// Name is registered.
        /// </summary>
        private AutoSignerEventSource() { }

        /// <summary>
        /// Entry point for every caller, for example
        /// AutoSignerEventSource.Log.ServiceStarted(name); there is no other instance to write to.
        /// </summary>
        public static AutoSignerEventSource Log
        {
            get { return LogInstance; }
        }

        /// <summary>
        /// Events 1 to 10 use literal IDs, and the named events below take theirs from EventIds.
        /// Every ID in the class must differ from all others, these ten included, because
        /// EventSource rejects duplicate IDs when it builds its manifest. The placeholders {0}, {1}
        /// and {2} in the Message are filled from instanceId, loggerName and message, in that
        /// order.
        /// </summary>
        [Event(1, Channel = EventChannel.Operational, Level = EventLevel.Verbose,
            Message = "Instance Unique Identifier: {0}]\r\nSource: {1}\r\nMessage: {2}.")]
        public override void Verbose(string instanceId, string loggerName, string message)
        {
            // The ID passed to WriteEvent must equal the one in the Event attribute above, or the
            // payload is reported against another event's definition. Three string arguments bind
            // to the typed WriteEvent(int, string, string, string) overload, which needs no object
            // array.
            WriteEvent(1, instanceId, loggerName, message);
        }

        /// <summary>
        /// Verbose and Info go to the Operational channel, while Warn, Error and Critical use
        /// Admin. The channel decides which event log receives the event once the manifest is
        /// installed.
        /// </summary>
        [Event(2, Channel = EventChannel.Operational, Level = EventLevel.Informational,
            Message = "Instance Unique Identifier: {0}]\r\nSource: {1}\r\nMessage: {2}.")]
        public override void Info(string instanceId, string loggerName, string message)
        {
            WriteEvent(2, instanceId, loggerName, message);
        }

        /// <summary>
        /// Warnings from the generic logger go to the Admin channel. RunnerActionWarning and
        /// JobWarning further down stay on Operational.
        /// </summary>
        [Event(3, Channel = EventChannel.Admin, Level = EventLevel.Warning,
            Message = "Instance Unique Identifier: {0}]\r\nSource: {1}\r\nMessage: {2}.")]
        public override void Warn(string instanceId, string loggerName, string message)
        {
            WriteEvent(3, instanceId, loggerName, message);
        }

        [Event(4, Channel = EventChannel.Admin, Level = EventLevel.Error,
            Message = "Instance Unique Identifier: {0}]\r\nSource: {1}\r\nMessage: {2}.")]
        public override void Error(string instanceId, string loggerName, string message)
        {
            WriteEvent(4, instanceId, loggerName, message);
        }

        /// <summary>
        /// Critical is the only generic call at EventLevel.Critical, so a listener filtered at that
        /// level receives this event alone from the generic calls.
        /// </summary>
        [Event(5, Channel = EventChannel.Admin, Level = EventLevel.Critical,
            Message = "Instance Unique Identifier: {0}]\r\nSource: {1}\r\nMessage: {2}.")]
        public override void Critical(string instanceId, string loggerName, string message)
        {
            WriteEvent(5, instanceId, loggerName, message);
        }

        /// <summary>
        /// Events 6 to 10 share level, channel and message template with Verbose. A consumer can
        /// tell them apart only by their event ID or event name, not by the rendered text.
        /// </summary>
        [Event(6, Channel = EventChannel.Operational, Level = EventLevel.Verbose,
            Message = "Instance Unique Identifier: {0}]\r\nSource: {1}\r\nMessage: {2}.")]
        public override void TraceStart(string instanceId, string loggerName, string message)
        {
            WriteEvent(6, instanceId, loggerName, message);
        }

        [Event(7, Channel = EventChannel.Operational, Level = EventLevel.Verbose,
            Message = "Instance Unique Identifier: {0}]\r\nSource: {1}\r\nMessage: {2}.")]
        public override void TraceStop(string instanceId, string loggerName, string message)
        {
            // ID 7 pairs with TraceStart's 6, and the other overrides follow in sequence up to 10.
            // Adding another generic event means choosing an ID that EventIds does not already
            // use.
            WriteEvent(7, instanceId, loggerName, message);
        }

        [Event(8, Channel = EventChannel.Operational, Level = EventLevel.Verbose,
            Message = "Instance Unique Identifier: {0}]\r\nSource: {1}\r\nMessage: {2}.")]
        public override void Suspend(string instanceId, string loggerName, string message)
        {
            WriteEvent(8, instanceId, loggerName, message);
        }

        [Event(9, Channel = EventChannel.Operational, Level = EventLevel.Verbose,
            Message = "Instance Unique Identifier: {0}]\r\nSource: {1}\r\nMessage: {2}.")]
        public override void Resume(string instanceId, string loggerName, string message)
        {
            WriteEvent(9, instanceId, loggerName, message);
        }

        [Event(10, Channel = EventChannel.Operational, Level = EventLevel.Verbose,
            Message = "Instance Unique Identifier: {0}]\r\nSource: {1}\r\nMessage: {2}.")]
        public override void Transfer(string instanceId, string loggerName, string message)
        {
            WriteEvent(10, instanceId, loggerName, message);
        }

        #region Events

        /// <summary>
        /// From here on the IDs come from EventIds. The lifecycle events go to the Admin channel at
        /// Informational level and carry only the name argument, and their text comes from the
        /// resource set because they set no Message.
        /// </summary>
        [Event(EventIds.ServiceStarting, Channel = EventChannel.Admin, Level = EventLevel.Informational)]
        public void ServiceStarting(string name) { WriteEvent(EventIds.ServiceStarting, name); }

        [Event(EventIds.ServiceStarted, Channel = EventChannel.Admin, Level = EventLevel.Informational)]
        public void ServiceStarted(string name) { WriteEvent(EventIds.ServiceStarted, name); }

        [Event(EventIds.ServiceStopping, Channel = EventChannel.Admin, Level = EventLevel.Informational)]
        public void ServiceStopping(string name) { WriteEvent(EventIds.ServiceStopping, name); }

        /// <summary>
        /// This is logged between ServiceStopping and ServiceStopped by whichever caller waits for
        /// running jobs. The class itself does not enforce that order.
        /// </summary>
        [Event(EventIds.AwaitingForJobCompletion, Channel = EventChannel.Admin, Level = EventLevel.Informational)]
        public void AwaitingForJobCompletion(string name) { WriteEvent(EventIds.AwaitingForJobCompletion, name); }

        [Event(EventIds.ServiceStopped, Channel = EventChannel.Admin, Level = EventLevel.Informational)]
        public void ServiceStopped(string name) { WriteEvent(EventIds.ServiceStopped, name); }

        /// <summary>
        /// Load failures are errors on the Admin channel, with msg as the second payload field
        /// after name.
        /// </summary>
        [Event(EventIds.ConfigurationLoadFailed, Channel = EventChannel.Admin, Level = EventLevel.Error)]
        public void ConfigurationLoadFailed(string name, string msg) { WriteEvent(EventIds.ConfigurationLoadFailed, name, msg); }

        [Event(EventIds.WriteJobsLoadError, Channel = EventChannel.Admin, Level = EventLevel.Error)]
        public void WriteJobsLoadError(string name, string msg) { WriteEvent(EventIds.WriteJobsLoadError, name, msg); }

        /// <summary>
        /// The method name, not the EventIds member, becomes the event's name in the manifest and
        /// in the resource lookup. Renaming the method therefore changes what consumers and the
        /// resource set see, even if the ID stays the same.
        /// </summary>
        [Event(EventIds.JobsCreating, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void TasksCreating(string name) { WriteEvent(EventIds.JobsCreating, name); }

        [Event(EventIds.JobsCreatedSuccsess, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void JobCreatedSuccsess(string name, string jobId, string jobName) { WriteEvent(EventIds.JobsCreatedSuccsess, name, jobName, jobId); }

        /// <summary>
        /// Four strings match no typed overload, so the call binds to WriteEvent(int, params
        /// object[]). That allocates a four-element array each time the source is enabled, while
        /// the methods with up to three strings avoid the allocation.
        /// </summary>
        [Event(EventIds.JobsCreatedFail, Channel = EventChannel.Admin, Level = EventLevel.Error)]
        public void TaskCreationError(string name, string taskId, string taskName, string msg) { WriteEvent(EventIds.JobsCreatedFail, name, taskName, taskId, msg); }

        /// <summary>
        /// The update run is bracketed by ServiceUpdateStarting and ServiceUpdateEnd on the
        /// Operational channel. Removals and start failures inside it are logged per job by the
        /// next three methods.
        /// </summary>
        [Event(EventIds.ServiceUpdateStarting, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void ServiceUpdateStarting(string name) { WriteEvent(EventIds.ServiceUpdateStarting, name); }

        [Event(EventIds.ServiceUpdateEnd, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void ServiceUpdateEnd(string name) { WriteEvent(EventIds.ServiceUpdateEnd, name); }

        /// <summary>
        /// A successful removal is informational, and its failure counterpart below carries the
        /// same jobId and jobName plus msg at Error level on Admin.
        /// </summary>
        [Event(EventIds.ServiceUpdateProcessRemoved, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void ServiceUpdateProcessRemoved(string name, string jobId, string jobName) { WriteEvent(EventIds.ServiceUpdateProcessRemoved, name, jobId, jobName); }

        [Event(EventIds.ServiceUpdateProcessRemovedError, Channel = EventChannel.Admin, Level = EventLevel.Error)]
        public void ServiceUpdateProcessRemovedError(string name, string jobId, string jobName, string msg) { WriteEvent(EventIds.ServiceUpdateProcessRemovedError, name, jobId, jobName, msg); }

        [Event(EventIds.ServiceUpdateStarJobError, Channel = EventChannel.Admin, Level = EventLevel.Error)]
        public void ServiceUpdateStarJobError(string name, string jobId, string jobName, string msg) { WriteEvent(EventIds.ServiceUpdateStarJobError, name, jobId, jobName, msg); }

        /// <summary>
        /// The runner events come in begin/end pairs (stop, timer start, event start), all at
        /// Informational level on Operational. A consumer can match a pair by the job fields in
        /// both payloads.
        /// </summary>
        [Event(EventIds.RunnerStopBegin, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void RunnerStopBegin(string name, string jobId, string jobName) { WriteEvent(EventIds.RunnerStopBegin, name, jobName, jobId); }

        [Event(EventIds.RunnerStopEnd, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void RunnerStopEnd(string name, string jobId, string jobName) { WriteEvent(EventIds.RunnerStopEnd, name, jobName, jobId); }

        /// <summary>
        /// Expiry is reported as a warning but stays on the Operational channel, so it does not
        /// reach the Admin log alongside the runner errors.
        /// </summary>
        [Event(EventIds.RunnerExpired, Channel = EventChannel.Operational, Level = EventLevel.Warning)]
        public void RunnerExpired(string name, string jobId, string jobName) { WriteEvent(EventIds.RunnerExpired, name, jobName, jobId); }
        
        [Event(EventIds.RunnerStartOnTimer, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void RunnerStartOnTimer(string name, string jobId, string jobName) { WriteEvent(EventIds.RunnerStartOnTimer, name, jobName, jobId); }

        [Event(EventIds.RunnerEndOnTimer, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void RunnerEndOnTimer(string name, string jobId, string jobName) { WriteEvent(EventIds.RunnerEndOnTimer, name, jobName, jobId); }

        [Event(EventIds.RunnerStartOnEvent, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void RunnerStartOnEvent(string name, string jobId, string jobName) { WriteEvent(EventIds.RunnerStartOnEvent, name, jobName, jobId); }

        [Event(EventIds.RunnerEndOnEvent, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void RunnerEndOnEvent(string name, string jobId, string jobName) { WriteEvent(EventIds.RunnerEndOnEvent, name, jobName, jobId); }

        /// <summary>
        /// Runner action errors go to Admin at Error level, and the matching warning below goes to
        /// Operational. The channel depends only on the severity, not on the kind of runner action.
        /// </summary>
        [Event(EventIds.RunnerActionError, Channel = EventChannel.Admin, Level = EventLevel.Error)]
        public void RunnerActionError(string name, string jobId, string jobName, string msg) { WriteEvent(EventIds.RunnerActionError, name, jobName, jobId, msg); }

        [Event(EventIds.RunnerActionWarning, Channel = EventChannel.Operational, Level = EventLevel.Warning)]
        public void RunnerActionWarning(string name, string jobId, string jobName, string msg) { WriteEvent(EventIds.RunnerActionWarning, name, jobName, jobId, msg); }

        /// <summary>
        /// Five strings go through the params object[] overload, so both file paths are written
        /// into the payload as given, after the two job fields.
        /// </summary>
        [Event(EventIds.JobFileTransfer, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void JobFileTransfer(string name, string jobId, string jobName, string inputFilePath, string outputFilePath) { WriteEvent(EventIds.JobFileTransfer, name, jobName, jobId, inputFilePath, outputFilePath); }

        /// <summary>
        /// Records a single file path for the job. It sits on the Operational channel at
        /// Informational level, like the transfer event above.
        /// </summary>
        [Event(EventIds.JobFileDeleted, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void JobFileDeleted(string name, string jobId, string jobName, string filePath) { WriteEvent(EventIds.JobFileDeleted, name, jobName, jobId, filePath); }

        /// <summary>
        /// Job errors go to Admin, while the job warning below stays on Operational. The split
        /// matches the runner action events above.
        /// </summary>
        [Event(EventIds.JobError, Channel = EventChannel.Admin, Level = EventLevel.Error)]
        public void JobError(string name, string jobId, string jobName, string msg) { WriteEvent(EventIds.JobError, name, jobName, jobId, msg); }

        [Event(EventIds.JobWarning, Channel = EventChannel.Operational, Level = EventLevel.Warning)]
        public void JobWarning(string name, string jobId, string jobName, string msg) { WriteEvent(EventIds.JobWarning, name, jobName, jobId, msg); }

        /// <summary>
        /// Unlike most events here, the text is given inline in Russian. It reads roughly as
        /// "Source {0}: an error occurred while the web service was running: {1}", with {0} taken
        /// from name and {1} from msg.
        /// </summary>
        [Event(EventIds.WebServiceInternalError, Channel = EventChannel.Admin, Level = EventLevel.Error,
            Message = "Источник {0} Произошла ошибка при работы веб службы: {1}")]
        public void InternalWebServiceError(string name, string msg) { WriteEvent(EventIds.WebServiceInternalError, name, msg); }

        /// <summary>
        /// Inline Russian text: {0} is name and {1} is the login, which is written into the payload
        /// and the rendered message. Logout below uses the same two fields.
        /// </summary>
        [Event(EventIds.WebServiceNewUserSession, Channel = EventChannel.Operational, Level = EventLevel.Informational,
            Message = "Источник {0} Создана новая сессия для пользоватля [{1}]")]
        public void WebServiceNewUserSession(string name, string login) { WriteEvent(EventIds.WebServiceNewUserSession, name, login); }

        [Event(EventIds.WebServiceUserLogout, Channel = EventChannel.Operational, Level = EventLevel.Informational,
            Message = "Источник {0} Выход пользователя [{1}] из системы")]
        public void WebServiceUserLogout(string name, string login) { WriteEvent(EventIds.WebServiceUserLogout, name, login); }

        /// <summary>
        /// Three placeholders: {0} is name, {1} the requested path and {2} the msg, matching the
        /// argument order given to WriteEvent.
        /// </summary>
        [Event(EventIds.WebServiceUnauthorizedError, Channel = EventChannel.Admin, Level = EventLevel.Error,
            Message = "Источник {0} Неавторизованный доступ по пути [{1}]: {2}")]
        public void WebServiceUnauthorizedError(string name, string path, string msg) { WriteEvent(EventIds.WebServiceUnauthorizedError, name, path, msg); }

        /// <summary>
        /// The forbidden, invalid-state and invalid-request errors set no Message, so their text
        /// comes from the resource set. They record the user and path before any msg.
        /// </summary>
        [Event(EventIds.WebServiceForbiddenError, Channel = EventChannel.Admin, Level = EventLevel.Error)]
        public void WebServiceForbiddenError(string name, string userId, string path) { WriteEvent(EventIds.WebServiceForbiddenError, name, userId, path); }

        [Event(EventIds.WebServiceInvalidObjectStateError, Channel = EventChannel.Admin, Level = EventLevel.Error)]
        public void WebServiceInvalidObjectStateError(string name, string user, string path, string msg) { WriteEvent(EventIds.WebServiceInvalidObjectStateError, name, user, path, msg); }

        [Event(EventIds.WebServiceInvalidRequestError, Channel = EventChannel.Admin, Level = EventLevel.Error)]
        public void WebServiceInvalidRequestError(string name, string user, string path, string msg) { WriteEvent(EventIds.WebServiceInvalidRequestError, name, user, path, msg); }


        /// <summary>
        /// The web request events carry the acting userId and a taskId beside the target object's
        /// fields. The matching completion events, such as WebCreateUser below, carry only the
        /// created or affected object's fields.
        /// </summary>
        [Event(EventIds.CreateUserRequest, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebCreateUserRequest(string name, string userId, string userLoginToCreate, string taskId) { WriteEvent(EventIds.CreateUserRequest, name, userId, userLoginToCreate, taskId); }

        [Event(EventIds.UserCreated, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebCreateUser(string name, string createdUserLogin, string createdUserId) { WriteEvent(EventIds.UserCreated, name, createdUserLogin, createdUserId); }

        /// <summary>
        /// Five strings, so this event and every other five-field request event use the params
        /// object[] overload and allocate an array per write.
        /// </summary>
        [Event(EventIds.CreateJobRequest, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebCreateJobRequest(string name, string userId, string jobNameToCreate, string jobTypeToCreate, string taskId) { WriteEvent(EventIds.CreateJobRequest, name, userId, jobNameToCreate, jobTypeToCreate, taskId); }

        [Event(EventIds.JobCreated, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebCreateJob(string name, string createdJobName, string createdJobType, string createdJobId) { WriteEvent(EventIds.JobCreated, name, createdJobName, createdJobType, createdJobId); }

        /// <summary>
        /// The certificate create and upload requests record both the certificate name and
        /// certOwnerId. The completion events below add the certificate's ID.
        /// </summary>
        [Event(EventIds.CreateCertificateRequest, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebCreateCertificareRequest(string name, string userId, string certificateNameToCreate, string certOwnerId, string taskId) { WriteEvent(EventIds.CreateCertificateRequest, name, userId, certificateNameToCreate, certOwnerId, taskId); }

        [Event(EventIds.CertificateCreated, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebCreateCertificate(string name, string createdCertificateName, string createdCertificateId, string certOwnerId) { WriteEvent(EventIds.CertificateCreated, name, createdCertificateName, createdCertificateId, certOwnerId);}

        [Event(EventIds.UploadCertificateRequest, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebUploadCertificareRequest(string name, string userId, string certificateNameToCreate, string certOwnerId, string taskId) { WriteEvent(EventIds.UploadCertificateRequest, name, userId, certificateNameToCreate, certOwnerId, taskId); }

        [Event(EventIds.CertificateUploaded, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebUploadCertificate(string name, string createdCertificateName, string createdCertificateId, string certOwnerId) { WriteEvent(EventIds.CertificateUploaded, name, createdCertificateName, createdCertificateId, certOwnerId); }

        /// <summary>
        /// The block and unblock requests for users and jobs share one shape: name, acting userId,
        /// target ID, target name, taskId.
        /// </summary>
        [Event(EventIds.BlockUserRequest, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebBlockUserRequest(string name, string userId, string userIdToBlock, string userNameToBlock, string taskId) { WriteEvent(EventIds.BlockUserRequest, name, userId, userIdToBlock, userNameToBlock, taskId); }

        [Event(EventIds.BlockJobRequest, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebBlockJobRequest(string name, string userId, string jobId, string jobName, string taskId) { WriteEvent(EventIds.BlockJobRequest, name, userId, jobId, jobName, taskId); }

        [Event(EventIds.UnblockUserRequest, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebUnblockUserRequest(string name, string userId, string userIdToUnblock, string userNameToUnblock, string taskId) { WriteEvent(EventIds.UnblockUserRequest, name, userId, userIdToUnblock, userNameToUnblock, taskId); }

        [Event(EventIds.UnblockJobRequest, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebUnblockJobRequest(string name, string userId, string jobId, string jobName, string taskId) { WriteEvent(EventIds.UnblockJobRequest, name, userId, jobId, jobName, taskId); }

        [Event(EventIds.PatchUserRequest, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebPatchUserRequest(string name, string userId, string userIdToPatch, string userName, string taskId) { WriteEvent(EventIds.PatchUserRequest, name, userId, userIdToPatch, userName, taskId); }

        [Event(EventIds.PatchJobRequest, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebPatchJobRequest(string name, string userId, string jobId, string jobName, string taskId) { WriteEvent(EventIds.PatchJobRequest, name, userId, jobId, jobName, taskId); }

        [Event(EventIds.SetCertPinRequest, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebSetCertPinRequest(string name, string userId, string jobId, string jobName, string taskId) { WriteEvent(EventIds.SetCertPinRequest, name, userId, jobId, jobName, taskId); }

        /// <summary>
        /// The six strings, including tspAddress, make this the largest payload in the class. It is
        /// the only request event that records an address.
        /// </summary>
        [Event(EventIds.WebSetCertTspRequest, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebSetCertTspRequest(string name, string userId, string certId, string certName, string tspAddress, string taskId) { WriteEvent(EventIds.WebSetCertTspRequest, name, userId, certId, certName, tspAddress, taskId); }

        /// <summary>
        /// The start and stop requests log the acting user and taskId. WebJobStarted and
        /// WebStopJobStoped then record only jobId and jobName once the change has happened.
        /// </summary>
        [Event(EventIds.StartJobRequest, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebStartJobRequest(string name, string userId, string jobId, string jobName, string taskId) { WriteEvent(EventIds.StartJobRequest, name, userId, jobId, jobName, taskId); }

        [Event(EventIds.JobStarted, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebJobStarted(string name, string jobId, string jobName) { WriteEvent(EventIds.JobStarted, name, jobId, jobName); }

        [Event(EventIds.StopJobRequest, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebStopJobRequest(string name, string userId, string jobId, string jobName, string taskId) { WriteEvent(EventIds.StopJobRequest, name, userId, jobId, jobName, taskId); }

        [Event(EventIds.StopJobStoped, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebStopJobStoped(string name, string jobId, string jobName) { WriteEvent(EventIds.StopJobStoped, name, jobId, jobName); }

        /// <summary>
        /// Delete requests follow the same pattern: request events carry userId and taskId, and
        /// WebUserDeleted, WebJobDeleted and WebCertificateDeleted record only the removed object's
        /// ID and name.
        /// </summary>
        [Event(EventIds.DeleteUserRequsets, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebDeleteUserRequest(string name, string userId, string userIdToDelete, string userNameToDelete, string taskId) { WriteEvent(EventIds.DeleteUserRequsets, name, userId, userIdToDelete, userNameToDelete, taskId); }

        [Event(EventIds.UserDeleted, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebUserDeleted(string name, string userId, string userName) { WriteEvent(EventIds.UserDeleted, name, userId, userName); }

        [Event(EventIds.DeleteJobRequest, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebDeleteJobRequest(string name, string userId, string jobId, string jobName, string taskId) { WriteEvent(EventIds.DeleteJobRequest, name, userId, jobId, jobName, taskId); }


        [Event(EventIds.JobDeleted, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebJobDeleted(string name, string jobId, string jobName) { WriteEvent(EventIds.JobDeleted, name, jobId, jobName); }

        [Event(EventIds.DeleteCertificateRequest, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebDeleteCertificateRequest(string name, string userId, string certificateId, string certificateName, string taskId) { WriteEvent(EventIds.DeleteCertificateRequest, name, userId, certificateId, certificateName, taskId); }

        [Event(EventIds.CertificateDeleted, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebCertificateDeleted(string name, string certificateId, string certificateName) { WriteEvent(EventIds.CertificateDeleted, name, certificateId, certificateName); }

        /// <summary>
        /// The approve and reject events identify the task by taskId and taskType and add
        /// linkedObjectId. They log only the decision request and have no separate completion event
        /// here.
        /// </summary>
        [Event(EventIds.TaskApproveRequest, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebTaskApproveRequest(string name, string userId, string taskId, string taskType, string linkedObjectId) { WriteEvent(EventIds.TaskApproveRequest, name, userId, taskId, taskType, linkedObjectId); }


        [Event(EventIds.TaskRejectRequest, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebTaskRejectRequest(string name, string userId, string taskId, string taskType, string linkedObjectId) { WriteEvent(EventIds.TaskRejectRequest, name, userId, taskId, taskType, linkedObjectId); }

        #endregion Events


        #region Конфигурирование

        /// <summary>
        /// Configuration events go to the Admin channel at Informational level, so they appear
        /// alongside lifecycle events rather than with the Operational request events.
        /// </summary>
        [Event(EventIds.ConfigurationChanged, Channel = EventChannel.Admin, Level = EventLevel.Informational)]
        public void ConfigurationChanged(string name, string message) { WriteEvent(EventIds.ConfigurationChanged, name, message); }

        /// <summary>
        /// Records the user's ID and name in that order after name. Like the other events without a
        /// Message, its text comes from the resource set.
        /// </summary>
        [Event(EventIds.NewConfigurationUser, Channel = EventChannel.Admin, Level = EventLevel.Informational)]
        public void NewConfigurationUser(string name, string userId, string userName) { WriteEvent(EventIds.NewConfigurationUser, name, userId, userName); }

        #endregion Конфигурирование
    }
}
