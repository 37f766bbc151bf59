using System.Collections.Generic;
using System.Threading.Tasks;
using DSS.AutoSigner.WebController.Models;

namespace DSS.AutoSigner.WebController.Managers
{
    /// <summary>
    /// Stores jobs and reads them back, including the jobs whose start has been confirmed.
    /// </summary>
    public interface IJobManager
    {
        /// <summary>
        /// In JobManager this gives null when no job has the given id.
        /// </summary>
        Task<Job> GetJobAsync(string id);

        /// <param name="job">Задача</param>
        /// <param name="updateCreationTime">Отметить задачу как изменённую (запущенный процесс задачи будет перезапущен)</param>
        Task UpdateJobAsync(Job job, bool updateCreationTime = true);

        /// <summary>
        /// Задачи, запуск которых подтверждён: состояние Completed и есть заявка на запуск
        /// </summary>
        Task<List<Job>> GetAllActiveJobsAsync();
    }
}
