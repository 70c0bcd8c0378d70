using BrideDex.Aura.Enumeration;
using BrideDex.Aura.Instruments;
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace BrideDex.Wrapper.Sql
{
    public class ConnectionParameters : Disposable
    {
        private SecureString password;

        public string DataSource { get; set; }

        public Authentication Authentication { get; set; }

        public string User { get; set; }

        public string Password
        {
            get
            {
                return password.ToPlainString();
            }
            set
            {
                // Each assignment builds a new SecureString. Null is stored as an empty password,
                // and the string is made read-only once filled.
                password = new SecureString();
                foreach (var item in (value ?? string.Empty).ToCharArray())
                {
                    password.AppendChar(item);
                }
                password.MakeReadOnly();
            }
        }

        public string Domain { get; set; }

        public string DomainUser { get; set; }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            try
            {
                // Any error here is swallowed, including when Password was never set and the field
                // is still null.
                password.Dispose();
            }
            catch { }
        }
    }
}
