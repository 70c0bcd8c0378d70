/*
 * Carries just the name of a queue reader profile parameter.
 */
namespace BrideDex.Wrapper.Sql.DataContract
{
    public class QueueReaderProfileParamterName
    {
        public string Name { get; set; }
    }
}
