/*
 * Carries just the name of a snapshot profile parameter.
 */
namespace BrideDex.Wrapper.Sql.DataContract
{
    public class SnapProfileParamterName
    {
        public string Name { get; set; }
    }
}
