using System;
using System.Linq;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.State;
using UnityEngine;
using UnityEngine.UI;

namespace DRARITEC.Patrol.UI
{
    [Obsolete]
    public class MapLocationView : MonoBehaviour
    {
        private EventDelegate _zoomDelegate;
        public UnlockID _unlockID;
        [SerializeField] private GameObject PlayerPointer;
        [SerializeField] private GameObject QuestMarker;
        [SerializeField] private GameObject HideLocationObject;
        [SerializeField] private UIButton zoomButton;
        [SerializeField] private ProgressLocalMapIndicator UnlockState;
        [SerializeField] private ProgressLocalMapIndicator GradeState;
        [SerializeField] private GameObject Info;

        public void SetData(bool playerPoint, bool questMarker, bool hideLocation, LocationUpgradesState[] upgrades, UnlocksState[] unlocks,
            Action zoomButtonAction)
        {
            // The previous delegate is removed first so repeated calls do not stack zoom actions
            // on the button.
            zoomButton.onClick.Remove(_zoomDelegate);
            _zoomDelegate = new EventDelegate(() =>
            {
                zoomButtonAction();
            });
            
            PlayerPointer.SetActive(playerPoint);
            QuestMarker.SetActive(questMarker);
            HideLocationObject.SetActive(hideLocation);
            Info.SetActive(!hideLocation);
            // Counts entries in the Complete state, for example three unlocks with two complete
            // gives 3 total and 2 done.
            UnlockState.SetData((int)unlocks.Length, unlocks.Sum(x => x.UnlockState == Data.Definition.UnlockState.Complete ? 1 : 0), false);
            GradeState.SetData((int)upgrades.Length, upgrades.Sum(x => x.LocationUpgradeState == LocationUpgradeState.Complete ? 1 : 0), true);

            zoomButton.onClick.Add(_zoomDelegate);
            // A hidden location cannot be zoomed, because its button collider is switched off.
            zoomButton.GetComponent<BoxCollider>().enabled = !hideLocation;
        }
    }
}
