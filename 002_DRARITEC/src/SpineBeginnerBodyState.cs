/// <summary>
/// Body states Idle, Running and Jumping, numbered 0 to 2.
/// </summary>
public enum SpineBeginnerBodyState
{
    Idle,
    Running,
    Jumping,
}
