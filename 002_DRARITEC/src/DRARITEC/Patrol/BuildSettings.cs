/*
 * Build flags, both hard-coded to false.
 */
namespace DRARITEC.Patrol
{

    public static class BuildSettings
    {
        
        public static bool IsSoftlaunch { get { return false; } }

        public static bool IsCheatMode { get { return false; } }

    }
}
