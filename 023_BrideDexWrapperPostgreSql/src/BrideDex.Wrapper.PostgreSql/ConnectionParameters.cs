/*
 * Holds the server, port, user, database name and password used to build a Connection, and keeps
 * the password in a SecureString that is disposed together with this object.
 */
using BrideDex.Aura.Instruments;
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace BrideDex.Wrapper.PostgreSql
{
    public class ConnectionParameters:Disposable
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
                // Each assignment builds a new read-only SecureString from the characters, and a
                // null value throws at ToCharArray.
                char[] passwordchars=value.ToCharArray();
                password = new SecureString();
                foreach (var item in passwordchars)
                {
                    password.AppendChar(item);
                }
                password.MakeReadOnly();

            }
        }
        public string  Port { get; set; }
        public string Server { get; set; }
        public string User { get; set; }
        /// <summary>
        /// Connection does not read this value, because each query passes its target database
        /// instead.
        /// </summary>
        public string Database { get; set; }

        /// <summary>
        /// To Dispose the managed resources
        /// </summary>
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            // Exceptions are swallowed, so disposing before a password was ever set, while the
            // field is still null, does not throw.
            try
            {
                password.Dispose();
            }
            catch { }
        }

    }
}
