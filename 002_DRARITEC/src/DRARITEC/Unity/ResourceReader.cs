/*
 * An IFileReader that reads text assets from Resources, where the name is a Resources path without
 * its extension. TryOpenFile returns null for a missing asset, while OpenFile throws instead.
 */
namespace DRARITEC.Unity {
  using System;
  using System.IO;
  using UnityEngine;
  using DRARITEC.Generic;

  public class ResourceReader : IFileReader {

    public TextReader OpenFile(string filename) {
      var textReader = this.TryOpenFile(filename);
      if (textReader == null) {
        throw new Exception("Text Asset didn't load properly! " + filename);
      }
      return textReader;
    }

    public TextReader TryOpenFile(string filename) {
      TextAsset textAsset = Resources.Load(filename, typeof(TextAsset)) as TextAsset;
      return textAsset != null
        ? new StringReader(textAsset.text)
        : null;
    }
  }
}
