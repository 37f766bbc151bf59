namespace DSS.AutoSigner.WebController.Enums
{
    /// <summary>
    /// Состояние задачи
    /// </summary>
    public enum JobState
    {
        // Задача ожидает подтверждения запуска
        InProgress,
        // Запуск подтверждён, задача выполняется службой
        Completed
    }
}
