/*
 * Lets the current thread act as another Windows account, and builds WMI connection options for an
 * account. ImpersonateValidUser logs the user on, impersonates with the resulting token and keeps
 * the context. UndoImpersonation reverts it, so the two calls belong together on the same thread.
 */
using System;
using System.ComponentModel;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace BrideDex.Aura.Instruments
{
    /// <summary>
    /// Runs the calling thread as a Windows user, and gives the WMI credentials of one.
    /// </summary>
    public class Impersonation
    {
        /// <summary>
        /// Logon type 9 (new credentials) keeps the local identity and uses the given credentials
        /// only for outbound network access. Provider 3 is the one that supports that type.
        /// </summary>
        private const int LogonNewCredentials = 9;
        private const int LogonProviderWinnt50 = 3;

        private WindowsImpersonationContext context;

        public void ImpersonateValidUser(string user, string domain, string password)
        {
            // Only Windows has logon sessions; elsewhere the process keeps its own identity.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT || string.IsNullOrEmpty(user))
            {
                return;
            }
            if (!LogonUser(user, domain, password, LogonNewCredentials, LogonProviderWinnt50, out var handle))
            {
                // SetLastError on the import is what lets the failure code be read here.
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            try
            {
                using (var identity = new WindowsIdentity(handle))
                {
                    // Disposing the identity afterwards leaves the impersonation in force; only
                    // the context's Undo ends it.
                    context = identity.Impersonate();
                }
            }
            finally
            {
                // The logon handle is closed in every case, including when Impersonate throws.
                CloseHandle(handle);
            }
        }

        public void UndoImpersonation()
        {
            context?.Undo();
            context = null;
        }

        public static ConnectionOptions GetWMIConnection(string user, string domain, string password, string machine)
        {
            var options = new ConnectionOptions
            {
                Impersonation = ImpersonationLevel.Impersonate,
                Authentication = AuthenticationLevel.PacketPrivacy,
                EnablePrivileges = true
            };
            // WMI refuses credentials for a connection to the local machine.
            var local = string.IsNullOrEmpty(machine) || machine == "." ||
                        string.Equals(machine, "localhost", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(machine, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
            if (!local && !string.IsNullOrEmpty(user))
            {
                options.Username = string.IsNullOrEmpty(domain) ? user : domain + "\\" + user;
                options.Password = password;
            }
            return options;
        }

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LogonUser(string user, string domain, string password, int logonType, int logonProvider, out IntPtr token);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);
    }
}
