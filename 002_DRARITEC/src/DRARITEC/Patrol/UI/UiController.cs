/*
 * On Start, instantiates each panel prefab under this object and gives the copy the prefab's name.
 * It stores the copy in every PlayMaker GameObject variable of that name, in this object's FSM, in
 * the global variables and in each sub-FSM. It then deactivates the panel, so FSM states can reach
 * hidden panels by name.
 */
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class UiController : SceneObject
    {
        [SerializeField]
        private GameObject[] _guiPanels;

        private PlayMakerFSM _currentFsm;

        private void Start()
        {
            _currentFsm = gameObject.GetComponent<PlayMakerFSM>();

            foreach (GameObject panelPrefab in _guiPanels)
            {
                GameObject panel = NGUITools.AddChild(gameObject, panelPrefab);
                panel.name = panelPrefab.name;

                // Matching is by name only, and a missing variable is skipped without error, so
                // renaming a prefab or variable silently drops the link.
                var fsmVariablesPanel = _currentFsm.FsmVariables.FindFsmGameObject(panel.name);
                if (fsmVariablesPanel != null)
                {
                    fsmVariablesPanel.Value = panel;
                }

                var fsmGlobalPanel = HutongGames.PlayMaker.FsmVariables.GlobalVariables.FindFsmGameObject(panel.name);
                if (fsmGlobalPanel != null)
                {
                    fsmGlobalPanel.Value = panel;
                }

                var subFsms = _currentFsm.Fsm.SubFsmList;
                foreach (var fsm in subFsms)
                {
                    var fsmVariablesSubPanel = fsm.Variables.FindFsmGameObject(panel.name);
                    if (fsmVariablesSubPanel != null)
                    {
                        fsmVariablesSubPanel.Value = panel;
                    }
                }

                // Deactivated only after binding, so every panel starts hidden but is already
                // reachable from the FSMs.
                panel.SetActive(false);
            }
        }
    }
}
