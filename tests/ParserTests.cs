using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace mpoView.Tests
{
	public class ParserTests
	{
		static int[] ParallaxOf(byte[] mpo)
		{
			MemoryStream l, r;
			UtilMPO.splitMPOtoJPEG(new MemoryStream(mpo), out l, out r);
			return UtilMPO.getParallax(new[] {
				new ParserExif(new MemoryStream(l.ToArray()), ParserExif.解析モード.JPGファイル),
				new ParserExif(new MemoryStream(r.ToArray()), ParserExif.解析モード.JPGファイル) });
		}

		[Fact]
		public void SplitGivesBackBothJpegStreamsAndTheirPixelSize()
		{
			byte[] left = Mpo.Jpeg(Color.Red, 80, 60), right = Mpo.Jpeg(Color.Blue, 80, 60);
			MemoryStream l, r;
			int w, h;
			UtilMPO.splitMPOtoJPEG(new MemoryStream(Mpo.Build(left, right, "fuji", -250, 100)), out l, out r, out w, out h);
			Assert.Equal(new[] { 80, 60 }, new[] { w, h });
			// Each stream is SOI, the metadata segments the MPO adds, then the original JPEG after its SOI.
			Assert.Equal(left.Skip(2), l.ToArray().Skip((int)l.Length - left.Length + 2));
			Assert.Equal(right.Skip(2), r.ToArray().Skip((int)r.Length - right.Length + 2));
			Assert.Equal(Color.Blue.ToArgb() & 0xF0F0F0, new Bitmap(r).GetPixel(40, 30).ToArgb() & 0xF0F0F0);
			// An FF followed by another byte, then a D8, is no image start.
			Assert.Equal(new[] { 80, 60 }, new ParserExif(new MemoryStream(new byte[] { 0xFF, 0, 0xD8 }.Concat(left).ToArray()), ParserExif.解析モード.JPGファイル).ピクセル数);
		}

		[Fact]
		public void CorruptInputThrows()
		{
			byte[] mpo = Mpo.Build(Mpo.Jpeg(Color.Red), Mpo.Jpeg(Color.Blue));
			MemoryStream l, r;
			// The second picture's offset lies past the end.
			Assert.Throws<IOException>(() => UtilMPO.splitMPOtoJPEG(new MemoryStream(mpo.Take(mpo.Length / 2).ToArray()), out l, out r));
			// No SOI at all; a segment length below 2; the stream ends before SOS.
			foreach (byte[] bad in new[] { new byte[] { 1, 2, 3, 4 }, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 1, 0, 0 }, Mpo.Jpeg(Color.Red).Take(20).ToArray() })
				Assert.Throws<IOException>(() => new ParserExif(new MemoryStream(bad), ParserExif.解析モード.JPGファイル));
		}

		[Fact]
		public void ParallaxComesFromTheFujifilmOrTheNintendoMakerNote()
		{
			byte[] left = Mpo.Jpeg(Color.Red), right = Mpo.Jpeg(Color.Blue);
			Assert.Equal(new[] { -250, 100, 1, 1, (int)ParserExif.視差情報タイプ.FUJIFILM }, ParallaxOf(Mpo.Build(left, right, "fuji", -250, 100)));
			// 0x0120 / 128 + 2 = 4.25; 2^4.25 rounds to 19 steps, stored in hundredths.
			Assert.Equal(new[] { -1900, 0, 0, 0, 0 }, ParallaxOf(Mpo.Build(left, right, "nintendo", 0xc1, 0x20)));
			Assert.Null(ParallaxOf(Mpo.Build(left, right)));
		}

		[Fact]
		public void MpIndexKeepsOnlyTheEntriesItsDataHolds()
		{
			byte[] mpo = Mpo.Build(Mpo.Jpeg(Color.Red), Mpo.Jpeg(Color.Blue));
			byte[] count = { 0xB0, 0x01, 0, 4, 0, 0, 0, 1, 0, 0, 0, 2 };
			int at = Enumerable.Range(0, mpo.Length).First(i => mpo.Skip(i).Take(count.Length).SequenceEqual(count));
			mpo[at + 11] = 5;
			MPdesc[] entries = new ParserExif(new MemoryStream(mpo)).MPフォーマット付属情報;
			Assert.Equal(2, entries.Length);
			Assert.True(entries[0].is代表画像);
			Assert.Equal(MPdesc.MP種別.マルチビュー個別画像立体視, entries[1].種別コード);
			// The version entry made 32-bit integer, then float, with no values: the index still reads.
			byte[] version = { 0xB0, 0x00, 0, 7, 0, 0, 0, 4 };
			at = Enumerable.Range(0, mpo.Length).First(i => mpo.Skip(i).Take(version.Length).SequenceEqual(version));
			foreach (byte format in new byte[] { 4, 11 })
			{
				mpo[at + 3] = format; mpo[at + 7] = 0;
				Assert.Equal(2, new ParserExif(new MemoryStream(mpo)).MPフォーマット付属情報.Length);
			}
		}
	}
}
