/*
 * Holds the timing settings and six group-name lists. AutoSignerConfigurationManager reads it as
 * JSON from the Configuration table and writes it back. A missing row for it is the one section
 * that makes loading fail.
 */
using System;
using System.Collections.Generic;

namespace DSS.AutoSigner.WebController.Configuration
{
    /// <summary>
    /// Параметры МАП
    /// </summary>
    public class AsmConfiguration
    {
        // Период опроса базы данных
        public TimeSpan AsmDbResponseTime { get; set; }
        public TimeSpan UserSessionTimeout { get; set; }
        // Таймаут ожидания остановки процессов
        public TimeSpan JobStopTimeOut { get; set; }
        // Таймаут ожидания записи файлов
        public TimeSpan FileLockedTimeOut { get; set; }

        public List<string> UserGroups { get; set; }
        public List<string> OperatorGroups { get; set; }
        public List<string> AuditorGroups { get; set; }

        /// <summary>
        /// These lists are separate properties from the three above, and no code here links a name
        /// in one list to a name in the other.
        /// </summary>
        public List<string> UserAdGroups { get; set; }
        public List<string> OperatorAdGroups { get; set; }
        public List<string> AuditorAdGroups { get; set; }
    }
}
