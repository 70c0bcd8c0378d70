/*
 * Reads SQL Server type metadata through SMO: system data types, user-defined alias data types,
 * CLR user-defined types, user-defined table types and XML schema collections, along with the
 * scripts, properties, columns, keys, checks and indexes of table types. Each public method takes
 * an optional database name. Null or empty selects the inherited Database; any other name is
 * looked up in SMOConnection.Databases. Listing methods pass the resolved Smo.Database to private
 * overloads, which narrow the fields SMO preloads and then collect names. Detail methods copy SMO
 * object properties into data-contract objects that are built fresh on every call.
 */
using Smo = Microsoft.SqlServer.Management.Smo;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.SqlServer.Management.Smo;
using BrideDex.Wrapper.Sql.DataContract;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql.DataContract.Programmability;
using BrideDex.Wrapper.Sql.DataContract.Table;
using BrideDex.Wrapper.Sql.Utilities;

namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// A group of methods that interact with SQL datatypes, Schemas and XMLCollections
    /// </summary>
    public class Types:DatabaseInfo
    {
        /// <summary>
        /// Initializes a new instance of Types
        /// </summary>
        public Types(SqlConnection connection, string database = null):base(connection,database:database)
        {}

        /// <summary>
        /// list of the system datatypes
        /// </summary>
        public String[] GetSystemDataTypes(string database = null)
        {
            // The names come from the server-level SMOConnection.SystemDataTypes collection, in
            // the order SMO enumerates them.
            return GetSystemDataTypes(string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database]);
        }

        /// <summary>
        /// Returns one two-element array per user-defined alias data type, schema first and name
        /// second, for example {"dbo", "Phone"}.
        /// </summary>
        public String[][] GetUserDefinedDataTypes(string database = null)
        {
            return GetUserDefinedDataTypes(string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database]);
        }
        /// <summary>
        /// Same shape as GetUserDefinedDataTypes, with one {schema, name} pair per user-defined
        /// table type.
        /// </summary>
        public String[][] GetUserDefinedTableTypes(string database = null)
        {
            return GetUserDefinedTableTypes(string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database]);
        }

        /// <summary>
        /// Same {schema, name} pairs, taken from the database's CLR user-defined types collection.
        /// </summary>
        public String[][] GetUserDefinedTypes(string database = null)
        {
            return GetUserDefinedTypes(string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database]);
        }
        /// <summary>
        /// Unlike the other listings, this returns only the collection names, without their schema.
        /// </summary>
        public String[] GetXMLSchemaCollections(string database = null)
        {
            return GetXMLSchemaCollections(string.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database]);
        }


        /// <summary>
        /// With no schema the collection is indexed by name alone; with a schema the two-key
        /// indexer picks the type in that schema, which matters when two schemas hold types with
        /// the same name. Script() returns the CREATE statements as a string collection, which
        /// Conversion.ToString turns into the single returned string.
        /// </summary>
        public String GetUserDefinedDataTypeScript(string tname, string schema = null, string database = null)
        {
            Smo.Database db = String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
            // An unknown name makes the SMO indexer return null, so the Script call below then
            // throws a NullReferenceException.
            UserDefinedDataType udt = String.IsNullOrEmpty(schema) ? db.UserDefinedDataTypes[tname] : db.UserDefinedDataTypes[tname, schema];
            return Conversion.ToString(udt.Script());
        }
        public String GetUserDefinedTypeScript(string tname, string schema = null, string database = null)
        {
            Smo.Database db = String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
            // Same lookup as the alias data type script, but against the CLR user-defined types
            // collection.
            UserDefinedType udt = String.IsNullOrEmpty(schema) ? db.UserDefinedTypes[tname] : db.UserDefinedTypes[tname, schema];
            return Conversion.ToString(udt.Script());
        }
        public String GetUserDefinedTableTypeScript(string tname, string schema = null, string database = null)
        {
            Smo.Database db = String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
            // Same lookup pattern, against the user-defined table types collection.
            UserDefinedTableType udt = String.IsNullOrEmpty(schema) ? db.UserDefinedTableTypes[tname] : db.UserDefinedTableTypes[tname, schema];
            return Conversion.ToString(udt.Script());
        }
        public UserDefinedDataTypeProperties GetUserDefinedDataTypeProperties(string type, string database = null)
        {
            DBExtendedProperties prop = new DBExtendedProperties();
            List<DBExtendedProperties.ExtPropertiesCls> li = new List<DBExtendedProperties.ExtPropertiesCls>();
            Smo.Database database1 = String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
            // The type is looked up by name only, so this method has no schema parameter to choose
            // between same-named types.
            UserDefinedDataType udt = database1.UserDefinedDataTypes[type];
            var udtprop = new UserDefinedDataTypeProperties();
            udtprop.ExtendedProperties = new List<DBExtendedProperties>();
            udtprop.Name = udt.Name;
            udtprop.DataType = udt.SystemType;
            udtprop.Default = udt.Default;
            udtprop.Length = udt.Length;
            udtprop.Rule = udt.Rule;
            udtprop.Schema = udt.Schema;
            udtprop.AllowNulls = udt.Nullable;
            udtprop.Precission = udt.NumericPrecision;
            // Storage is derived as Length plus one, so a type with Length 10 reports Storage 11.
            udtprop.Storage = udt.Length + 1;
            
            // One DBExtendedProperties object and one list are shared by every pass. Each extended
            // property is appended to li, and Contains finds the same prop instance after the
            // first pass, so it is added only once. The result is a single entry whose
            // ExtProperties holds every property; with three properties, the list holds one entry
            // carrying three name/value pairs.
            foreach (Smo.ExtendedProperty ex in udt.ExtendedProperties)
            {
                prop.DatabaseName = database1.Name;
                prop.Collation = database1.Collation;
                li.Add(new DBExtendedProperties.ExtPropertiesCls()
                {
                    Name = ex.Name,
                    Value = ex.Value.ToString()
                });
                prop.ExtProperties = li;
                if (!udtprop.ExtendedProperties.Contains(prop))
                    udtprop.ExtendedProperties.Add(prop);
            }
            // With no extended properties, the loop never runs, so this still adds one entry that
            // carries the database name, the collation and an empty property list.
            if (udt.ExtendedProperties.Count == 0)
            {
                prop.DatabaseName = database1.Name;
                prop.Collation = database1.Collation;
                prop.ExtProperties = li;
                udtprop.ExtendedProperties.Add(prop);
            }
            return udtprop;
        }
        public UserDefinedTableTypeProperties GetUserDefinedTableTypeProperties(string type, string database = null)
        {
            DBExtendedProperties prop = new DBExtendedProperties();
            List<DBExtendedProperties.ExtPropertiesCls> li = new List<DBExtendedProperties.ExtPropertiesCls>();
            Smo.Database database1 = String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
            // The lookup is by name only, in the resolved database, just as for alias data types.
            UserDefinedTableType udt = database1.UserDefinedTableTypes[type];
            var udtprop = new UserDefinedTableTypeProperties();
            udtprop.ExtendedProperties = new List<DBExtendedProperties>();            
            udtprop.ExtendedProperties = new List<DBExtendedProperties>();
            udtprop.Database = database1.Name;
            udtprop.Server = SMOConnection.Name;
            udtprop.User = database1.Owner;
            udtprop.Name = udt.Name;
            udtprop.CreateDate = udt.CreateDate;
            // This flag is set to false here rather than read from the SMO object.
            udtprop.IsSystemObject = false;
            
            // Uses the same shared-instance scheme as GetUserDefinedDataTypeProperties: the result
            // always ends with exactly one DBExtendedProperties entry, whose list is empty when
            // the type has no extended properties.
            foreach (Smo.ExtendedProperty ex in udt.ExtendedProperties)
            {
                prop.DatabaseName = database1.Name;
                prop.Collation = database1.Collation;
                li.Add(new DBExtendedProperties.ExtPropertiesCls()
                {
                    Name = ex.Name,
                    Value = ex.Value.ToString()
                });
                prop.ExtProperties = li;
                if (!udtprop.ExtendedProperties.Contains(prop))
                    udtprop.ExtendedProperties.Add(prop);
            }
            if (udt.ExtendedProperties.Count == 0)
            {
                prop.DatabaseName = database1.Name;
                prop.Collation = database1.Collation;
                prop.ExtProperties = li;
                udtprop.ExtendedProperties.Add(prop);
            }

            // Each permission that SMO enumerates on the table type is converted by
            // Prmission.GetPermission, and the order is kept.
            udtprop.Permission = udt.EnumObjectPermissions().Select(a => Prmission.GetPermission(a)).ToList();
            return udtprop;
        }

        /// <summary>
        /// Returns the same result as GetColumProperties: each column of the named table type is
        /// mapped through CreateColumProperties, in column order.
        /// </summary>
        public List<ColumnProperties> GetUserDefinedColumProperties(string tablename = null, string database = null)
        {
            var database1 = String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
            UserDefinedTableType column = database1.UserDefinedTableTypes[tablename];
            List<ColumnProperties> coldetails = new List<ColumnProperties>();
            foreach (Microsoft.SqlServer.Management.Smo.Column col in column.Columns)
            {
                coldetails.Add(CreateColumProperties(col));
            }
            return coldetails;
        }       

        private String[] GetSystemDataTypes(Smo.Database database)
        {
            List<String> ls = new List<String>();
         
            // The names are read from the server's collection rather than from the database passed
            // in.
            foreach (SystemDataType dt in SMOConnection.SystemDataTypes)
            {
                ls.Add(dt.Name);
            }
            return ls.ToArray();
        }

        private String[][] GetUserDefinedDataTypes(Smo.Database database)
        {
            System.Collections.Generic.List<String[]> ls = new System.Collections.Generic.List<String[]>();

            // SetDefaultInitFields tells SMO to load only Schema and Name when it fills this
            // collection, so enumerating it does not fetch each object's full property set. The
            // setting is stored on SMOConnection and stays in effect for later enumerations of
            // this type.
            SMOConnection.SetDefaultInitFields(typeof(UserDefinedDataType), "Schema", "Name");
            foreach (UserDefinedDataType  dt in database.UserDefinedDataTypes)
            {
                ls.Add(new String[]{dt.Schema, dt.Name});
            }
            return ls.ToArray();
        }
        private String[][] GetUserDefinedTableTypes(Smo.Database database)
        {
            System.Collections.Generic.List<String[]> ls = new System.Collections.Generic.List<String[]>();

            // Same preloading of Schema and Name, applied to the table type collection before it
            // is enumerated.
            SMOConnection.SetDefaultInitFields( typeof(UserDefinedTableType),"Schema", "Name");
            foreach (UserDefinedTableType dt in database.UserDefinedTableTypes)
            {
                ls.Add(new String[] { dt.Schema, dt.Name });
            }
            return ls.ToArray();
        }
        private String[][] GetUserDefinedTypes(Smo.Database database)
        {
            System.Collections.Generic.List<String[]> ls = new System.Collections.Generic.List<String[]>();

            // Same preloading, applied to CLR user-defined types.
            SMOConnection.SetDefaultInitFields(typeof(UserDefinedType), "Schema", "Name");
            foreach (UserDefinedType dt in database.UserDefinedTypes)
            {
                ls.Add(new String[] { dt.Schema, dt.Name });
            }
            return ls.ToArray();
        }
        private String[] GetXMLSchemaCollections(Smo.Database database)
        {
            List<String> ls = new List<String>();
            // Only Name is preloaded, because it is the only field read below.
            SMOConnection.SetDefaultInitFields(typeof(XmlSchemaCollection), "Name");
            foreach (XmlSchemaCollection xml in database.XmlSchemaCollections)
            {
                ls.Add(xml.Name);
            }
            return ls.ToArray();
        }

        /// <summary>
        /// Copies one SMO column into a ColumnProperties object. DataType holds the declared type
        /// name, while SystemType holds the SqlDataType enum name. For a varchar(50) column,
        /// DataType is "varchar", SystemType is "VarChar" and Length is 50. The precision and scale
        /// come from the column's DataType object, not from the column itself.
        /// </summary>
        private ColumnProperties CreateColumProperties(Microsoft.SqlServer.Management.Smo.Column column)
        {
            return new ColumnProperties()
            {
                Name =  column.Name,
                DataType = column.DataType.Name,
                SystemType = column.DataType.SqlDataType.ToString(),
                PrimaryKey  = column.InPrimaryKey,
                AllowNulls = column.Nullable,
                IsComputed = column.Computed,
                ComputedText = column.ComputedText,
                Identity = column.Identity,
                IdentitySeed = column.IdentitySeed,
                IdentityIncrement = column.IdentityIncrement,
                DefaultBinding = column.Default,
                DefaultSchema = column.DefaultSchema,
                Rule = column.Rule,
                RuleSchema = column.RuleSchema,
                Length = column.DataType.MaximumLength,
                Collation = column.Collation,
                NumericPrecison = column.DataType.NumericPrecision,
                NumericScale = column.DataType.NumericScale,
                IsSparse = column.IsSparse,
                IsColumnSet = column.IsColumnSet,
                ANSIPaddingStatus = column.AnsiPaddingStatus,
                FullText = column.IsFullTextIndexed,
                NotForReplication = column.NotForReplication
            };
        }

        /// <summary>
        /// Only indexes that back PRIMARY KEY or UNIQUE constraints are returned; plain indexes are
        /// skipped. The index names are returned in the order SMO enumerates them.
        /// </summary>
        public string[] GetKeys(string table, string database = null)
        {
            var database1 = String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
            UserDefinedTableType tablename = database1.UserDefinedTableTypes[table];
            List<string> keys = new List<string>();
            foreach (Microsoft.SqlServer.Management.Smo.Index ix in tablename.Indexes)
            {
                if (ix.IndexKeyType == IndexKeyType.DriPrimaryKey || ix.IndexKeyType == IndexKeyType.DriUniqueKey)
                    keys.Add(ix.Name);
            }
            return keys.ToArray();
        }

        /// <summary>
        /// Returns only the names of CHECK constraints on the table type; key constraints are
        /// returned by GetKeys instead.
        /// </summary>
        public string[] GetConstraints(string table, string database = null)
        {
            var database1 = String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
            UserDefinedTableType tablename = database1.UserDefinedTableTypes[table];
            List<string> check = new List<string>();
            foreach (Check ch in tablename.Checks)
            {
                check.Add(ch.Name);
            }
            return check.ToArray();
        }

        /// <summary>
        /// Each index becomes one entry holding its name and its unique and clustered flags; the
        /// column details are left to GetIndexProperties.
        /// </summary>
        public List<BrideDex.Wrapper.Sql.DataContract.Table.Index> GetIndexes(string table, string database = null)
        {
            var database1 = String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
            var tablename = database1.UserDefinedTableTypes[table];
            var index = new List<BrideDex.Wrapper.Sql.DataContract.Table.Index>();
            foreach (Microsoft.SqlServer.Management.Smo.Index ix in tablename.Indexes)
            {
                var prop = new BrideDex.Wrapper.Sql.DataContract.Table.Index();
                prop.Name = ix.Name;
                prop.Unique = ix.IsUnique;
                prop.Clustered = ix.IsClustered;
                index.Add(prop);
            }
            return index;
        }

        public List<ColumnProperties> GetColumProperties(string table, string database = null)
        {
            var database1 = String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
            var tablename = database1.UserDefinedTableTypes[table];
            List<ColumnProperties> coldetails = new List<ColumnProperties>();
            foreach (Microsoft.SqlServer.Management.Smo.Column col in tablename.Columns)
            {
                coldetails.Add(CreateColumProperties(col));
            }
            return coldetails;
        }

        /// <summary>
        /// Returns the extended properties of one column of the named table type. As with the
        /// type-level methods, the list always holds exactly one DBExtendedProperties entry.
        /// </summary>
        public List<DBExtendedProperties> GetUserdefinedColumnsExtendProperties(string table = null, string database = null, string columnname = null)
        {
            var database1 = String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
            var tablename = database1.UserDefinedTableTypes[table];
            var liProperties = new List<DBExtendedProperties>();
            var list = new List<DBExtendedProperties.ExtPropertiesCls>();
            var prop = new DBExtendedProperties();
            // prop1 only serves as scratch space for the name and value. Each pass adds a fresh
            // ExtPropertiesCls copy to the list, so entries are not changed by later passes.
            var prop1 = new DBExtendedProperties.ExtPropertiesCls();
            Microsoft.SqlServer.Management.Smo.Column c = tablename.Columns[columnname];
            foreach (Smo.ExtendedProperty ex in c.ExtendedProperties)
            {
                prop.DatabaseName = database1.Name;
                prop.Collation = database1.Collation;
                prop1.Name = ex.Name;
                prop1.Value = ex.Value.ToString();
                list.Add(new DBExtendedProperties.ExtPropertiesCls()
                {
                    Name = prop1.Name,
                    Value = prop1.Value
                });
                // The single entry is added on the first pass and refers to the list itself, so
                // properties added in later passes still show up in it. With two properties, the
                // entry ends up holding both.
                if (liProperties.Count == 0)
                    liProperties.Add(new DBExtendedProperties()
                    {
                        DatabaseName = prop.DatabaseName,
                        Collation = prop.Collation,
                        ExtProperties = list
                    });
            }
            // With no properties on the column, this adds one entry that carries the database
            // name, the collation and an empty list.
            if (c.ExtendedProperties.Count == 0)
            {
                prop.DatabaseName = database1.Name;
                prop.Collation = database1.Collation;
                liProperties.Add(new DBExtendedProperties()
                {
                    DatabaseName = prop.DatabaseName,
                    Collation = prop.Collation,
                    ExtProperties = list
                });
            }
            return liProperties;
        }

        /// <summary>
        /// Builds one UserDefinedIndexProperties per index of the named table type, each with one
        /// IndexColumns entry per indexed column. Table, index name, index type and the column list
        /// are set only inside the column loop. An index with no indexed columns is therefore added
        /// with those fields left at their defaults.
        /// </summary>
        public List<UserDefinedIndexProperties> GetIndexProperties(string table = null, string database = null)
        {
            var database1 = String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database];
            UserDefinedTableType tablename = database1.UserDefinedTableTypes[table];
            List<UserDefinedIndexProperties> li = new List<UserDefinedIndexProperties>();
            // A single scratch IndexColumns is reused for all columns of all indexes. The copy
            // made below is what keeps each list entry separate.
            IndexColumns ix = new IndexColumns();
            foreach (Microsoft.SqlServer.Management.Smo.Index t in tablename.Indexes)
            {
                UserDefinedIndexProperties indexcol = new UserDefinedIndexProperties();
                List<IndexColumns> lix = new List<IndexColumns>();
                foreach (Microsoft.SqlServer.Management.Smo.IndexedColumn col in t.IndexedColumns)
                {
                    // The indexed column is matched by name to the table type's column, to read
                    // its nullability, identity and data type.
                    Microsoft.SqlServer.Management.Smo.Column c = tablename.Columns[col.Name];
                    indexcol.TableName = tablename.Name;
                    indexcol.IndexName = t.Name;
                    bool r = t.IsClustered;
                    // The index type is chosen in priority order: Clustered, then Spatial, then
                    // XMLIndex, and otherwise "Non Clustered". A clustered index is reported as
                    // "Clustered" even when it is also unique.
                    if (r.Equals(true))
                    {
                        indexcol.IndexType = "Clustered";
                    }
                    else
                    {
                        r = t.IsSpatialIndex;
                        if (r.Equals(true))
                        {
                            indexcol.IndexType = "Spatial";
                        }
                        else
                        {
                            r = t.IsXmlIndex;
                            if (r.Equals(true))
                            {
                                indexcol.IndexType = "XMLIndex";
                            }
                            else
                            {
                                indexcol.IndexType = "Non Clustered";
                            }
                        }
                    }
                    // IsUnique is only ever set to true here. For non-unique indexes it keeps
                    // whatever default the new object had.
                    r = t.IsUnique;
                    if (r.Equals(true))
                    {
                        indexcol.IsUnique = true;
                    }
                    // The sort order comes from the indexed column, while nullability and identity
                    // come from the table column. Both flags are rendered as the strings "Yes" or
                    // "No".
                    ix.Name = col.Name;
                    r = col.Descending;
                    if (r.Equals(false))
                    {
                        ix.SortOrder = "Ascending";
                    }
                    else
                    {
                        ix.SortOrder = "Descending";
                    }
                    r = c.Nullable;
                    if (r.Equals(true))
                    {
                        ix.IsAllowNull = "Yes";
                    }
                    else
                    {
                        ix.IsAllowNull = "No";
                    }
                    r = c.Identity;
                    if (r.Equals(true))
                    {
                        ix.IsIdentity = "Yes";
                    }
                    else
                    {
                        ix.IsIdentity = "No";
                    }
                    ix.Sizeno = c.DataType.MaximumLength;
                    ix.DataType = c.DataType.ToString();
                    // A new IndexColumns is created from the scratch values, so later passes that
                    // overwrite ix do not change entries already in lix.
                    lix.Add(new IndexColumns()
                    {
                        Sizeno = ix.Sizeno,
                        Name = ix.Name,
                        SortOrder = ix.SortOrder,
                        DataType = ix.DataType,
                        IsIdentity = ix.IsIdentity,
                        IsAllowNull = ix.IsAllowNull
                    });
                    // Reassigns the same lix list on every pass, so the final list holds every
                    // indexed column of this index, in IndexedColumns order.
                    indexcol.IndexColumns = lix;
                }
                li.Add(indexcol);
            }
            return li;
        }
    }
}
