/*
 * Lists the packages of one owner, the subprograms each package declares, and the arguments of one
 * of those subprograms. All of it comes from Oracle's dictionary views through
 * ExecuteQuery.GetDataTable.
 */
using BrideDex.Aura.Instruments;
using System.Data;

namespace BrideDex.Wrapper.Oracle
{
    public class Package
    {
        private readonly Connection connection;

        public Package(Connection connection)
        {
            this.connection = connection;
        }
        public DataTable Packages(string owner)
        {
            string query = @"SELECT OBJECT_NAME,OWNER,CREATED FROM ALL_OBJECTS WHERE OWNER= :owner AND OBJECT_TYPE ='PACKAGE'";
            return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":owner", owner));
        }
        public DataTable Children(string pname, string owner)
        {
            // ALL_PROCEDURES also holds a row for the package itself with a null PROCEDURE_NAME;
            // the IS NOT NULL filter drops that row, leaving only the subprograms.
            string query = @"SELECT PROCEDURE_NAME, OWNER FROM ALL_PROCEDURES WHERE OWNER= :owner AND OBJECT_NAME= :objectname AND PROCEDURE_NAME IS NOT NULL";
            return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":owner", owner, ":objectname", pname));
        }
        /// <summary>
        /// Here oname is the subprogram, matched to OBJECT_NAME, and pname is the package, matched
        /// to PACKAGE_NAME. The parameters are passed in the order their placeholders appear in the
        /// SQL.
        /// </summary>
        public DataTable Arguments(string oname, string pname, string owner)
        {
            string query = @"SELECT NVL(ARGUMENT_NAME,IN_OUT) ARGUMENT_NAME, POSITION, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE,DEFAULT_VALUE FROM ALL_ARGUMENTS WHERE PACKAGE_NAME= :packagename AND OBJECT_NAME= :objectname AND OWNER = :owner ORDER BY POSITION";
            return ExecuteQuery.GetDataTable(connection, query, Conversion.DictionaryWithObjects(":packagename", pname, ":objectname", oname, ":owner", owner));
        }
    }
}
