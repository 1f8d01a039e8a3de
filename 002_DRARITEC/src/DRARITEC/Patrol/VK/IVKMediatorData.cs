/*
 * Holds a VK user id string and a reward-received flag, and both can be set.
 */
namespace DRARITEC.Patrol.VK
{
    public interface IVKMediatorData
    {
        string VKUserId { get; set; }
        bool RewardReceived { get; set; }
    }
}
