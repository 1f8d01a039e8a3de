using UnityEngine;

/// <summary>
/// Use this handy class when you need to have the ability to select multiple enums in Unity Editor!
/// </summary>
public class EnumFlagsAttribute : PropertyAttribute {}
