/*
 * Holds the security settings for a web connection as plain get/set properties, with no
 * serialization attributes. The ByImpersonating and Basic_Authentication flags are independent,
 * and nothing checks them against each other.
 */
namespace BrideDex.Wrapper.Sql.DataContract
{
    public class WebConnectionSecurity
    {
        public string WebConnection { get; set; }
        public bool ByImpersonating { get; set; }
        public bool Basic_Authentication { get; set; }
        public string InternerLogin { get; set; }
        public string InternetPassword { get; set; }
        public string ConfirmPassword { get; set; }
        public string SecurityMode { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
