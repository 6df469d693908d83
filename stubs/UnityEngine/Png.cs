// Part of the stand-in for the Unity engine: writes blank PNG files and reads a PNG's size.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	internal static class Png
	{
		static readonly byte[] s_Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		// A fully transparent 8-bit RGBA image (at least 1 x 1).
		public static byte[] Blank(int width, int height)
		{
			width = Math.Max(width, 1);
			height = Math.Max(height, 1);
			var pixels = new MemoryStream();
			using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
			{
				var row = new byte[1 + 4 * width]; // filter byte 0, then the pixels
				for (int y = 0; y < height; y++) z.Write(row);
			}
			var header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
			header[8] = 8; // bit depth
			header[9] = 6; // RGBA
			var png = new MemoryStream();
			png.Write(s_Signature);
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// (width, height) from the IHDR chunk, or null when the data is not a PNG.
		public static (int, int)? Size(byte[] data)
		{
			if (data == null || data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(s_Signature)
				|| Encoding.ASCII.GetString(data, 12, 4) != "IHDR") return null;
			return (BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20)));
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			BinaryPrimitives.WriteInt32BigEndian(head, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head);
			s.Write(data);
			var crc = new byte[4];
			BinaryPrimitives.WriteUInt32BigEndian(crc, ~Crc(Crc(0xFFFFFFFF, head.AsSpan(4)), data));
			s.Write(crc);
		}

		static uint Crc(uint c, ReadOnlySpan<byte> bytes)
		{
			foreach (byte b in bytes)
			{
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
			}
			return c;
		}
	}
}
