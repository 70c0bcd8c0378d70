/*
 * Lists Oracle functions for an owner and the arguments of one function, each through
 * Connection.GetFunction with AssignHeader labels.
 */
using BrideDex.Aura.Instruments;
using System.Data;

namespace BrideDex.Bridge.Oracle
{
    public class Function
    {
        public static System.Data.DataTable Functions(string token, string owner)
        {
            return Connection.GetFunction(token: token).Functions(owner: owner).AssignHeader(fieldNames:
                new[]
                {
                    "Name",
                    "Owner",
                    "Created"
                });
        }

        /// <summary>
        /// fname picks the function within owner. Its argument rows get seven labels, ending with
        /// precision, scale and default value.
        /// </summary>
        public static System.Data.DataTable Arguments(string token, string fname, string owner)
        {
            return Connection.GetFunction(token: token).Arguments(fname: fname, owner: owner).AssignHeader(fieldNames:
                new[]
                {
                    "Name",
                    "Position",
                    "Type",
                    "Length",
                    "Precison",
                    "Scale",
                    "Default"
                });
        }
    }
}
