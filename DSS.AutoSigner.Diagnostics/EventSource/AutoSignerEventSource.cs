namespace DSS.AutoSigner.Diagnostics.EventSource
{
    using System.Diagnostics.Tracing;

    using CryptoPro.DSS.Common.Utils.Logging.EventSource;


    [EventSource(Name = "CryptoPro-DSS-AutoSigner", LocalizationResources = "DSS.AutoSigner.Diagnostics.EventSource.AutoSignerEventSourceResources")]
    public sealed class AutoSignerEventSource : EventSourceBase
    {
        private static readonly AutoSignerEventSource LogInstance = new AutoSignerEventSource();

        private AutoSignerEventSource() { }

        public static AutoSignerEventSource Log
        {
            get { return LogInstance; }
        }

        [Event(1, Channel = EventChannel.Operational, Level = EventLevel.Verbose,
            Message = "Instance Unique Identifier: {0}]\r\nSource: {1}\r\nMessage: {2}.")]
        public override void Verbose(string instanceId, string loggerName, string message)
        {
            WriteEvent(1, instanceId, loggerName, message);
        }

        [Event(2, Channel = EventChannel.Operational, Level = EventLevel.Informational,
            Message = "Instance Unique Identifier: {0}]\r\nSource: {1}\r\nMessage: {2}.")]
        public override void Info(string instanceId, string loggerName, string message)
        {
            WriteEvent(2, instanceId, loggerName, message);
        }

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

        [Event(5, Channel = EventChannel.Admin, Level = EventLevel.Critical,
            Message = "Instance Unique Identifier: {0}]\r\nSource: {1}\r\nMessage: {2}.")]
        public override void Critical(string instanceId, string loggerName, string message)
        {
            WriteEvent(5, instanceId, loggerName, message);
        }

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

        [Event(11001, Channel = EventChannel.Admin, Level = EventLevel.Informational)]
        public void ServiceStarting(string name) { WriteEvent(11001, name); }

        [Event(11002, Channel = EventChannel.Admin, Level = EventLevel.Informational)]
        public void ServiceStarted(string name) { WriteEvent(11002, name); }

        [Event(11003, Channel = EventChannel.Admin, Level = EventLevel.Informational)]
        public void ServiceStopping(string name) { WriteEvent(11003, name); }

        [Event(11007, Channel = EventChannel.Admin, Level = EventLevel.Informational)]
        public void AwaitingForJobCompletion(string name) { WriteEvent(11007, name); }

        [Event(11004, Channel = EventChannel.Admin, Level = EventLevel.Informational)]
        public void ServiceStopped(string name) { WriteEvent(11004, name); }

        [Event(11005, Channel = EventChannel.Admin, Level = EventLevel.Error)]
        public void ConfigurationLoadFailed(string name, string msg) { WriteEvent(11005, name, msg); }

        [Event(11006, Channel = EventChannel.Admin, Level = EventLevel.Error)]
        public void WriteJobsLoadError(string name, string msg) { WriteEvent(11006, name, msg); }

        [Event(12001, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void TasksCreating(string name) { WriteEvent(12001, name); }

        [Event(12002, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void JobCreatedSuccsess(string name, string jobId, string jobName) { WriteEvent(12002, name, jobName, jobId); }

        [Event(12003, Channel = EventChannel.Admin, Level = EventLevel.Error)]
        public void TaskCreationError(string name, string taskId, string taskName, string msg) { WriteEvent(12003, name, taskName, taskId, msg); }

        [Event(11008, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void ServiceUpdateStarting(string name) { WriteEvent(11008, name); }

        [Event(11009, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void ServiceUpdateEnd(string name) { WriteEvent(11009, name); }

        [Event(12005, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void ServiceUpdateProcessRemoved(string name, string jobId, string jobName) { WriteEvent(12005, name, jobId, jobName); }

        [Event(12006, Channel = EventChannel.Admin, Level = EventLevel.Error)]
        public void ServiceUpdateProcessRemovedError(string name, string jobId, string jobName, string msg) { WriteEvent(12006, name, jobId, jobName, msg); }

        [Event(12007, Channel = EventChannel.Admin, Level = EventLevel.Error)]
        public void ServiceUpdateStarJobError(string name, string jobId, string jobName, string msg) { WriteEvent(12007, name, jobId, jobName, msg); }

        [Event(12009, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void RunnerStopBegin(string name, string jobId, string jobName) { WriteEvent(12009, name, jobName, jobId); }

        [Event(12010, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void RunnerStopEnd(string name, string jobId, string jobName) { WriteEvent(12010, name, jobName, jobId); }

        [Event(12011, Channel = EventChannel.Operational, Level = EventLevel.Warning)]
        public void RunnerExpired(string name, string jobId, string jobName) { WriteEvent(12011, name, jobName, jobId); }
        
        [Event(12012, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void RunnerStartOnTimer(string name, string jobId, string jobName) { WriteEvent(12012, name, jobName, jobId); }

        [Event(12013, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void RunnerEndOnTimer(string name, string jobId, string jobName) { WriteEvent(12013, name, jobName, jobId); }

        [Event(12014, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void RunnerStartOnEvent(string name, string jobId, string jobName) { WriteEvent(12014, name, jobName, jobId); }

        [Event(12015, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void RunnerEndOnEvent(string name, string jobId, string jobName) { WriteEvent(12015, name, jobName, jobId); }

        [Event(12016, Channel = EventChannel.Admin, Level = EventLevel.Error)]
        public void RunnerActionError(string name, string jobId, string jobName, string msg) { WriteEvent(12016, name, jobName, jobId, msg); }

        [Event(12017, Channel = EventChannel.Operational, Level = EventLevel.Warning)]
        public void RunnerActionWarning(string name, string jobId, string jobName, string msg) { WriteEvent(12017, name, jobName, jobId, msg); }

        [Event(12018, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void JobFileTransfer(string name, string jobId, string jobName, string inputFilePath, string outputFilePath) { WriteEvent(12018, name, jobName, jobId, inputFilePath, outputFilePath); }

        [Event(12019, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void JobFileDeleted(string name, string jobId, string jobName, string filePath) { WriteEvent(12019, name, jobName, jobId, filePath); }

        [Event(12020, Channel = EventChannel.Admin, Level = EventLevel.Error)]
        public void JobError(string name, string jobId, string jobName, string msg) { WriteEvent(12020, name, jobName, jobId, msg); }

        [Event(12021, Channel = EventChannel.Operational, Level = EventLevel.Warning)]
        public void JobWarning(string name, string jobId, string jobName, string msg) { WriteEvent(12021, name, jobName, jobId, msg); }

        [Event(13001, Channel = EventChannel.Admin, Level = EventLevel.Error,
            Message = "Источник {0} Произошла ошибка при работы веб службы: {1}")]
        public void InternalWebServiceError(string name, string msg) { WriteEvent(13001, name, msg); }

        [Event(13002, Channel = EventChannel.Operational, Level = EventLevel.Informational,
            Message = "Источник {0} Создана новая сессия для пользоватля [{1}]")]
        public void WebServiceNewUserSession(string name, string login) { WriteEvent(13002, name, login); }

        [Event(13003, Channel = EventChannel.Operational, Level = EventLevel.Informational,
            Message = "Источник {0} Выход пользователя [{1}] из системы")]
        public void WebServiceUserLogout(string name, string login) { WriteEvent(13003, name, login); }

        [Event(13004, Channel = EventChannel.Admin, Level = EventLevel.Error,
            Message = "Источник {0} Неавторизованный доступ по пути [{1}]: {2}")]
        public void WebServiceUnauthorizedError(string name, string path, string msg) { WriteEvent(13004, name, path, msg); }

        [Event(13005, Channel = EventChannel.Admin, Level = EventLevel.Error)]
        public void WebServiceForbiddenError(string name, string userId, string path) { WriteEvent(13005, name, userId, path); }

        [Event(13006, Channel = EventChannel.Admin, Level = EventLevel.Error)]
        public void WebServiceInvalidObjectStateError(string name, string user, string path, string msg) { WriteEvent(13006, name, user, path, msg); }

        [Event(13007, Channel = EventChannel.Admin, Level = EventLevel.Error)]
        public void WebServiceInvalidRequestError(string name, string user, string path, string msg) { WriteEvent(13007, name, user, path, msg); }


        [Event(14001, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebCreateUserRequest(string name, string userId, string userLoginToCreate, string taskId) { WriteEvent(14001, name, userId, userLoginToCreate, taskId); }

        [Event(14002, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebCreateUser(string name, string createdUserLogin, string createdUserId) { WriteEvent(14002, name, createdUserLogin, createdUserId); }

        [Event(14003, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebCreateJobRequest(string name, string userId, string jobNameToCreate, string jobTypeToCreate, string taskId) { WriteEvent(14003, name, userId, jobNameToCreate, jobTypeToCreate, taskId); }

        [Event(14004, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebCreateJob(string name, string createdJobName, string createdJobType, string createdJobId) { WriteEvent(14004, name, createdJobName, createdJobType, createdJobId); }

        [Event(14005, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebCreateCertificareRequest(string name, string userId, string certificateNameToCreate, string certOwnerId, string taskId) { WriteEvent(14005, name, userId, certificateNameToCreate, certOwnerId, taskId); }

        [Event(14006, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebCreateCertificate(string name, string createdCertificateName, string createdCertificateId, string certOwnerId) { WriteEvent(14006, name, createdCertificateName, createdCertificateId, certOwnerId);}

        [Event(14026, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebUploadCertificareRequest(string name, string userId, string certificateNameToCreate, string certOwnerId, string taskId) { WriteEvent(14026, name, userId, certificateNameToCreate, certOwnerId, taskId); }

        [Event(14027, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebUploadCertificate(string name, string createdCertificateName, string createdCertificateId, string certOwnerId) { WriteEvent(14027, name, createdCertificateName, createdCertificateId, certOwnerId); }

        [Event(14007, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebBlockUserRequest(string name, string userId, string userIdToBlock, string userNameToBlock, string taskId) { WriteEvent(14007, name, userId, userIdToBlock, userNameToBlock, taskId); }

        [Event(14008, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebBlockJobRequest(string name, string userId, string jobId, string jobName, string taskId) { WriteEvent(14008, name, userId, jobId, jobName, taskId); }

        [Event(14009, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebUnblockUserRequest(string name, string userId, string userIdToUnblock, string userNameToUnblock, string taskId) { WriteEvent(14009, name, userId, userIdToUnblock, userNameToUnblock, taskId); }

        [Event(14010, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebUnblockJobRequest(string name, string userId, string jobId, string jobName, string taskId) { WriteEvent(14010, name, userId, jobId, jobName, taskId); }

        [Event(14011, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebPatchUserRequest(string name, string userId, string userIdToPatch, string userName, string taskId) { WriteEvent(14011, name, userId, userIdToPatch, userName, taskId); }

        [Event(14012, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebPatchJobRequest(string name, string userId, string jobId, string jobName, string taskId) { WriteEvent(14012, name, userId, jobId, jobName, taskId); }

        [Event(14013, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebSetCertPinRequest(string name, string userId, string jobId, string jobName, string taskId) { WriteEvent(14013, name, userId, jobId, jobName, taskId); }

        [Event(14028, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebSetCertTspRequest(string name, string userId, string certId, string certName, string tspAddress, string taskId) { WriteEvent(14028, name, userId, certId, certName, tspAddress, taskId); }

        [Event(14014, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebStartJobRequest(string name, string userId, string jobId, string jobName, string taskId) { WriteEvent(14014, name, userId, jobId, jobName, taskId); }

        [Event(14015, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebJobStarted(string name, string jobId, string jobName) { WriteEvent(14015, name, jobId, jobName); }

        [Event(14016, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebStopJobRequest(string name, string userId, string jobId, string jobName, string taskId) { WriteEvent(14016, name, userId, jobId, jobName, taskId); }

        [Event(14017, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebStopJobStoped(string name, string jobId, string jobName) { WriteEvent(14017, name, jobId, jobName); }

        [Event(14018, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebDeleteUserRequest(string name, string userId, string userIdToDelete, string userNameToDelete, string taskId) { WriteEvent(14018, name, userId, userIdToDelete, userNameToDelete, taskId); }

        [Event(14019, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebUserDeleted(string name, string userId, string userName) { WriteEvent(14019, name, userId, userName); }

        [Event(14020, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebDeleteJobRequest(string name, string userId, string jobId, string jobName, string taskId) { WriteEvent(14020, name, userId, jobId, jobName, taskId); }


        [Event(14021, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebJobDeleted(string name, string jobId, string jobName) { WriteEvent(14021, name, jobId, jobName); }

        [Event(14022, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebDeleteCertificateRequest(string name, string userId, string certificateId, string certificateName, string taskId) { WriteEvent(14022, name, userId, certificateId, certificateName, taskId); }

        [Event(14023, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebCertificateDeleted(string name, string certificateId, string certificateName) { WriteEvent(14023, name, certificateId, certificateName); }

        [Event(14024, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebTaskApproveRequest(string name, string userId, string taskId, string taskType, string linkedObjectId) { WriteEvent(14024, name, userId, taskId, taskType, linkedObjectId); }


        [Event(14025, Channel = EventChannel.Operational, Level = EventLevel.Informational)]
        public void WebTaskRejectRequest(string name, string userId, string taskId, string taskType, string linkedObjectId) { WriteEvent(14025, name, userId, taskId, taskType, linkedObjectId); }

        #endregion Events


        #region Конфигурирование

        [Event(15001, Channel = EventChannel.Admin, Level = EventLevel.Informational)]
        public void ConfigurationChanged(string name, string message) { WriteEvent(15001, name, message); }

        [Event(15002, Channel = EventChannel.Admin, Level = EventLevel.Informational)]
        public void NewConfigurationUser(string name, string userId, string userName) { WriteEvent(15002, name, userId, userName); }

        #endregion Конфигурирование
    }
}
