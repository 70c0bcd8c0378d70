/*
 * Holds the settings Connection needs to build its connection string. The password is kept in a
 * read-only SecureString rather than a plain string field and is disposed along with the object.
 */
using BrideDex.Aura.Enumeration;
using BrideDex.Aura.Instruments;
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace BrideDex.Wrapper.Oracle
{
	public class ConnectionParameters : Disposable
    {
        public Authentication Authentication { get; set; }
        public string DataSource { get; set; }
        public string Domain { get; set; }
        public string DomainUser { get; set; }
        private SecureString password;
        /// <summary>
        /// Each assignment builds a fresh SecureString from the value's characters and seals it
        /// with MakeReadOnly; every read turns it back into a plain string.
        /// </summary>
        public string Password
        {
            get
            {
                return this.password.ToPlainString();
            }
            set
            {
                Char[] temporaryPassword = value.ToCharArray();
                this.password = new SecureString();
                foreach (Char character in temporaryPassword)
                {
                    this.password.AppendChar(character);
                }
                this.password.MakeReadOnly();
            }
        }
        public string User { get; set; }
        
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            try
            {
                password.Dispose();
            }
            catch
            {
            }
        }
    }
}
