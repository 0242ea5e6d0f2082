using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace mpoView.Tests
{
	public class ParserTests
	{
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
		}

		[Fact]
		public void TruncatedFileThrows()
		{
			byte[] mpo = Mpo.Build(Mpo.Jpeg(Color.Red), Mpo.Jpeg(Color.Blue));
			MemoryStream l, r;
			Assert.Throws<IOException>(() => UtilMPO.splitMPOtoJPEG(new MemoryStream(mpo.Take(mpo.Length / 2).ToArray()), out l, out r));
		}
	}
}
