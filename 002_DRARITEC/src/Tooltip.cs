/*
 * Declares two property attributes that only hold tooltip text and, for the ranged one, minimum
 * and maximum values, all as passed to their constructors.
 */
using UnityEngine;
using System;
using Object = System.Object;

public class TooltipAttribute : PropertyAttribute {
  public readonly string text;

  public TooltipAttribute(string text) {
    this.text = text;
  }
}

/// <summary>
/// min and max are stored as given, with no check that min is less than or equal to max.
/// </summary>
public class RangedTooltipAttribute : PropertyAttribute {
  public readonly float min;
  public readonly float max;
  public readonly string text;

  public RangedTooltipAttribute(string text, float min, float max) {
    this.text = text;
    this.min  = min;
    this.max  = max;
  }
}
