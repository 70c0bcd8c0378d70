/*
 * Declares three empty classes for a view's property pages.
 */
namespace BrideDex.Wrapper.Sql.DataContract
{
    public class VWExtendedProperties
    {
    }
    public class VWGeneralProperties
    {
    }

    public class VWPermissionProperties
    {
    }
}
