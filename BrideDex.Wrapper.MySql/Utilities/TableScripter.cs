/*
 * Builds MySQL table DDL text from Column objects. Create scripts every column plus an optional
 * primary key, and Alter compares an existing column list with an edited one to produce a single
 * ALTER TABLE. Both use Script for each column definition and ExecuteQuery.Quote for every
 * identifier, so two columns count as equal only when their whole scripted lines match. Nothing
 * here runs against a database; callers receive the text.
 */
using BrideDex.Wrapper.MySql.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BrideDex.Wrapper.MySql.Utilities
{
    /// <summary>
    /// Turns column definitions into MySQL's CREATE TABLE and ALTER TABLE statements.
    /// </summary>
    public static class TableScripter
    {
        // enum and set are left out: a column the client sends carries no list of their values
        public static readonly string[] DataTypes =
        {
            "bigint", "binary", "bit", "blob", "char", "date", "datetime", "decimal", "double", "float", "int",
            "longblob", "longtext", "mediumblob", "mediumint", "mediumtext", "smallint", "text", "time",
            "timestamp", "tinyblob", "tinyint", "tinytext", "varbinary", "varchar", "year"
        };

        /// <summary>
        /// These types need a length in parentheses, and Script throws when one of them has no
        /// positive MaxLength.
        /// </summary>
        private static readonly string[] LengthTypes = { "char", "varchar", "binary", "varbinary" };
        private static readonly string[] DecimalTypes = { "decimal", "numeric" };

        /// <summary>
        /// Column lines keep their list order, and the primary key clause goes last, listing key
        /// columns in list order. For an int key id and a varchar(50) name, the body is the id
        /// line, the name line, then PRIMARY KEY (id), joined by commas and newlines.
        /// </summary>
        public static string Create(string tableName, string schema, List<Column> columns)
        {
            var lines = columns.Select(Script).ToList();
            var keys = columns.Where(a => a.IsPrimaryKey).ToList();
            if (keys.Any())
            {
                lines.Add(PrimaryKeyScript(keys));
            }
            return $"CREATE TABLE {Name(schema, tableName)} (\n    {string.Join(",\n    ", lines)}\n)";
        }

        /// <summary>
        /// Columns are matched only through OldName. A new column keeps an existing one by naming
        /// it there, and a new column with an empty OldName is always added. The result is an empty
        /// string when nothing differs.
        /// </summary>
        public static string Alter(string tableName, string schema, List<Column> existColumns, List<Column> newColumns)
        {
            var clauses = new List<string>();
            var existKeys = existColumns.Where(a => a.IsPrimaryKey).ToList();
            var newKeys = newColumns.Where(a => a.IsPrimaryKey).ToList();
            // Keys are compared by their scripted text, so reordering key columns or renaming one
            // counts as a change. Two empty key lists give the same text, so they count as no
            // change.
            var keysChanged = PrimaryKeyScript(existKeys) != PrimaryKeyScript(newKeys);
            // The old key is dropped first so the columns it covers can then be dropped or
            // changed. The new key is added last, after every column it names exists.
            if (keysChanged && existKeys.Any())
            {
                clauses.Add("DROP PRIMARY KEY");
            }
            // An existing column survives only if some new column names it in OldName, compared
            // ignoring case.
            foreach (var column in existColumns.Where(a => !newColumns.Any(b => Same(b.OldName, a.Name))))
            {
                clauses.Add("DROP COLUMN " + Quote(column.Name));
            }
            foreach (var column in newColumns.Where(a => string.IsNullOrEmpty(a.OldName)))
            {
                clauses.Add("ADD COLUMN " + Script(column));
            }
            foreach (var column in newColumns.Where(a => !string.IsNullOrEmpty(a.OldName)))
            {
                // Single throws when OldName matches no existing column, or when it matches more
                // than one ignoring case.
                var exist = existColumns.Single(a => Same(a.Name, column.OldName));
                // Renamed gives the new definition the existing name, so the second test sees only
                // type, size, nullability, default and auto-increment. A pure case change such as
                // Qty to qty counts as the same name and produces no clause.
                if (!Same(exist.Name, column.Name) || Script(exist) != Script(Renamed(column, exist.Name)))
                {
                    clauses.Add($"CHANGE COLUMN {Quote(column.OldName)} {Script(column)}");
                }
            }
            if (keysChanged && newKeys.Any())
            {
                clauses.Add("ADD " + PrimaryKeyScript(newKeys));
            }
            return clauses.Any() ? $"ALTER TABLE {Name(schema, tableName)}\n    {string.Join(",\n    ", clauses)}" : string.Empty;
        }

        /// <summary>
        /// Writes the quoted name, the upper-cased type, the size, nullability, the default and
        /// AUTO_INCREMENT, in that order. A varchar with MaxLength 50, nullable, with Default 'x'
        /// in quotes, gives the name followed by VARCHAR(50) NULL DEFAULT 'x'.
        /// </summary>
        public static string Script(Column column)
        {
            var script = new StringBuilder(Quote(column.Name)).Append(' ').Append(column.Type.ToUpperInvariant());
            if (LengthTypes.Contains(column.Type, StringComparer.OrdinalIgnoreCase))
            {
                if (column.MaxLength <= 0)
                {
                    throw new Exception($"Column {column.Name} length is invalid");
                }
                script.AppendFormat("({0})", column.MaxLength);
            }
            else if (DecimalTypes.Contains(column.Type, StringComparer.OrdinalIgnoreCase))
            {
                // Precision and scale are written as given, with no check like the one for
                // lengths.
                script.AppendFormat("({0},{1})", column.Precision, column.Scale);
            }
            script.Append(column.IsNullable ? " NULL" : " NOT NULL");
            // The default is appended verbatim, so string literals must arrive already quoted. An
            // empty default, or the word NULL in any case, writes no DEFAULT clause.
            if (!string.IsNullOrEmpty(column.Default) && !column.Default.Equals("NULL", StringComparison.OrdinalIgnoreCase))
            {
                script.Append(" DEFAULT ").Append(column.Default);
            }
            if (column.AutoIncrement)
            {
                script.Append(" AUTO_INCREMENT");
            }
            return script.ToString();
        }

        private static string PrimaryKeyScript(List<Column> keys) =>
            $"PRIMARY KEY ({string.Join(", ", keys.Select(a => Quote(a.Name)))})";

        /// <summary>
        /// This copy is only compared as text. IsPrimaryKey is left out, and Script never reads it.
        /// </summary>
        private static Column Renamed(Column column, string name) => new Column
        {
            Name = name, Type = column.Type, MaxLength = column.MaxLength, Precision = column.Precision, Scale = column.Scale,
            IsNullable = column.IsNullable, Default = column.Default, AutoIncrement = column.AutoIncrement
        };

        /// <summary>
        /// The comparison is ordinal and case-insensitive, and two nulls count as the same.
        /// </summary>
        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        private static string Name(string schema, string table) => $"{Quote(schema)}.{Quote(table)}";

        private static string Quote(string name) => ExecuteQuery.Quote(name);
    }
}
