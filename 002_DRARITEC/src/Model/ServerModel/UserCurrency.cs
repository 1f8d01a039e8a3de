/*
 * Hard and soft currency amounts, sent with the user id.
 */
namespace Model.ServerModel
{
    public class UserCurrency : UserData
    {
        public int Hard;
        public int Soft;
    }
}
