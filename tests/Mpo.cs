using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;

namespace mpoView.Tests
{
	/// <summary>
	/// Test data: small JPEGs drawn with System.Drawing, packed into an MPO with an MPF index and,
	/// as a camera writes it, FUJIFILM or Nintendo parallax data (the layout of shared/tools/make_mpo.py).
	/// </summary>
	static class Mpo
	{
		/// <summary>A picture of one colour, or of two: color on its left half, rightHalf on its right half.</summary>
		public static byte[] Jpeg(Color color, int width = 64, int height = 48, Color? rightHalf = null)
		{
			using (Bitmap bmp = new Bitmap(width, height))
			using (Graphics g = Graphics.FromImage(bmp))
			using (MemoryStream ms = new MemoryStream())
			{
				g.Clear(color);
				if (rightHalf.HasValue) using (Brush b = new SolidBrush(rightHalf.Value)) g.FillRectangle(b, width / 2, 0, width - width / 2, height);
				bmp.Save(ms, ImageFormat.Jpeg);
				return ms.ToArray();
			}
		}

		/// <summary>kind: null, "fuji" (a/b = parallax rational) or "nintendo" (a = high byte, b = low byte).</summary>
		public static byte[] Build(byte[] left, byte[] right, string kind = null, int a = 0, int b = 0)
		{
			byte[] app1 = new byte[0];
			if (kind == "fuji") app1 = ExifApp1("FUJIFILM", off => FujiNote(a, b));
			if (kind == "nintendo") app1 = ExifApp1("Nintendo", off => NintendoNote(a, b, off));
			byte[] img2 = Cat(new byte[] { 0xFF, 0xD8 }, app1, right.Skip(2).ToArray());
			int mpHeader = 2 + app1.Length + 4 + 4;
			int size1 = 2 + app1.Length + MpfApp2(0, 0, 0).Length + left.Length - 2;
			byte[] img1 = Cat(new byte[] { 0xFF, 0xD8 }, app1, MpfApp2(size1, img2.Length, size1 - mpHeader), left.Skip(2).ToArray());
			return Cat(img1, img2);
		}

		public static string Write(string dir, string name, Color left, Color right, string kind = null, int a = 0, int b = 0, int width = 64, int height = 48)
		{
			string path = Path.Combine(dir, name);
			File.WriteAllBytes(path, Build(Jpeg(left, width, height), Jpeg(right, width, height), kind, a, b));
			return path;
		}

		public static string TempDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "mpoView.Tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		static byte[] Cat(params byte[][] parts) { return parts.SelectMany(p => p).ToArray(); }
		static byte[] LE16(int v) { return BitConverter.GetBytes((ushort)v); }
		static byte[] LE32(int v) { return BitConverter.GetBytes(v); }
		static byte[] BE16(int v) { return new[] { (byte)(v >> 8), (byte)v }; }
		static byte[] BE32(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
		static byte[] Ascii(string s) { return Encoding.ASCII.GetBytes(s); }
		static byte[] App(int marker, byte[] body) { return Cat(new byte[] { 0xFF, (byte)marker }, BE16(body.Length + 2), body); }

		// TIFF header II at 0, IFD0 at 8 (Maker, Exif IFD pointer), Exif IFD with the MakerNote after it.
		static byte[] ExifApp1(string maker, Func<int, byte[]> note)
		{
			byte[] mk = Ascii(maker + "\0");
			int pad = mk.Length % 2;
			int exifIfd = 8 + 30 + mk.Length + pad;
			int noteOffset = exifIfd + 18;
			byte[] nt = note(noteOffset);
			return App(0xE1, Cat(Ascii("Exif\0\0II*\0"), LE32(8),
				LE16(2), LE16(0x010F), LE16(2), LE32(mk.Length), LE32(38), LE16(0x8769), LE16(4), LE32(1), LE32(exifIfd), LE32(0),
				mk, new byte[pad],
				LE16(1), LE16(0x927C), LE16(7), LE32(nt.Length), LE32(noteOffset), LE32(0), nt));
		}

		// "FUJIFILM", the IFD offset from the note start, then 0xb211 = num/den and 0xb212 = 1/1.
		static byte[] FujiNote(int num, int den)
		{
			return Cat(Ascii("FUJIFILM"), LE32(12), LE16(2),
				LE16(0xb211), LE16(10), LE32(1), LE32(42), LE16(0xb212), LE16(10), LE32(1), LE32(50), LE32(0),
				LE32(num), LE32(den), LE32(1), LE32(1));
		}

		// Big-endian IFD at the note start; tag 0x1101 "3DS1" with the parallax in bytes 0x2a, 0x2b.
		static byte[] NintendoNote(int ms, int ls, int noteOffset)
		{
			byte[] data = Cat(Ascii("3DS1"), new byte[0x30]);
			data[0x2a] = (byte)ls; data[0x2b] = (byte)ms;
			return Cat(BE16(1), BE16(0x1101), BE16(7), BE32(data.Length), BE32(noteOffset + 18), BE32(0), data);
		}

		// Big-endian MP index: B000 version, B001 number of images, B002 the entries.
		static byte[] MpfApp2(int size1, int size2, int offset2)
		{
			return App(0xE2, Cat(Ascii("MPF\0MM\0*"), BE32(8), BE16(3),
				BE16(0xB000), BE16(7), BE32(4), Ascii("0100"),
				BE16(0xB001), BE16(4), BE32(1), BE32(2),
				BE16(0xB002), BE16(7), BE32(32), BE32(50), BE32(0),
				BE32(0x20020002), BE32(size1), BE32(0), BE32(0),
				BE32(0x00020002), BE32(size2), BE32(offset2), BE32(0)));
		}
	}
}
