/*
 * Reads and writes the XML file that holds the database connection string and the data-protection
 * certificate thumbprint. LoadConfiguration replaces the in-memory object with the file's
 * contents. Until a load succeeds, both properties read from an empty object and return null. A
 * load failure either throws or is recorded in Errors, depending on the constructor flag.
 * AutoSignerConfigurationManager checks those Errors before it connects to the database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace DSS.AutoSigner.WebController.Configuration
{
    /// <summary>
    /// Чтение и запись файла конфигурации Config.xml
    /// </summary>
    public class AutoSignerFileConfigurationManager
    {
        /// <summary>
        /// Shared by every instance, because the serializer depends only on the type.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(AutoSignerFileConfiguration));

        private readonly string path;
        private readonly bool throwOnError;
        private AutoSignerFileConfiguration configuration = new AutoSignerFileConfiguration();

        /// <summary>
        /// The path stays null here, so File.OpenRead fails during loading and the wrapped error is
        /// thrown.
        /// </summary>
        public AutoSignerFileConfigurationManager()
            : this(null)
        {
        }

        public AutoSignerFileConfigurationManager(string path)
            : this(path, true)
        {
        }

        /// <param name="path">Путь к Config.xml</param>
        /// <param name="throwOnError">Выбрасывать ли исключение при ошибке загрузки (иначе LoadConfiguration вернёт false)</param>
        public AutoSignerFileConfigurationManager(string path, bool throwOnError)
        {
            this.path = path;
            this.throwOnError = throwOnError;
        }

        public List<Exception> Errors { get; } = new List<Exception>();

        public string AggregatedErrorMessage
        {
            // Messages are joined with "; ", so errors "A" and "B" give "A; B". The result is
            // empty when there are no errors.
            get { return string.Join("; ", Errors.Select(e => e.Message)); }
        }

        public string ConnectionString
        {
            get { return configuration.ConnectionString; }
            set { configuration.ConnectionString = value; }
        }

        public string DataProtectorThumbprint
        {
            get { return configuration.DataProtectorThumbprint; }
            set { configuration.DataProtectorThumbprint = value; }
        }

        /// <summary>
        /// Версия формата файла конфигурации
        /// </summary>
        public string GetCurrentVersion()
        {
            // The value comes from this assembly's version, not from the Version attribute read
            // from the file.
            return typeof(AutoSignerFileConfigurationManager).Assembly.GetName().Version.ToString();
        }

        public bool LoadConfiguration()
        {
            // Errors are reset on each load, so they describe only the latest attempt.
            Errors.Clear();
            try
            {
                using (var stream = File.OpenRead(path))
                {
                    // The assignment happens only after deserialization returns, so a failed read
                    // keeps the previous object.
                    configuration = (AutoSignerFileConfiguration)Serializer.Deserialize(stream);
                }
            }
            catch (Exception ex)
            {
                var error = new InvalidOperationException($"Не удалось прочитать файл конфигурации [{path}]: {ex.Message}", ex);
                if (throwOnError)
                {
                    // When the error is thrown, it is not added to Errors.
                    throw error;
                }
                Errors.Add(error);
                return false;
            }
            return true;
        }

        public void SaveConfiguration()
        {
            // File.Create overwrites an existing file with the current property values.
            using (var stream = File.Create(path))
            {
                Serializer.Serialize(stream, configuration);
            }
        }
    }
}
