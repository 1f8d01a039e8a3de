/*
 * Base for server records; every record carries the user id.
 */
namespace Model.ServerModel
{
    public class UserData
    {
        public string UserId;
    }
}
