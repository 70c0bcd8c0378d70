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

        /// <summary>The user; DOMAIN\user for Windows authentication.</summary>
        public string User { get; set; }

        public string Password
        {
            get
            {
                IntPtr bstr = Marshal.SecureStringToBSTR(password);
                return Marshal.PtrToStringUni(bstr);
            }
            set
            {
                password = new SecureString();
                foreach (var item in (value ?? string.Empty).ToCharArray())
                {
                    password.AppendChar(item);
                }
                password.MakeReadOnly();
            }
        }

        public string Domain => User.Contains("\\") ? User.Split('\\')[0] : string.Empty;

        public string DomainUser => User.Contains("\\") ? User.Split('\\')[1] : User;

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
