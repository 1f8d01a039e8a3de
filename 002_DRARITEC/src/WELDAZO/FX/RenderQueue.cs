/*
 * Values match Unity's built-in Background, Geometry, Transparent and Overlay render queue
 * numbers.
 */
namespace WELDAZO.FX
{
    public enum RenderQueue : int
    {
        Background = 1000,
        Geometry = 2000,
        Transparent = 3000,
        Overlay = 4000
    }
}
