/*
 * Reads storage-related objects of a SQL Server database through SMO and returns them as arrays of
 * string pairs, plus a property snapshot of one full-text catalog. Each public list method passes
 * its optional database name to a private string overload. That overload picks the inherited
 * Database when the name is null or empty, and otherwise looks the name up in
 * SMOConnection.Databases. It then calls a Smo.Database overload that walks the matching
 * collection. Before each walk, SetDefaultInitFields is called on SMOConnection so the listed
 * type's properties arrive with the collection instead of being fetched one object at a time.
 */
using Smo = Microsoft.SqlServer.Management.Smo;
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;
using System.Linq;
using BrideDex.Wrapper.Sql.DataContract.Database.Storage.FullTextCataLog;
using BrideDex.Wrapper.Sql.Utilities;
using BrideDex.Wrapper.Sql.DataContract;
using General = BrideDex.Wrapper.Sql.DataContract.Database.Storage.FullTextCataLog.General;

namespace BrideDex.Wrapper.Sql
{
    public class DatabaseStorage : DatabaseInfo
    {
        /// <summary>
        /// Passes the connection and the optional default database name straight to the
        /// DatabaseInfo constructor, which supplies the SMOConnection and Database members used
        /// below.
        /// </summary>
        public DatabaseStorage(SqlConnection connection, string database = null) : base(connection, database)
        {

        }

        /// <summary>
        /// Each row is {owner, catalog name}; a database with no full-text catalogs yields an empty
        /// array, not null.
        /// </summary>
        public string[][] GetFullTextCatalogs(string database = null)
        {

            return GetFullTextCatalog(database);
        }
        /// <summary>
        /// Each row is {partition function name, scheme name}, taken from the database's partition
        /// schemes.
        /// </summary>
        public string[][] GetParialSchemas(string database = null)
        {

            return GetParialSchema(database);
        }
        /// <summary>
        /// Each row is {number of partitions as text, function name}; for example, a function named
        /// pfYear with 4 partitions gives {"4", "pfYear"}.
        /// </summary>
        public string[][] GetPartialFunctions(string database = null)
        {
            return GetPartialFunction(database);
        }

        /// <summary>
        /// Each row is {owner, stoplist name}.
        /// </summary>
        public string[][] GetFullTextStoplists(string database = null)
        {
            return GetFullTextStoplist(database);
        }


        /// <summary>
        /// Null and empty are both treated as no name and fall back to the inherited Database; any
        /// other string is used as a key into SMOConnection.Databases. The three overloads below
        /// resolve the name the same way.
        /// </summary>
        string[][] GetFullTextCatalog(string database)
        {
            return GetFullTextCatalog((String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database]));
        }
        string[][] GetParialSchema(string database)
        {
            return GetParialSchema((String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database]));
        }
        string[][] GetPartialFunction(string database)
        {
            return GetPartialFunction((String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database]));
        }
        string[][] GetFullTextStoplist(string database)
        {
            return GetFullTextStoplist((String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database]));
        }

        string[][] GetFullTextCatalog(Smo.Database database)
        {
            List<string[]> strings = new List<string[]>();
            // Passing true asks SMO to load every FullTextCatalog property with the collection, so
            // reading Owner per item needs no extra round trip; the setting stays on SMOConnection
            // for later loads of this type.
            SMOConnection.SetDefaultInitFields(typeof(FullTextCatalog), true);
            foreach (FullTextCatalog fullText in database.FullTextCatalogs)
            {
                strings.Add(new string[] { fullText.Owner, fullText.Name });
            }
            return strings.ToArray();

        }
        string[][] GetParialSchema(Smo.Database database)
        {
            List<string[]> strings = new List<string[]>();
            SMOConnection.SetDefaultInitFields(typeof(PartitionScheme), true);
            foreach (PartitionScheme scheme in database.PartitionSchemes)
            {
                // Unlike the other lists, the first element here is the name of the partition
                // function the scheme maps onto, not an owner.
                strings.Add(new string[] { scheme.PartitionFunction, scheme.Name });
            }
            return strings.ToArray();

        }
        string[][] GetPartialFunction(Smo.Database database)
        {
            List<string[]> strings = new List<string[]>();
            SMOConnection.SetDefaultInitFields(typeof(PartitionFunction), true);
            foreach (PartitionFunction function in database.PartitionFunctions)
            {
                strings.Add(new string[] { function.NumberOfPartitions.ToString(), function.Name });
            }
            return strings.ToArray();

        }
        string[][] GetFullTextStoplist(Smo.Database database)
        {
            List<string[]> strings = new List<string[]>();
            SMOConnection.SetDefaultInitFields(typeof(FullTextStopList), true);
            foreach (FullTextStopList stopList in database.FullTextStopLists)
            {
                strings.Add(new string[] { stopList.Owner, stopList.Name });
            }
            return strings.ToArray();

        }


        #region Full Text Catalog

        /// <summary>
        /// Get SQL Full Text Catalog Full Properties. Properties of HTML Document Fields. Select Database and Full Text Catalog.
        /// </summary>
        /// <param name="database">SQL Database Name. [DatabaseStorage.GetDatabases]</param>
        /// <param name="fulltext">Select Full Text Catalog Name. [DatabaseStorage.GetFullTextCatalogs]. Get Available Text Catalogs.</param>
        /// <returns></returns>
        public General GetFullTextCatalogProperties(string database = null, string fulltext = null)
        {
            // The result object is created up front but is returned only when both the database
            // and the catalog are found; every other path throws.
            General catalog = new General();

            // Checked before any server call: a null or empty name throws here instead of falling
            // back to the default Database as the list methods do.
            if (String.IsNullOrEmpty(database))
            {
                throw new ArgumentNullException("Database Is Null Select Any Database");
            }

            var db = SMOConnection.Databases[database];

            if (db != null)
            {
                // The catalog name is checked only after the database is found, so a missing
                // database is reported first even when both arguments are bad.
                if (String.IsNullOrEmpty(fulltext))
                {
                    throw new ArgumentNullException("Catalog Name Is Null,Select any Catalog Name");
                }

                var full_Text = db.FullTextCatalogs[fulltext];

                if (full_Text != null)
                {
                    catalog.UniqueKeyCount = full_Text.UniqueKeyCount;
                    catalog.ItemCount = full_Text.ItemCount;
                    catalog.Owner = full_Text.Owner;
                    catalog.AccentSensitive = full_Text.IsAccentSensitive;
                    catalog.CatalogSize = full_Text.FullTextIndexSize;
                    catalog.DefaultCatalog = full_Text.IsDefault;
                    catalog.Name = full_Text.Name;
                    // PopulationStatus is an enum and is stored as its name text.
                    catalog.Populationstatus = full_Text.PopulationStatus.ToString();
                    catalog.LastPopulationDate = full_Text.PopulationCompletionDate;
                }
                else
                {
                    throw new Exception("Full Text Catalog Name Is Not Found Select Valid Full Text Name");
                }
            }
            else
            {
                throw new Exception("Database Name Is not Found Select Valid Database Name");
            }

            return catalog;

        }

        #endregion

    }
}
