namespace BrideDex.Aura.Enumeration
{
    /// <summary>
    /// How a wrapper signs in to its server: with a user and password, or as a Windows user.
    /// </summary>
    public enum Authentication
    {
        Credential,
        Windows,
        SqlServerAuthentication = Credential,
        WindowsAuthentication = Windows,
        SQLServerAuthentication = Credential,
        Database = Credential
    }
}
