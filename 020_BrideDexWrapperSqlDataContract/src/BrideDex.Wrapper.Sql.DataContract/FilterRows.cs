/*
 * Groups the pieces of a row filter: tables, columns, filtered tables, where clauses and a
 * FilterStatements text. The list holders keep their names in lists, while FilteredTables and
 * FilterClauseWhere hold one string each.
 */
using System.Collections.Generic;

namespace BrideDex.Wrapper.Sql.DataContract
{
    public class FilterRows
    {

        /// <summary>
        /// These fields have no initializer, so each FilterRows list is null until a caller assigns
        /// it.
        /// </summary>
        private List<FilterTable> pvtfiltertable;
        private List<ColumnsTable> pvtcoltable;
        private List<FilteredTables> pvtfilteredtables;
        private List<FilterClauseWhere> pvtfilterclause;

        public List<FilterTable> Table { get { return pvtfiltertable; } set { pvtfiltertable = value; } }
        public List<ColumnsTable> Columns { get { return pvtcoltable; } set { pvtcoltable = value; } }
        public List<FilteredTables> FilteredTables { get { return pvtfilteredtables; } set { pvtfilteredtables = value; } }
        public List<FilterClauseWhere> Filter_Clause { get { return pvtfilterclause; } set { pvtfilterclause = value; } }

        public string FilterStatements { get; set; }
    }

    public class FilterClauseWhere
    {
        public string FilterClause;
    }

    public class FilterTable
    {
        /// <summary>
        /// Starts empty, unlike the FilterRows lists, so names can be added right after
        /// construction.
        /// </summary>
        public List<string> TableName = new List<string>();
    }

    public class ColumnsTable
    {
        public List<string> ColumnName = new List<string>();
    }

    /// <summary>
    /// Pairs a source object and owner with empty ColName and Name lists; FilterRows does not
    /// reference it.
    /// </summary>
    public class GetTableName
    {
        public string SourceObjectName { get; set; }
        public string OwnerName { get; set; }
        public List<string> ColName = new List<string>();
        public List<string> Name = new List<string>();
    }
    public class FilteredTables
    {
        public string TableName;
    }
}
