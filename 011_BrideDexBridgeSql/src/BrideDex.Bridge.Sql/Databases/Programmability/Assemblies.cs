/*
 * Lists and describes CLR assemblies of a database. GetUserAssembly resolves the session token to
 * a new assembly wrapper and reshapes its result with ToDataTable, using the ordered Owner and
 * Assembly pairs. The two instance members forward to the assembly field.
 */
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;
using BrideDex.Wrapper.Sql.DataContract.Programmability;
using System;
using System.Data;

namespace BrideDex.Bridge.Sql
{
    public class Assemblies
    {
        Wrapper.Sql.Assemblies assembly;

        /// <summary>
        /// The parameter named token is passed to GetSystemAssemblies as its only argument.
        /// </summary>
        public String[][] GetSystemAssembly(String token = null)
        {
            return assembly.GetSystemAssemblies(token);
        }

        public static DataTable GetUserAssembly(String token, String database)
        {
            Wrapper.Sql.Assemblies assembly = Connection.GetAssembly(token);
            var assemblies = assembly.GetUserAssemblies(database);
            // Pairs are handed to ToDataTable in the order they are added. The second pair maps
            // the key "Assembly" to the value "Name".
            OrderedDictionary<string, string> output = new OrderedDictionary<string, string>();

            output.Add("Owner", "Owner");
            output.Add("Assembly", "Name");

            return assemblies.ToDataTable(output);
        }

        public AssemblyProperties GetAssemblyProperties(String databasename = null, String assemblyname = null)
        {
            return assembly.GetProperties(databasename, assemblyname);
        }
    }
}
