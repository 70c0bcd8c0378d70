/*
 * Builds an OracleConnection from ConnectionParameters and releases it on disposal. It logs in
 * either with a user and password or through the operating system under Windows impersonation. The
 * constructor only creates the connection object and does not open it; the query classes in this
 * namespace open and close it themselves for each query. Disposal first closes the connection if
 * it is open, then undoes the impersonation for Windows authentication.
 */
using BrideDex.Aura.Enumeration;
using BrideDex.Aura.Instruments;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;

namespace BrideDex.Wrapper.Oracle
{
    public class Connection : Disposable
	{
        /// <summary>
        /// Set only under Windows authentication and null otherwise, which is why disposal checks
        /// the authentication type before undoing it.
        /// </summary>
        private readonly Impersonation impersonation;

		public Connection(ConnectionParameters connectionParameters)
		{
			Config.CheckDataSourceAllowed(connectionParameters.DataSource);

            Parameters = connectionParameters;

			OracleConnectionStringBuilder connectionStringBuilder = new OracleConnectionStringBuilder
			{
				DataSource = Parameters.DataSource
            };

            //Verify the type of authentication and 
            //Assign the user and password-
            if (Parameters.Authentication == Authentication.SQLServerAuthentication)
            {
                connectionStringBuilder.UserID = Parameters.User;
                connectionStringBuilder.Password = Parameters.Password;

			}

            if (Parameters.Authentication == Authentication.WindowsAuthentication)
            {
                // Impersonation begins in the constructor and lasts until
                // DisposeUnmanagedResources undoes it. Oracle reads a user ID of "/" as external
                // authentication, so the login rests on the operating-system identity and no
                // password goes into the connection string.
                impersonation = new Impersonation();
                impersonation.ImpersonateValidUser(Parameters.DomainUser, Parameters.Domain, Parameters.Password);
                connectionStringBuilder.UserID = "/";
			}
			OracleConnection = new OracleConnection(connectionStringBuilder.ConnectionString);
		}
		public OracleConnection OracleConnection { get; set; }
		public ConnectionParameters Parameters { get; set; }
		public void Close()
		{
			OracleConnection.Close();
		}
		public void Open()
		{
			OracleConnection.Open();
		}
        protected override void DisposeManagedResources()
        {
            try
            {
                // The connection is closed only when it is open, and any failure is swallowed so
                // that disposal still reaches the base class.
                if (OracleConnection.State == ConnectionState.Open)
                {
                    OracleConnection.Close();
                }
            }
            catch (Exception)
            {
            }
            base.DisposeManagedResources();
        }

        protected override void DisposeUnmanagedResources()
        {
            try
            {
                if (Parameters.Authentication == Authentication.WindowsAuthentication)
                {
                    impersonation.UndoImpersonation();
                }
            }
            catch (Exception)
            {
            }
            base.DisposeUnmanagedResources();
        }
    }
}
