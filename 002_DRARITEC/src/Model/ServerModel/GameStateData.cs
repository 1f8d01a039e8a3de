/*
 * Carries a whole GameState as a JSON string, plus the user id.
 */
namespace Model.ServerModel
{
    public class GameStateData : UserData
    {
        public string Data;
    }
}
