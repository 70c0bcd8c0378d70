/*
 * Static entry points that resolve a token per call to a database wrapper and return its forms,
 * macros, modules or reports listings, or a script.
 */
using System.Linq;
using System.Data;
using Newtonsoft.Json.Linq;

namespace BrideDex.Bridge.Access
{
    public static class Database
    {
        public static DataTable Forms(string token) => Connection.GetDatabase(token).Forms();

        public static DataTable Macros(string token) => Connection.GetDatabase(token).Macros();

        public static DataTable Modules(string token) => Connection.GetDatabase(token).Modules();

        public static DataTable Reports(string token) => Connection.GetDatabase(token).Reports();

        /// <summary>
        /// Each element of objectNames is cast to string to build the name array, and type is
        /// passed through unchanged.
        /// </summary>
        public static string Script(string token, JArray objectNames, string type) => Connection.GetDatabase(token).Script(objectNames.Select(t => (string)t).ToArray(), type);
    }
}
