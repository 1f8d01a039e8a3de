/// <summary>
/// Edge used for a web view transition, with None as 0 and four sides after it.
/// </summary>
public enum UniWebViewTransitionEdge
{
    None,
    Top,
    Left,
    Bottom,
    Right,
}
