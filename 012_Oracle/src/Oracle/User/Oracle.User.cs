/*
 * Lists Oracle users through the token's connection with AllUsers, labelling the columns Name and
 * Created.
 */
using BrideDex.Aura.Instruments;

namespace BrideDex.Bridge.Oracle
{
    public class User
    {
        public static System.Data.DataTable GetAllUsers(string token)
        {
            return Connection.GetUser(token: token).AllUsers().AssignHeader(fieldNames:
                new[]
                {
                    "Name",
                    "Created"
                });
        }
    }
}
