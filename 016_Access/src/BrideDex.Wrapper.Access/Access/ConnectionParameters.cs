/*
 * Holds the database path, the user name and two passwords. On set, each password is copied
 * character by character into a read-only SecureString. On get, ToPlainString turns it back into a
 * plain string, and the getter returns null while the password is unset. Disposing the object
 * disposes the login password's SecureString.
 */
using System.Runtime.InteropServices;
using System.Security;
using BrideDex.Aura.Instruments;

namespace BrideDex.Wrapper.Access
{
    public class ConnectionParameters:Disposable
    {
        private SecureString password;
        private SecureString dbpassword;

        public string User { get; set; }
        /// <summary>
        /// Admin user login password
        /// </summary>
        public string Password
        {
            get => password?.ToPlainString();
            set
            {
                // Each assignment replaces the previous SecureString with a new one, and
                // MakeReadOnly then blocks further changes to it.
                var passwordChars = value.ToCharArray();
                password = new SecureString();
                foreach (var passwordChar in passwordChars)
                {
                    password.AppendChar(passwordChar);
                }
                password.MakeReadOnly();
            }
        }
        /// <summary>
        /// Database password (if required)
        /// </summary>
        public string DatabasePassword
        {
            // Connection uses this value, both in the OLE DB string and in OpenCurrentDatabase,
            // only when it is non-blank.
            get => dbpassword?.ToPlainString();
            set
            {
                var passwordChars = value.ToCharArray();
                dbpassword = new SecureString();
                foreach (var passwordChar in passwordChars)
                {
                    dbpassword.AppendChar(passwordChar);
                }
                dbpassword.MakeReadOnly();
            }
        }

        public string Database { get; set; }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            try
            {
                password.Dispose();
            }
            catch
            {
                // ignored
            }
        }
    }
}
