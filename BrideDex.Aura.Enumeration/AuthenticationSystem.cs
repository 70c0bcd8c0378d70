namespace BrideDex.Aura.Enumeration
{
    /// <summary>
    /// Systems a Bridge part signs in to: the MENU a user needs access to (see the back office's MENU table).
    /// </summary>
    public enum AuthenticationSystem
    {
        SITE = 9
    }
}
