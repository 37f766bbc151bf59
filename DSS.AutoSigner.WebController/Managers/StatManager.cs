/*
 * Adds one row to the Statistics table for each record. The job type is stored as its enum name,
 * for example "Signature", not as a number.
 */
using System.Threading.Tasks;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.WebController.Models;

namespace DSS.AutoSigner.WebController.Managers
{
    public class StatManager : DbManager, IStatManager
    {
        public StatManager(AutoSignerFileConfigurationManager fileConfigurationManager)
            : base(fileConfigurationManager)
        {
        }

        public async Task AddRecord(StatisticRecord record)
        {
            using (var connection = await OpenConnectionAsync())
            using (var command = CreateCommand(connection,
                "INSERT INTO Statistics (JobId, JobType, UserId, CertId, FilePath, SuccessAction, Time) VALUES (@jobId, @jobType, @userId, @certId, @filePath, @success, @time)",
                ("@jobId", record.JobId), ("@jobType", record.JobType.ToString()), ("@userId", record.UserId), ("@certId", record.CertId),
                ("@filePath", record.FilePath), ("@success", record.SuccessAction), ("@time", record.Time)))
            {
                // Each record opens its own connection, so writing many records means one
                // connection per record. Any null field is stored as SQL NULL through
                // CreateCommand.
                await command.ExecuteNonQueryAsync();
            }
        }
    }
}
