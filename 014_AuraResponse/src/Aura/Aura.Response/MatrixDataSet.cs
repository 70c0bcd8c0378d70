namespace BrideDex.Aura.Response
{
    using System.Data;

    public class MatrixDataSet : Base
    {
        public DataSet Result { get; set; }
    }
}
