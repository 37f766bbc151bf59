/*
 * Turns a configuration file name into a path in the parent of the entry assembly's folder. It
 * returns that path, not the file's contents.
 */
using DSS.AutoSigner.WebController.Configuration;
using System.IO;
using System.Reflection;

namespace DSS.AutoSigner.Service.Configuration
{
    class SvcConfigFileProvider : IConfigFileProvider
    {
        public string LoadConfig(string fileName)
        {
            var entryAssemblyPath = Assembly.GetEntryAssembly().Location;
            var folderPath = Path.GetDirectoryName(entryAssemblyPath);

            var configFilePath = Path.Combine(folderPath, "..", fileName);

            return configFilePath;
        }
    }
}
