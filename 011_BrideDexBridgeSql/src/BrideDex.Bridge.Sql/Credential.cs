/*
 * Exposes credential listings and per-credential general properties behind role demands. The
 * static GetCredential builds a wrapper from the token for each call and flattens its list into a
 * DataTable. GetCredentialGeneralProperties forwards the optional credential name, which may be
 * null, to the instance's credential wrapper field.
 */
using System.Data;
using System.Security.Permissions;
using BrideDex.Aura.Instruments;
using BrideDex.Wrapper.Sql;
using BrideDex.Wrapper.Sql.DataContract;

namespace BrideDex.Bridge.Sql
{
    public class Credential
    {
        private Wrapper.Sql.Credential credential;

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Credential")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public static DataTable GetCredential(string token)
        {
            return Connection.GetCredentials(token).GetCredentials().ToDataTable("Credential", "Name");
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Administrator Users")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Credential")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Instances")]
        public Credential_General GetCredentialGeneralProperties(string credentialname = null)
        {
            return credential.GetGeneralProperties(credentialname);
        }
    }
}
