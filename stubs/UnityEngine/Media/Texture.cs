// Stand-in for UnityEngine (Unity 5.x): textures, which keep their size and pixels only.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        protected int mWidth = 2;
        protected int mHeight = 2;

        public virtual int width { get { return mWidth; } set { mWidth = value; } }
        public virtual int height { get { return mHeight; } set { mHeight = value; } }
    }

    public class Texture2D : Texture
    {
        private Color[] mPixels;

        public TextureFormat format = TextureFormat.RGBA32;

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            mWidth = Math.Max(1, width);
            mHeight = Math.Max(1, height);
            this.format = format;
            mPixels = new Color[mWidth * mHeight];
        }

        public override int width { get { return mWidth; } set { } }
        public override int height { get { return mHeight; } set { } }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < mWidth && y < mHeight)
            {
                mPixels[y * mWidth + x] = color;
            }
        }

        public void Apply()
        {
        }

        // Nothing is drawn here, so the screen is read as the active camera's clear colour.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Camera cam = Camera.main;
            Color clear = cam != null ? cam.backgroundColor : Color.black;
            clear.a = 1f;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    SetPixel(destX + x, destY + y, clear);
                }
            }
        }

        /// <summary>
        /// Unity returns JPEG-compressed data at the given quality; here the quality is ignored and
        /// the bytes are the three tag letters, the width from byte 4, the height from byte 8, then
        /// one byte each of red, green, blue and alpha per pixel, uncompressed.
        /// </summary>
        public byte[] EncodeToJPG(int quality)
        {
            return Encode("JPG");
        }

        private byte[] Encode(string tag)
        {
            byte[] bytes = new byte[12 + mPixels.Length * 4];
            bytes[0] = (byte)tag[0];
            bytes[1] = (byte)tag[1];
            bytes[2] = (byte)tag[2];
            BitConverter.GetBytes(mWidth).CopyTo(bytes, 4);
            BitConverter.GetBytes(mHeight).CopyTo(bytes, 8);
            for (int i = 0; i < mPixels.Length; i++)
            {
                bytes[12 + i * 4] = ToByte(mPixels[i].r);
                bytes[13 + i * 4] = ToByte(mPixels[i].g);
                bytes[14 + i * 4] = ToByte(mPixels[i].b);
                bytes[15 + i * 4] = ToByte(mPixels[i].a);
            }
            return bytes;
        }

        private static byte ToByte(float f)
        {
            return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f);
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            mWidth = width;
            mHeight = height;
            this.depth = depth;
        }
    }
}
