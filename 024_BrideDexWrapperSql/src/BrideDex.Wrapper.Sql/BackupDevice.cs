using System.Data.SqlClient;
using System.Linq;
using Smo = Microsoft.SqlServer.Management.Smo;

namespace BrideDex.Wrapper.Sql
{
    public class BackupDevice : ConnectionInfo
    {
        public BackupDevice(SqlConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// Backup devices belong to the server, not a database, so only device names are returned.
        /// </summary>
        public string[] GetBackupDevices()
        {
            return SMOConnection.BackupDevices.Cast<Smo.BackupDevice>().Select(a => a.Name).ToArray();
        }
    }
}
