/*
 * Holds the host, port, user, database and password that Connection turns into an Npgsql
 * connection string. The password is kept in a read-only SecureString and converted back to plain
 * text by ToPlainString on every read.
 */
using BrideDex.Aura.Instruments;
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace BrideDex.Wrapper.PostgreSql
{
    public class ConnectionParameters : Disposable
    {
        private SecureString password;

        public string Password
        {
            get
            {
                return password.ToPlainString();
            }
            set
            {
                char[] v = value.ToCharArray();
                password = new SecureString();
                foreach (char c in v)
                {
                    password.AppendChar(c);
                }

                // MakeReadOnly blocks further appends, so changing the password means setting it
                // again, which builds a fresh SecureString.
                password.MakeReadOnly();
            }
        }

        public string Port { get; set; }
        public string Server { get; set; }
        public string User { get; set; }
        public string Database { get; set; }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();

            // Disposal errors are discarded, including the null reference raised when no password
            // was ever set.
            try
            {
                password.Dispose();
            }
            catch (Exception)
            {
            }
        }
    }
}
