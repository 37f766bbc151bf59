namespace DSS.AutoSigner.WebController.Configuration
{
    /// <summary>
    /// Определяет путь к файлу конфигурации
    /// </summary>
    public interface IConfigFileProvider
    {
        string LoadConfig(string fileName);
    }
}
