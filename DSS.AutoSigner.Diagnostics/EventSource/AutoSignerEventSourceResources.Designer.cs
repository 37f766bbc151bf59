namespace DSS.AutoSigner.Diagnostics.EventSource {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AutoSignerEventSourceResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AutoSignerEventSourceResources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DSS.AutoSigner.Diagnostics.EventSource.AutoSignerEventSourceResources", typeof(AutoSignerEventSourceResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Service started: {0}* jobs are running...
        ///* jobs awaiting start..
        ///* jobs cance.
        /// </summary>
        internal static string a {
            get {
                return ResourceManager.GetString("a", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Awaiting for job &quot;{0}&quot; ({1}) completion.
        /// </summary>
        internal static string event_AwaitingForJobCompletion {
            get {
                return ResourceManager.GetString("event_AwaitingForJobCompletion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Configuration was changed. New configuration: &quot;{2}&quot;.
        /// </summary>
        internal static string event_ConfigurationChanged {
            get {
                return ResourceManager.GetString("event_ConfigurationChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Failed to load configuration from configured storage.
        ///{0}.
        /// </summary>
        internal static string event_ConfigurationLoadFailed {
            get {
                return ResourceManager.GetString("event_ConfigurationLoadFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Internal error “{1}“  has occurred while processing Web Service request from &quot;{0}&quot;.
        /// </summary>
        internal static string event_InternalWebServiceError {
            get {
                return ResourceManager.GetString("event_InternalWebServiceError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Job &quot;{0}&quot; ({1}) successfully created.
        /// </summary>
        internal static string event_JobCreatedSuccsess {
            get {
                return ResourceManager.GetString("event_JobCreatedSuccsess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Job &quot;{0}&quot; ({1}): &quot;{2}&quot;.
        /// </summary>
        internal static string event_JobError {
            get {
                return ResourceManager.GetString("event_JobError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Job &quot;{0}&quot; ({1}): Source file: &quot;{2}&quot; was deleted.
        /// </summary>
        internal static string event_JobFileDeleted {
            get {
                return ResourceManager.GetString("event_JobFileDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Job &quot;{0}&quot; ({1}): Transfered file &quot;{2}&quot; to &quot;{3}&quot;.
        /// </summary>
        internal static string event_JobFileTransfer {
            get {
                return ResourceManager.GetString("event_JobFileTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Job &quot;{0}&quot; ({1}): &quot;{2}&quot;.
        /// </summary>
        internal static string event_JobWarning {
            get {
                return ResourceManager.GetString("event_JobWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на New configuration by user “{1}“ (id={0}).
        /// </summary>
        internal static string event_NewConfigurationUser {
            get {
                return ResourceManager.GetString("event_NewConfigurationUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Error on {2} action for job“{0}“ ({1}).
        /// </summary>
        internal static string event_RunnerActionError {
            get {
                return ResourceManager.GetString("event_RunnerActionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Warning on {2} action for job“{0}“ ({1}).
        /// </summary>
        internal static string event_RunnerActionWarning {
            get {
                return ResourceManager.GetString("event_RunnerActionWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на JOB END ON END EVENT RELATED TIMER. Name: {0}. Id: {1}.
        /// </summary>
        internal static string event_RunnerEndOnEvent {
            get {
                return ResourceManager.GetString("event_RunnerEndOnEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на JOB END ON TIMER. Name: {0}. Id: {1}.
        /// </summary>
        internal static string event_RunnerEndOnTimer {
            get {
                return ResourceManager.GetString("event_RunnerEndOnTimer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на EXPIRED JOB. Name: {0}. Id: {1}.
        /// </summary>
        internal static string event_RunnerExpired {
            get {
                return ResourceManager.GetString("event_RunnerExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на JOB START ON END EVENT RELATED TIMER. Name: {0}. Id: {1}.
        /// </summary>
        internal static string event_RunnerStartOnEvent {
            get {
                return ResourceManager.GetString("event_RunnerStartOnEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на JOB START ON TIMER. Name: {0}. Id: {1}.
        /// </summary>
        internal static string event_RunnerStartOnTimer {
            get {
                return ResourceManager.GetString("event_RunnerStartOnTimer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на BEGIN JOB STOPING. Name: {0}. Id: {1}.
        /// </summary>
        internal static string event_RunnerStopBegin {
            get {
                return ResourceManager.GetString("event_RunnerStopBegin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на JOB STOPED. Name: {0}. Id: {1}.
        /// </summary>
        internal static string event_RunnerStopEnd {
            get {
                return ResourceManager.GetString("event_RunnerStopEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Service started: {0}.
        /// </summary>
        internal static string event_ServiceStarted {
            get {
                return ResourceManager.GetString("event_ServiceStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Service starting...
        ///Loading configuration from: &quot;{0}&quot;.
        ///Loading jobs from: &quot;{1}&quot;.
        ///Loading service state from: &quot;{2}&quot;.
        ///Job results will be stored in: &quot;{3}&quot;.
        ///Work directory: {4}..
        /// [rest of string was truncated]&quot;;.
        /// </summary>
        internal static string event_ServiceStarting {
            get {
                return ResourceManager.GetString("event_ServiceStarting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Service stopped: {0}.
        /// </summary>
        internal static string event_ServiceStopped {
            get {
                return ResourceManager.GetString("event_ServiceStopped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Service is stopping...{0} jobs are running...
        ///{1} jobs awaiting start..
        ///{2} jobs cancell..
        ///{3}.
        /// </summary>
        internal static string event_ServiceStopping {
            get {
                return ResourceManager.GetString("event_ServiceStopping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Service configuration was updated. {0} new jobs created. {1} jobs cancelled. {2} jobs stoped. {3} jobs skipped..
        /// </summary>
        internal static string event_ServiceUpdateEnd {
            get {
                return ResourceManager.GetString("event_ServiceUpdateEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Job process was removed “{0}“ ({1}).
        /// </summary>
        internal static string event_ServiceUpdateProcessRemoved {
            get {
                return ResourceManager.GetString("event_ServiceUpdateProcessRemoved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Ошибка при остановке задачи &quot;{0}&quot; ({1}): {2}.
        /// </summary>
        internal static string event_ServiceUpdateProcessRemovedError {
            get {
                return ResourceManager.GetString("event_ServiceUpdateProcessRemovedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Service configuration was updated. Job &quot;{0}&quot; ({1}) startup error: {2}.
        /// </summary>
        internal static string event_ServiceUpdateStarJobError {
            get {
                return ResourceManager.GetString("event_ServiceUpdateStarJobError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Service is updating configuration...{0} loaded jobs awaiting start due to creation..
        /// </summary>
        internal static string event_ServiceUpdateStarting {
            get {
                return ResourceManager.GetString("event_ServiceUpdateStarting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Создание задачи завершилось ошибкой: {0}.
        /// </summary>
        internal static string event_TaskCreationError {
            get {
                return ResourceManager.GetString("event_TaskCreationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Task &quot;{0}&quot; was rejected.
        /// </summary>
        internal static string event_TaskRejectRequest {
            get {
                return ResourceManager.GetString("event_TaskRejectRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Создание задач.
        /// </summary>
        internal static string event_TasksCreating {
            get {
                return ResourceManager.GetString("event_TasksCreating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User “{0}“ (id={1}) created Block job task “{2}“ (id={3}) for Job “{4}“ (id={5}).
        /// </summary>
        internal static string event_WebBlockJobRequest {
            get {
                return ResourceManager.GetString("event_WebBlockJobRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User “{0}“ (id={1}) created Block user task “{2}“ (id={3}) for User “{4}“ (id={5}).
        /// </summary>
        internal static string event_WebBlockUserRequest {
            get {
                return ResourceManager.GetString("event_WebBlockUserRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Certificate “{0}“ (id={1}) was deleted.
        /// </summary>
        internal static string event_WebCertificateDeleted {
            get {
                return ResourceManager.GetString("event_WebCertificateDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User “{0}“ (id={1}) created Create Certificate task “{2}“ (id={3}) for User (id={4}).
        /// </summary>
        internal static string event_WebCreateCertificareRequest {
            get {
                return ResourceManager.GetString("event_WebCreateCertificareRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Certificate “{0}“ (id={1}) was created. Owner id={2}.
        /// </summary>
        internal static string event_WebCreateCertificate {
            get {
                return ResourceManager.GetString("event_WebCreateCertificate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Job “{0}“ (id={2}, type={1}) was created..
        /// </summary>
        internal static string event_WebCreateJob {
            get {
                return ResourceManager.GetString("event_WebCreateJob", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User “{0}“ (id={1}) created Create Job task “{2}“ (type={3}, id={4}).
        /// </summary>
        internal static string event_WebCreateJobRequest {
            get {
                return ResourceManager.GetString("event_WebCreateJobRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User “{0}“ (id={1}) was created. Role={2}.
        /// </summary>
        internal static string event_WebCreateUser {
            get {
                return ResourceManager.GetString("event_WebCreateUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User “{0}“ (id={1}) created Create user request “{2}“ (id={3}) for user {4} with role “{5}“.
        /// </summary>
        internal static string event_WebCreateUserRequest {
            get {
                return ResourceManager.GetString("event_WebCreateUserRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User “{0}“ (id={1}) created Delete certificate task “{2}“ (id{3}) for certificate “{4}“ (id={5})..
        /// </summary>
        internal static string event_WebDeleteCertificateRequest {
            get {
                return ResourceManager.GetString("event_WebDeleteCertificateRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User “{0}“ (id={1}) created Delete Job task “{2}“ (id={3}) for Job “{4}“ (id={5}).
        /// </summary>
        internal static string event_WebDeleteJobRequest {
            get {
                return ResourceManager.GetString("event_WebDeleteJobRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User “{0}“ (id={1}) created Delete user task “{2}“ (id={3}) for User “{4}“ (id={5}).
        /// </summary>
        internal static string event_WebDeleteUserRequest {
            get {
                return ResourceManager.GetString("event_WebDeleteUserRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Job “{0}“ (id={1}) was deleted..
        /// </summary>
        internal static string event_WebJobDeleted {
            get {
                return ResourceManager.GetString("event_WebJobDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Job “{0}“ (id={1}) was started.
        /// </summary>
        internal static string event_WebJobStarted {
            get {
                return ResourceManager.GetString("event_WebJobStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User “{0}“ (id={1}) created Patch job task “{2}“ (id={3}) for Job “{4}“ (id={5}).
        /// </summary>
        internal static string event_WebPatchJobRequest {
            get {
                return ResourceManager.GetString("event_WebPatchJobRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User “{0}“ (id={1}) created Patch user task “{2}“ (id={3}) for User “{4}“ (id={5}).
        /// </summary>
        internal static string event_WebPatchUserRequest {
            get {
                return ResourceManager.GetString("event_WebPatchUserRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Web Service request error. Web method “{0}“. User (id={1}). Forbidden..
        /// </summary>
        internal static string event_WebServiceForbiddenError {
            get {
                return ResourceManager.GetString("event_WebServiceForbiddenError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Web Service request error. Web method “{0}“. User (id={1}). Invalid object state: {2}.
        /// </summary>
        internal static string event_WebServiceInvalidObjectStateError {
            get {
                return ResourceManager.GetString("event_WebServiceInvalidObjectStateError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Web Service request error. Web method “{0}“. User (id={1}). Invalid Argument: {2}.
        /// </summary>
        internal static string event_WebServiceInvalidRequestError {
            get {
                return ResourceManager.GetString("event_WebServiceInvalidRequestError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на New user “{0}“ session.
        /// </summary>
        internal static string event_WebServiceNewUserSession {
            get {
                return ResourceManager.GetString("event_WebServiceNewUserSession", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Web Service request error. Web method “{0}“. Unauthorized request..
        /// </summary>
        internal static string event_WebServiceUnauthorizedError {
            get {
                return ResourceManager.GetString("event_WebServiceUnauthorizedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User “{0}“ logout.
        /// </summary>
        internal static string event_WebServiceUserLogout {
            get {
                return ResourceManager.GetString("event_WebServiceUserLogout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User “{0}“ (id={1}) created Set cerificate pin code task “{2}“ (id={3}) for certificate “{4}“ (id={5}).
        /// </summary>
        internal static string event_WebSetCertPinRequest {
            get {
                return ResourceManager.GetString("event_WebSetCertPinRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User “{0}“ (id={1}) created set cerificate TSP address task “{2}“ (id={3}) for certificate “{4}“ (id={5}) with TSP address “{6}“..
        /// </summary>
        internal static string event_WebSetCertTspRequest {
            get {
                return ResourceManager.GetString("event_WebSetCertTspRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User “{0}“ (id={1}) created Start job task “{2}“ (id={3})  for Job “{4}“ (id={5}).
        /// </summary>
        internal static string event_WebStartJobRequest {
            get {
                return ResourceManager.GetString("event_WebStartJobRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User “{0}“ (id={1}) created Stop job task “{2}“ (id={3}) for Job “{4}“ (id={5}).
        /// </summary>
        internal static string event_WebStopJobRequest {
            get {
                return ResourceManager.GetString("event_WebStopJobRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User (id={0}) try to approve task “{1}“ (type={2}) for linket bject (id={3}).
        /// </summary>
        internal static string event_WebTaskApproveRequest {
            get {
                return ResourceManager.GetString("event_WebTaskApproveRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User “{0}“ (id={1}) created Unblock job task “{2}“ (id={3})  for Job “{4}“ (id={5}).
        /// </summary>
        internal static string event_WebUnblockJobRequest {
            get {
                return ResourceManager.GetString("event_WebUnblockJobRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User “{0}“ (id={1}) created Unblock user task “{2}“ (id={3}) for User {4} (id={5}).
        /// </summary>
        internal static string event_WebUnblockUserRequest {
            get {
                return ResourceManager.GetString("event_WebUnblockUserRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User “{0}“ (id={1}) created Upload certificate task “{2}“ (id{3}) for User (id={4})..
        /// </summary>
        internal static string event_WebUploadCertificareRequest {
            get {
                return ResourceManager.GetString("event_WebUploadCertificareRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Certificate “{0}“ (id={1}) was uploaded. Owner id={2}.
        /// </summary>
        internal static string event_WebUploadCertificate {
            get {
                return ResourceManager.GetString("event_WebUploadCertificate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на User “{0}“ (id={1}) was deleted..
        /// </summary>
        internal static string event_WebUserDeleted {
            get {
                return ResourceManager.GetString("event_WebUserDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Failed to write jobs to storage. &quot;{0}&quot;.
        /// </summary>
        internal static string event_WriteJobsLoadError {
            get {
                return ResourceManager.GetString("event_WriteJobsLoadError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Сессии.
        /// </summary>
        internal static string keyword_Session0 {
            get {
                return ResourceManager.GetString("keyword_Session0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Жизненный цикл задачи.
        /// </summary>
        internal static string keyword_Session1 {
            get {
                return ResourceManager.GetString("keyword_Session1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Действия пользователя.
        /// </summary>
        internal static string keyword_Session2 {
            get {
                return ResourceManager.GetString("keyword_Session2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Конфигурация.
        /// </summary>
        internal static string keyword_Session3 {
            get {
                return ResourceManager.GetString("keyword_Session3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на AwaitingForJobCompletion.
        /// </summary>
        internal static string task_AwaitingForJobCompletion {
            get {
                return ResourceManager.GetString("task_AwaitingForJobCompletion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на ConfigurationChanged.
        /// </summary>
        internal static string task_ConfigurationChanged {
            get {
                return ResourceManager.GetString("task_ConfigurationChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на ConfigurationLoadFailed.
        /// </summary>
        internal static string task_ConfigurationLoadFailed {
            get {
                return ResourceManager.GetString("task_ConfigurationLoadFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на EventSourceMessage.
        /// </summary>
        internal static string task_EventSourceMessage {
            get {
                return ResourceManager.GetString("task_EventSourceMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на InternalWebServiceError.
        /// </summary>
        internal static string task_InternalWebServiceError {
            get {
                return ResourceManager.GetString("task_InternalWebServiceError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на JobCreatedSuccsess.
        /// </summary>
        internal static string task_JobCreatedSuccsess {
            get {
                return ResourceManager.GetString("task_JobCreatedSuccsess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на JobError.
        /// </summary>
        internal static string task_JobError {
            get {
                return ResourceManager.GetString("task_JobError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на JobFileDeleted.
        /// </summary>
        internal static string task_JobFileDeleted {
            get {
                return ResourceManager.GetString("task_JobFileDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на JobFileTransfer.
        /// </summary>
        internal static string task_JobFileTransfer {
            get {
                return ResourceManager.GetString("task_JobFileTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на JobWarning.
        /// </summary>
        internal static string task_JobWarning {
            get {
                return ResourceManager.GetString("task_JobWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на RunnerActionError.
        /// </summary>
        internal static string task_RunnerActionError {
            get {
                return ResourceManager.GetString("task_RunnerActionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на RunnerActionWarning.
        /// </summary>
        internal static string task_RunnerActionWarning {
            get {
                return ResourceManager.GetString("task_RunnerActionWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на RunnerEndOnEvent.
        /// </summary>
        internal static string task_RunnerEndOnEvent {
            get {
                return ResourceManager.GetString("task_RunnerEndOnEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на RunnerEndOnTimer.
        /// </summary>
        internal static string task_RunnerEndOnTimer {
            get {
                return ResourceManager.GetString("task_RunnerEndOnTimer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на RunnerExpired.
        /// </summary>
        internal static string task_RunnerExpired {
            get {
                return ResourceManager.GetString("task_RunnerExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на RunnerStartOnEvent.
        /// </summary>
        internal static string task_RunnerStartOnEvent {
            get {
                return ResourceManager.GetString("task_RunnerStartOnEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на RunnerStartOnTimer.
        /// </summary>
        internal static string task_RunnerStartOnTimer {
            get {
                return ResourceManager.GetString("task_RunnerStartOnTimer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на RunnerStopBegin.
        /// </summary>
        internal static string task_RunnerStopBegin {
            get {
                return ResourceManager.GetString("task_RunnerStopBegin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на RunnerStopEnd.
        /// </summary>
        internal static string task_RunnerStopEnd {
            get {
                return ResourceManager.GetString("task_RunnerStopEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на ServiceStarted.
        /// </summary>
        internal static string task_ServiceStarted {
            get {
                return ResourceManager.GetString("task_ServiceStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на ServiceStarting.
        /// </summary>
        internal static string task_ServiceStarting {
            get {
                return ResourceManager.GetString("task_ServiceStarting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на ServiceStopped.
        /// </summary>
        internal static string task_ServiceStopped {
            get {
                return ResourceManager.GetString("task_ServiceStopped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на ServiceStopping.
        /// </summary>
        internal static string task_ServiceStopping {
            get {
                return ResourceManager.GetString("task_ServiceStopping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на ServiceUpdateEnd.
        /// </summary>
        internal static string task_ServiceUpdateEnd {
            get {
                return ResourceManager.GetString("task_ServiceUpdateEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на ServiceUpdateProcessRemoved.
        /// </summary>
        internal static string task_ServiceUpdateProcessRemoved {
            get {
                return ResourceManager.GetString("task_ServiceUpdateProcessRemoved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на ServiceUpdateProcessRemovedError.
        /// </summary>
        internal static string task_ServiceUpdateProcessRemovedError {
            get {
                return ResourceManager.GetString("task_ServiceUpdateProcessRemovedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на ServiceUpdateStarJobError.
        /// </summary>
        internal static string task_ServiceUpdateStarJobError {
            get {
                return ResourceManager.GetString("task_ServiceUpdateStarJobError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на ServiceUpdateStarting.
        /// </summary>
        internal static string task_ServiceUpdateStarting {
            get {
                return ResourceManager.GetString("task_ServiceUpdateStarting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на TaskCreationError.
        /// </summary>
        internal static string task_TaskCreationError {
            get {
                return ResourceManager.GetString("task_TaskCreationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на TaskRejectRequest.
        /// </summary>
        internal static string task_TaskRejectRequest {
            get {
                return ResourceManager.GetString("task_TaskRejectRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на TasksCreating.
        /// </summary>
        internal static string task_TasksCreating {
            get {
                return ResourceManager.GetString("task_TasksCreating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebBlockJobRequest.
        /// </summary>
        internal static string task_WebBlockJobRequest {
            get {
                return ResourceManager.GetString("task_WebBlockJobRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebBlockUserRequest.
        /// </summary>
        internal static string task_WebBlockUserRequest {
            get {
                return ResourceManager.GetString("task_WebBlockUserRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebCertificateDeleted.
        /// </summary>
        internal static string task_WebCertificateDeleted {
            get {
                return ResourceManager.GetString("task_WebCertificateDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebCreateCertificareRequest.
        /// </summary>
        internal static string task_WebCreateCertificareRequest {
            get {
                return ResourceManager.GetString("task_WebCreateCertificareRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebCreateCertificate.
        /// </summary>
        internal static string task_WebCreateCertificate {
            get {
                return ResourceManager.GetString("task_WebCreateCertificate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebCreateJob.
        /// </summary>
        internal static string task_WebCreateJob {
            get {
                return ResourceManager.GetString("task_WebCreateJob", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebCreateJobRequest.
        /// </summary>
        internal static string task_WebCreateJobRequest {
            get {
                return ResourceManager.GetString("task_WebCreateJobRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebCreateUser.
        /// </summary>
        internal static string task_WebCreateUser {
            get {
                return ResourceManager.GetString("task_WebCreateUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebCreateUserRequest.
        /// </summary>
        internal static string task_WebCreateUserRequest {
            get {
                return ResourceManager.GetString("task_WebCreateUserRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebDeleteCertificateRequest.
        /// </summary>
        internal static string task_WebDeleteCertificateRequest {
            get {
                return ResourceManager.GetString("task_WebDeleteCertificateRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebDeleteJobRequest.
        /// </summary>
        internal static string task_WebDeleteJobRequest {
            get {
                return ResourceManager.GetString("task_WebDeleteJobRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebDeleteUserRequsets.
        /// </summary>
        internal static string task_WebDeleteUserRequsets {
            get {
                return ResourceManager.GetString("task_WebDeleteUserRequsets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebJobDeleted.
        /// </summary>
        internal static string task_WebJobDeleted {
            get {
                return ResourceManager.GetString("task_WebJobDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebJobStarted.
        /// </summary>
        internal static string task_WebJobStarted {
            get {
                return ResourceManager.GetString("task_WebJobStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebPatchJobRequest.
        /// </summary>
        internal static string task_WebPatchJobRequest {
            get {
                return ResourceManager.GetString("task_WebPatchJobRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebPatchUserRequest.
        /// </summary>
        internal static string task_WebPatchUserRequest {
            get {
                return ResourceManager.GetString("task_WebPatchUserRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebServiceForbiddenError.
        /// </summary>
        internal static string task_WebServiceForbiddenError {
            get {
                return ResourceManager.GetString("task_WebServiceForbiddenError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebServiceInvalidObjectStateError.
        /// </summary>
        internal static string task_WebServiceInvalidObjectStateError {
            get {
                return ResourceManager.GetString("task_WebServiceInvalidObjectStateError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebServiceInvalidRequestError.
        /// </summary>
        internal static string task_WebServiceInvalidRequestError {
            get {
                return ResourceManager.GetString("task_WebServiceInvalidRequestError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebServiceNewUserSession.
        /// </summary>
        internal static string task_WebServiceNewUserSession {
            get {
                return ResourceManager.GetString("task_WebServiceNewUserSession", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebServiceUnauthorizedError.
        /// </summary>
        internal static string task_WebServiceUnauthorizedError {
            get {
                return ResourceManager.GetString("task_WebServiceUnauthorizedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebServiceUserLogout.
        /// </summary>
        internal static string task_WebServiceUserLogout {
            get {
                return ResourceManager.GetString("task_WebServiceUserLogout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebSetCertPinRequest.
        /// </summary>
        internal static string task_WebSetCertPinRequest {
            get {
                return ResourceManager.GetString("task_WebSetCertPinRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebSetCertTspRequest.
        /// </summary>
        internal static string task_WebSetCertTspRequest {
            get {
                return ResourceManager.GetString("task_WebSetCertTspRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebStartJobRequest.
        /// </summary>
        internal static string task_WebStartJobRequest {
            get {
                return ResourceManager.GetString("task_WebStartJobRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebStopJobRequest.
        /// </summary>
        internal static string task_WebStopJobRequest {
            get {
                return ResourceManager.GetString("task_WebStopJobRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebTaskApproveRequest.
        /// </summary>
        internal static string task_WebTaskApproveRequest {
            get {
                return ResourceManager.GetString("task_WebTaskApproveRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebTaskRejectRequest.
        /// </summary>
        internal static string task_WebTaskRejectRequest {
            get {
                return ResourceManager.GetString("task_WebTaskRejectRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebUnblockJobRequest.
        /// </summary>
        internal static string task_WebUnblockJobRequest {
            get {
                return ResourceManager.GetString("task_WebUnblockJobRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebUnblockUserRequest.
        /// </summary>
        internal static string task_WebUnblockUserRequest {
            get {
                return ResourceManager.GetString("task_WebUnblockUserRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebUploadCertificate.
        /// </summary>
        internal static string task_WebUploadCertificate {
            get {
                return ResourceManager.GetString("task_WebUploadCertificate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebUploadUserRequest.
        /// </summary>
        internal static string task_WebUploadUserRequest {
            get {
                return ResourceManager.GetString("task_WebUploadUserRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WebUserDeleted.
        /// </summary>
        internal static string task_WebUserDeleted {
            get {
                return ResourceManager.GetString("task_WebUserDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на WriteJobsLoadError.
        /// </summary>
        internal static string task_WriteJobsLoadError {
            get {
                return ResourceManager.GetString("task_WriteJobsLoadError", resourceCulture);
            }
        }
    }
}
