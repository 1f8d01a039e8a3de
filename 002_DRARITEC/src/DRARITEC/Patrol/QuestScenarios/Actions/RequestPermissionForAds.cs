/*
 * Turns on the ads button in the saved state and makes sure the Android external-storage write
 * permission has been asked for. If the permission is already granted, the state finishes at once.
 * Otherwise an alert is shown and its callback requests the permission. A first denial shows a
 * second alert and requests again. A second denial is recorded in PlayerPrefs before finishing.
 * Granting, on either request, finishes the state.
 */
using DRARITEC.AppodealAds;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Warning;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    public class RequestPermissionForAds : ScenarioBaseAction
    {
        [Dependency]
        public AllertHelper AllertHelper { get; private set; }

        [Dependency]
        public ISaveController SaveController { get; private set; }

        [Dependency]
        public AppodealWrapper AppodealWrapper { get; private set; }

        public override void OnDerivedEnter()
        {
            // Set before the permission check, so the ads button is enabled whatever the
            // permission outcome.
            SaveController.GameState.AdsButonEnabled = true;
            if (!UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
                AllertHelper.ShowPermissionAllert(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_ADSBILLBOARDASKFORSDCARDREAD"), () =>
                    UniAndroidPermission.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE, OnPermitted, OnFirstPermissionDenied));
            else
                Finish();
        }

        private void OnPermitted()
        {
            Finish();
        }

        /// <summary>
        /// The always flag of the first denial is not used; any first denial leads to one more
        /// alert and request.
        /// </summary>
        private void OnFirstPermissionDenied(bool always)
        {
            AllertHelper.ShowPermissionAllert(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_REQUESTPERMISSIONFORADS_VIDEOREWARDLOS"), () =>
                UniAndroidPermission.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE, OnPermitted, OnPermissionDenied));
        }
            

        /// <summary>
        /// PermissionAlwaysDenied is stored as 1 when the system reports a permanent denial and -1
        /// otherwise; both cases then finish.
        /// </summary>
        private void OnPermissionDenied(bool always)
        {
            if (always)
                PlayerPrefs.SetInt("PermissionAlwaysDenied", 1);
            else
                PlayerPrefs.SetInt("PermissionAlwaysDenied", -1);
           Finish();
        }
    }

}
