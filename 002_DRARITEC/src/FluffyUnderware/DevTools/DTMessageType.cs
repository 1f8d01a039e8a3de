/*
 * Message severity levels: None is 0, Info 1, Warning 2, Error 3.
 */
namespace FluffyUnderware.DevTools
{
    public enum DTMessageType
    {
        None,
        Info,
        Warning,
        Error
    }

}
