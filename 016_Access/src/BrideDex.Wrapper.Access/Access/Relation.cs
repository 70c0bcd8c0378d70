/*
 * Reads relationships from the Access database through DAO. Relations lists each relationship's
 * name with its two tables, and Columns lists the field pairs of one named relationship. Each
 * method opens the shared Connection, closes it in a finally block, and accepts the rows it added
 * so none is left marked as added.
 */
using System.Data;
using System.Linq;
using BrideDex.Aura.Instruments;
using Microsoft.Office.Interop.Access.Dao;
using DataTable = System.Data.DataTable;

namespace BrideDex.Wrapper.Access
{

    public class Relation
    {

        // Private fields
        private readonly Connection connection;

        /// <summary>
        /// Constructor
        /// </summary>
        public Relation(Connection connection)
        {
            this.connection = connection;
        }

        public DataTable Columns(string relation)
        {
            // The result holds one row per field pair: the foreign table and its field, then the
            // primary table and its matching field.
            var dataTable = new DataTable("RelationColumns");
            dataTable.Columns.Add("ForiegnTable");
            dataTable.Columns.Add("ForiegnName");
            dataTable.Columns.Add("Table");
            dataTable.Columns.Add("Name");
            try
            {
                connection.Open();

                // The relation is matched by exact name. If none matches, the table is returned
                // with its columns but no rows.
                var r = connection.Application.CurrentDb().Relations.Cast<global::Microsoft.Office.Interop.Access.Dao.Relation>().FirstOrDefault(a=>a.Name==relation);
                if (r!=null)
                {
                    foreach (Field field in r.Fields)
                    {
                        // r.ForeignTable and r.Table are repeated on every row, so a two-field
                        // relationship gives two rows with the same table names.
                        dataTable.Rows.Add(new object[] { r.ForeignTable, field.ForeignName, r.Table, field.Name});
                    }
                    dataTable.AcceptChanges();
                }
                return dataTable;
            }
            finally
            {
                connection.Close();
            }

        }

        public DataTable Relations()
        {
            var d = new DataTable("Relations");
            d.Columns.Add("Relation");
            d.Columns.Add("ForiegnTable");
            d.Columns.Add("Table");
            try
            {
                connection.Open();
                // Each relationship is kept or dropped according to the attributes of its primary
                // table, relation.Table.
                foreach (global::Microsoft.Office.Interop.Access.Dao.Relation relation in connection.Application.CurrentDb().Relations)
                {
                    // The primary table is looked up by name in TableDefs. The relationship is
                    // skipped when Util marks that table as a system table or as hidden, so only
                    // relationships of user-visible tables are listed.
                    var tableDef = connection.Application.CurrentDb().TableDefs[relation.Table];

                    if (!Util.IsSystemTable(tableDef.Attributes) &&
                        !Util.IsHiddenObject(tableDef.Attributes))
                    {
                        d.Rows.Add(new object[] {relation.Name, relation.ForeignTable, relation.Table});
                    }

                }
                d.AcceptChanges();
                // The header names are assigned only after all rows are accepted, and the value
                // AssignHeader returns is what the method returns.
                return d.AssignHeader("Name", "ForiegnTable", "Table");

            }
            finally
            {
                connection.Close();
            }

        }
    }


}
