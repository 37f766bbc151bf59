namespace DSS.AutoSigner.Diagnostics.EventSource
{
    // IDs of events grouping.
    // EventGroups were used instead of EventKeywords because
    // EventKeywords are 64bit bit-flags and at most 64 different groups could be possible.
    public static class EventGroups
    {
        // NOTE
        // All groups must be in [10000-65000] ranges.
        // Event ids must be in this range also.
        // See EventIds.cs for more details.

        // Base not a group at all, it used as base.
        public const int Base = 10000;

        // Жизненный цикл службы
        public const int ServiceLifeCycle = 11000;
        // Жизненный цикл задач
        public const int JobsLifeCycle = 12000;

        // События веб-сервиса
        public const int WebService = 13000;

        // Жизненный цикл запросов от пользователя к сервису
        public const int WebServiceUserActions = 14000;

        /// <summary>
        /// Groups sit 1000 apart, so each holds offsets 1 to 999. Events of this group start at
        /// 15001, and a new group would start at 16000.
        /// </summary>
        public const int PowerShellConfigurationActions = 15000;

    }
}
