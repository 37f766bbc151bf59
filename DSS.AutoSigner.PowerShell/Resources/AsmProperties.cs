/*
 * Timeouts in whole seconds, truncated from TimeSpan values by ToAsmProperties.
 */
namespace DSS.AutoSigner.PowerShell.Resources
{
    public class AsmProperties
    {
        public int DbResponseTime { get; set; }
        public int UserSessionTimeOut { get; set; }
        public int JobStopTimeOut { get; set; }
        public int FileLockedTimeOut { get; set; }
    }
}
