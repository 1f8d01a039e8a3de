using DRARITEC.Patrol.Data.State;

namespace DRARITEC.Patrol.System
{
    public enum RoomType
    {
        // Текущий игрок
        User,

        // Друг как занедент или частный гость
        Friend,
    }

    /// <summary>
    /// Static mutable fields shared across scenes. RoomType starts as User, FriendState as
    /// default(GameState), and FriendName as null.
    /// </summary>
    public static class RuntimePrefs
    {
        public static RoomType RoomType = RoomType.User;
        public static GameState FriendState = default(GameState);
        public static string FriendName;
    }

}
