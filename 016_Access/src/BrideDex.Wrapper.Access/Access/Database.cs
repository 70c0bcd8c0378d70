/*
 * Lists and scripts the objects of an Access database through the Access automation model and its
 * DAO objects. Every method that touches the database opens the shared Connection, reads what it
 * needs and closes it in a finally block, so each call is a full open/close cycle. Forms, Macros,
 * Modules and Reports turn CurrentProject collections into DataTables through
 * Util.ConvertAllObjects. Script dispatches on an upper-case type name. Tables, indexes and
 * relations become Access SQL DDL, a query yields its stored SQL, and forms, modules, reports and
 * macros yield Access's text export.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Office.Interop.Access;
using Microsoft.Office.Interop.Access.Dao;
using DataTable = System.Data.DataTable;
using DataType = Microsoft.Office.Interop.Access.Dao.DataTypeEnum;
using Field = Microsoft.Office.Interop.Access.Dao.Field;

namespace BrideDex.Wrapper.Access
{
    public class Database
    {
        // Private fields
        private readonly Connection connection;

        /// <summary>
        /// Constructor
        /// </summary>
        public Database(Connection connection)
        {
            this.connection = connection;
        }

        public DataTable Forms()
        {
            try
            {
                connection.Open();
                // The collection goes to Util.ConvertAllObjects together with a type label, here
                // "Form". The same pattern repeats with "Macro", "Module" and "Report".
                return Util.ConvertAllObjects(connection.Application.CurrentProject.AllForms, "Form");
            }
            finally
            {
                connection.Close();
            }
        }

        public DataTable Macros()
        {
            try
            {
                connection.Open();
                return Util.ConvertAllObjects(connection.Application.CurrentProject.AllMacros, "Macro");
            }
            finally
            {
                connection.Close();
            }
        }

        public DataTable Modules()
        {
            try
            {
                connection.Open();
                return Util.ConvertAllObjects(connection.Application.CurrentProject.AllModules, "Module");
            }
            finally
            {
                connection.Close();
            }
        }

        public DataTable Reports()
        {
            try
            {
                connection.Open();
                return Util.ConvertAllObjects(connection.Application.CurrentProject.AllReports, "Report");
            }
            finally
            {
                connection.Close();
            }
        }

        public string Script(string[] objectname, string objecttype)
        {
            // Matching is case-sensitive, so "table", like any unknown type, falls to the default
            // and yields an empty string.
            switch (objecttype)
            {
                case "TABLE":
                    return TableScript(objectname[0]);
                case "INDEX":
                    // For indexes, objectname[0] is the index and objectname[1] is the table, so
                    // {"IX_Name", "Customers"} scripts index IX_Name of table Customers. Every
                    // other type reads only objectname[0].
                    return IndexScript(objectname[1],objectname[0]);
                case "RELATION":
                    return RelationScript(objectname[0]);
                case "QUERY":
                    return QueryScript(objectname[0]);
                case "FORM":
                    return ObjectScript(objectname[0], AcObjectType.acForm);
                case "MODULE":
                    return ObjectScript(objectname[0], AcObjectType.acModule);
                case "REPORT":
                    return ObjectScript(objectname[0], AcObjectType.acReport);
                case "MACRO":
                    return ObjectScript(objectname[0], AcObjectType.acMacro);
                default:
                    return "";
            }
        }



        private string IndexScript(string table,string index)
        {
            try
            {
                connection.Open();
                var builder = new StringBuilder();
                // Lookup is by exact name. An unknown table or index leaves the builder empty, and
                // the method returns "".
                var t = connection.Application.CurrentDb().TableDefs.Cast<TableDef>().FirstOrDefault(a => a.Name == table);
                if (t != null)
                {
                    var i = t.Indexes.Cast<Index>().FirstOrDefault(a => a.Name == index);
                    if (i!=null)
                    {
                        // An index produces no text if its name starts with "{" or if it is
                        // flagged Foreign. Relationships are scripted separately by
                        // RelationScript.
                        if (!i.Name.StartsWith("{") && !i.Foreign)
                        {
                            var separator = string.Empty;
                            builder.Append("CREATE ");
                            if (i.Unique)
                            {
                                builder.Append("UNIQUE ");
                            }
                            builder.Append("INDEX ");
                            builder.Append(Util.QuoteObjectName(i.Name));
                            builder.Append(" ON ");
                            builder.Append(Util.QuoteObjectName(t.Name));
                            // Field names are comma-joined with no trailing comma. For example, a
                            // unique primary index over fields A and B of table T yields CREATE
                            // UNIQUE INDEX, the quoted index name, ON, the quoted T, "( " with the
                            // quoted A,B list " )", then " WITH PRIMARY;".
                            builder.Append("( ");
                            foreach (Field field in i.Fields)
                            {
                                builder.Append(separator);
                                builder.Append(Util.QuoteObjectName(field.Name));
                                separator = ",";
                            }
                            builder.Append(" )");
                            // At most one WITH option is written, checked in the order Primary,
                            // IgnoreNulls, Required.
                            if (i.Primary)
                            {
                                builder.Append(" WITH PRIMARY");
                            }
                            else if (i.IgnoreNulls)
                            {
                                builder.Append("WITH IGNORE NULL");
                            }
                            else if (i.Required)
                            {
                                builder.Append(" WITH DISALLOW NULL");
                            }
                            builder.Append(";");
                        }
                    }
                }
                return builder.ToString();
            }
            finally
            {
                connection.Close();
            }
        }

        private string ObjectScript(string name, AcObjectType objectType)
        {
            // GetTempFileName creates an empty file with a unique name, and SaveAsText then writes
            // the object's text export into it.
            var filePath = Path.GetTempFileName();
            try
            {
                connection.Open();
                connection.Application.SaveAsText(objectType, name, filePath);
                return File.ReadAllText(filePath);
            }
            finally
            {
                // The temporary file is deleted even when the export throws, and this happens
                // before the connection is closed.
                File.Delete(filePath);
                connection.Close();
            }
        }

        private string QueryScript(string query)
        {
            try
            {
                connection.Open();
                var sql = string.Empty;
                // An unknown query name returns an empty string rather than throwing.
                var q = connection.Application.CurrentDb().QueryDefs.Cast<QueryDef>().FirstOrDefault(a=>a.Name==query);
                if (q!=null)
                {
                    sql = q.SQL;
                }
                return sql;
            }
            finally
            {
                connection.Close();
            }
        }

        private string RelationScript(string relation)
        {
            try
            {
                connection.Open();
                var builder = new StringBuilder();
                var r = connection.Application.CurrentDb().Relations.Cast<global::Microsoft.Office.Interop.Access.Dao.Relation>().FirstOrDefault(a=>a.Name==relation);
                if (r!=null)
                {
                    builder.Append("ALTER TABLE ");
                    // The constraint is added to the foreign table. Its FOREIGN KEY list uses each
                    // field's ForeignName, while REFERENCES names the primary table (r.Table) with
                    // each field's Name. Both loops walk the same Fields collection, so the two
                    // lists match in length and order.
                    builder.Append(Util.QuoteObjectName(r.ForeignTable));
                    builder.Append(" ADD CONSTRAINT ");
                    builder.Append(Util.QuoteObjectName(r.Name));
                    builder.Append(" FOREIGN KEY ( ");
                    var separator = string.Empty;
                    foreach (Field field in r.Fields)
                    {
                        // foreign column names
                        builder.Append(separator);
                        builder.Append(Util.QuoteObjectName(field.ForeignName));
                        separator = ",";
                    }
                    builder.Append(" ) ");
                    builder.Append("REFERENCES ");
                    builder.Append(Util.QuoteObjectName(r.Table));
                    builder.Append("( ");
                    separator = string.Empty;
                    foreach (Field field in r.Fields)
                    {
                        builder.Append(separator);
                        builder.Append(Util.QuoteObjectName(field.Name));
                        separator = ",";
                    }
                    builder.Append(" )");
                    // Attributes is a bit mask, and each cascade flag is tested on its own. Both
                    // clauses can therefore appear, with update written before delete.
                    if ((r.Attributes & (int)RelationAttributeEnum.dbRelationUpdateCascade) != 0)
                    {
                        builder.Append(" ON UPDATE CASCADE");
                    }
                    if ((r.Attributes & (int)RelationAttributeEnum.dbRelationDeleteCascade) != 0)
                    {
                        builder.Append(" ON DELETE CASCADE");
                    }
                    builder.Append(";");
                }
                return builder.ToString();
            }
            finally
            {
                connection.Close();
            }
        }

        private string TableScript(string table)
        {
            try
            {
                connection.Open();
                var t = connection.Application.CurrentDb().TableDefs.Cast<TableDef>()
                    .FirstOrDefault(a => a.Name == table);

                var builder = new StringBuilder();
                if (t != null)
                {
                    builder.Append("CREATE TABLE ");
                    builder.Append(Util.QuoteObjectName(t.Name));
                    builder.Append(" (");
                    // The counter i places ", " before every field except the first. Each field
                    // then starts on its own line, indented by one space.
                    var i = 0;
                    foreach (Field field in t.Fields)
                    {
                        if (i > 0)
                        {
                            builder.Append(", ");
                        }
                        builder.AppendLine();
                        builder.Append(" ");
                        builder.Append(Util.QuoteObjectName(field.Name));
                        builder.Append(" ");
                        // Util.GetFieldType maps the DAO type and attributes to a type name. Only
                        // a result equal to VARCHAR, compared case-insensitively, gets a length
                        // from field.Size; for example, a Size of 50 gives "VARCHAR(50)".
                        var type = Util.GetFieldType(field.Type, field.Attributes);
                        builder.Append(type);
                        if (type.Equals("VARCHAR", System.StringComparison.OrdinalIgnoreCase))
                        {
                            builder.AppendFormat("({0})", field.Size);
                        }

                        // Required fields get " NOT NULL " with a trailing space, so a following
                        // DEFAULT clause ends up with a double space.
                        if (field.Required)
                        {
                            builder.Append(" NOT NULL ");
                        }
                        // A default is written only when its string form is non-empty. It is
                        // written verbatim, so whatever expression Access stores passes straight
                        // into the DDL.
                        if (field.DefaultValue != null && field.DefaultValue.ToString() != string.Empty)
                        {
                            builder.AppendFormat(" DEFAULT {0}", field.DefaultValue);
                        }

                        i++;
                    }
                    // The closing parenthesis goes on its own line. A table with no fields still
                    // yields "CREATE TABLE <name> (", a line break and ");".
                    builder.AppendLine();
                    builder.Append(");");
                }
                return builder.ToString();
            }
            finally
            {
                connection.Close();
            }
        }
    }
}
