/*
 * Describes a database by its name and collation, together with a list of its extended properties
 * as name and value pairs.
 */
#region Imported NameSpace

using System.Collections.Generic;
using System.Runtime.Serialization;

#endregion

namespace BrideDex.Wrapper.Sql.DataContract
{
    [DataContract]
    public class DBExtendedProperties
    {
        /// <summary>
        /// Null until ExtProperties is set.
        /// </summary>
        private List<ExtPropertiesCls> prvExtPropertiesCls;
        [DataMember]
        public string DatabaseName { get; set; }
        [DataMember]
        public string Collation { get; set; }

        [DataMember]
        public List<ExtPropertiesCls> ExtProperties
        {
            get { return prvExtPropertiesCls; }
            set { prvExtPropertiesCls = value; }
        }
        /// <summary>
        /// One extended property as a name and value pair.
        /// </summary>
        public class ExtPropertiesCls
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }
    }
}
