/*
 * Seven fade identifiers, numbered 0 to 6 in declared order.
 */
namespace DRARITEC.Patrol.UI
{
    public enum FadeID
    {
        CompanyLogo,
        GameLogo,
        Alyonka,
        Varya,
        Masha,
        Snezha,
        Girls,
    }
}
