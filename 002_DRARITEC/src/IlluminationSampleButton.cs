/*
 * Serializable type with no members, so it carries no data.
 */
using System;

[Serializable]
public class IlluminationSampleButton
{
}
