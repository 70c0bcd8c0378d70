using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql.DataContract;
using BrideDex.Wrapper.Sql.DataContract.Logins;
using System.Data.SqlClient;
using System.Linq;
using Smo = Microsoft.SqlServer.Management.Smo;

namespace BrideDex.Wrapper.Sql
{
    public class Login : ConnectionInfo
    {
        public Login(SqlConnection connection) : base(connection)
        {
        }

        public string[] GetLogins()
        {
            // Names only, in the order the Logins collection yields them.
            return SMOConnection.Logins.Cast<Smo.Login>().Select(a => a.Name).ToArray();
        }

        public LoginProperties GetLoginProperties(string loginname = null)
        {
            // Only General is filled. The authentication flags all come from the single LoginType
            // value, so at most one of them is true. Windows user and Windows group both count as
            // Windows authentication.
            Smo.Login login = SMOConnection.Logins[loginname];
            return new LoginProperties
            {
                General = new Login_General
                {
                    LoginName = login.Name,
                    WindowsAuthentication = login.LoginType == Smo.LoginType.WindowsUser || login.LoginType == Smo.LoginType.WindowsGroup,
                    SQLAuthentication = login.LoginType == Smo.LoginType.SqlLogin,
                    Mappedcertificate = login.LoginType == Smo.LoginType.Certificate,
                    MappedAssymetrickeys = login.LoginType == Smo.LoginType.AsymmetricKey,
                    EnforcePasswordPolicy = login.PasswordPolicyEnforced,
                    EnforcePasswordExpirations = login.PasswordExpirationEnabled,
                    DefaultDatabase = login.DefaultDatabase,
                    DefaultLanguage = login.Language
                }
            };
        }

        public string GetLoginScript(string loginname)
        {
            // The login's CREATE script, joined into one string by Conversion.ToString.
            return Conversion.ToString(SMOConnection.Logins[loginname].Script());
        }
    }
}
