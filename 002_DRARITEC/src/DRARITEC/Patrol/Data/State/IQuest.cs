/*
 * Quest view exposing title and description, status, type, mark, linked InteractiveObjectID, and
 * cooldown and collectible parameters. RecencyStatus is its only settable member.
 */
using System.Collections.Generic;
using DRARITEC.Patrol.InteractiveObject;

namespace DRARITEC.Patrol.Data.State
{
    public interface IQuest
    {
        string Id { get; }
        string QuestTitle { get; }
        string QuestDescription { get; }        
        QuestStatus QuestStatus { get; }
        QuestType QuestType { get; }

        bool Mark { get; }
        InteractiveObjectID InteractiveObjectID { get; }
        CooldownParam CooldownParam { get; }
        List<CollectibleParam> CollectibleParams { get; }
        RecencyStatus RecencyStatus { get; set; }
    }
}
