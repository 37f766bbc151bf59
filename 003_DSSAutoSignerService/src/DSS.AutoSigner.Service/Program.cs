using System.ServiceProcess;
using DSS.AutoSigner.Service.Service;

namespace DSS.AutoSigner.Service
{
    internal class Program
    {
        static void Main(string[] args)
        {
            ServiceBase[] servicesToRun = new ServiceBase[]
            {
                new DssAutoSigningService()
            };
            ServiceBase.Run(servicesToRun);           
        }
    }
}
