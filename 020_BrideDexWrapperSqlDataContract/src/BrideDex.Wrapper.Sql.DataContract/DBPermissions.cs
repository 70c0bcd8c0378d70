/*
 * Extends Permissions with the server and database names that tie a permission set to one
 * database.
 */
#region imported Namespace
using System.Runtime.Serialization;
#endregion

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class DBPermissions:Permissions
    {
        [DataMember]
        public string Servername { get; set; }
        [DataMember]
        public string Databasename { get; set; }
    }
}
