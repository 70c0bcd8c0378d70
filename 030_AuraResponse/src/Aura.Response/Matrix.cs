/*
 * Serializable data contracts for tabular results: a Matrix holds Tables, each Table lists Columns
 * and Rows, and each Row holds RowColumn cells. A cell is linked to its column by matching
 * RowColumn.Column with Column.Order, and GetColumnValue uses that link to fetch a value by column
 * name. MatrixDataSet carries a DataSet result instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;

namespace BrideDex.Aura.Response
{
    [DataContract]
    public class Matrix : Base
    {
        [DataMember]
        public List<Table> Tables { get; set; }

        public Matrix()
        {
            Tables = new List<Table>();
        }
    }

    [DataContract]
    public class MatrixDataSet : Base
    {
        [DataMember]
        public System.Data.DataSet Result { get; set; }
    }

    [DataContract]
    public class Row
    {
        [DataMember]
        public int Order { get; set; }
        [DataMember]
        public List<RowColumn> Columns { get; set; }

        public Row()
        {
            Columns = new List<RowColumn>();
        }

    }

    [DataContract]
    public class RowColumn
    {
        [DataMember]
        public int Column { get; set; }
        [DataMember]
        public object Value { get; set; }
    }

    [DataContract]
    public class Table
    {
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


        public Table()
        {
            Columns = new List<Column>();
            Rows = new List<Row>();
        }

        public object GetColumnValue(Row row, string columnName)
        {
            // Single throws if no column, or more than one, has the name, but only when the row
            // has cells; FirstOrDefault yields null when no cell matches.
            var colunaRetorno = row.Columns.FirstOrDefault(a => a.Column == this.Columns.Single(b => b.Name == columnName).Order);
            // A missing cell and a cell holding null both return null.
            return colunaRetorno != null ? colunaRetorno.Value : null;
        }

    }

}
