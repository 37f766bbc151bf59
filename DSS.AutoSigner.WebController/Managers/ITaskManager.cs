/*
 * Contract for fetching a task request by id, implemented by TaskManager.
 */
using System.Threading.Tasks;
using DSS.AutoSigner.WebController.Models;

namespace DSS.AutoSigner.WebController.Managers
{
    public interface ITaskManager
    {
        Task<AsmTask> GetTaskAsync(string id);
    }
}
