/*
 * Lists a database's symmetric keys for a session token through a new wrapper from
 * Connection.GetSymmetricKeys. The result is reshaped into a DataTable using the Owner and Name
 * pairs, in that order.
 */
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;
using System;
using System.Data;

namespace BrideDex.Bridge.Sql
{
    public class SymmetricKeys
    {
        Wrapper.Sql.SymmetricKeys symmetickeys;

        public static DataTable GetSymmetricKeys(String token, String database)
        {
            Wrapper.Sql.SymmetricKeys symmetickey = Connection.GetSymmetricKeys(token);
            var keys = symmetickey.GetSymmetricKeys(database);
            OrderedDictionary<string, string> output = new OrderedDictionary<string, string>();
            output.Add("Owner", "Owner");
            output.Add("Name", "Name");

            return keys.ToDataTable(output);
        }

    }
}
