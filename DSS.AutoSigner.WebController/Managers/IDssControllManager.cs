using System.Collections.Generic;
using System.Threading.Tasks;
using DSS.AutoSigner.WebController.Models;

namespace DSS.AutoSigner.WebController.Managers
{
    /// <summary>
    /// Операции Сервиса Подписи DSS от имени пользователя МАП
    /// </summary>
    public interface IDssControllManager
    {
        /// <summary>
        /// This is the only member that takes no user credentials.
        /// </summary>
        Task<Policy> GetDssPolicyAsync();

        // Отсоединённая подпись CAdES, результат в Base64
        Task<string> SignCadesAsync(string login, string password, byte[] data, int certificateId, string pin, string tspAddress);

        // Добавление подписи к отсоединённой подписи CAdES, результат в Base64
        Task<string> CoSignCadesAsync(string login, string password, byte[] signature, byte[] data, int certificateId, string pin, string tspAddress);

        // Подпись документа PDF, результат в Base64
        Task<string> SignPdfAsync(string login, string password, byte[] data, int certificateId, string pin, string tspAddress);

        // Зашифрование в адрес сертификатов, результат в Base64
        Task<string> EncryptAsync(string login, string password, byte[] data, List<byte[]> receiverCertificates);

        // Расшифрование на сертификате пользователя, результат в Base64
        Task<string> DecryptAsync(string login, string password, byte[] data, int certificateId, string pin);

        // Идентификаторы сертификатов пользователя, на которых можно расшифровать документ
        Task<List<int>> ParseDocumentAsync(string login, string password, byte[] data);
    }
}
