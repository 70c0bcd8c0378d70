/*
 * Returns the wrapper's user list for a session token's connection, with its column relabelled
 * Name.
 */
using BrideDex.Aura.Instruments;
using System.Data;

namespace BrideDex.Bridge.PostgreSql
{
    public class User
    {
        public static DataTable GetAllUsers(string token)
        {
            return Connection.GetUser(token).AllUsers().AssignHeader(
                new string[] 
                {
                    "Name"
                }
            );
        }
    }
}
