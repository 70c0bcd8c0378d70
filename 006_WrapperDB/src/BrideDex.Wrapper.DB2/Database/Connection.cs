using System.Data;
using System.Data.Common;
using IBM.Data.DB2;
using BrideDex.Aura.Instruments;
using Config = BrideDex.Aura.Instruments.Config;

namespace BrideDex.Wrapper.DB2
{
    /// <summary>
    /// DB2 connection
    /// </summary>
    /// <seealso cref="Disposable" />
    public class Connection : Disposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Connection"/> class.
        /// </summary>
        /// <param name="connectionParameters">The connection parameters.</param>
        public Connection(ConnectionParameters connectionParameters)
        {
            // The server is checked against configuration before the parameters are stored or any
            // DB2 connection is built.
            Config.CheckDataSourceAllowed(connectionParameters.Server);

            Parameters = connectionParameters;

            // A null or empty port falls back to 50000, so server "host" with no port becomes
            // "host:50000". TableViewScript builds the same string and must stay in step with
            // this.
            var db2ConnectionStringBuilder = new DB2ConnectionStringBuilder
            {
                Server = string.IsNullOrEmpty(Parameters.Port)
                    ? $"{Parameters.Server}:50000"
                    : $"{Parameters.Server}:{Parameters.Port}",
                UserID = Parameters.User,
                Password = Parameters.Password,
                Database = Parameters.Database
            };

            // The connection is created here but not opened. ExecuteQuery opens and closes it
            // around each query.
            DB2Connection = new DB2Connection(db2ConnectionStringBuilder.ConnectionString);
        }

        /// <summary>
        /// Gets or sets the DB2 connection.
        /// </summary>
        /// <value>
        /// The DB2 connection.
        /// </value>
        public DB2Connection DB2Connection { get; set; }

        /// <summary>
        /// Gets or sets the parameters.
        /// </summary>
        /// <value>
        /// The parameters.
        /// </value>
        public ConnectionParameters Parameters { get; set; }

        /// <summary>
        /// Closes the connection
        /// </summary>
        public void Close()
        {
            // Errors from Close are swallowed, so closing never throws to the caller.
            try
            {
                DB2Connection.Close();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Opens the connection
        /// </summary>
        public void Open()
        {
            DB2Connection.Open();
        }

        /// <summary>
        /// Disposes the managed resources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            // Base cleanup runs first. The close is tried only while the state is Open, and any
            // error is swallowed so disposal does not throw.
            base.DisposeManagedResources();
            try
            {
                if (DB2Connection.State == ConnectionState.Open)
                {
                    DB2Connection.Close();
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
