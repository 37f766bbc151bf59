/*
 * Hosts the single auto-signing service and returns its ExitCode as the process exit code, so a
 * startup failure reaches the caller.
 */
using System.ServiceProcess;
using DSS.AutoSigner.Service.Service;

namespace DSS.AutoSigner.Service
{
    internal class Program
    {
        static int Main(string[] args)
        {
            ServiceBase[] servicesToRun = new ServiceBase[]
            {
                new DssAutoSigningService()
            };
            try
            {
                // Blocks until the service stops; an exception is swallowed only when OnStart has
                // already set a nonzero ExitCode.
                ServiceBase.Run(servicesToRun);
            }
            catch (System.Exception) when (servicesToRun[0].ExitCode != 0)
            {
                // запуск под mono-service прерван в OnStart: код ошибки становится кодом выхода процесса
            }
            return servicesToRun[0].ExitCode;
        }
    }
}
