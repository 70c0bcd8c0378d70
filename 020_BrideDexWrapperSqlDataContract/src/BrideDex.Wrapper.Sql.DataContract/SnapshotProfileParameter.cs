/*
 * Holds one snapshot profile parameter row, with the same fields as SnapshotAllProfileParameter.
 */
namespace BrideDex.Wrapper.Sql.DataContract
{
    public class SnapshotProfileParameter
    {
        public string ProfileName { get; set; }
        public string ProfileDescription { get; set; }
        public string Parameter { get; set; }
        public string Defaultvalue { get; set; }
        public string Value { get; set; }
    }
}
