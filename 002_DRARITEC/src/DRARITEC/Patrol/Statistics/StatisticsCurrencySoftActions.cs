/*
 * Soft currency statistic actions with lowercase names, so their ToString text is lowercase; they
 * are numbered 0 to 2.
 */
namespace DRARITEC.Patrol.Statistics
{
    public enum StatisticsCurrencySoftActions
    {
        report,
        gained,
        spent,
    }
}
