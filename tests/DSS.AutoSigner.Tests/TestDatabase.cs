/*
 * Creates a throwaway MariaDB database for one test, reached through the socket in
 * ASM_TEST_MYSQL_SOCKET, loads schema.sql into it and writes a Config.xml pointing at it into a
 * temp folder. Execute and Scalar open a new connection per call, and Dispose drops the database
 * and deletes the folder, so each instance belongs in a using block.
 */
using System;
using System.IO;
using MySqlConnector;

namespace DSS.AutoSigner.Tests
{
    /// <summary>
    /// Отдельная база МАП на тестовом MariaDB (сокет в ASM_TEST_MYSQL_SOCKET) и каталог с Config.xml, указывающим на неё
    /// </summary>
    public sealed class TestDatabase : IDisposable
    {
        public TestDatabase()
        {
            var socket = Environment.GetEnvironmentVariable("ASM_TEST_MYSQL_SOCKET")
                ?? throw new InvalidOperationException("ASM_TEST_MYSQL_SOCKET не задан: тесты запускаются через run-tests.sh");
            // The name takes the first 12 hex digits of a GUID, such as asm_ followed by 12
            // characters, so parallel tests get distinct databases and temp folders.
            Name = "asm_" + Guid.NewGuid().ToString("N").Substring(0, 12);
            Root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Name)).FullName;
            ConnectionString = $"Data Source={socket};Initial Catalog={Name};User ID=root;Password=";
            // This admin connection has no Initial Catalog because the database does not exist
            // yet; AllowUserVariables lets the schema script use @ variables that are not passed
            // as parameters.
            using (var connection = new MySqlConnection($"Data Source={socket};User ID=root;Password=;AllowUserVariables=true"))
            {
                connection.Open();
                // CREATE, USE and the whole schema.sql from the build output run as one batch, so
                // the tables land in the new database.
                Execute(connection, $"CREATE DATABASE {Name}; USE {Name}; " + File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Database", "schema.sql")));
            }
            ConfigPath = Path.Combine(Root, "Config.xml");
            File.WriteAllText(ConfigPath, $"<AutoSignerConfiguration Version=\"1.0.0.0\"><ConnectionString>{ConnectionString}</ConnectionString></AutoSignerConfiguration>");
        }

        public string Name { get; }
        public string Root { get; }
        public string ConfigPath { get; }
        public string ConnectionString { get; }

        public void Execute(string sql, params (string Name, object Value)[] parameters)
        {
            using (var connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                Execute(connection, sql, parameters);
            }
        }

        public object Scalar(string sql, params (string Name, object Value)[] parameters)
        {
            using (var connection = new MySqlConnection(ConnectionString))
            using (var command = new MySqlCommand(sql, connection))
            {
                foreach (var p in parameters) command.Parameters.AddWithValue(p.Name, p.Value ?? DBNull.Value);
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Shared by the constructor, which passes the admin connection, and by the public Execute;
        /// null parameter values become DBNull.Value so they are stored as SQL NULL.
        /// </summary>
        private static void Execute(MySqlConnection connection, string sql, params (string Name, object Value)[] parameters)
        {
            using (var command = new MySqlCommand(sql, connection))
            {
                foreach (var p in parameters) command.Parameters.AddWithValue(p.Name, p.Value ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            // The drop uses the ConnectionString property rather than Config.xml, so it still
            // works after a test rewrites the file.
            Execute($"DROP DATABASE {Name}");
            Directory.Delete(Root, true);
        }
    }
}
