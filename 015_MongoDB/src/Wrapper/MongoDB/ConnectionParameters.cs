/*
 * Holds the user, server, cluster value and password used by Connection. The password is stored in
 * a read-only SecureString and returned as plain text when read, and disposing this object also
 * disposes that SecureString.
 */
using BrideDex.Aura.Instruments;
using System.Runtime.InteropServices;
using System.Security;

namespace BrideDex.Wrapper.MongoDB
{
    public class ConnectionParameters : Disposable
    {
        private SecureString password;

        public string User { get; set; }

        public string Password
        {
            get
            {
                return password.ToPlainString();
            }

            set
            {
                // Each set builds a fresh read-only SecureString, so a value must be non-null or
                // ToCharArray throws.
                char[] chars = value.ToCharArray();
                password = new SecureString();
                foreach (var ch in chars)
                    password.AppendChar(ch);

                password.MakeReadOnly();
            }
        }

        public string ServerUrl { get; set; }

        public string Cluster { get; set; }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            // Any error from disposing the password is swallowed, such as when it was never set
            // and the field is still null.
            try
            {
                password.Dispose();
            }
            catch { }
        }
    }
}
