using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using NGUI.AtlasGenerator;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    [Obsolete]
    public class MapMainView : SceneObject
    {
        [SerializeField]
        private GameObject MainMap;
        [SerializeField]
        private MapLocationView[] locationView;
        [SerializeField]
        private ZoomedMapView[] zoomedMapView;
        [SerializeField]
        private UIButton TeleportButtom;

        /// <summary>
        /// Replaces the whole onClick list so only the latest teleport action fires.
        /// </summary>
        public void SetData(MainMapDataPackage[] data,Action teleportButtonAction)
        {
            var delegates = new List<EventDelegate>();
            delegates.Add(new EventDelegate(() =>
            {
                teleportButtonAction();
            }));
            TeleportButtom.onClick = delegates;

            foreach (var mapLocationView in locationView)
            {
                // Location views with no matching data are left as they were.
                var locationData = data.FirstOrDefault(x => x.Teleport == mapLocationView._unlockID);
                if (locationData == null)
                {
                    continue;
                }
                mapLocationView.SetData(locationData.PlayerInThisLocation, locationData.QuestMarkerInThisLocation, locationData.LocationIsCloset,
                                    locationData.Upgrades, locationData.Unlocks,
                    () =>
                    {
                        // Opens the zoomed view for this location and hides the main map; the
                        // lambda captures this iteration's locationData.
                        zoomedMapView.FirstOrDefault(x=>x.UnlockId == locationData.Teleport).gameObject.SetActive(true);
                        MainMap.SetActive(false);

                    });
            }
            foreach (var mapView in zoomedMapView)
            {
                var mapLocation = data.FirstOrDefault(x => x.Teleport == mapView.UnlockId);
                if (mapLocation == null)
                {
                    Debug.LogError(mapView.UnlockId + " is not exists");
                    continue;
                }
                mapView.SetData(mapLocation);
            }
         
        }

        public void SetActiveTrue()
        {
            MainMap.gameObject.SetActive(true);
        }


        private void Start()
        {
        }

        /// <summary>
        /// Every time the map is enabled it opens on the overview with all zoomed views closed.
        /// </summary>
        private void OnEnable()
        {
            MainMap.gameObject.SetActive(true);
            foreach (var zoomView in zoomedMapView)
            {
                zoomView.gameObject.SetActive(false);
            }
        }

        private void OnDestroy()
        {
        }
    }

    /// <summary>
    /// Per-location data for the map, keyed by Teleport matched against each view's unlock id.
    /// </summary>
    public class MainMapDataPackage
    {
        public UnlockID Teleport;
        public bool PlayerInThisLocation;
        public bool QuestMarkerInThisLocation;
        public bool LocationIsCloset;
        public LocationUpgradesState[] Upgrades;
        public Dictionary<LocationUpgradesState, LocationUpgradeLevelDefinition[]> Duration;
        public UnlocksState[] Unlocks;
        public Action TeleportButton;
        public DateTime CurrentTime;
    }
}
