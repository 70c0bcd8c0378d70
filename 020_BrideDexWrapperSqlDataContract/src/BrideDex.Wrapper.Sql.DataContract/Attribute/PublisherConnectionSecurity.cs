/*
 * Holds the security settings for a publisher connection as plain get/set properties, with no
 * serialization attributes. Nothing in the class checks any of these values against another.
 */
namespace BrideDex.Wrapper.Sql.DataContract
{
    public class PublisherConnectionSecurity
    {
        public string PublisherConnection { get; set; }
        public bool ByLinkorRemoteServer { get; set; }
        public bool SQLServerLogin { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
        public string SecurityMode { get; set; }
        public string PublisherLoging { get; set; }
        public string PublisherPassword { get; set; }
    }
}
