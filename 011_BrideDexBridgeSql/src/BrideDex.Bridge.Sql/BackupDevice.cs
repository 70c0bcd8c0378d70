/*
 * Turns the backup devices reachable through a token's connection into a DataTable for callers
 * that need tabular data.
 */
using System.Data;
using BrideDex.Aura.Instruments;

namespace BrideDex.Bridge.Sql
{
    public partial class BackupDevice
    {
        private Wrapper.Sql.BackupDevice bkupdevice;

        public static DataTable GetBackupDevice(string token)
        {
            return Connection.GetBackupDevice(token).GetBackupDevices().ToDataTable("BackUpDevice","Name");
        }
    }
}
