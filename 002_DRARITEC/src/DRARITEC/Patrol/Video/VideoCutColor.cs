/*
 * Serializable pairing of a video name with the colour and start texture for its cut.
 */
using UnityEngine;

namespace DRARITEC.Patrol.Video
{
    [global::System.Serializable]
    public class VideoCutColor
    {
        public string VideoName;
        public Color CutColor;
        public Texture CutStartTexture;
    }
}
