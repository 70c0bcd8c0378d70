/*
 * Serializable page of a table: column metadata plus rows whose cells refer to columns by Order,
 * read by name through GetColumnValue.
 */
namespace BrideDex.Aura.Response
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    [DataContract]
    public class Table
    {
        public Table()
        {
            Columns = new List<Column>();
            Rows = new List<Row>();
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public List<Column> Columns { get; set; }

        [DataMember]
        public List<Row> Rows { get; set; }

        [DataMember]
        public int CurrentPage { get; set; }

        [DataMember]
        public int TotalPages { get; set; }

        public object GetColumnValue(Row row, string columnName)
        {
            // The Single lookup runs inside the lambda once per cell and throws if no column or
            // several columns have that name; for a row with no cells it never runs, so null is
            // returned instead.
            RowColumn rowColumn = row.Columns.FirstOrDefault(a => a.Column == Columns.Single(b => b.Name == columnName).Order);
            if (rowColumn == null)
            {
                return null;
            }
            else
            {
                return rowColumn.Value;
            }
        }
    }
}
