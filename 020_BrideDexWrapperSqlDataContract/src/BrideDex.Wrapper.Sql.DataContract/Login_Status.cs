/*
 * Groups a login's status into three parts: enabled or disabled, grant or deny, and a locked flag.
 * Each pair is two independent booleans, so callers must set them consistently.
 */
namespace BrideDex.Wrapper.Sql.DataContract
{
    public class Login_Status
    {
        public LoginStatus Login {get;set;}
        public StatusDatabaseEngine Settings { get; set; }
        public StatusSQLServerAuthentication Status { get; set; }
    }

    public class LoginStatus
    {
        public bool IsEnabled { get; set; }

        public bool IsDisabled { get; set; }
    }

    public class StatusDatabaseEngine
    {
        public bool IsGrant { get; set; }

        public bool IsDeny { get; set; }
    }

    public class StatusSQLServerAuthentication
    {
        public bool IsLoginIsLocked { get; set; }

    }
}
