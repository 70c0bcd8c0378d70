/*
 * Groups a login's settings into five sections: General, ServerRoles, UserMapping, Status and
 * Secutables. They are plain properties without DataContract attributes.
 */
using BrideDex.Wrapper.Sql.DataContract.Logins;

namespace BrideDex.Wrapper.Sql.DataContract.Logins
{
    public class LoginProperties
    {
        public Login_General General { get; set; }
        public Login_ServerRoles ServerRoles { get; set; }
        public Login_UserMapping UserMapping { get; set; }
        public Login_Status Status { get; set; }
        public Securables Secutables { get; set; }
    }
}
