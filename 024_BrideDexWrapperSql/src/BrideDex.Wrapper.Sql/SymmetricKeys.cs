/*
 * Lists a database's symmetric keys as {owner, name} pairs through SMO, using the inherited
 * Database when the given name is null or empty and otherwise looking the name up in
 * SMOConnection.Databases.
 */
using Smo = Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace BrideDex.Wrapper.Sql
{
    public class SymmetricKeys : DatabaseInfo
    {
        public SymmetricKeys(SqlConnection connection, string database = null) : base(connection, database)
        {

        }


        public string[][] GetSymmetricKeys(string database = null)
        {
            return GetSymmetricKey(database);
        }
        string[][] GetSymmetricKey(string database)
        {
            return GetSymmetricKey(String.IsNullOrEmpty(database) ? Database : SMOConnection.Databases[database]);
        }
        string[][] GetSymmetricKey(Smo.Database database)
        {
            List<string[]> strings = new List<string[]>();
            // Only Owner and Name are prefetched, the two fields read for each key.
            SMOConnection.SetDefaultInitFields(typeof(SymmetricKey), new string[] { "Owner", "Name" });
            foreach (SymmetricKey symm in database.SymmetricKeys)
            {
                strings.Add(new string[] { symm.Owner, symm.Name });
            }
            return strings.ToArray();

        }
    }
}
