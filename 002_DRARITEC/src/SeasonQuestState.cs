/*
 * Holds serializable season quest state (last update time, current quest and a counter);
 * DataContractSerializer rejects input missing any of them.
 */
using System;
using System.Runtime.Serialization;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Definition.Quest;

[DataContract]
[Serializable]
public class SeasonQuestState
{

	[DataMember(IsRequired = true)]
	public DateTime LastUpdate;

	[DataMember(IsRequired = true)]
	public SeasonQuest CurrentSeasonQuest;
	
	[DataMember(IsRequired = true)]
	public int QuestCounter;

}
