/*
 * Lists a database's asymmetric keys for a session token. It fetches them through a new wrapper
 * from Connection.GetAsymmetricKeys and reshapes them into a DataTable using the Owner and Name
 * pairs, in that order.
 */
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;
using System;
using System.Data;

namespace BrideDex.Bridge.Sql
{
    public class AsymmetricKeys
    {
        Wrapper.Sql.AsymmetricKeys asymmetickeys;

        public static DataTable GetAsymmetricKeys(String token,String database)
        {
            Wrapper.Sql.AsymmetricKeys asymmetickeys = Connection.GetAsymmetricKeys(token);
            var keys = asymmetickeys.GetAsymmetricKeys(database);
            OrderedDictionary<string, string> output = new OrderedDictionary<string, string>();

            output.Add("Owner", "Owner");
            output.Add("Name", "Name");

            return keys.ToDataTable(output);
        }
    }
}
