/*
 * Keeps an image as a ScriptableObject asset, with color bytes in an encoded image format and
 * alpha in a separate array, and rebuilds a Texture2D on request. When alpha exists, LoadTexture
 * decodes the color, copies the pixels out, lets DecompressAlpha overwrite each alpha by the
 * stored compression kind, then uploads the pixels into a new ARGB32 texture.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace DRARITEC.Unity {
    public class CompactTexture : ScriptableObject {
        public enum AlphaCompression {
            None = 0,
            Png = 1,
            Zip = 2,
        }

        [SerializeField]private int _width;
        [SerializeField]private int _height;
        [SerializeField]private byte[] _rgbData;
        [SerializeField]private byte[] _alphaData;
        [SerializeField]private AlphaCompression _alphaCompression;

        /// <summary>
        /// Null and empty alpha arrays both count as no alpha, so LoadTexture takes the plain RGB24
        /// path.
        /// </summary>
        public bool HasAlpha { get { return _alphaData != null && _alphaData.Length > 0; } }
        public AlphaCompression AlphaCompressionType { get { return _alphaCompression; } }

        public int Width { get { return _width; } }
        public int Height { get { return _height; } }

        //	Get the amount of data stored
        public int DataSize { get { return _rgbData.Length + (_alphaData == null ? 0 : _alphaData.Length); } }



        public Texture2D LoadTexture() {
            Texture2D texture;
            if (HasAlpha) {
                Texture2D colorTexture = new Texture2D(_width, _height, TextureFormat.RGB24, false);
                // LoadImage resizes the texture to the encoded image, so the stored width and
                // height must match it for SetPixels32 below to accept the pixel array.
                if (!colorTexture.LoadImage(_rgbData)) Debug.LogError("Can't load texture data for '" + name + "'");
                Color32[] pixels = colorTexture.GetPixels32();
                // DestroyImmediate frees the temporary texture at once and also works in edit
                // mode, where Destroy may not be used.
                UnityEngine.Object.DestroyImmediate(colorTexture);
                DecompressAlpha(pixels);
                texture = new Texture2D(_width, _height, TextureFormat.ARGB32, false);
                texture.SetPixels32(pixels);
                texture.Apply();
            } else {
                texture = new Texture2D(_width, _height, TextureFormat.RGB24, false);
                if (!texture.LoadImage(_rgbData)) Debug.LogError("Can't load texture data for '" + name + "'");
            }
            return texture;
        }

        private void DecompressAlpha(Color32[] pixels) {
            switch (_alphaCompression) {
                case AlphaCompression.None:
                    DecompressAlphaNone(_width, _height, _alphaData, pixels);
                    break;
                case AlphaCompression.Png:
                    DecompressAlphaPng(_width, _height, _alphaData, pixels);
                    break;
                // Any other value, Zip included, logs an error and leaves the pixels' alpha as the
                // color decode produced it.
                default:
                    Debug.LogError("Unsupported alpha compression type " + _alphaCompression);
                    break;
            }
        }

        private static void DecompressAlphaNone(int width, int height, byte[] alpha, Color32[] pixels) {
            // Raw alpha needs one byte per pixel in GetPixels32 order; an array shorter than the
            // pixel count throws an index exception.
            for (int i = 0; i < pixels.Length; i++) pixels[i].a = alpha[i];
        }

        private static void DecompressAlphaPng(int width, int height, byte[] compressed, Color32[] pixels) {
            Texture2D alphaTexture = new Texture2D(width, height, TextureFormat.Alpha8, false);
            if (!alphaTexture.LoadImage(compressed)) Debug.LogError("Can't load alpha channel");
            Color32[] alphaPixels = alphaTexture.GetPixels32();
            UnityEngine.Object.DestroyImmediate(alphaTexture);
            // Both decoded images must give the same pixel count, since pixels are paired by
            // index.
            for (int i = 0; i < pixels.Length; i++) pixels[i].a = alphaPixels[i].a;
        }
    }
}
