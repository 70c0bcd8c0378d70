/*
 * Response variant that carries its result as an ADO.NET DataSet instead of Table objects.
 */
namespace BrideDex.Aura.Response
{
    using System.Data;
    using System.Runtime.Serialization;

    [DataContract]
    public class MatrixDataSet : Base
    {
        [DataMember]
        public DataSet Result { get; set; }
    }
}
