/*
 * Adds a waiting (cooldown) quest to QuestsModel under a given id. Callers either pass a ready
 * cooldown or let Execute build one from the season time/reward table, using the season quest
 * count as the index. Any existing quest with the same id is replaced, and its Mark flag is
 * carried over. Done fires after the quest is added.
 */
using System;
using DRARITEC.Patrol.Commands;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using UnityDI;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.TimeManagement;
using DRARITEC.Patrol.Data.Definition.Quest;
using UnityEngine;
using DRARITEC.Patrol.Data.Managers;
using DRARITEC.Patrol.Data.Definition;

public class AddWaitingQuestCommand : ICommand
{
    string _id;
    string _title;
    string _description;
    InteractiveObjectID _interactiveObjectId;
    CooldownParam _cooldownParam;
    bool generateCooldown;

    public AddWaitingQuestCommand(
        string id,
        string title,
        string description,
        InteractiveObjectID interactiveObjectId,
        CooldownParam cooldownParam)
    {
        UnityDI.SceneObjectBinding.SceneObject.Builder.BuildUp(this);

        _id = id;
        _title = title;
        _description = description;
        _interactiveObjectId = interactiveObjectId;
        _cooldownParam = cooldownParam;
        generateCooldown = false;
    }

    public AddWaitingQuestCommand(
        string id,
        string title,
        string description,
        InteractiveObjectID interactiveObjectId)
    {
        UnityDI.SceneObjectBinding.SceneObject.Builder.BuildUp(this);

        _id = id;
        _title = title;
        _description = description;
        _interactiveObjectId = interactiveObjectId;
        // Without a cooldown argument, Execute builds _cooldownParam itself from the season table,
        // so the value here stays unset until then.
        generateCooldown = true;
    }

    public event Action Done = () => { };

    [Dependency]
    public QuestsModel QuestModel { get; private set; }

    [Dependency]
    public SeasonQuestsDB SeasonQuestsDb { get; private set; }

    [Dependency]
    public ICurrentTimeProvider CurrentTimeProvider { get; private set; }

    [Dependency]
    public ProjectSettingsDB ProjectSettingsDb { get; private set; }

    [Dependency]
    public SeasonQuestsManager SeasonQuestsManager { get; private set; }

    public void Execute()
    {
        if (generateCooldown)
        {
            TimeRewardCoupleData coupleTRD = new TimeRewardCoupleData();
            // On an empty table the error is logged and the freshly constructed
            // TimeRewardCoupleData is used as is.
            if (SeasonQuestsDb.TimeRewardCoupleTable.Length > 0)
            {
                // The season quest count indexes the table, and counts past its end reuse the last
                // row: with 5 rows, count 2 picks row 2 and count 7 picks row 4.
                if (SeasonQuestsDb.TimeRewardCoupleTable.Length > SeasonQuestsManager.SeasonQuestCount)
                {
                    coupleTRD = SeasonQuestsDb.TimeRewardCoupleTable[SeasonQuestsManager.SeasonQuestCount];
                }
                else
                {
                    coupleTRD = SeasonQuestsDb.TimeRewardCoupleTable[SeasonQuestsDb.TimeRewardCoupleTable.Length - 1];
                }
            }
            else
            {
                Debug.LogError("SeasonQuestsDb.TimeRewardCoupleTable is empty");
            }
            // The quest starts now; the hard-currency unlock price is derived from the same
            // cooldown seconds through ProjectSettingsDb.
            _cooldownParam = new CooldownParam
            {
                TimeQuestStart = CurrentTimeProvider.CurrentTimeUtc,
                SecondsToUnlock = coupleTRD.Cooldown,
                UnlockTimePrice = ProjectSettingsDb.GetHardCountBySeconds(coupleTRD.Cooldown)
            };
            // Records which table index this quest's reward belongs to, using the same count that
            // chose the row.
            SeasonQuestsManager.RewardToCurrentQuest = SeasonQuestsManager.SeasonQuestCount;
        }             

        // Replacing rather than adding keeps one quest per id; the old quest's Mark is kept, and a
        // new id gets false.
        var temp = QuestModel.GetQuestById(_id);
        bool mark = false;
        if (temp != null)
        {
            mark = temp.Mark;
            QuestModel.RemoveQuest(_id);
        }
        QuestModel.AddNewCooldownQuest(_id, _title, _description, _interactiveObjectId, _cooldownParam, mark);
        Done();
    }

    /// <summary>
    /// Undo removes the quest with this id and does not restore a replaced one.
    /// </summary>
    public void Undo()
    {
        QuestModel.RemoveQuest(_id);
    }
}
