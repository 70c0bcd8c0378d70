/*
 * Holds FTP snapshot settings (server, port, root-relative path, login, password, download and web
 * sync switches, web server address) as a plain settable class.
 */
namespace BrideDex.Wrapper.Sql.DataContract
{
    public class FTPSnapShotAndInternet
    {
        public string FTPServerName { get; set; }
        public int PortNumber { get; set; }
        public string PathFromTheRootFolder { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public bool AllowSubscribersToDownLoad { get; set; }
        public bool AllowWebSynchronization { get; set; }
        public string AddressOfWebServer { get; set; }
    }
}
