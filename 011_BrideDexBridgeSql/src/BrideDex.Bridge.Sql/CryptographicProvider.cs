/*
 * Lists cryptographic providers for the instance reached through the caller's token. The static
 * method shapes the wrapper's list into a DataTable, passing "Name" as both arguments of
 * ToDataTable.
 */
using System.Data;
using System.Security.Permissions;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;

namespace BrideDex.Bridge.Sql
{
    public class CryptographicProvider
    {
        private Wrapper.Sql.CryptographicProvider cryptographicprovider;

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Cryptographic Provider")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetCryptographicProvider(string token)
        {
            return Connection.GetCryptographicProviders(token).GetCryptographicProviders().ToDataTable("Name",
                "Name");
        }
    }
}
