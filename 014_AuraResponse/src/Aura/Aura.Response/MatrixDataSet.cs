namespace BrideDex.Aura.Response
{
    using System.Data;
    using System.Runtime.Serialization;

    public class MatrixDataSet : Base
    {
        [DataMember]
        public DataSet Result { get; set; }
    }
}
