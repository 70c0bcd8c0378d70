/*
 * Lists a database's filegroups, each entry giving the group's name, how many files it has and
 * whether it is read-only or the default group.
 */
#region imported Namespace
using System.Collections.Generic;
using System.Runtime.Serialization;
#endregion

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class Filegroups
    {
        /// <summary>
        /// Null until Filegrouplist is set.
        /// </summary>
        private List<Filegroupslist> prvFilegrouplist;
        [DataMember]
        public List<Filegroupslist> Filegrouplist
        {
            get { return prvFilegrouplist; }
            set { prvFilegrouplist = value; }
        }
    }

    public class Filegroupslist
    {
        public string GroupName { get; set; }
        public int FilesCount { get; set; }
        public bool ReadOnly { get; set; }
        public bool Default { get; set; }
    }
}
