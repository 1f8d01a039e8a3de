/*
 * Collection progress from NotFound (0) through Spotted (1) to Found (2).
 */
namespace DRARITEC.Patrol.Data.State
{
    public enum CollectionState // コレクションの獲得状況
    {
        NotFound = 0,
        Spotted = 1,
        Found = 2,
    }
}
