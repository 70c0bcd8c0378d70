using BrideDex.Aura.Enumeration;
using BrideDex.Aura.Instruments;

using System;
using System.Data.SqlClient;

namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// Connection Class Handles Instance Of SQL Server
    /// </summary>
    public class Connection : Disposable
    {
        /// <summary>
        /// Created only for Windows authentication and left null otherwise. Dispose therefore
        /// repeats the same authentication check before undoing it.
        /// </summary>
        private Impersonation impersonation;

        /// <summary>
        /// Initializes a new instance of the <see cref="Connection"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public Connection(ConnectionParameters connection)
        {
            Parameters = connection;

            SqlConnectionStringBuilder builder =
                new SqlConnectionStringBuilder();
            builder.DataSource = connection.DataSource;

            // Runs before any user, password or impersonation is applied, so a data source is
            // checked before credentials are used.
            Config.CheckDataSourceAllowed(connection.DataSource);

            // check for user and password is specified
            if (Parameters.Authentication == Authentication.Credential)
            {
                builder.UserID = connection.User;
                builder.Password = connection.Password;
            }

            // check for authentication mode is windows authentication
            if (Parameters.Authentication == Authentication.Windows)
            {
                // Impersonation starts in the constructor and lasts until dispose. An
                // integrated-security connection opened meanwhile authenticates as that identity.
                impersonation = new Impersonation();
                impersonation.ImpersonateValidUser(
                    Parameters.DomainUser, Parameters.Domain, Parameters.Password);

                builder.IntegratedSecurity = true;
            }

            // The connection is only built here. Callers must call Open before use.
            SqlConnection = new SqlConnection(builder.ConnectionString);
        }

        #region Properties

        /// <summary>
        /// Gets the SQL connection.
        /// </summary>
        /// <value>The SQL connection.</value>
        public SqlConnection SqlConnection { get; set; }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <value>The parameters.</value>
        public ConnectionParameters Parameters { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Opens the SQL Connection
        /// </summary>
        public void Open()
        {
            // open sql connection
            SqlConnection.Open();
        }

        /// <summary>
        /// Closes the SQl Connection
        /// </summary>
        public void Close()
        {
            // close sql connection
            SqlConnection.Close();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Disposes the managed resources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            // Errors while closing are swallowed so the base cleanup still runs.
            try
            {
                // close sql conenction if state is open
                if (SqlConnection.State == System.Data.ConnectionState.Open)
                {
                    SqlConnection.Close();
                }
            }
            catch (Exception)
            {
            }

            // cleanup other managed resources
            base.DisposeManagedResources();
        }

        /// <summary>
        /// Disposes the unmanaged resources.
        /// </summary>
        protected override void DisposeUnmanagedResources()
        {
            // clenaup unmanaged resources
            try
            {
                // Undone only for the same authentication mode that started it. Errors are
                // swallowed so base cleanup still runs.
                if (Parameters.Authentication == Authentication.Windows)
                {
                    impersonation.UndoImpersonation();
                }
            }
            catch (Exception)
            {
            }

            base.DisposeUnmanagedResources();
        }

        #endregion
    }
}
