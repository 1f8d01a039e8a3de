/*
 * A property attribute carrying an optional enumName string for an editor property drawer to read.
 */
using UnityEngine;

public class EnumFlagAttribute : PropertyAttribute {
  public string enumName;

  public EnumFlagAttribute() {}

  public EnumFlagAttribute(string name) {
    this.enumName = name;
  }
}
