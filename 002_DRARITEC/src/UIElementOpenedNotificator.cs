/*
 * Scene component that passes its serialized UIWindow to UIHelper.WindowOpened when
 * OnUIWindowWasOpened is called.
 */
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.QuestScenarios;
using HutongGames.PlayMaker;
using UnityDI;
using UnityEngine;

public class UIElementOpenedNotificator : UnityDI.SceneObjectBinding.SceneObject
{
    [SerializeField]
    private UIWindow _uiWindow;

    [Dependency]
    public UIHelper UiHelper { private get; set; }

    public void OnUIWindowWasOpened()
    {
        // Before injection UiHelper is null, and the report is silently skipped.
        if (UiHelper != null)
            UiHelper.WindowOpened(_uiWindow);
    }
}
