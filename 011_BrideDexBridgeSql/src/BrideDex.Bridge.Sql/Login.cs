/*
 * Exposes SQL logins: a token-based list as a DataTable, properties for one login, and its
 * creation script. The static methods resolve a fresh login wrapper from the token on every call.
 * GetLoginProperties uses the instance's own login wrapper field instead.
 */
using System.Data;
using System.Security.Permissions;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;
using BrideDex.Wrapper.Sql.DataContract.Logins;

namespace BrideDex.Bridge.Sql
{
    public class Login
    {
        private Wrapper.Sql.Login login;

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Login")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetLogin(string token)
        {
            return Connection.GetLogin(token).GetLogins().ToDataTable("Login", "Name");
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Login")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public LoginProperties GetLoginProperties(string loginname = null)
        {
            return login.GetLoginProperties(loginname);
        }

        /// <summary>
        /// Unlike the listing methods, this one also accepts the Scripts role. It needs both a
        /// token and a login name.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Scripts")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Login")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static string GetScript(string token, string loginname)
        {
            return Connection.GetLogin(token).GetLoginScript(loginname);
        }
    }
}
