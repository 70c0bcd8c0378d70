/*
 * Declares an empty internal class, with no members, in the enums namespace.
 */
namespace BrideDex.Wrapper.Vmx.Enums
{
	internal class NamespaceDoc
    {
    }
}
