/*
 * Gives each event a numeric id equal to its group's base from EventGroups plus a small offset, so
 * the thousands part of an id shows its group. For example, ServiceStarting is 11000 + 1 = 11001
 * and CreateUserRequest is 14000 + 1 = 14001. The offsets in every group stay far below 1000, so
 * no id runs into the next group's range. The smallest id here is 11001 and the largest is 15002,
 * both within the 10000–65000 bound stated below. Because these are const fields, C# copies their
 * values into any assembly that uses them, so a changed value only takes effect there after that
 * assembly is rebuilt.
 */
namespace DSS.AutoSigner.Diagnostics.EventSource
{
    // IDs of EventSource events.
    // Must be >= 10000 <= 65000!
    public static class EventIds
    {
        // Жизненный цикл службы
        public const int ServiceStarting = EventGroups.ServiceLifeCycle + 1;
        /// <summary>
        /// Each id in a group needs a distinct offset, because two events with the same id could
        /// not be told apart.
        /// </summary>
        public const int ServiceStarted = EventGroups.ServiceLifeCycle + 2;
        public const int ServiceStopping = EventGroups.ServiceLifeCycle + 3;
        public const int ServiceStopped = EventGroups.ServiceLifeCycle + 4;
        public const int ConfigurationLoadFailed = EventGroups.ServiceLifeCycle + 5;
        public const int WriteJobsLoadError = EventGroups.ServiceLifeCycle + 6;
        public const int AwaitingForJobCompletion = EventGroups.ServiceLifeCycle + 7;
        public const int ServiceUpdateStarting = EventGroups.ServiceLifeCycle + 8;
        /// <summary>
        /// Service lifecycle offsets run from 1 through 9 (11001–11009), so the next service event
        /// would take offset 10.
        /// </summary>
        public const int ServiceUpdateEnd = EventGroups.ServiceLifeCycle + 9;


        // Жизненный цикл выполнения задач
        public const int JobsCreating = EventGroups.JobsLifeCycle + 1;
        public const int JobsCreatedSuccsess = EventGroups.JobsLifeCycle + 2;
        public const int JobsCreatedFail = EventGroups.JobsLifeCycle + 3;
        public const int JobCompleted = EventGroups.JobsLifeCycle + 4;
        public const int ServiceUpdateProcessRemoved = EventGroups.JobsLifeCycle + 5;
        public const int ServiceUpdateProcessRemovedError = EventGroups.JobsLifeCycle + 6;
        public const int ServiceUpdateStarJobError = EventGroups.JobsLifeCycle + 7;
        public const int JobResultInfo = EventGroups.JobsLifeCycle + 8;
        public const int RunnerStopBegin = EventGroups.JobsLifeCycle + 9;
        public const int RunnerStopEnd = EventGroups.JobsLifeCycle + 10;
        public const int RunnerExpired = EventGroups.JobsLifeCycle + 11;
        public const int RunnerStartOnTimer = EventGroups.JobsLifeCycle + 12;
        public const int RunnerEndOnTimer = EventGroups.JobsLifeCycle + 13;
        public const int RunnerStartOnEvent = EventGroups.JobsLifeCycle + 14;
        public const int RunnerEndOnEvent = EventGroups.JobsLifeCycle + 15;
        public const int RunnerActionError = EventGroups.JobsLifeCycle + 16;
        public const int RunnerActionWarning = EventGroups.JobsLifeCycle + 17;
        public const int JobFileTransfer = EventGroups.JobsLifeCycle + 18;
        public const int JobFileDeleted = EventGroups.JobsLifeCycle + 19;
        public const int JobError = EventGroups.JobsLifeCycle + 20;
        /// <summary>
        /// Job lifecycle offsets run from 1 through 21 with no repeats, e.g. JobWarning = 12000 +
        /// 21 = 12021.
        /// </summary>
        public const int JobWarning = EventGroups.JobsLifeCycle + 21;



        // События веб-сервиса
        public const int WebServiceInternalError = EventGroups.WebService + 1;
        public const int WebServiceNewUserSession = EventGroups.WebService + 2;
        public const int WebServiceUserLogout = EventGroups.WebService + 3;
        public const int WebServiceUnauthorizedError = EventGroups.WebService + 4;
        public const int WebServiceForbiddenError = EventGroups.WebService + 5;
        public const int WebServiceInvalidObjectStateError = EventGroups.WebService + 6;
        /// <summary>
        /// Web service error ids occupy 13001–13007.
        /// </summary>
        public const int WebServiceInvalidRequestError = EventGroups.WebService + 7;

        // Жизненный цикл запросов от пользователя к сервису
        public const int CreateUserRequest = EventGroups.WebServiceUserActions + 1;
        public const int UserCreated = EventGroups.WebServiceUserActions + 2;
        public const int CreateJobRequest = EventGroups.WebServiceUserActions + 3;
        public const int JobCreated = EventGroups.WebServiceUserActions + 4;
        public const int CreateCertificateRequest = EventGroups.WebServiceUserActions + 5;
        public const int CertificateCreated = EventGroups.WebServiceUserActions + 6;
        public const int BlockUserRequest = EventGroups.WebServiceUserActions + 7;
        public const int BlockJobRequest = EventGroups.WebServiceUserActions + 8;
        public const int UnblockUserRequest = EventGroups.WebServiceUserActions + 9;
        public const int UnblockJobRequest = EventGroups.WebServiceUserActions + 10;
        public const int PatchUserRequest = EventGroups.WebServiceUserActions + 11; 
        public const int PatchJobRequest = EventGroups.WebServiceUserActions + 12;
        public const int SetCertPinRequest = EventGroups.WebServiceUserActions + 13;
        public const int StartJobRequest = EventGroups.WebServiceUserActions + 14;
        public const int JobStarted = EventGroups.WebServiceUserActions + 15;
        public const int StopJobRequest = EventGroups.WebServiceUserActions + 16;
        public const int StopJobStoped = EventGroups.WebServiceUserActions + 17;
        public const int DeleteUserRequsets = EventGroups.WebServiceUserActions + 18;
        public const int UserDeleted = EventGroups.WebServiceUserActions + 19;
        public const int DeleteJobRequest = EventGroups.WebServiceUserActions + 20;
        public const int JobDeleted = EventGroups.WebServiceUserActions + 21;
        public const int DeleteCertificateRequest = EventGroups.WebServiceUserActions + 22;
        public const int CertificateDeleted = EventGroups.WebServiceUserActions + 23;
        public const int TaskApproveRequest = EventGroups.WebServiceUserActions + 24;
        public const int TaskRejectRequest = EventGroups.WebServiceUserActions + 25;
        public const int UploadCertificateRequest = EventGroups.WebServiceUserActions + 26;
        public const int CertificateUploaded = EventGroups.WebServiceUserActions + 27;

        /// <summary>
        /// This is offset 28 (14028), the highest in the user-actions group, so a new user action
        /// would take offset 29.
        /// </summary>
        public const int WebSetCertTspRequest = EventGroups.WebServiceUserActions + 28;


        /// <summary>
        /// The configuration group yields 15001 and 15002, the highest ids in this class and still
        /// well under the 65000 limit.
        /// </summary>
        public const int ConfigurationChanged = EventGroups.PowerShellConfigurationActions + 1;
        public const int NewConfigurationUser = EventGroups.PowerShellConfigurationActions + 2;


    }
}
