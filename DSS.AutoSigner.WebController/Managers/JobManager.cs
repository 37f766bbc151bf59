/*
 * Reads and updates the Jobs table through the base class's connections and parameterised
 * commands. Enum fields are stored as their names and JobParams as JSON, and ReadJob parses them
 * back. Every query opens and disposes its own connection.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading.Tasks;
using DSS.AutoSigner.WebController.Configuration;
using DSS.AutoSigner.WebController.Enums;
using DSS.AutoSigner.WebController.Models;
using Newtonsoft.Json;

namespace DSS.AutoSigner.WebController.Managers
{
    public class JobManager : DbManager, IJobManager
    {
        /// <summary>
        /// The column order here must match the ordinals 0–11 in ReadJob.
        /// </summary>
        private const string SelectJobs = "SELECT Id, JobName, JobType, State, TaskId, CreationTime, LastStartTime, InFolderPath, OutFolderPath, ErrFolderPath, UserCount, JobParams FROM Jobs";

        public JobManager(AutoSignerFileConfigurationManager fileConfigurationManager)
            : base(fileConfigurationManager)
        {
        }

        public async Task<Job> GetJobAsync(string id)
        {
            var jobs = await ReadJobsAsync(SelectJobs + " WHERE Id = @id", ("@id", id));
            // Returns null when no row matches; if several match, the first read wins.
            return jobs.Count == 0 ? null : jobs[0];
        }

        public async Task<List<Job>> GetAllActiveJobsAsync()
        {
            // State is compared by its enum name, because that is how UpdateJobAsync stores it.
            return await ReadJobsAsync(SelectJobs + " WHERE State = @state AND TaskId IS NOT NULL", ("@state", JobState.Completed.ToString()));
        }

        public async Task UpdateJobAsync(Job job, bool updateCreationTime = true)
        {
            if (updateCreationTime)
            {
                // The UTC time marks the job as changed. Passing false keeps the caller's
                // CreationTime.
                job.CreationTime = DateTime.UtcNow;
            }

            // Matches by Id. If no row matches, nothing is written and no error is raised, because
            // the affected-row count is ignored.
            using (var connection = await OpenConnectionAsync())
            using (var command = CreateCommand(connection,
                "UPDATE Jobs SET JobName = @name, JobType = @type, State = @state, TaskId = @taskId, CreationTime = @creationTime, " +
                "LastStartTime = @lastStartTime, InFolderPath = @in, OutFolderPath = @out, ErrFolderPath = @err, UserCount = @userCount, JobParams = @params WHERE Id = @id",
                ("@id", job.Id), ("@name", job.JobName), ("@type", job.JobType.ToString()), ("@state", job.State.ToString()),
                ("@taskId", job.TaskId), ("@creationTime", job.CreationTime), ("@lastStartTime", job.LastStartTime),
                ("@in", job.InFolderPath), ("@out", job.OutFolderPath), ("@err", job.ErrFolderPath), ("@userCount", job.UserCount),
                ("@params", JsonConvert.SerializeObject(job.JobParams))))
            {
                await command.ExecuteNonQueryAsync();
            }
        }

        private async Task<List<Job>> ReadJobsAsync(string sql, params (string, object)[] parameters)
        {
            var jobs = new List<Job>();
            using (var connection = await OpenConnectionAsync())
            using (var command = CreateCommand(connection, sql, parameters))
            using (var reader = await command.ExecuteReaderAsync())
            {
                while (await reader.ReadAsync())
                {
                    jobs.Add(ReadJob(reader));
                }
            }
            return jobs;
        }

        /// <summary>
        /// Enum.Parse throws ArgumentException for a stored name the enum lacks, and GetString
        /// throws on NULL in any column not checked with IsDBNull.
        /// </summary>
        private static Job ReadJob(DbDataReader reader)
        {
            return new Job
            {
                Id = reader.GetString(0),
                JobName = reader.GetString(1),
                JobType = (JobType)Enum.Parse(typeof(JobType), reader.GetString(2)),
                State = (JobState)Enum.Parse(typeof(JobState), reader.GetString(3)),
                TaskId = reader.IsDBNull(4) ? null : reader.GetString(4),
                CreationTime = reader.GetDateTime(5),
                LastStartTime = reader.IsDBNull(6) ? (DateTime?)null : reader.GetDateTime(6),
                InFolderPath = reader.GetString(7),
                OutFolderPath = reader.GetString(8),
                ErrFolderPath = reader.GetString(9),
                UserCount = reader.GetInt32(10),
                JobParams = JsonConvert.DeserializeObject<JobParams>(reader.GetString(11))
            };
        }
    }
}
