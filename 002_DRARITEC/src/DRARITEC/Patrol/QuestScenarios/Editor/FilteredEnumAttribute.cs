/*
 * Marker attribute with no members, derived from PropertyPMAttribute.
 */
namespace DRARITEC.Patrol.QuestScenarios.Editor
{
    public class FilteredEnumAttribute : PropertyPMAttribute
    {
		
    }
}
