/*
 * Sets up the multiresolution manager singleton on Awake and keeps this GameObject alive across
 * scene loads. The current resolution is then recomputed at startup and again after every level
 * load. Init gets the loaded data before the first SwitchResources call.
 */
using UnityEngine;
using DRARITEC.Multiresolution;

namespace NGUI.Multiresolution
{
    public class UIMultiresolutionInitializer : MonoBehaviour
    {
        public void Awake()
        {
            var multiresolutionData = MultiresolutionData.Load();
            MultiresolutionManagerSingleton.Instance.Init(multiresolutionData);
            DontDestroyOnLoad(gameObject);
            SwitchResources();
        }

        /// <summary>
        /// Unity sends this message after each scene load, and it reaches this object because
        /// DontDestroyOnLoad keeps it alive.
        /// </summary>
        public void OnLevelWasLoaded(int level)
        {
            SwitchResources();
        }

        void SwitchResources()
        {
            MultiresolutionManagerSingleton.Instance.SetupCurrentResolution(true);

            Debug.Log("UIMultiresolutionInitializer: Current resolution is " + MultiresolutionManagerSingleton.Instance.CurrentResolution 
                      + " and manual height is " + MultiresolutionManagerSingleton.Instance.FixedHeight);


        }

    }
}
