/*
 * Reads synonyms from a SQL Server database through SMO. It can list schema and name pairs, script
 * a single synonym, or fill data contracts with a synonym's general, permission and extended
 * properties. The public list and script methods fall back to the inherited Database when no
 * database name is given, and otherwise look the database up by name in SMOConnection.Databases
 * before delegating to the private overloads. The three property getters share one pattern:
 * require a database name, resolve it, require a synonym name, then scan db.Synonyms for an exact
 * Name match.
 */
using Smo = Microsoft.SqlServer.Management.Smo;
using BrideDex.Wrapper.Sql.DataContract;
using BrideDex.Wrapper.Sql.Utilities;
using Microsoft.SqlServer.Management.Smo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrideDex.Wrapper.Sql
{
    public class Synonym : DatabaseInfo
    {
        /// <summary>
        /// The connection and optional database name go to DatabaseInfo, which supplies the
        /// SMOConnection and Database members used throughout.
        /// </summary>
        public Synonym(System.Data.SqlClient.SqlConnection connection, string database = null)
            : base(connection, database)
        {
        }
        public string[][] GetSynonyms(string database = null)
        {
            return GetSynonyms(String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database]);
        }
        public string GetScript(string synname, string schema = null, string database = null)
        {
            return GetScript(synname, String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database], schema);
        }
        public Synonyms_General GetSynonymsGeneralProperties(string database = null, string synonymname = null)
        {
            Synonyms_General synonyms_General = new Synonyms_General();
            // Unlike GetSynonyms and GetScript, these getters have no fallback to Database, so the
            // null default for database always throws here.
            if (String.IsNullOrEmpty(database))
            {
                throw new ArgumentNullException("Database Name Is Null,Select Any Other Database");
            }
            var db = SMOConnection.Databases[database];
            if (db != null)
            {
                if (String.IsNullOrEmpty(synonymname))
                {
                    throw new ArgumentNullException("Synonym Name Is Null Select Any Synonym Name");
                }
                // The match compares Name only, not schema, so when two schemas hold the same
                // synonym name the last one enumerated overwrites the fields; with no match the
                // returned object keeps its default values.
                foreach (Microsoft.SqlServer.Management.Smo.Synonym sym in db.Synonyms)
                {
                    if (sym.Name == synonymname)
                    {
                        synonyms_General.SynonymName = sym.Name;
                        synonyms_General.SynonymSchema = sym.Schema;
                        synonyms_General.ServerName = sym.BaseServer;
                        synonyms_General.DatabaseName = sym.BaseDatabase;
                        synonyms_General.Schema = sym.BaseSchema;
                        // BaseType is an SMO enum and is stored as its name string.
                        synonyms_General.ObjectType = sym.BaseType.ToString();
                        synonyms_General.ObjectName = sym.BaseObject;
                    }
                }
            }
            else
            {
                throw new Exception("Database Name Is Not Found,Select Valid Database Name");
            }
            return synonyms_General;
        }
        public Synonyms_Permission GetSynonymsPermissionProperties(string database = null, string synonymname = null)
        {
            Synonyms_Permission synonyms = new Synonyms_Permission();
            if (String.IsNullOrEmpty(database))
            {
                throw new ArgumentNullException("Database Name Is Null,Select Any Other Database");
            }
            var db = SMOConnection.Databases[database];
            if (db != null)
            {
                if (String.IsNullOrEmpty(synonymname))
                {
                    throw new ArgumentNullException("Synonym Name Is Null Select Any Synonym Name");
                }
                foreach (Microsoft.SqlServer.Management.Smo.Synonym sym in db.Synonyms)
                {
                    if (sym.Name == synonymname)
                    {
                        synonyms.Owner = sym.Owner;
                        synonyms.SynonymName = sym.Name;

                        // Each entry from EnumObjectPermissions is mapped through
                        // Prmission.GetPermission, and Users_Roles is replaced, not appended, on
                        // each match.
                        synonyms.Users_Roles = sym.EnumObjectPermissions().Select(a => Prmission.GetPermission(a)).ToList();
                    }
                }
            }
            else
            {
                throw new Exception("Database Name Is Not Found,Select Valid Database Name");
            }
            return synonyms;
        }
        public Synonyms_ExtendedProperties GetSynonymsExtendProperties(string database = null, string synonymname = null)
        {
            Synonyms_ExtendedProperties synonyms_Extended = new Synonyms_ExtendedProperties();
            if (String.IsNullOrEmpty(database))
            {
                throw new ArgumentNullException("Database Name Is Null,Select Any Other Database");
            }
            var db = SMOConnection.Databases[database];
            if (db != null)
            {
                if (String.IsNullOrEmpty(synonymname))
                {
                    throw new ArgumentNullException("Synonym Name Is Null Select Any Synonym Name");
                }
                // One list instance is created before the scan and shared, so every assignment to
                // ExtProperties points at this same, growing list.
                List<DataContract.DBExtendedProperties.ExtPropertiesCls> ExtProperties = new List<DataContract.DBExtendedProperties.ExtPropertiesCls>();
                foreach (Microsoft.SqlServer.Management.Smo.Synonym sym in db.Synonyms)
                {
                    if (sym.Name == synonymname)
                    {
                        foreach (Smo.ExtendedProperty ex in sym.ExtendedProperties)
                        {
                            // DatabaseName and Collation are set inside the per-property loop, so
                            // a matching synonym with no extended properties only gets them
                            // through the zero-count check below.
                            synonyms_Extended.DatabaseName = db.Name;
                            synonyms_Extended.Collation = db.Collation;
                            DataContract.DBExtendedProperties.ExtPropertiesCls extPropertiesCls = new DataContract.DBExtendedProperties.ExtPropertiesCls
                            {
                                Name = ex.Name,
                                Value = ex.Value.ToString(),
                            };
                            ExtProperties.Add(extPropertiesCls);
                            synonyms_Extended.ExtProperties = ExtProperties;
                        }
                    }
                    // This check runs for every synonym in the database, not only the matching
                    // one. For example, if synonym A has no properties and the requested B does
                    // not exist, the result still carries DatabaseName, Collation and an empty
                    // list.
                    if (sym.ExtendedProperties.Count == 0)
                    {
                        synonyms_Extended.DatabaseName = db.Name;
                        synonyms_Extended.Collation = db.Collation;
                        synonyms_Extended.ExtProperties = ExtProperties;
                    }
                }
            }
            else
            {
                throw new Exception("Database Name Is Not Found,Select Valid Database Name");
            }
            return synonyms_Extended;
        }

        private string[][] GetSynonyms(Microsoft.SqlServer.Management.Smo.Database database)
        {
            List<string[]> lst = new List<string[]>();
            // Tells SMO to load Schema and Name up front for Synonym objects, so the loop below
            // avoids a separate property fetch per synonym; the setting stays on the shared server
            // object for later loads too.
            SMOConnection.SetDefaultInitFields(typeof(Microsoft.SqlServer.Management.Smo.Synonym), "Schema", "Name");
            foreach (Microsoft.SqlServer.Management.Smo.Synonym Syn in database.Synonyms)
            {
                // Each row is a two-element array in the order schema, then name.
                lst.Add(new string[] { Syn.Schema, Syn.Name });
            }
            return lst.ToArray();
        }
        private string GetScript(string synname, Microsoft.SqlServer.Management.Smo.Database database, string schema = null)
        {
            Microsoft.SqlServer.Management.Smo.Synonym synonym;
            // Without a schema the collection is indexed by name alone; with one, the name and
            // schema pair selects the synonym.
            if (String.IsNullOrEmpty(schema))
            {
                synonym = database.Synonyms[synname];
            }
            else
            {
                synonym = database.Synonyms[synname, schema];
            }
            // Script() yields the synonym's CREATE script lines, which Conversion.ToString joins
            // into the single returned string.
            return BrideDex.Aura.Instruments.Conversion.ToString(synonym.Script());
        }
    }
}
