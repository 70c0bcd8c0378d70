/*
 * Data-contract base that gives each derived response a new GUID string Id and sets Success to
 * true on construction.
 */
namespace BrideDex.Aura.Response
{
    using System.Runtime.Serialization;

    [DataContract]
    public abstract class Base
    {
        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string Id { get; set; }

        protected Base()
        {
            Id = System.Guid.NewGuid().ToString();
            // To report a failure, callers must set Success to false themselves.
            Success = true;
        }
    }
}
