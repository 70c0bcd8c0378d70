using System.Runtime.Serialization;

namespace BrideDex.Wrapper.Sql.DataContract
{
    /// <summary>
    /// The BrideDex Sql Wrapper Database level extended property name and value
    /// </summary>
    [DataContract]
    public class ExtendedProperty
    {
        /// <summary>
        /// The BrideDex Sql Wrapper Database level extended property name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// The BrideDex Sql Wrapper Database level extended property value.
        /// </summary>
        [DataMember]
        public string Value { get; set; }
    }
}
