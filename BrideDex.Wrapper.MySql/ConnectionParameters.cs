/*
 * Holds the server, port, user, character set and password of a MySQL connection, keeping the
 * password in a read-only SecureString that is disposed with the object.
 */
using BrideDex.Aura.Instruments;
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace BrideDex.Wrapper.MySql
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
                // Each assignment replaces the SecureString with a new read-only one; a null value
                // throws at ToCharArray.
                password = new SecureString();
                foreach (var item in value.ToCharArray())
                {
                    password.AppendChar(item);
                }
                password.MakeReadOnly();
            }
        }
        public string Port { get; set; }
        public string Server { get; set; }
        public string User { get; set; }
        public string CharSet { get; set; }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            try
            {
                password.Dispose();
            }
            catch { }
        }
    }
}
