/*
 * Reads query metadata from the Access database. Queries lists every query through
 * CurrentData.AllQueries and Util.ConvertAllObjects. Columns describes the output fields of one
 * named query through its DAO QueryDef. Both methods open the shared Connection and close it in a
 * finally block.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrideDex.Aura.Instruments;
using Microsoft.Office.Interop.Access.Dao;
using DataTable = System.Data.DataTable;

namespace BrideDex.Wrapper.Access
{

    public class Query
    {

        // Private fields
        private readonly Connection connection;

        /// <summary>
        /// Constructor
        /// </summary>
        public Query(Connection connection)
        {
            this.connection = connection;
        }

        public DataTable Columns(string query)
        {
            // The table has QueryColumn, Type and Size columns, with Size typed as int. It is
            // returned even when the query is not found, just without rows.
            var dataTable = new DataTable("Columns");
            dataTable.Columns.Add("QueryColumn");
            dataTable.Columns.Add("Type");
            dataTable.Columns.Add("Size",typeof(int));

            dataTable.AssignHeader("Name", "Type", "Size");

            try
            {
                connection.Open();

                // The query is matched by exact name among the DAO QueryDefs.
                var q = connection.Application.CurrentDb().QueryDefs.Cast<QueryDef>().FirstOrDefault(a=>a.Name==query);
                if (q!=null)
                {
                    // One list is reused for every field. It is filled with the name, the mapped
                    // type and the size, copied into a row by ToArray, then cleared for the next
                    // field, so each row gets exactly three values.
                    var data = new List<object>();
                    foreach (Field field in q.Fields)
                    {
                        data.Add(field.Name);
                        data.Add(Util.GetFieldType(field.Type, field.Attributes));
                        data.Add(field.Size);
                        dataTable.Rows.Add(data.ToArray());
                        data.Clear();
                    }
                    // It also accepts the new rows, so the table does not mark 
                    // them as new.
                    dataTable.AcceptChanges();
                }

                return dataTable;

            }
            finally
            {
                connection.Close();
            }
        }

        public DataTable Queries()
        {
            try
            {
                connection.Open();
                // Queries come from CurrentData rather than CurrentProject, unlike the form,
                // macro, module and report lists in Database.
                return Util.ConvertAllObjects(connection.Application.CurrentData.AllQueries, "Query");

            }
            finally
            {
                connection.Close();
            }

        }
    }

}
