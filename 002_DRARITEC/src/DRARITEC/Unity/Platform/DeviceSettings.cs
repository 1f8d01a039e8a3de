/*
 * Mutable holder for the per-device graphics and frame-rate choices that Device fills and
 * PlatformInitializer applies; ToString gives one labelled line per property for logging.
 */
using System;

namespace DRARITEC.Unity.Platform
{
    public class DeviceSettings
    {
        public bool EnableAntialiasing { get; set; }
        public ShadowsType ShadowsType { get; set; }
        public string QualityProfile { get; set; }
        public int TargetFPS { get; set; }

        public override string ToString()
        {
            return "Enable antialiasing: " + EnableAntialiasing + Environment.NewLine
                + "ShadowsType: " + ShadowsType + Environment.NewLine
                + "QualityProfile: " + QualityProfile + Environment.NewLine
                + "Target FPS: " + TargetFPS;
        }
    }
}
