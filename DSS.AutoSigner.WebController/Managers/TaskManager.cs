/*
 * Fetches a task request's JSON payload from the Tasks table by id and wraps it, together with
 * that id, in an AsmTask.
 */
using System.Threading.Tasks;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.WebController.Models;

namespace DSS.AutoSigner.WebController.Managers
{
    public class TaskManager : DbManager, ITaskManager
    {
        public TaskManager(AutoSignerFileConfigurationManager fileConfigurationManager)
            : base(fileConfigurationManager)
        {
        }

        public async Task<AsmTask> GetTaskAsync(string id)
        {
            using (var connection = await OpenConnectionAsync())
            using (var command = CreateCommand(connection, "SELECT Payload FROM Tasks WHERE Id = @id", ("@id", id)))
            {
                var payload = await command.ExecuteScalarAsync() as string;
                // A missing row and a NULL payload both give null. The id in the result is the one
                // passed in, not one read from the row.
                return payload == null ? null : new AsmTask { Id = id, Payload = payload };
            }
        }
    }
}
