/*
 * Serves schema-level Oracle metadata by token. Each method resolves the token with
 * Connection.GetDatabase, runs the wrapper query of the same name and attaches display headers
 * with AssignHeader. Table.Columns reads COLUMN_NAME after calling AssignHeader, so the headers do
 * not replace the queried column names. Each header list still has to be kept in step with its
 * wrapper query.
 */
using BrideDex.Aura.Instruments;
using System.Data;

namespace BrideDex.Bridge.Oracle
{
    public class Database
    {
        public static System.Data.DataTable Triggers(string token, string owner)
        {
            return Connection.GetDatabase(token: token).Triggers(owner: owner).AssignHeader(fieldNames:
                new[]
                {
                    "Name",
                    "Owner",
                    "Type",
                    "TriggeringEvent",
                    "Status"
                });
        }

        /// <summary>
        /// Dependencies and References both take the object name oname plus owner and share one
        /// six-label header; the last three labels describe the referenced object.
        /// </summary>
        public static System.Data.DataTable Dependencies(string token, string oname, string owner)
        {
            return Connection.GetDatabase(token: token).Dependencies(oname: oname, owner: owner).AssignHeader(fieldNames:
                new[]
                {
                    "Name",
                    "Owner",
                    "Type",
                    "Ref.Owner",
                    "Ref.Name",
                    "Ref.Type"
                });
        }

        public static System.Data.DataTable References(string token, string oname, string owner)
        {
            return Connection.GetDatabase(token: token).References(oname: oname, owner: owner).AssignHeader(fieldNames:
                new[]
                {
                    "Name",
                    "Owner",
                    "Type",
                    "Ref.Owner",
                    "Ref.Name",
                    "Ref.Type"
                });
        }

        public static System.Data.DataTable Types(string token, string owner)
        {
            return Connection.GetDatabase(token: token).Types(owner: owner).AssignHeader(fieldNames:
                new[]
                {
                    "Name",
                    "Code",
                    "Attributes",
                    "Methods"
                });
        }

        public static System.Data.DataTable Sequences(string token, string owner)
        {
            return Connection.GetDatabase(token: token).Sequences(owner: owner).AssignHeader(fieldNames:
                new[]
                {
                    "Name",
                    "Min Value",
                    "Max Value",
                    "Increment",
                    "Last Number"
                });
        }

        public static System.Data.DataTable Synonyms(string token, string owner)
        {
            return Connection.GetDatabase(token: token).Synonyms(owner: owner).AssignHeader(fieldNames:
                new[]
                {
                    "Name",
                    "Table Owner",
                    "Table Name"
                });
        }

        /// <summary>
        /// Script is passed straight through without AssignHeader, so its columns keep whatever
        /// names the wrapper returns.
        /// </summary>
        public static System.Data.DataTable Script(string token, string name, string schema, string type)
        {
            return Connection.GetDatabase(token: token).Script(name: name, schema: schema, type: type);
        }

        /// <summary>
        /// Lists every index for owner rather than per table. Table.Indexes narrows the list by
        /// table and labels the tablespace "Table Space" instead of "TableSpace".
        /// </summary>
        public static System.Data.DataTable Indexes(string token, string owner)
        {
            return Connection.GetDatabase(token: token).Indexes(owner: owner).AssignHeader(fieldNames:
                new[]
                {
                    "Name",
                    "Type",
                    "Unique",
                    "Owner",
                    "TableSpace"
                });
        }

        /// <summary>
        /// Uses the same three labels as Table.IndexColumns; the index is identified by its name
        /// and owner only.
        /// </summary>
        public static System.Data.DataTable IndexColumns(string token, string index, string owner)
        {
            return Connection.GetDatabase(token: token).IndexColumns(index: index, owner: owner).AssignHeader(fieldNames:
                new[]
                {
                    "Name",
                    "Position",
                    "Descend"
                });
        }
    }
}
