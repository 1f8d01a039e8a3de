/*
 * Plain record pairing a name with a container name.
 */
namespace DRARITEC.Patrol.Data.State
{
    public class SlotState
    {
        public string Name;
        public string Container;
    }
}
