namespace DSS.AutoSigner.WebController.Models
{
    /// <summary>
    /// Заявка на запуск задачи
    /// </summary>
    public class AsmTask
    {
        public string Id { get; set; }
        // JSON Dictionary&lt;string, JobStartRequest&gt;: идентификатор пользователя -> запрос
        public string Payload { get; set; }
    }
}
