/*
 * Declares the logging contract for the signing service: it extends the ILogger interface with one
 * method per diagnostic event, grouped as service lifecycle, job runner, web service errors, user
 * requests and configuration changes. Almost all parameters are plain strings, plus Exception
 * objects where a failure is reported, so ids reach the logger already converted to text. The
 * interface does not enforce any call order. It does not check or format its arguments; that is
 * left to each implementation.
 */
using CryptoPro.DSS.Common.Utils.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Security.Authentication;

namespace DSS.AutoSigner.Diagnostics
{
    public interface IAutoSignerLogger : ILogger
    {

        // Жизненный цикл службы
        void ServiceStaring();
        void ServiceStarted();
        void JobCreating();
        void JobCreatingSuccsess(string jobName, string jobId);
        void JobCreationError(string jobName, string jobId, Exception ex);
        void ServiceStopping();
        void AwaitingForJobsStop();
        void ServiceStoped();
        /// <summary>
        /// Unlike the other error methods, this one receives a whole list of exceptions, so several
        /// load failures are reported in a single call.
        /// </summary>
        void ConfigurationLoadError(List<Exception> exeptionList);
        void WriteJobsLoadError(Exception ex);
        void ServiceUpdateStart();
        void ServiceUpdateEnd();
        void ServiceUpdateProcessRemoved(string jobName, string jobId);
        void ServiceUpdateProcessRemovedError(string jobName, string jobId, Exception ex);
        void ServiceUpdateStarJobError(string jobName, string jobId, Exception exception);



        // Задача
        void RunnerStopBegin(string jobName, string jobId);
        void RunnerStopEnd(string jobName, string jobId);
        void RunnerExpired(string jobName, string jobId);
        void RunnerStartOnTimer(string jobName, string jobId);
        void RunnerEndOnTimer(string jobName, string jobId);
        void RunnerStartOnEvent(string jobName, string jobId);
        void RunnerEndOnEvent(string jobName, string jobId);
        /// <summary>
        /// The error and warning variants have the same signature, so only the method chosen
        /// decides the severity that is recorded.
        /// </summary>
        void RunnerActionError(string jobName, string jobId, Exception exception);
        void RunnerActionWarning(string jobName, string jobId, Exception exception);
        /// <summary>
        /// Both paths are plain strings, with the input path before the output path; swapping them
        /// would still compile.
        /// </summary>
        void JobFileTransfer(string jobName, string jobId, string inputFilePath, string ouputFilePath);
        void JobFileDeleted(string jobName, string jobId, string filePath);
        void JobError(string jobName, string jobId, Exception ex);
        void JobWarning(string jobConfigJobName, string jobConfigId, Exception exception);




        // события веб-сервиса
        void InternalWebServiceError(Exception exception);
        void NewUserSession(string user);
        void UserLogout(string user);
        /// <summary>
        /// Parameter order differs between neighbours: Unauthorized takes the path first and has no
        /// user id, while Forbidden takes the user id first. Because every argument is a string,
        /// the compiler cannot catch a swapped pair.
        /// </summary>
        void Unauthorized(string path, string msg);
        void Forbidden(string userId, string path);
        void WebServiceInvalidObjectStateError(string userId, string path, string msg);
        void WebServiceInvalidRequestError(string userId, string path, string msg);

        /// <summary>
        /// Request methods take the acting user's id first and the id of the pending task last. The
        /// matching result method, such as WebCreateUser, takes only the created object's name and
        /// id.
        /// </summary>
        void WebCreateUserRequest(string userId, string userLoginToCreate, string taskId);
        void WebCreateUser(string createdUserLogin, string createdUserId);

        void WebCreateJobRequest(string userId, string jobNameToCreate, string jobTypeToCreate, string taskId);
        void WebCreateJob(string createdJobName, string createdJobType, string createdJobId);

        /// <summary>
        /// The certificate owner's id is passed separately from the acting user's id, so one user
        /// can create a certificate for another.
        /// </summary>
        void WebCreateCertificareRequest(string userId, string certificateNameToCreate, string certOwnerId, string taskId);
        void WebCreateCertificate(string createdCertificateName, string createdCertificateId, string certOwnerId);
        void WebUploadCertificareRequest(string userId, string certificateNameToCreate, string certOwnerId, string taskId);
        void WebUploadCertificate(string createdCertificateName, string createdCertificateId, string certOwnerId);

        void WebBlockUserRequest(string userId, string userIdToBlock, string userNameToBlock, string taskId);
        void WebBlockJobRequest(string userId, string jobId, string jobName, string taskId);
        void WebUnblockUserRequest(string userId, string userIdToUnblock, string userNameToUnblock, string taskId);
        void WebUnblockJobRequest(string userId, string jobId, string jobName, string taskId);
        void WebPatchUserRequest(string userId, string userIdToPatch, string userName, string taskId);
        void WebPatchJobRequest(string userId, string jobId, string jobName, string taskId);
        void WebSetCertPinRequest(string userId, string certId, string certName, string taskId);

        /// <summary>
        /// This has the same shape as WebSetCertPinRequest, with the TSP address inserted just
        /// before the task id.
        /// </summary>
        void WebSetCertTspRequest(string userId, string certId, string certName, string tspAddress, string taskId);


        void WebStartJobRequest(string userId, string jobId, string jobName, string taskId);
        void WebJobStarted(string jobId, string jobName);
        void WebStopJobRequest(string userId, string jobId, string jobName, string taskId);
        void WebStopJobStoped(string jobId, string jobName);

        void WebDeleteUserRequset(string userId, string userIdToDelete, string userNameToDelete, string taskId);
        void WebUserDeleted(string userId, string userName);
        void WebDeleteJobRequest(string userId, string jobId, string jobName, string taskId);
        void WebJobDeleted(string jobId, string jobName);
        void WebDeleteCertificateRequest(string userId, string certificateId, string certificateName, string taskId);
        void WebCertificateDeleted(string certificateId, string certificateName);
        /// <summary>
        /// Approve and reject take identical parameters; linkedObjectId names the object the task
        /// acts on.
        /// </summary>
        void WebTaskApproveRequest(string userId, string taskId, string taskType, string linkedObjectId);
        void WebTaskRejectRequest(string userId, string taskId, string taskType, string linkedObjectId);

        /// <summary>
        /// This takes one pre-built message rather than separate fields, so any formatting is done
        /// by the caller.
        /// </summary>
        void ConfigurationChanged(string message);
        void NewConfigurationUser(string userId, string userName);
    }
}
