/*
 * Reads an Access database's schema through DAO into DataTables: its user tables, a table's
 * columns, its indexes and an index's fields. Each method first builds an empty table with fixed
 * columns. It then hands a lambda to Read, which opens the shared Connection, passes the lambda
 * the current database and closes the connection in a finally block. So each call opens and closes
 * the connection once, even when DAO throws.
 */
using System.Linq;
using BrideDex.Aura.Instruments;
using Microsoft.Office.Interop.Access.Dao;
using DataTable = System.Data.DataTable;

namespace BrideDex.Wrapper.Access
{
    public class Table
    {
        private readonly Connection connection;

        public Table(Connection connection)
        {
            this.connection = connection;
        }

        /// <summary>The database's own tables (no system or hidden ones).</summary>
        public DataTable Tables()
        {
            var dataTable = new DataTable("Tables") { Columns = { "Table" } };
            Read(db =>
            {
                foreach (TableDef tableDef in db.TableDefs)
                {
                    if (!Util.IsSystemTable(tableDef.Attributes) && !Util.IsHiddenObject(tableDef.Attributes))
                    {
                        dataTable.Rows.Add(tableDef.Name);
                    }
                }
            });
            // AssignHeader only sets the caption: the column stays named Table while a client
            // shows Name.
            return dataTable.AssignHeader("Name");
        }

        public DataTable Columns(string table)
        {
            var dataTable = new DataTable("Columns") { Columns = { "Name", "Type", { "Size", typeof(int) }, { "Required", typeof(bool) }, "Default" } };
            Read(db =>
            {
                // The table is looked up by name inside the lambda, so any failure here still
                // reaches Read's finally and the connection is closed.
                foreach (Field field in db.TableDefs[table].Fields)
                {
                    dataTable.Rows.Add(field.Name, Util.GetFieldType(field.Type, field.Attributes), field.Size, field.Required, field.DefaultValue);
                }
            });
            return dataTable;
        }

        public DataTable Indexes(string table)
        {
            var dataTable = new DataTable("Indexes") { Columns = { "Name", { "Primary", typeof(bool) }, { "Unique", typeof(bool) } } };
            Read(db =>
            {
                foreach (Index index in db.TableDefs[table].Indexes)
                {
                    dataTable.Rows.Add(index.Name, index.Primary, index.Unique);
                }
            });
            return dataTable;
        }

        public DataTable IndexColumns(string table, string index)
        {
            var dataTable = new DataTable("IndexColumns") { Columns = { "Name" } };
            Read(db =>
            {
                // The index name is matched with ==, so the match is exact and case-sensitive. An
                // unknown index leaves the result empty instead of throwing.
                var found = db.TableDefs[table].Indexes.Cast<Index>().FirstOrDefault(a => a.Name == index);
                if (found != null)
                {
                    foreach (Field field in found.Fields)
                    {
                        dataTable.Rows.Add(field.Name);
                    }
                }
            });
            return dataTable;
        }

        private void Read(System.Action<Microsoft.Office.Interop.Access.Dao.Database> read)
        {
            try
            {
                connection.Open();
                // CurrentDb is asked for only after Open. The finally closes the connection
                // whether read returns or throws.
                read(connection.Application.CurrentDb());
            }
            finally
            {
                connection.Close();
            }
        }
    }
}
