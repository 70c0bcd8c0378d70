/*
 * Builds Oracle DDL text from Column lists. Create writes a full CREATE TABLE, while Alter
 * compares existing columns with new ones and writes ALTER TABLE statements. Both use Script to
 * render one column definition and PrimaryKeyScript to render the key constraint. Alter also
 * compares two PrimaryKeyScript outputs to detect a key change. Alter links a new column to an
 * existing one only through the new column's OldName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BrideDex.Wrapper.Oracle.Model;

namespace BrideDex.Wrapper.Oracle.Utilities
{
    /// <summary>
    /// Script the ddl
    /// </summary>
    public static class TableScripter
    {
        /// <summary>
        /// Script alter changes for existing table
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="schema"></param>
        /// <param name="existColumns"></param>
        /// <param name="newColumns"></param>
        /// <param name="table"></param>
        /// <returns></returns>
        public static string Alter(string tableName, string schema, List<Column> existColumns, List<Column> newColumns,
           Table table)
        {
            StringBuilder sb = new StringBuilder();
            // Each statement starts with this prefix on its own line and ends with a semicolon, in
            // the order: drop key, drop columns, add, rename, modify, add key.
            string deltaAlter = string.Format("ALTER TABLE {0}.{1}", schema, tableName);

            //Script primary key change
            List<Column> existKeys = existColumns.Where(a => a.IsPrimaryKey).ToList();
            List<Column> newKeys = newColumns.Where(a => a.IsPrimaryKey).ToList();

            // A key change is found by comparing rendered constraint text, so adding, removing,
            // renaming or reordering key columns all count; for example, keys [ID] and [ID,CODE]
            // differ. The old constraint name comes from the Table argument, and that constraint
            // is dropped before any column statement.
            if (PrimaryKeyScript(existKeys, tableName) != PrimaryKeyScript(newKeys, tableName))
            {
                if (existKeys.Any())
                {
                    string pkName = table.GetPrimaryKeyConstraintName(tableName, schema);
                    sb.AppendLine(deltaAlter);
                    sb.AppendFormat("DROP CONSTRAINT {0};", pkName);
                    sb.AppendLine();
                }
            }
            //Drop old column that not present in new
            foreach (Column columnToDrop in existColumns.Where(a => !newColumns.Any(b => b.OldName != null && b.OldName.Equals(a.Name, StringComparison.OrdinalIgnoreCase))).ToList())
            {
                // An existing column is kept only if some new column's OldName matches its name,
                // ignoring case; otherwise it is dropped, even when a new column has the same
                // Name.
                sb.AppendLine(deltaAlter);
                sb.AppendFormat("DROP COLUMN {0};", columnToDrop.Name);
                sb.AppendLine();
            }

            //Add new columns added
            foreach (Column columnToAdd in newColumns.Where(a => string.IsNullOrEmpty(a.OldName) && !existColumns.Any(b => b.Name.Equals(a.Name, StringComparison.OrdinalIgnoreCase))).ToList())
            {
                // A column is added only when its OldName is null or empty and its Name matches no
                // existing column, ignoring case.
                sb.AppendLine(deltaAlter);
                sb.AppendFormat("ADD ({0});", Script(columnToAdd, null));
                sb.AppendLine();
            }

            //Modify
            var join = existColumns.Join(newColumns,
                 existing => existing.Name,
                 newColumn => newColumn.OldName,
                 (existing, newColumn) =>
                 new
                 {
                     Existing = existing,
                     New = newColumn

                 }).ToList();

            // The join matches existing Name with new OldName by exact, case-sensitive equality.
            // One pair can appear in both lists, which gives a RENAME followed by a MODIFY.
            var renameColumns = join.Where(a => a.Existing.CompareName(a.New)).Select(a => a.New).ToList();
            var columnsToMigrate = join.Where(a => a.Existing.CompareProperties(a.New)).Select(a => a.New).ToList();
            foreach (Column columnToRename in renameColumns)
            {
                sb.AppendLine(deltaAlter);
                sb.AppendFormat("RENAME COLUMN {0} TO {1};", columnToRename.OldName, columnToRename.Name);
                sb.AppendLine();
            }

            foreach (Column column in columnsToMigrate)
            {
                sb.AppendLine(deltaAlter);
                // Single throws if several existing columns share this name. Passing the existing
                // column makes Script leave out nullability unless it changed, and the new Name is
                // valid here because the RENAME statements come first.
                sb.AppendFormat("MODIFY ({0});", Script(column, existColumns.Single(column1 => column1.Name == column.OldName)));
                sb.AppendLine();
            }


            //Add new key
            if (PrimaryKeyScript(existKeys, tableName) != PrimaryKeyScript(newKeys, tableName))
            {
                // The key is added last, so its column list refers to columns that have already
                // been renamed or added; with no new keys, only the drop is emitted.
                if (newKeys.Any())
                {
                    sb.AppendLine(deltaAlter);
                    sb.AppendFormat("ADD {0};", PrimaryKeyScript(newKeys, tableName));
                    sb.AppendLine();
                }
                sb.AppendLine();
            }

            if (sb.Length > 0)
            {
                return sb.ToString();
            }
            return string.Empty;
        }


        /// <summary>
        /// Script a new table for user defined columns
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="schema"></param>
        /// <param name="columns"></param>
        /// <returns></returns>
        public static string Create(string tableName, string schema, List<Column> columns)
        {
            StringBuilder sb = new StringBuilder();
            // Script gets no old column here, so nullability is always written. Example: ID NUMBER
            // with precision 10 and scale 0 as the key, plus NAME VARCHAR2 of length 50, give two
            // tab-indented definitions separated by commas, then the CONSTRAINT line and ")", with
            // no semicolon.
            sb.Append("CREATE TABLE");
            sb.AppendFormat(" {0}.{1} ( ", schema, tableName);
            sb.AppendLine();
            int columnCounter = 0;

            foreach (Column c in columns)
            {
                if (columnCounter > 0)
                {
                    sb.AppendLine(",");
                }
                sb.Append("\t\t");
                sb.Append(Script(c, null));
                columnCounter++;
            }

            var keys = columns.Where(a => a.IsPrimaryKey == true).ToList();
            if (keys.Any())
            {
                sb.AppendLine(",");
                sb.Append("\t\t");
                sb.AppendLine(PrimaryKeyScript(keys.ToList(), tableName));
            }
            sb.AppendLine(")");

            return sb.ToString();
        }

        /// <summary>
        /// The list-based helpers return true when type equals a listed name, ignoring case; a null
        /// type gives false.
        /// </summary>
        public static bool IsBinary(string type)
        {
            var arr = new List<string> {
                "binary",
                "varbinary",
                "blob",
                "tinyblob",
                "longblob"
            };
            return arr.Any(
                a => a.Equals(type, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsDateTime(string type)
        {
            var arr = new List<string> {
                "date",
                "timestamp"
            };
            return arr.Any(
                a => a.Equals(type, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsDecimal(string type)
        {
            var arr = new List<string> {
                "NUMBER",
                "NUMERIC",
                "FLOAT",
                "DEC",
                "DECIMAL",
                "REAL",
                "DOUBLE PRECISION"
            };
            return arr.Any(
                a => a.Equals(type, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsInt(string type)
        {
            var arr = new List<string> {
                "INT",
                "INTEGER",
                "SMALLINT"
            };
            return arr.Any(
                a => a.Equals(type, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsText(string type)
        {
            var arr = new List<string> {
                "text",
                "tinytext",
                "mediumtext",
                "longtext",
                "bit"
            };
            return arr.Any(
                a => a.Equals(type, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsTimeStamp(string type)
        {
            // Unlike the list-based helpers, this calls Equals on type itself, so a null type
            // throws.
            return type.Equals("timestamp", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsVarChar(string type)
        {
            var arr = new List<string> {
                "char",
                "varchar2",
                "nchar",
                "nvarchar2"
            };
            return arr.Any(
                a => a.Equals(type, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Script for primary keys
        /// </summary>
        /// <param name="keys"></param>
        /// <param name="table"></param>

        public static string PrimaryKeyScript(List<Column> keys, string table)
        {
            // Produces text such as CONSTRAINT ORDERS_PK PRIMARY KEY (ID,CODE) ENABLE, with key
            // names joined in list order.
            StringBuilder script = new StringBuilder();

            script.AppendFormat("CONSTRAINT {0}_PK ", table);
            script.AppendFormat("PRIMARY KEY (");
            script.Append(string.Join(",", keys.Select(b => b.Name)));
            script.Append(") ENABLE");

            return script.ToString();
        }

        /// <summary>
        /// Script the column
        /// </summary>
        /// <param name="column"></param>
        /// <param name="oldColumn">If present, nullability is scripted only when it changed</param>
        /// <returns></returns>
        public static string Script(this Column column, Column oldColumn)
        {
            // Writes the name, the upper-cased type, an optional length, precision and scale, the
            // default and nullability, in that order. Example: AMOUNT as NUMBER with precision 10,
            // scale 2, length 0, not nullable, gives AMOUNT NUMBER(10,2) NOT NULL.
            StringBuilder script = new StringBuilder();
            script.AppendFormat("{0}", column.Name);
            script.Append(" ");
            script.Append(column.Type.ToUpperInvariant());

            // Character types with a zero length throw. Any nonzero MaxLength is appended whatever
            // the type, so VARCHAR2 with 50 gives VARCHAR2(50).
            if (column.MaxLength == 0 && IsVarChar(column.Type))
            {
                throw new Exception(string.Format("Column {0} length is invalid", column.Name));
            }
            if (column.MaxLength != 0)
            {
                script.AppendFormat("({0})", column.MaxLength);
            }

            if (IsDecimal(column.Type))
            {
                // FLOAT gets a precision only when it is positive, REAL and DOUBLE PRECISION get
                // neither value, and the other decimal names always get (precision,scale), which
                // is (0,0) when unset.
                if (column.Type.Equals("FLOAT", StringComparison.OrdinalIgnoreCase))
                {
                    if (column.Precision > 0)
                    {
                        script.AppendFormat("({0})", column.Precision);
                    }
                }
                else if (column.Type.Equals("REAL", StringComparison.OrdinalIgnoreCase) || column.Type.Equals("DOUBLE PRECISION", StringComparison.OrdinalIgnoreCase))
                {
                    //No need of scale or precision
                }
                else
                    script.AppendFormat("({0},{1})", column.Precision, column.Scale);
            }

            if (!string.IsNullOrEmpty(column.Default))
            {
                // The default is inserted verbatim, so string literals must already carry their
                // quotes.
                script.AppendFormat(" DEFAULT {0}", column.Default);
            }

            // On a modify, an unchanged nullability clause is left out; new columns always get
            // one.
            if (oldColumn == null || oldColumn.IsNullable != column.IsNullable)
            {
                script.Append(column.IsNullable ? " NULL" : " NOT NULL");
            }

            return script.ToString();
        }
    }
}
