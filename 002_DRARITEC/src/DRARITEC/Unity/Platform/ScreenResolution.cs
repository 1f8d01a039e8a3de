namespace DRARITEC.Unity.Platform
{

    /// <summary>
    /// SD 0, HD 1 and SHD 2 rise with resolution, so ordered comparisons follow screen size.
    /// </summary>
    public enum ScreenResolution
    {
        SD,     // 427x320   (PowerVR MBX Lite 183Mhz)
        HD,     // 854x480   (PowerVR MBX Lite 183Mhz)
        SHD     // 1280x960 и более (PowerVR MBX Lite 183Mhz)

    }
}
