/*
 * Reads DB2 catalog metadata (indexes, index columns, packages, schemas, tablespaces, triggers and
 * grantees) and object source text into DataTables through one Connection given at construction.
 * Most public methods pair a fixed catalog query with parameter values and hand both to
 * ExecuteQuery.GetDataTable. Script is the one branching path. Table and view DDL comes from
 * running db2look.exe with the connection's settings as command-line arguments and capturing its
 * standard output. Constraint and routine text is read from catalog TEXT columns. Nothing changes
 * the instance after construction, so the methods can be called in any order.
 */
using System.Data;
using System.Diagnostics;
using System.Text;
using BrideDex.Aura.Instruments;

namespace BrideDex.Wrapper.DB2
{
    /// <summary>
    /// Class Database.
    /// </summary>
    public class Database
    {
        /// <summary>
        /// The CASE expressions turn single-letter catalog codes into words. UNIQUERULE has no
        /// ELSE, so an unlisted code yields NULL, while INDEXTYPE falls back to the raw code.
        /// </summary>
        private const string GetAllIndexes =
            @"SELECT INDNAME, INDSCHEMA,  CASE UNIQUERULE WHEN 'P' THEN 'Primary' WHEN 'D' THEN 'Duplicate' WHEN 'U' THEN 'Unique' END UNIQUERULE, CASE INDEXTYPE WHEN 'REG' THEN 'Regular' WHEN 'CLUS' THEN 'Clustering' WHEN 'DIM' THEN 'Dimension' WHEN 'BLOK' THEN 'Block' ELSE INDEXTYPE END INDEXTYPE, TABNAME FROM  SYSCAT.INDEXES WHERE INDSCHEMA=@schema";

        private const string GetConstraintScript =
            @"SELECT TEXT FROM SYSCAT.CHECKS  WHERE CONSTNAME=@name  AND TABSCHEMA=@schema";

        private const string GetDbauth = @"SELECT GRANTEE, GRANTOR FROM SYSCAT.DBAUTH WHERE GRANTEETYPE= @type";

        private const string GetIndexColumns =
            @"SELECT COLNAME,COLSEQ,CASE COLORDER WHEN 'A' THEN 'Ascending' WHEN 'D' THEN 'Descending' WHEN 'I' THEN 'Include' ELSE COLORDER END COLORDER FROM SYSCAT.INDEXCOLUSE WHERE INDNAME =@index AND INDSCHEMA=@schema";

        private const string GetPackages =
            @"SELECT PKGNAME,BOUNDBY, CASE VALID WHEN 'Y' THEN 'Yes' WHEN 'N' THEN 'No' ELSE VALID END VALID FROM SYSCAT.PACKAGES WHERE PKGSCHEMA = @schema";

        private const string GetRoutineScript =
            @"SELECT TEXT FROM SYSCAT.ROUTINES WHERE ROUTINENAME=@name AND ROUTINESCHEMA = @schema";

        private const string GetSchemas = @"SELECT SCHEMANAME,CREATE_TIME FROM SYSCAT.SCHEMATA";

        /// <summary>
        /// Neither CASE here has an ELSE, so an unlisted type or data code comes back as NULL
        /// rather than as its raw letter.
        /// </summary>
        private const string GetTablespaces =
            @"SELECT TBSPACE, CASE TBSPACETYPE WHEN 'S' THEN 'System' WHEN 'D' THEN 'Database' END TBSPACETYPE, CASE DATATYPE WHEN 'A' THEN 'All' WHEN 'L' THEN 'Large Data' WHEN 'T' THEN 'System Temoprary Table' WHEN 'U' THEN 'Declared Temporary Table' END DATATYPE, REMARKS FROM SYSCAT.TABLESPACES";

        private const string GetTriggers =
            @"SELECT TRIGNAME,TRIGSCHEMA,CASE TRIGEVENT WHEN 'I' THEN 'Insert' WHEN 'D' THEN 'Delete' WHEN 'U' THEN 'Update' ELSE TRIGEVENT END TRIGEVENT,TABNAME, REMARKS FROM  SYSCAT.TRIGGERS WHERE TRIGSCHEMA=@schema";

        /// <summary>
        /// Used by every query and also supplies the server, port, database and credentials for the
        /// db2look call.
        /// </summary>
        private readonly Connection connection;

        /// <summary>
        /// Initializes a new instance of the <see cref="Database"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public Database(Connection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Gets the index columns.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="schema">The schema.</param>
        /// <returns>DataTable.</returns>
        public DataTable IndexColumns(string index, string schema)
        {
            // Both the index name and the schema filter the rows, because the same index name can
            // exist in several schemas.
            return ExecuteQuery.GetDataTable(connection, GetIndexColumns,
                Conversion.DictionaryWithObjects("@index", index, "@schema", schema));
        }

        /// <summary>
        /// Gets the indexes.
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <returns>DataTable.</returns>
        public DataTable Indexes(string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetAllIndexes, Conversion.DictionaryWithObjects("@schema", schema));
        }

        /// <summary>
        /// Gets the packages.
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <returns>DataTable.</returns>
        public DataTable Packages(string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetPackages, Conversion.DictionaryWithObjects("@schema", schema));
        }

        /// <summary>
        /// Gets the schemas.
        /// </summary>
        /// <returns>DataTable.</returns>
        public DataTable Schemas()
        {
            return ExecuteQuery.GetDataTable(connection, GetSchemas);
        }

        /// <summary>
        /// Scripts the specified objectname.
        /// </summary>
        /// <param name="objectname">The objectname.</param>
        /// <param name="schema">The schema.</param>
        /// <param name="objecttype">The objecttype.</param>
        /// <returns>DataTable.</returns>
        public DataTable Script(string objectname, string schema, string objecttype)
        {
            // The catalog branches replace this instance outright; only the TABLE/VIEW branch
            // fills it.
            var code = new DataTable();
            // Matching is exact and case-sensitive. Anything other than TABLE, VIEW or CONSTRAINT,
            // including null, falls through to the routine query.
            switch (objecttype)
            {
                case "TABLE":
                case "VIEW":
                {
                        var script = TableViewScript(objectname, schema, objecttype);
                        // A single TEXT column with one row holding the whole script gives the
                        // same shape as the catalog branches, which also select TEXT.
                        code.Columns.Add("TEXT");
                        code.Rows.Add(script);
                        // Marks the added row as Unchanged, so the table carries no pending
                        // changes, as with a freshly loaded result.
                        code.AcceptChanges();
                    }

                    break;

                case "CONSTRAINT":
                    code = ExecuteQuery.GetDataTable(connection, GetConstraintScript, Conversion.DictionaryWithObjects("@name", objectname, "@schema", schema));
                    break;

                default:
                    code = ExecuteQuery.GetDataTable(connection, GetRoutineScript, Conversion.DictionaryWithObjects("@name", objectname, "@schema", schema));
                    break;
            }

            return code;
        }

        /// <summary>
        /// Tables the spaces.
        /// </summary>
        /// <returns>DataTable.</returns>
        public DataTable TableSpaces()
        {
            return ExecuteQuery.GetDataTable(connection, GetTablespaces);
        }

        /// <summary>
        /// Triggers the specified schema.
        /// </summary>
        /// <param name="schema">The schema.</param>
        /// <returns>DataTable.</returns>
        public DataTable Triggers(string schema)
        {
            return ExecuteQuery.GetDataTable(connection, GetTriggers, Conversion.DictionaryWithObjects("@schema", schema));
        }

        /// <summary>
        /// User s the groups.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>DataTable.</returns>
        public DataTable UserGroups(string type)
        {
            return ExecuteQuery.GetDataTable(connection, GetDbauth, Conversion.DictionaryWithObjects("@type", type));
        }

        /// <summary>
        /// Removes double quotes so a value cannot leave its quoted command-line argument.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>System.String.</returns>
        private static string CleanArgument(string value)
        {
            // A null value comes back as null instead of throwing, through the null-conditional
            // call.
            return value?.Replace("\"", string.Empty);
        }

        /// <summary>
        /// Tables the view script.
        /// </summary>
        /// <param name="objectname">The objectname.</param>
        /// <param name="schema">The schema.</param>
        /// <param name="objecttype">The objecttype.</param>
        /// <returns>System.String.</returns>
        private string TableViewScript(string objectname, string schema, string objecttype)
        {
            // Any type other than "TABLE" selects the view switch; Script only calls this with
            // TABLE or VIEW.
            var typename = objecttype == "TABLE" ? "-t" : "-v";

            // The placeholders are {0} database, {1} the -t/-v switch, {2} object name, {3} user,
            // {4} password, {5} server:port and {6} schema. Object, user, password and schema sit
            // in single quotes inside double quotes.
            const string db2Command = @"-d ""{0}"" -z ""'{6}'"" {1}  ""'{2}'""  -a -e  -l  -x  -c -u ""'{3}'"" -w ""'{4}'"" -server ""{5}""";

            var parameters = connection.Parameters;

            // With Server "dbhost" and an empty Port the target is "dbhost:50000". With Port
            // "50001" it becomes "dbhost:50001".
            var server = string.IsNullOrEmpty(parameters.Port)
                ? $"{parameters.Server}:50000"
                : $"{parameters.Server}:{parameters.Port}";

            // Each value passes through CleanArgument first, so a name like my"tab reaches the
            // tool as mytab. A null value is formatted as an empty string.
            string arguments = string.Format(db2Command, CleanArgument(parameters.Database), typename, CleanArgument(objectname), CleanArgument(parameters.User), CleanArgument(parameters.Password), CleanArgument(server), CleanArgument(schema));

            // UseShellExecute must be false for standard output to be redirected. The tool runs
            // with the directory from Paths.DBLookDirectory as its working directory.
            var startInfo = new ProcessStartInfo
            {
                    WorkingDirectory = Paths.DBLookDirectory(),
                    FileName = "db2look.exe",
                    Arguments = arguments,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = false
                };

            var output = new StringBuilder();
            var dropCommand = new Process
                                  {
                                      StartInfo = startInfo
                                  };
            // Start throws if db2look.exe cannot be launched; nothing here catches that, so the
            // exception reaches the caller of Script.
            dropCommand.Start();

            // The loop blocks until the tool closes its output, so the returned script is
            // complete. Lines keep their order and are rejoined with the platform newline.
            while (!dropCommand.StandardOutput.EndOfStream)
            {
                output.AppendLine(dropCommand.StandardOutput.ReadLine());
            }

            // Output can end while the process is still shutting down. In that case Kill ends it;
            // otherwise it has already exited.
            if (!dropCommand.HasExited)
            {
                dropCommand.Kill();
            }

            // This is an empty string if the tool wrote nothing, and Script still returns one row
            // holding it.
            return output.ToString();
        }
    }
}
