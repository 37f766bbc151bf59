/*
 * Base class for the database managers. Each call opens a new MySQL connection using the
 * connection string from the file configuration manager, and commands are built on it with named
 * parameters. Callers own both the connection and the command and must dispose them.
 */
using System;
using System.Threading.Tasks;
using DSS.AutoSigner.WebController.Configuration;
using MySqlConnector;

namespace DSS.AutoSigner.WebController.Managers
{
    /// <summary>
    /// Основа менеджеров базы данных МАП: подключение по строке из Config.xml
    /// </summary>
    public abstract class DbManager
    {
        private readonly AutoSignerFileConfigurationManager fileConfigurationManager;

        protected DbManager(AutoSignerFileConfigurationManager fileConfigurationManager)
        {
            this.fileConfigurationManager = fileConfigurationManager ?? throw new ArgumentNullException(nameof(fileConfigurationManager));
        }

        /// <summary>
        /// The connection string is read on each call, so it reflects the last loaded Config.xml.
        /// Before a successful load it is null.
        /// </summary>
        protected async Task<MySqlConnection> OpenConnectionAsync()
        {
            var connection = new MySqlConnection(fileConfigurationManager.ConnectionString);
            await connection.OpenAsync();
            return connection;
        }

        protected static MySqlCommand CreateCommand(MySqlConnection connection, string sql, params (string Name, object Value)[] parameters)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            foreach (var parameter in parameters)
            {
                // Null values are passed as DBNull.Value so that the parameter binds as SQL NULL.
                command.Parameters.AddWithValue(parameter.Name, parameter.Value ?? DBNull.Value);
            }
            return command;
        }
    }
}
