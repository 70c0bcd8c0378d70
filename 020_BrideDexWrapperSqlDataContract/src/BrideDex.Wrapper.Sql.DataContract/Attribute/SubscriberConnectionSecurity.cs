/*
 * Holds the security settings for a subscriber connection as plain get/set properties, with no
 * serialization attributes. The ByImpersonating and SQLServerLogin flags are stored separately,
 * and nothing checks one against the other.
 */
namespace BrideDex.Wrapper.Sql.DataContract
{
    public class SubscriberConnectionSecurity
    {
        public string SubscriberConnection { get; set; }
        public bool ByImpersonating { get; set; }
        public bool SQLServerLogin { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
        public string SecurityMode { get; set; }
        public string Account { get; set; }
        public string AccPassword { get; set; }    
    }
}
