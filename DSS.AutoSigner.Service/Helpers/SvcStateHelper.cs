/*
 * Reports the service's state to the Windows Service Control Manager through the native
 * SetServiceStatus call, first as start pending and then as running. Each call sends a new
 * SERVICE_STATUS in which every field except the state, and the wait hint for pending, is zero.
 */
using System.Runtime.InteropServices;

namespace DSS.AutoSigner.Service.Helpers
{
    internal static class SvcStateHelper
    {
        /// <summary>
        /// Ожидания запуска службы.
        /// </summary>
        /// <param name="serviceHandle">Дескриптор службы.</param>
        public static void SetPending(nint serviceHandle)
        {
            ServiceStatus serviceStatus = new ServiceStatus();
            serviceStatus.dwCurrentState = ServiceState.SERVICE_START_PENDING;
            // The wait hint is in milliseconds, so 100000 asks the manager to wait up to 100
            // seconds for the next status update.
            serviceStatus.dwWaitHint = 100000;
            SetServiceStatus(serviceHandle, ref serviceStatus);
        }

        /// <summary>
        /// Запуск службы.
        /// </summary>
        /// <param name="serviceHandle">Дескриптор службы.</param>
        public static void SetRunning(nint serviceHandle)
        {
            ServiceStatus serviceStatus = new ServiceStatus();

            // With dwControlsAccepted left at zero, the service reports that it accepts no control
            // requests, such as stop.
            serviceStatus.dwCurrentState = ServiceState.SERVICE_RUNNING;

            SetServiceStatus(serviceHandle, ref serviceStatus);
        }

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool SetServiceStatus(nint handle, ref ServiceStatus serviceStatus);

        internal enum ServiceState
        {
            SERVICE_STOPPED = 0x00000001,
            SERVICE_START_PENDING = 0x00000002,
            SERVICE_STOP_PENDING = 0x00000003,
            SERVICE_RUNNING = 0x00000004,
            SERVICE_CONTINUE_PENDING = 0x00000005,
            SERVICE_PAUSE_PENDING = 0x00000006,
            SERVICE_PAUSED = 0x00000007,
        }

        /// <summary>
        /// The field order and the 32-bit field sizes follow the Win32 SERVICE_STATUS layout, which
        /// the P/Invoke call depends on.
        /// </summary>
        internal struct ServiceStatus
        {
            public uint dwServiceType;
            public ServiceState dwCurrentState;
            public uint dwControlsAccepted;
            public uint dwWin32ExitCode;
            public uint dwServiceSpecificExitCode;
            public uint dwCheckPoint;
            public uint dwWaitHint;
        };
    }
}
