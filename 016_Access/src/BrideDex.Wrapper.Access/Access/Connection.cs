/*
 * Wraps one Access database behind two channels at once: an OLE DB connection built in the
 * constructor from ConnectionParameters, and an Access automation Application that is created on
 * first use. Open opens the database in Access and then opens the OLE DB connection. Close tears
 * both down and swallows any error, and disposal calls Close. Callers such as Database, Query and
 * Relation pair every Open with a Close in a finally block.
 */
using System;
using System.Data.OleDb;
using System.Runtime.InteropServices;
using System.Security;
using BrideDex.Aura.Instruments;
using Microsoft.Office.Interop.Access;
using Guid = System.Guid;

namespace BrideDex.Wrapper.Access
{
    public class Connection:Disposable
    {
        private Microsoft.Office.Interop.Access.Application application;

        /// <summary>
        /// Default Constructor with ConnectionParameters object
        /// </summary>
        public Connection(ConnectionParameters connectionParameters)
        {
            // The database path goes through Config.CheckDataSourceAllowed before any connection
            // string is built.
            Config.CheckDataSourceAllowed(connectionParameters.Database);

            // checking provider is
            var provider = Config.GetAcessProvider();
            // A null, empty or whitespace provider setting falls back to the ACE 12.0 OLE DB
            // provider.
            if (string.IsNullOrWhiteSpace(provider))
            {
                provider = "Microsoft.ACE.OLEDB.12.0";
            }

            // assigning connection properties
            Parameters = connectionParameters;

            // setting up OLEDB ConnectionString
            var cs = new OleDbConnectionStringBuilder
            {
                Provider = provider,
                DataSource = Parameters.Database
            };
            // A blank user becomes "Admin". The two password keys are added only when they are
            // non-blank, so an unprotected file gets a string with just Provider, Data Source and
            // User Id.
            cs.Add("User Id", string.IsNullOrWhiteSpace(Parameters.User) ? "Admin" : Parameters.User);

            if (!string.IsNullOrWhiteSpace(Parameters.Password))
            {
                cs.Add("Password", Parameters.Password);
            }

            if (!string.IsNullOrWhiteSpace(Parameters.DatabasePassword))
            {
                cs.Add("Jet OLEDB:Database Password", Parameters.DatabasePassword);
            }
            // creating OLEDB connection
            OleDbConnection = new OleDbConnection(cs.ToString());

        }

        /// <summary>
        /// Close resets the backing field to null, so the next access after Close starts a new
        /// Access instance.
        /// </summary>
        public Microsoft.Office.Interop.Access.Application Application => application ?? (application = new Microsoft.Office.Interop.Access.Application());

        public OleDbConnection OleDbConnection { get; set; }
        public ConnectionParameters Parameters { get; set; }

        public void Close()
        {
            try
            {
                // Only an open connection is closed, but the property is cleared in either case.
                if (OleDbConnection != null && OleDbConnection.State == System.Data.ConnectionState.Open)
                {
                    OleDbConnection.Close();
                }

                OleDbConnection = null;
            }
            catch { }
            try
            {
                if (application != null)
                {
                    application.CloseCurrentDatabase();
                    application.Quit(AcQuitOption.acQuitSaveNone);
                    application = null;

                    // Two collect-and-wait passes let the finalizers of the dropped COM wrappers
                    // run before Close returns, so the Access process can be released.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }

            catch { }
        }

        public void Open()
        {
            // When a database password is set, Access receives it too; otherwise an empty string
            // is passed. The false argument opens the file non-exclusively.
            if (!string.IsNullOrWhiteSpace(Parameters.DatabasePassword))
            {
                Application.OpenCurrentDatabase(Parameters.Database, false, Parameters.DatabasePassword);
            }
            else
            {
                Application.OpenCurrentDatabase(Parameters.Database, false, "");
            }

            // Access is opened before OLE DB, so if the Access step throws, the OLE DB connection
            // stays closed.
            OleDbConnection.Open();

        }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            try
            {
                Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
