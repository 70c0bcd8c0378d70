/*
 * Lists a database's certificates for a session token through a new wrapper from
 * Connection.GetCertificates. The result is reshaped into a DataTable using the Owner and Name
 * pairs, in that order.
 */
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;
using System;
using System.Data;
using System.Collections.Specialized;

namespace BrideDex.Bridge.Sql
{
    public class Certificates
    {
        Wrapper.Sql.Certificates certificates;

        public static DataTable GetCertificates(String token, String database)
        {
            Wrapper.Sql.Certificates certificates = Connection.GetCertificates(token);
            var certif = certificates.GetCertificates(database);
            OrderedDictionary<string, string> output = new OrderedDictionary<string, string>();

            output.Add("Owner", "Owner");
            output.Add("Name", "Name");

            return certif.ToDataTable(output);
        }
    }
}
