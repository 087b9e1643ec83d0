// Stands in for the engine's UnityEngine.Texture, Texture2D, RenderTexture, TextureFormat: hold their size, draw nothing.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		protected int texWidth;
		protected int texHeight;

		public virtual int width
		{
			get { return texWidth; }
			set { texWidth = value; }
		}

		public virtual int height
		{
			get { return texHeight; }
			set { texHeight = value; }
		}
	}

	public enum TextureFormat
	{
		ARGB32 = 5,
		RGB24 = 3
	}

	public class Texture2D : Texture
	{
		private TextureFormat format = TextureFormat.ARGB32;

		public Texture2D(int width, int height)
		{
			texWidth = width;
			texHeight = height;
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
		{
			format = textureFormat;
		}

		// takes the size from a PNG or JPEG header; keeps no pixels
		public bool LoadImage(byte[] data)
		{
			if (data == null)
				return false;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				texWidth = BigEndian(data, 16, 4);
				texHeight = BigEndian(data, 20, 4);
				return true;
			}
			if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length && data[i] == 0xFF)
				{
					int marker = data[i + 1];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						texHeight = BigEndian(data, i + 5, 2);
						texWidth = BigEndian(data, i + 7, 2);
						return true;
					}
					i += 2 + BigEndian(data, i + 2, 2);
				}
			}
			return false;
		}

		private static int BigEndian(byte[] data, int at, int count)
		{
			int v = 0;
			for (int i = 0; i < count; i++)
				v = (v << 8) | data[at + i];
			return v;
		}

		// a PNG of the texture's size; the stand-in keeps no pixels, so every pixel is zero
		public byte[] EncodeToPNG()
		{
			int channels = format == TextureFormat.RGB24 ? 3 : 4;
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			PutBigEndian(header, 0, texWidth);
			PutBigEndian(header, 4, texHeight);
			header[8] = 8;
			header[9] = (byte)(channels == 3 ? 2 : 6);
			WriteChunk(png, "IHDR", header);
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + texWidth * channels];
				for (int y = 0; y < texHeight; y++)
					z.Write(row, 0, row.Length);
			}
			WriteChunk(png, "IDAT", pixels.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] chunk = new byte[12 + data.Length];
			PutBigEndian(chunk, 0, data.Length);
			for (int i = 0; i < 4; i++)
				chunk[4 + i] = (byte)type[i];
			Array.Copy(data, 0, chunk, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			PutBigEndian(chunk, 8 + data.Length, (int)~crc);
			s.Write(chunk, 0, chunk.Length);
		}

		private static void PutBigEndian(byte[] data, int at, int v)
		{
			data[at] = (byte)(v >> 24);
			data[at + 1] = (byte)(v >> 16);
			data[at + 2] = (byte)(v >> 8);
			data[at + 3] = (byte)v;
		}

		/// <summary>
		/// Does nothing in this stub; Unity copies pixels from the active render target into the
		/// texture, so EncodeToPNG here still gives zeros.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
		}

		/// <summary>
		/// Empty in this stub; Unity uploads the pixel changes to the GPU.
		/// </summary>
		public void Apply()
		{
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
	}
}
