namespace DSS.AutoSigner.WebController.Enums
{
    /// <summary>
    /// Тип подписи задачи
    /// </summary>
    public enum SignatureType
    {
        // Отсоединённая подпись CAdES
        Cades,
        // Подпись PDF
        Pdf,
        // Проверка отсоединённой подписи (файл данных и файл подписи)
        Detached
    }
}
