/*
 * Names the service operations that ChangeServiceStatus parses from a string.
 */
namespace BrideDex.Bridge.Windows.Enumeration
{
    public enum Action
    {
        Start,
        Stop,
        Pause,
        Recycle,
        Restart
    }
}
