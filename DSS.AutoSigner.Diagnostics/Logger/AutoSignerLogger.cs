/*
 * Forwards logging calls for the auto-signer's service lifetime, job runners, file-processing jobs
 * and web service actions to LoggerInstance, which it inherits from the base Logger<T,
 * IAutoSignerLogger>. The constructor passes its ILoggerFactory on to that base. Each method is a
 * one-line pass-through: it calls the same-named method on LoggerInstance with its own arguments,
 * unchanged and in the same order. No method adds checks, formatting or state of its own, so any
 * null or empty value reaches LoggerInstance exactly as the caller gave it.
 */
namespace DSS.AutoSigner.Diagnostics
{
    using System.Collections.Generic;

    using CryptoPro.DSS.Common.Utils.Logging;

    /// <summary>
    /// Default logger implementation
    /// </summary>
    public class AutoSignerLogger<T> : Logger<T, IAutoSignerLogger>, IAutoSignerLogger<T>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="factory">Logger factory instance</param>
        public AutoSignerLogger(ILoggerFactory factory)
            : base(factory)
        { }

        #region ServiceLifeTime

        /// <summary>
        /// Takes no arguments, so the forwarded call carries no job or user context. The other
        /// parameterless lifetime methods in this region work the same way.
        /// </summary>
        public void ServiceStaring()
        {
            LoggerInstance.ServiceStaring();
        }

        public void ServiceStarted()
        {
            LoggerInstance.ServiceStarted();
        }

        public void JobCreating()
        {
            LoggerInstance.JobCreating();
        }

        /// <summary>
        /// The name comes before the id. The runner and data job methods use the same order. Both
        /// are strings, so swapping them at a call site still compiles but labels the entry
        /// wrongly.
        /// </summary>
        public void JobCreatingSuccsess(string jobName, string jobId)
        {
            LoggerInstance.JobCreatingSuccsess(jobName, jobId);
        }

        /// <summary>
        /// The exception is handed on as received, without being caught, wrapped or inspected here.
        /// A null ex therefore reaches LoggerInstance unchanged.
        /// </summary>
        public void JobCreationError(string jobName, string jobId, System.Exception ex)
        {
            LoggerInstance.JobCreationError(jobName, jobId, ex);
        }

        public void ServiceStopping()
        {
            LoggerInstance.ServiceStopping();
        }

        public void AwaitingForJobsStop()
        {
            LoggerInstance.AwaitingForJobsStop();
        }

        public void ServiceStoped()
        {
            LoggerInstance.ServiceStoped();
        }

        /// <summary>
        /// The list reference itself is forwarded rather than a copy. LoggerInstance sees the
        /// caller's list as it is at call time, including when the list is empty.
        /// </summary>
        public void ConfigurationLoadError(List<System.Exception> exeptionList)
        {
            LoggerInstance.ConfigurationLoadError(exeptionList);
        }

        public void WriteJobsLoadError(System.Exception ex)
        {
            LoggerInstance.WriteJobsLoadError(ex);
        }

        public void ServiceUpdateStart()
        {
            LoggerInstance.ServiceUpdateStart();
        }

        public void ServiceUpdateEnd()
        {
            LoggerInstance.ServiceUpdateEnd();
        }

        public void ServiceUpdateProcessRemoved(string jobName, string jobId)
        {
            LoggerInstance.ServiceUpdateProcessRemoved(jobName, jobId);
        }

        /// <summary>
        /// Like the other error variants in this region, this one puts the exception last, after
        /// the job name and id.
        /// </summary>
        public void ServiceUpdateProcessRemovedError(string jobName, string jobId, System.Exception ex)
        {
            LoggerInstance.ServiceUpdateProcessRemovedError(jobName, jobId, ex);
        }

        public void ServiceUpdateStarJobError(string jobName, string jobId, System.Exception exception)
        {
            LoggerInstance.ServiceUpdateStarJobError(jobName, jobId, exception);
        }

        #endregion

        #region JobRunner

        /// <summary>
        /// RunnerStopBegin and RunnerStopEnd both take the name first and the id second. Callers
        /// pair them by passing the same two values to each.
        /// </summary>
        public void RunnerStopBegin(string jobName, string jobId)
        {
            LoggerInstance.RunnerStopBegin(jobName, jobId);
        }
        
        public void RunnerStopEnd(string jobName, string jobId)
        {
            LoggerInstance.RunnerStopEnd(jobName, jobId);
        }

        public void RunnerExpired(string jobName, string jobId)
        {
            LoggerInstance.RunnerExpired(jobName, jobId);
        }

        /// <summary>
        /// The timer pair and the event pair below share the same two-string shape. Only the method
        /// chosen tells the entries apart.
        /// </summary>
        public void RunnerStartOnTimer(string jobName, string jobId)
        {
            LoggerInstance.RunnerStartOnTimer(jobName, jobId);
        }

        public void RunnerEndOnTimer(string jobName, string jobId)
        {
            LoggerInstance.RunnerEndOnTimer(jobName, jobId);
        }

        public void RunnerStartOnEvent(string jobName, string jobId)
        {
            LoggerInstance.RunnerStartOnEvent(jobName, jobId);
        }

        public void RunnerEndOnEvent(string jobName, string jobId)
        {
            LoggerInstance.RunnerEndOnEvent(jobName, jobId);
        }

        /// <summary>
        /// RunnerActionError and RunnerActionWarning have identical signatures. Which severity is
        /// recorded depends entirely on which of the two the caller invokes.
        /// </summary>
        public void RunnerActionError(string jobName, string jobId, System.Exception exception)
        {
            LoggerInstance.RunnerActionError(jobName, jobId, exception);
        }

        public void RunnerActionWarning(string jobName, string jobId, System.Exception exception)
        {
            LoggerInstance.RunnerActionWarning(jobName, jobId, exception);
        }

        #endregion

        #region Data job

        /// <summary>
        /// The input path comes before the output path. Both are plain strings, so the order at the
        /// call site decides which one is logged as the source.
        /// </summary>
        public void JobFileTransfer(string jobName, string jobId, string inputFilePath, string outputFilePath)
        {
            LoggerInstance.JobFileTransfer(jobName, jobId, inputFilePath, outputFilePath);
        }

        public void JobFileDeleted(string jobName, string jobId, string filePath)
        {
            LoggerInstance.JobFileDeleted(jobName, jobId, filePath);
        }

        public void JobError(string jobName, string jobId, System.Exception ex)
        {
            LoggerInstance.JobError(jobName, jobId, ex);
        }

        /// <summary>
        /// The parameter names differ from JobError, but the positions match: job name first, job
        /// id second, exception last.
        /// </summary>
        public void JobWarning(string jobConfigJobName, string jobConfigId, System.Exception exception)
        {
            LoggerInstance.JobWarning(jobConfigJobName, jobConfigId, exception);
        }

        #endregion

        #region Web Service

        /// <summary>
        /// Takes only the exception, with no user, path or job to identify the request.
        /// </summary>
        public void InternalWebServiceError(System.Exception exception)
        {
            LoggerInstance.InternalWebServiceError(exception);
        }

        public void NewUserSession(string user)
        {
            LoggerInstance.NewUserSession(user);
        }

        public void UserLogout(string user)
        {
            LoggerInstance.UserLogout(user);
        }

        /// <summary>
        /// Takes the path first and a message second, with no user id. Forbidden below takes a user
        /// id first and the path second, so the first argument differs between the two.
        /// </summary>
        public void Unauthorized(string path, string msg)
        {
            LoggerInstance.Unauthorized(path, msg);
        }

        public void Forbidden(string userId, string path)
        {
            LoggerInstance.Forbidden(userId, path);
        }

        /// <summary>
        /// This method and WebServiceInvalidRequestError share the shape user id, path, message.
        /// Only the method name separates the two kinds of error.
        /// </summary>
        public void WebServiceInvalidObjectStateError(string userId, string path, string msg)
        {
            LoggerInstance.WebServiceInvalidObjectStateError(userId, path, msg);
        }

        public void WebServiceInvalidRequestError(string userId, string path, string msg)
        {
            LoggerInstance.WebServiceInvalidRequestError(userId, path, msg);
        }

        /// <summary>
        /// Request methods in this region take the acting user id first and a task id last. The
        /// matching result method, WebCreateUser, takes neither.
        /// </summary>
        public void WebCreateUserRequest(string userId, string userLoginToCreate, string taskId)
        {
            LoggerInstance.WebCreateUserRequest(userId, userLoginToCreate, taskId);
        }

        /// <summary>
        /// The login comes before the id here. In the delete and block request methods the id comes
        /// before the name.
        /// </summary>
        public void WebCreateUser(string createdUserLogin, string createdUserId)
        {
            LoggerInstance.WebCreateUser(createdUserLogin, createdUserId);
        }

        public void WebCreateJobRequest(string userId, string jobNameToCreate, string jobTypeToCreate, string taskId)
        {
            LoggerInstance.WebCreateJobRequest(userId, jobNameToCreate, jobTypeToCreate, taskId);
        }

        public void WebCreateJob(string createdJobName, string createdJobType, string createdJobId)
        {
            LoggerInstance.WebCreateJob(createdJobName, createdJobType, createdJobId);
        }

        /// <summary>
        /// The owner id sits third, between the certificate name and the task id. The upload
        /// request below uses the same order.
        /// </summary>
        public void WebCreateCertificareRequest(string userId, string certificateNameToCreate, string certOwnerId, string taskId)
        {
            LoggerInstance.WebCreateCertificareRequest(userId, certificateNameToCreate, certOwnerId, taskId);
        }

        public void WebCreateCertificate(string createdCertificateName, string createdCertificateId, string certOwnerId)
        {
            LoggerInstance.WebCreateCertificate(createdCertificateName, createdCertificateId, certOwnerId);
        }

        public void WebUploadCertificareRequest(string userId, string certificateNameToUpload, string certOwnerId, string taskId)
        {
            LoggerInstance.WebUploadCertificareRequest(userId, certificateNameToUpload, certOwnerId, taskId);
        }

        public void WebUploadCertificate(string createdCertificateName, string createdCertificateId, string certOwnerId)
        {
            LoggerInstance.WebUploadCertificate(createdCertificateName, createdCertificateId, certOwnerId);
        }

        /// <summary>
        /// Takes four strings: the acting user, the target id, the target name, then the task id.
        /// The unblock, patch and delete user requests follow this layout.
        /// </summary>
        public void WebBlockUserRequest(string userId, string userIdToBlock, string userNameToBlock, string taskId)
        {
            LoggerInstance.WebBlockUserRequest(userId, userIdToBlock, userNameToBlock, taskId);
        }

        public void WebBlockJobRequest(string userId, string jobId, string jobName, string taskId)
        {
            LoggerInstance.WebBlockJobRequest(userId, jobId, jobName, taskId);
        }

        public void WebUnblockUserRequest(string userId, string userIdToUnblock, string userNameToUnblock, string taskId)
        {
            LoggerInstance.WebUnblockUserRequest(userId, userIdToUnblock, userNameToUnblock, taskId);
        }

        public void WebUnblockJobRequest(string userId, string jobId, string jobName, string taskId)
        {
            LoggerInstance.WebUnblockJobRequest(userId, jobId, jobName, taskId);
        }

        public void WebPatchUserRequest(string userId, string userIdToPatch, string userName, string taskId)
        {
            LoggerInstance.WebPatchUserRequest(userId, userIdToPatch, userName, taskId);
        }

        public void WebPatchJobRequest(string userId, string jobId, string jobName, string taskId)
        {
            LoggerInstance.WebPatchJobRequest(userId, jobId, jobName, taskId);
        }

        public void WebSetCertPinRequest(string userId, string certId, string certName, string taskId)
        {
            LoggerInstance.WebSetCertPinRequest(userId, certId, certName, taskId);
        }

        /// <summary>
        /// The TSP address comes just before the task id. This is the only request in this region
        /// that forwards five strings.
        /// </summary>
        public void WebSetCertTspRequest(string userId, string certId, string certName, string tspAddress, string taskId)
        {
            LoggerInstance.WebSetCertTspRequest(userId, certId, certName, tspAddress, taskId);
        }

        public void WebStartJobRequest(string userId, string jobId, string jobName, string taskId)
        {
            LoggerInstance.WebStartJobRequest(userId, jobId, jobName, taskId);
        }

        /// <summary>
        /// The job id comes before the job name, the reverse of the runner and data job methods
        /// above.
        /// </summary>
        public void WebJobStarted(string jobId, string jobName)
        {
            LoggerInstance.WebJobStarted(jobId, jobName);
        }

        public void WebStopJobRequest(string userId, string jobId, string jobName, string taskId)
        {
            LoggerInstance.WebStopJobRequest(userId, jobId, jobName, taskId);
        }

        /// <summary>
        /// Like WebJobStarted, this takes the id first and the name second, and carries no acting
        /// user or task id.
        /// </summary>
        public void WebStopJobStoped(string jobId, string jobName)
        {
            LoggerInstance.WebStopJobStoped(jobId, jobName);
        }

        public void WebDeleteUserRequset(string userId, string userIdToDelete, string userNameToDelete, string taskId)
        {
            LoggerInstance.WebDeleteUserRequset(userId, userIdToDelete, userNameToDelete, taskId);
        }

        /// <summary>
        /// Takes an id then a name. WebJobDeleted and WebCertificateDeleted below use the same
        /// order.
        /// </summary>
        public void WebUserDeleted(string userId, string userName)
        {
            LoggerInstance.WebUserDeleted(userId, userName);
        }

        public void WebDeleteJobRequest(string userId, string jobId, string jobName, string taskId)
        {
            LoggerInstance.WebDeleteJobRequest(userId, jobId, jobName, taskId);
        }

        public void WebJobDeleted(string jobId, string jobName)
        {
            LoggerInstance.WebJobDeleted(jobId, jobName);
        }

        public void WebDeleteCertificateRequest(string userId, string certificateId, string certificateName, string taskId)
        {
            LoggerInstance.WebDeleteCertificateRequest(userId, certificateId, certificateName, taskId);
        }

        public void WebCertificateDeleted(string certificateId, string certificateName)
        {
            LoggerInstance.WebCertificateDeleted(certificateId, certificateName);
        }

        /// <summary>
        /// This approve method and the reject method below have identical signatures. The task type
        /// and linked object id are forwarded as given, with no lookup here.
        /// </summary>
        public void WebTaskApproveRequest(string userId, string taskId, string taskType, string linkedObjectId)
        {
            LoggerInstance.WebTaskApproveRequest(userId, taskId, taskType, linkedObjectId);
        }

        public void WebTaskRejectRequest(string userId, string taskId, string taskType, string linkedObjectId)
        {
            LoggerInstance.WebTaskRejectRequest(userId, taskId, taskType, linkedObjectId);
        }

        /// <summary>
        /// Takes a single free-form message, so any detail about the change must already be in that
        /// string.
        /// </summary>
        public void ConfigurationChanged(string message)
        {
            LoggerInstance.ConfigurationChanged(message);
        }

        /// <summary>
        /// Takes the user id first and the name second, the same order as WebUserDeleted.
        /// </summary>
        public void NewConfigurationUser(string userId, string userName)
        {
            LoggerInstance.NewConfigurationUser(userId, userName);
        }

        #endregion
    }
}
