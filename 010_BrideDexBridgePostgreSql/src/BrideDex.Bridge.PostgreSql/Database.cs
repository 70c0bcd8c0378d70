/*
 * Exposes catalogue queries for a PostgreSQL session token: databases, schemas, triggers, indexes,
 * sequences, domains and scripted objects. Each method resolves the token through
 * Connection.GetDatabase, which builds a fresh wrapper on a new connection. It then runs the
 * matching wrapper query and relabels the resulting columns with AssignHeader. A token that no
 * longer resolves throws before any query runs, and Script is the one method that returns the
 * wrapper's table without relabelling.
 */
using BrideDex.Aura.Instruments;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Linq;

namespace BrideDex.Bridge.PostgreSql
{
    public class Database
    {
        public static DataTable Databases(string token)
        {
            return Connection.GetDatabase(token).Databases().AssignHeader(
                new string[] 
                {
                    "Database"
                }
            );
        }

        public static DataTable Schemas(string token, string db)
        {
            return Connection.GetDatabase(token).Schemas(db).AssignHeader(
                new string[] 
                {
                    "Schema"
                }
            );
        }

        public static DataTable Triggers(string token, string db, string schema)
        {
            return Connection.GetDatabase(token).Triggers(db, schema).AssignHeader(
                new string[] 
                {
                    "Name", "Schema", "EventManipulation", "EventObjectTable"
                }
            );
        }

        /// <summary>
        /// Each element of the keys array is cast to string to form the name list passed to the
        /// wrapper, and a null keys array makes Select throw ArgumentNullException. No AssignHeader
        /// call follows, so the column names are whatever the wrapper produced.
        /// </summary>
        public static DataTable Script(string token, string db, JArray keys, string schema, string type)
        {
            return Connection.GetDatabase(token).Script(db, keys.Select(b => (string)b).ToArray(), schema, type);
        }

        public static DataTable Indexes(string token, string db, string schema)
        {
            return Connection.GetDatabase(token).Indexes(db, schema).AssignHeader(
                new string[] 
                {
                    "Name", "Table"
                }
            );
        }

        /// <summary>
        /// Passes only db, index and table to the wrapper, with no schema argument.
        /// </summary>
        public static DataTable IndexColumns(string token, string db, string index, string table)
        {
            return Connection.GetDatabase(token).IndexColumns(db, index, table).AssignHeader(
                new string[] 
                {
                    "Column"
                }
            );
        }

        public static DataTable Sequences(string token, string db, string schema)
        {
            return Connection.GetDatabase(token).Sequences(db, schema).AssignHeader(
                new string[] 
                {
                    "Name", "Increment", "Next Value"
                }
            );
        }

        public static DataTable Domains(string token, string db, string schema)
        {
            return Connection.GetDatabase(token).Domains(db, schema).AssignHeader(
                new string[] 
                {
                    "Name", "Type"
                }
            );
        }

        /// <summary>
        /// The domain name comes before the schema, both in this method's parameters and in the
        /// wrapper call.
        /// </summary>
        public static DataTable DomainConstraints(string token, string db, string domain, string schema)
        {
            return Connection.GetDatabase(token).DomainConstraints(db, domain, schema).AssignHeader(
                new string[] 
                {
                    "Name", "Schema"
                }
            );
        }
    }
}
