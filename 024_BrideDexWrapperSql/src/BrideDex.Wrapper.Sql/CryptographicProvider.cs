using Microsoft.SqlServer.Management.Smo;

using System.Collections.Generic;
using System.Data.SqlClient;

namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// Lists server cryptographic providers through the inherited SMO connection. The SMO type is
    /// written in full because the names match.
    /// </summary>
    public class CryptographicProvider : ConnectionInfo
    {
        /// <summary>
        /// Initializes a new instance of the CryptographicProvider class.
        /// </summary>
        /// <param name="connection">The connection parameters</param>
        public CryptographicProvider(SqlConnection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Gets The List Of The SQL Server Cryptographic Provider
        /// </summary>
        /// <returns>List Of The Cryptographic Provider</returns>
        /// <example>
        /// This Example Shows How To Use Get Cryptographic Provider
        /// </example>
        public string[] GetCryptographicProviders()
        {
            List<string> list = new List<string>();
            
            // Only Name is preloaded, so the listing reads no other provider properties. If no
            // providers are registered, the result is an empty array.
            SMOConnection.SetDefaultInitFields(typeof(Microsoft.SqlServer.Management.Smo.CryptographicProvider), new string[] { "Name" });
            foreach (Microsoft.SqlServer.Management.Smo.CryptographicProvider item in SMOConnection.CryptographicProviders)
            {
                list.Add(item.Name);
            }
            return list.ToArray();
        }
    }
}
