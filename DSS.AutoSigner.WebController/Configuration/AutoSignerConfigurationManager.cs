/*
 * Keeps the configuration sections that are stored as JSON rows of the Configuration table in a
 * cache keyed by property name. Each section is read from the database the first time its property
 * is read. The connection string comes from the file configuration manager, so LoadConfiguration
 * stops before touching the database if that manager holds errors. A successful LoadConfiguration
 * clears the cache and reads all four properties, so every section ends up cached.
 * SaveConfiguration writes each cached, non-null section back with an upsert.
 */
using System;
using System.Collections.Generic;
using DSS.AutoSigner.WebController.Models;
using MySqlConnector;
using Newtonsoft.Json;

namespace DSS.AutoSigner.WebController.Configuration
{
    /// <summary>
    /// Разделы конфигурации МАП, хранимые в базе данных (таблица Configuration)
    /// </summary>
    public class AutoSignerConfigurationManager
    {
        private readonly AutoSignerFileConfigurationManager fileConfigurationManager;
        /// <summary>
        /// A cached null means the row was looked up and not found. The getter does not query again
        /// until LoadConfiguration clears the cache.
        /// </summary>
        private readonly Dictionary<string, object> sections = new Dictionary<string, object>();

        public AutoSignerConfigurationManager(AutoSignerFileConfigurationManager fileConfigurationManager)
        {
            this.fileConfigurationManager = fileConfigurationManager ?? throw new ArgumentNullException(nameof(fileConfigurationManager));
        }

        public List<Exception> Errors { get; } = new List<Exception>();

        public AsmConfiguration AsmConfiguration
        {
            get { return GetSection<AsmConfiguration>(nameof(AsmConfiguration)); }
            // Setting a section only changes the cache. The database gets the value on the next
            // SaveConfiguration.
            set { sections[nameof(AsmConfiguration)] = value; }
        }

        public DssConfiguration DssConfiguration
        {
            get { return GetSection<DssConfiguration>(nameof(DssConfiguration)); }
            set { sections[nameof(DssConfiguration)] = value; }
        }

        public WebSsoConnectionConfiguration WebSsoConfiguration
        {
            get { return GetSection<WebSsoConnectionConfiguration>(nameof(WebSsoConfiguration)); }
            set { sections[nameof(WebSsoConfiguration)] = value; }
        }

        public FrontendConfiguration FrontendConfiguration
        {
            get { return GetSection<FrontendConfiguration>(nameof(FrontendConfiguration)); }
            set { sections[nameof(FrontendConfiguration)] = value; }
        }

        /// <summary>
        /// Загружает все разделы из базы данных; ошибки попадают в <see cref="Errors"/>
        /// </summary>
        public bool LoadConfiguration()
        {
            Errors.Clear();
            // Clearing the cache makes every getter below read its row again, so a reload picks up
            // changes made in the database.
            sections.Clear();

            // Without a readable Config.xml there is no connection string to open the database
            // with. The file errors are copied here and loading stops.
            if (fileConfigurationManager.Errors.Count > 0)
            {
                Errors.AddRange(fileConfigurationManager.Errors);
                return false;
            }

            try
            {
                // чтение каждого свойства загружает его раздел
                if (AsmConfiguration == null)
                {
                    Errors.Add(new InvalidOperationException($"В базе данных нет раздела конфигурации [{nameof(AsmConfiguration)}]"));
                }
                // Discarded reads force these sections to load. A missing row for any of them is
                // cached as null and is not an error.
                _ = DssConfiguration;
                _ = WebSsoConfiguration;
                _ = FrontendConfiguration;
            }
            catch (Exception ex)
            {
                // The first exception skips the remaining getters. For example, if the connection
                // fails, the first getter throws and no section is cached.
                Errors.Add(new InvalidOperationException("Не удалось загрузить конфигурацию из базы данных: " + ex.Message, ex));
            }

            return Errors.Count == 0;
        }

        /// <summary>
        /// Сохраняет загруженные и изменённые разделы в базу данных
        /// </summary>
        public void SaveConfiguration()
        {
            using (var connection = OpenConnection())
            {
                foreach (var section in sections)
                {
                    // Sections whose row was missing are cached as null and are skipped, not
                    // written as a JSON null.
                    if (section.Value == null)
                    {
                        continue;
                    }
                    using (var command = connection.CreateCommand())
                    {
                        // The update branch runs only when Name carries a unique or primary key;
                        // otherwise every save inserts a new row.
                        command.CommandText = "INSERT INTO Configuration (Name, Value) VALUES (@name, @value) ON DUPLICATE KEY UPDATE Value = @value";
                        command.Parameters.AddWithValue("@name", section.Key);
                        command.Parameters.AddWithValue("@value", JsonConvert.SerializeObject(section.Value));
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        private T GetSection<T>(string name)
            where T : class
        {
            // A cache hit returns without a query, and this includes a cached null. The cast
            // relies on each name always being stored with the same type T, which the property
            // setters keep.
            if (sections.TryGetValue(name, out var loaded))
            {
                return (T)loaded;
            }

            using (var connection = OpenConnection())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SELECT Value FROM Configuration WHERE Name = @name";
                command.Parameters.AddWithValue("@name", name);
                var value = command.ExecuteScalar() as string;
                // Both a missing row and a NULL Value give null, which is cached like a loaded
                // section.
                var section = value == null ? null : JsonConvert.DeserializeObject<T>(value);
                sections[name] = section;
                return section;
            }
        }

        private MySqlConnection OpenConnection()
        {
            // Each call opens a new connection. The caller's using block closes and disposes it.
            var connection = new MySqlConnection(fileConfigurationManager.ConnectionString);
            connection.Open();
            return connection;
        }
    }
}
