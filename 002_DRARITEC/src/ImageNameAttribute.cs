/*
 * Marker attribute for fields, with no members of its own.
 */
using UnityEngine;

public class ImageNameAttribute : PropertyAttribute
{
}
