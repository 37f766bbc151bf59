/*
 * Updates the timing settings of the ASM configuration section from optional parameters given in
 * seconds, turning each into a TimeSpan. Each supplied value is logged from old to new and
 * assigned. The configuration is saved and the change logged once, only if at least one value was
 * given. -PassThru writes the section in the ToAsmProperties shape, changed or not.
 */
using System;
using System.Management.Automation;
using DSS.AutoSigner.PowerShell.Extensions;
using DSS.AutoSigner.PowerShell.Logging;
using DSS.AutoSigner.WebController.Configuration;

namespace DSS.AutoSigner.PowerShell.CmdLets.Properties
{
    [Cmdlet(VerbsCommon.Set, "AsmProperties", SupportsShouldProcess = false)]
    public class SetAsmPropertiesCmd : AsmBaseCmdLet
    {
        /// <summary>
        /// Must be at least 1 second; ValidateNotNull also rejects an explicit $null.
        /// </summary>
        [Parameter(Mandatory = false, HelpMessage = "Период реагирования на изменения в базе данных в секундах.")]
        [ValidateNotNull]
        [ValidateRange(1, int.MaxValue)]
        public int? DbResponseTime { get; set; }

        /// <summary>
        /// Must be at least 1 second when given.
        /// </summary>
        [Parameter(Mandatory = false, HelpMessage = "Длительность пользовательской веб сессии в секундах.")]
        [ValidateRange(1, int.MaxValue)]
        public int? UserSessionTimeOut { get; set; }

        /// <summary>
        /// Zero is allowed here, unlike the two settings above.
        /// </summary>
        [Parameter(Mandatory = false, HelpMessage = "Таймаут ожидания остановки процессов в секундах.")]
        [ValidateRange(0, int.MaxValue)]
        public int? JobStopTimeOut { get; set; }

        /// <summary>
        /// Zero is allowed.
        /// </summary>
        [Parameter(Mandatory = false, HelpMessage = "Таймаут ожидания записи файлов в секундах.")]
        [ValidateRange(0, int.MaxValue)]
        public int? FileLockedTimeOut { get; set; }

        [Parameter(Mandatory = false)]
        public SwitchParameter PassThru { get; set; }

        protected override void ProcessRecord()
        {
            base.ProcessRecord();

            var loggingHelper = new LoggingHelper<AsmConfiguration>();
            var asmConfiguration = ConfigurationManager.AsmConfiguration;
            bool changed = false;

            if (DbResponseTime != null)
            {
                // The seconds are converted directly; for example, 90 becomes 00:01:30, and even
                // int.MaxValue (about 24855 days) fits in a TimeSpan.
                var newDbResponseTime = new TimeSpan(0, 0, DbResponseTime.Value);
                // Both values are logged in TimeSpan text form, such as "00:01:30".
                loggingHelper.AddParamToLog(
                    nameof(AsmConfiguration.AsmDbResponseTime),
                    asmConfiguration.AsmDbResponseTime.ToString(),
                    newDbResponseTime.ToString());
                asmConfiguration.AsmDbResponseTime = newDbResponseTime;
                changed = true;
            }

            if (UserSessionTimeOut != null)
            {
                var newUserSessionTimeout = new TimeSpan(0, 0, UserSessionTimeOut.Value);
                loggingHelper.AddParamToLog(
                    nameof(AsmConfiguration.UserSessionTimeout),
                    asmConfiguration.UserSessionTimeout.ToString(),
                    newUserSessionTimeout.ToString());
                asmConfiguration.UserSessionTimeout = newUserSessionTimeout;
                changed = true;
            }

            if (JobStopTimeOut != null)
            {
                var newJobStopTimeOut = new TimeSpan(0, 0, JobStopTimeOut.Value);
                loggingHelper.AddParamToLog(
                    nameof(AsmConfiguration.JobStopTimeOut),
                    asmConfiguration.JobStopTimeOut.ToString(),
                    newJobStopTimeOut.ToString());
                asmConfiguration.JobStopTimeOut = newJobStopTimeOut;
                changed = true;
            }

            if (FileLockedTimeOut != null)
            {
                var newFileLockedTimeOut = new TimeSpan(0, 0, FileLockedTimeOut.Value);
                loggingHelper.AddParamToLog(
                    nameof(AsmConfiguration.FileLockedTimeOut),
                    asmConfiguration.FileLockedTimeOut.ToString(),
                    newFileLockedTimeOut.ToString());
                asmConfiguration.FileLockedTimeOut = newFileLockedTimeOut;
                changed = true;
            }

            // Saving and logging happen together, once for all the supplied values.
            if (changed)
            {
                ConfigurationManager.SaveConfiguration();
                Logger.ConfigurationChanged(loggingHelper.GetMessage());
            }

            if (PassThru.IsPresent)
            {
                WriteObject(asmConfiguration.ToAsmProperties());
            }
        }
    }
}
