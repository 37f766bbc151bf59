namespace DSS.AutoSigner.Service.JobControllers
{
    // Только регистрируется в контейнере (SvcServiceHostBuilderExtensions); ни один файл не описывает его работу и тип задачи
    internal class RestoreController
    {
    }
}
