/*
 * Color helpers that replace alpha or format colors as hex strings.
 */
using UnityEngine;

namespace DRARITEC.Unity.Extensions
{
    public static class ColorExtensions
    {
        /// Example: color.SetAlpha(0)
        public static Color SetAlpha(this Color color, float a)
        {
            // Color is a struct, so callers must assign the returned value.
            return new Color(color.r, color.g, color.b, a);
        }

        public static string ToStringHexRGB(this Color color)
        {
            // Color32 maps each 0–1 channel to a byte, so 1.0 gives FF.
            Color32 c = color;
            return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
        }

        public static string ToStringHexARGB(this Color color)
        {
            Color32 c = color;
            return c.a.ToString("X2") + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
        }
    }
}
