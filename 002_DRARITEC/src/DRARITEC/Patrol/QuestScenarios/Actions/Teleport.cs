/*
 * Teleport destinations; EMPTY is 0 and so is default(Teleport), and the other nine take the
 * values 1 to 9.
 */
namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    public enum Teleport
    {
        EMPTY,
        TELEPORT_ATTIC,
        TELEPORT_SCHOOL,
        TELEPORT_BUSSTOP,
        TELEPORT_PARK,
        TELEPORT_FOREST,
        TELEPORT_CITY,
        TELEPORT_CITYMAP,
        TELEPORT_SQUARE,
        TELEPORT_CITYGRAY
    }
}
