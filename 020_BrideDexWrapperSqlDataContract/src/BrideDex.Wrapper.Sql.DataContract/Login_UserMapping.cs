/*
 * Describes how a login maps to database users: a mapping table, the guest flag, the name whose
 * role membership is shown, and role membership held both as typed lists and as a table.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Data;
namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class Login_UserMapping
    {

        [DataMember]
        public DataTable UserMapLogin { get; set; }

        [DataMember]
        public bool GuestAccount { get; set; }

        [DataMember]
        public string RoleMembershipFor { get; set; }

        /// <summary>
        /// Each listrolemember pairs a PermissionFor name with its role list. This list and
        /// DatabaseRoleMemberShip are separate copies, and no link is kept between them.
        /// </summary>
        [DataMember]
        public List<listrolemember> Membership { get; set; }

        [DataMember]
        public DataTable DatabaseRoleMemberShip { get; set; }

    }

    public  class listrolemember
    {
        [DataMember]
        public string PermissionFor { get; set; }

        [DataMember]
        public List<RoleDatabaseMembership> Member { get; set; }
    }

    public  class UsersMappedLogin
    {
        [DataMember]
        public bool IsMap { get; set; }

        [DataMember]
        public string Database { get; set; }

        [DataMember]
        public string User { get; set; }

        [DataMember]
        public string Schema { get; set; }


    }

    public  class RoleDatabaseMembership
    {
        [DataMember]
        public bool Ischecked { get; set; }

        [DataMember]
        public string Rolename { get; set; }
    }
}
