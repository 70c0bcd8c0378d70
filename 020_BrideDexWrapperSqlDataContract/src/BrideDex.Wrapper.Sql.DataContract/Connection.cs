#region Imported NameSpace

using BrideDex.Aura.Enumeration;
using System.Runtime.Serialization;
using System.Data.Services.Common;
#endregion

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataServiceKey("Server")]
    [DataContract]
    public class Connection
    {
        [DataMember]
        public string Server { get; set; }
        [DataMember]
        public Authentication Authentication { get; set; }
        [DataMember]
        public string User { get; set; }
        [DataMember]
        public string Password { get; set; }

        public string DomainUser
        {
            get
            {
                // Takes the part after the first backslash, so "A\b" gives "b" and "A\b\c" also
                // gives "b". With no backslash the whole User is returned, and reading it while
                // User is null throws.
                return this.User.Contains("\\") ? this.User.Split('\\')[1] : this.User;
            }
        }

        public string Domain
        {
            get
            {
                // With no backslash this returns the whole User, the same value DomainUser gives.
                return this.User.Split('\\')[0];
            }
        }
    }
}
