using System.Threading.Tasks;
using DSS.AutoSigner.WebController.Models;

namespace DSS.AutoSigner.WebController.Managers
{
    public interface IUserManager
    {
        /// <param name="id">Идентификатор пользователя</param>
        /// <param name="loadKeys">Загружать ли ключи пользователя (ключи хранятся в DSS, в базе МАП их нет)</param>
        Task<User> GetUserAsync(string id, bool loadKeys = true);
    }
}
