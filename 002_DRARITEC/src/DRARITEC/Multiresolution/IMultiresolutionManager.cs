/*
 * Resolution manager contract built on MultiresolutionData. Init receives the data, and properties
 * expose the available and current resolutions both by name and as ResolutionData.
 * SetupCurrentResolution returns a bool, and force defaults to false. UpdateObject takes a
 * GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Multiresolution
{
    public interface IMultiresolutionManager
    {
        int FixedHeight {  get; }
        IEnumerable<string> AvailableResolutions { get; }
        IEnumerable<MultiresolutionData.ResolutionData> AvailableResolutionData { get; }
        string CurrentResolution { get; }
        MultiresolutionData.ResolutionData CurrentResolutionData { get; }
        void Init(MultiresolutionData data);
        void UpdateObject(GameObject go);
        bool SetupCurrentResolution(bool force = false);
        int CurrentManualHeightOverideIndex { get; }
    }
}
