/*
 * Carries just the name of a merge profile parameter.
 */
namespace BrideDex.Wrapper.Sql.DataContract
{
    public class MergeProfileParamterName
    {
        public string Name { get; set; }
    }
}
