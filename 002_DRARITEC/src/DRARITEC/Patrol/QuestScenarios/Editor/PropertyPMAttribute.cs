/*
 * Custom attribute with no members, declared without any AttributeUsage limits.
 */
using System;

namespace DRARITEC.Patrol.QuestScenarios.Editor
{
    public class PropertyPMAttribute : Attribute
    {
    }
}
