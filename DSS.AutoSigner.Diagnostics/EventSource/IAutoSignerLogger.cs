namespace DSS.AutoSigner.Diagnostics.EventSource
{
    /// <summary>
    /// Service lifecycle, update and job file events; job events carry both name and id.
    /// </summary>
    public interface IAutoSignerLogger
    {
        #region ServiceLife
        // Запуск сервиса
        void ServiceStaring();

        // Запуск загрузки задач в контроллер
        void JobCreating();

        // Запуск сервиса завершен
        void ServiceStarted();
        #endregion ServiceLife

        #region ServiceUpdate
        /// <summary>
        /// Start of a service update, paired with ServiceUpdateEnd below.
        /// </summary>
        void ServiceUpdateStart();
        // Задача удалена
        void ServiceUpdateProcessRemoved(string jobName, string jobId);
        /// <summary>
        /// End of the service update opened by ServiceUpdateStart.
        /// </summary>
        void ServiceUpdateEnd();
        #endregion ServiceUpdate

        #region JobRunner
        // Перемещение файла
        void JobFileTransfer(string jobName, string jobId, string oldFilePath, string newFilePath);

        // Файл удалён
        void JobFileDeleted(string jobName, string jobId, string filePath);
        #endregion JobRunner

        // Запуск остановки сервиса
        void ServiceStopping();

        // Ожидание запущенных задач
        void AwaitingForJobsStop();

        // Остановка сервиса завершена
        void ServiceStoped();
    }
}
