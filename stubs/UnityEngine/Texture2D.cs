// A plain stand-in for Unity's engine, not Unity: a texture that reads the screen's pixels and
// encodes them as PNG. No renderer is rebuilt, so the screen's pixels are blank.
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    /// <summary>
    /// Pixel formats.
    /// </summary>
    public enum TextureFormat
    {
        /// <summary>Red, green and blue, a byte each.</summary>
        RGB24 = 3
    }

    /// <summary>
    /// An RGB texture.
    /// </summary>
    public class Texture2D : Object
    {
        private int width;
        private int height;
        private byte[] pixels;

        /// <summary>
        /// Makes a blank texture.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        /// <summary>
        /// Takes the screen's pixels in source; the screen is blank here.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            System.Array.Clear(pixels);
        }

        /// <summary>
        /// Makes the pixels current.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>
        /// The pixels as a PNG file.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, stream);
                return stream.ToArray();
            }
        }
    }
}
