namespace DRARITEC.Patrol.SceneManagement
{
    /// <summary>
    /// The attic of another player, to visit. Nothing reads it yet: the visit is not made.
    /// </summary>
    public interface IAtticState
    {
    }
}
