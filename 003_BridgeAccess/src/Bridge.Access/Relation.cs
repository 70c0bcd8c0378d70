/*
 * Token-based listings of relations and their columns. Each call resolves the token anew, so an
 * invalid token throws first.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data;
using System.Data.OleDb;

namespace BrideDex.Bridge.Access
{
    public static class Relation
    {
        public static DataTable Columns(string token, string relation) => Connection.GetRelation(token).Columns(relation);

        public static DataTable Relations(string token) => Connection.GetRelation(token).Relations();
    }
}
