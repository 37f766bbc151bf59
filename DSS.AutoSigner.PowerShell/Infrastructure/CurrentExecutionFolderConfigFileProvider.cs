/*
 * Resolves a config file name against the folder one level above the executing assembly and
 * returns the full path without checking that the file exists.
 */
using DSS.AutoSigner.WebController.Configuration;
using System.IO;
using System.Reflection;

namespace DSS.AutoSigner.PowerShell.Infrastructure
{
    internal class CurrentExecutionFolderConfigFileProvider : IConfigFileProvider
    {
        public string LoadConfig(string fileName)
        {
            var assemblyLocation = Assembly.GetExecutingAssembly().Location;

            var folder = Path.GetDirectoryName(assemblyLocation);

            // E.g. an assembly at C:\App\Module\x.dll and "Config.xml" give C:\App\Config.xml.
            var configFilePath = Path.GetFullPath(Path.Combine(folder, "..", fileName));

            return configFilePath;
        }
    }
}
