using System.Runtime.InteropServices;
using System.Security;
using BrideDex.Aura.Instruments;

namespace BrideDex.Wrapper.DB2
{
    /// <summary>
    /// Connection parameters for DB2
    /// </summary>
    public class ConnectionParameters : Disposable
    {
        /// <summary>
        /// Only this secure copy of the password is stored; the Password getter builds a plain
        /// string from it on each read.
        /// </summary>
        private SecureString password;

        /// <summary>
        /// Gets or sets the database.
        /// </summary>
        /// <value>
        ///   The database.
        /// </value>
        public string Database { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password
        {
            get { return password.ToPlainString(); }
            set
            {
                // The text is copied character by character into a new SecureString, so every
                // assignment replaces the stored instance.
                var passwordchars = value.ToCharArray();
                password = new SecureString();
                foreach (var c in passwordchars)
                {
                    password.AppendChar(c);
                }

                // Read-only from here on: the stored value cannot be appended to or changed, so a
                // new password always needs a new instance.
                password.MakeReadOnly();
            }
        }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        /// <value>
        /// The port.
        /// </value>
        public string Port { get; set; }

        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }

        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
        /// <value>
        /// The user.
        /// </value>
        public string User { get; set; }

        /// <summary>
        /// Disposes the managed resources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            // The base class disposes its own resources first; the password follows.
            base.DisposeManagedResources();
            try
            {
                // Any exception is swallowed, including the one raised when no password was ever
                // set, so disposal always completes.
                password.Dispose();
            }
            catch
            {
                // ignored
            }
        }
    }
}
