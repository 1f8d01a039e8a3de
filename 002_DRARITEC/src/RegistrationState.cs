/// <summary>
/// Registration outcome: registered, not registered, or a server database or connection error.
/// </summary>
public enum RegistrationState
{
    Registrated,
    NotRegistrate,
    ServerDbError,
    ServerConnectError,
}
