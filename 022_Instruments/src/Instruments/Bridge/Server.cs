using System;
using System.ServiceProcess;

namespace BrideDex.Aura.Instruments.Bridge
{
    public static class Server
    {
        private const string Service = "EvviVio Bridge Server";
        /// <summary>
        /// Given in minutes. WaitForStatus throws if the state is not reached within this time.
        /// </summary>
        private const int WaitForStatus = 1;

        public static void Start()
        {
            using (var service = new ServiceController(Service))
            {
                service.Refresh();
                // Any state other than Stopped, including StartPending, is refused. Refresh
                // beforehand makes sure the check sees the current status, not a cached one.
                if (service.Status != ServiceControllerStatus.Stopped)
                {
                    throw new Exception($"{Service} is not stopped");
                }

                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(WaitForStatus));
            }
        }

        public static ServiceControllerStatus Status()
        {
            using (var service = new ServiceController(Service))
            {
                service.Refresh();                
                return service.Status;
            }
        }

        public static void Stop()
        {
            using (var service = new ServiceController(Service))
            {
                service.Refresh();
                // Only a Running service can be stopped. Pending states throw here as well.
                if (service.Status != ServiceControllerStatus.Running)
                {
                    throw new Exception($"{Service} is not running");
                }

                service.Stop();
                service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMinutes(WaitForStatus));
            }
        }
    }
}
