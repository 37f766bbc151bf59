namespace DSS.AutoSigner.WebController.Enums
{
    /// <summary>
    /// Что делать с исходными файлами после обработки
    /// </summary>
    public enum OutputFilesTypes
    {
        // Удалить исходный файл
        Remove,
        // Переместить исходный файл в выходную папку
        Transfer,
        // Переместить в выходную папку все файлы (данные и подпись)
        All,
        // Оставить в выходной папке только файл данных, подпись удалить
        SingleSignature
    }
}
