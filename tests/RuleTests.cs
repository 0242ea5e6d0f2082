/*
 * Checks the rules below the window directly: the size, placement and fill colour of saved views,
 * the size dialog's aspect lock, the fit-and-centre arithmetic in utilForm and the mapping from
 * file extension to image format. Only the first test opens a window, to give the box a loaded
 * picture.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace mpoView.Tests
{
	public class RuleTests
	{
		[Fact]
		public void SavedViewsTakeTheChosenSizeAndColour()
		{
			string dir = Mpo.TempDir();
			string path = Mpo.Write(dir, "photo.mpo", Color.Red, Color.Blue, null, 0, 0, 160, 120);
			string lines = Path.Combine(dir, "lines.png"), pair = Path.Combine(dir, "pair.png"), side = Path.Combine(dir, "side.png");
			Ui.WithForm(form =>
			{
				Ui.Open(form, path);
				MPObox box = Ui.Get<MPObox>(form, "mpoBox");
				// A 160x120 picture in 200x200 is scaled to 200x150 and centred, leaving (200 -
				// 150) / 2 = 25 rows of Lime above.
				box.saveImageLineByLine(lines, ImageFormat.Png, new Size(200, 200), Color.Lime);
				box.saveImageParallelled(pair, ImageFormat.Png, new Size(320, 200), Color.Lime);
				box.saveImageSideBySide(side, ImageFormat.Png);
			});
			using (Bitmap saved = new Bitmap(lines))
			{
				Assert.Equal(new Size(200, 200), saved.Size);
				Assert.Equal(Color.Lime.ToArgb(), saved.GetPixel(100, 5).ToArgb());
				// The picture starts at row 25; its even rows are the left eye.
				Assert.True(Ui.IsRed(saved.GetPixel(100, 25)) && Ui.IsBlue(saved.GetPixel(100, 26)) && Ui.IsRed(saved.GetPixel(100, 101)));
			}
			using (Bitmap saved = new Bitmap(pair))
			{
				Assert.Equal(new Size(320, 200), saved.Size);
				// Each eye gets a 160x200 half; the 160x120 picture is centred in it, so row 10 is
				// still Lime.
				Assert.Equal(Color.Lime.ToArgb(), saved.GetPixel(160, 10).ToArgb());
				Assert.True(Ui.IsRed(saved.GetPixel(80, 100)) && Ui.IsBlue(saved.GetPixel(240, 100)));
			}
			using (Bitmap saved = new Bitmap(side))
			{
				// Without a given size, the side-by-side view keeps 160x120 overall, each eye
				// taking half the width.
				Assert.Equal(new Size(160, 120), saved.Size);
				Assert.True(Ui.IsRed(saved.GetPixel(40, 60)) && Ui.IsBlue(saved.GetPixel(120, 60)));
			}
		}

		[Fact]
		public void SizeDialogKeepsTheRatioWhileLocked()
		{
			Ui.Run(() =>
			{
				using (FormDialogSize dialog = new FormDialogSize(null, true))
				{
					dialog.ソースサイズ = new Size(320, 240);
					dialog.変更後サイズ = dialog.ソースサイズ;
					dialog.IsAspectLocked = true;
					NumericUpDown width = Ui.Get<NumericUpDown>(dialog, "numericUpDown幅"), height = Ui.Get<NumericUpDown>(dialog, "numericUpDown高さ");
					width.Value = 160;
					// Locked, a width of 160 gives 240 * 160 / 320 = 120 for the height.
					Assert.Equal(new Size(160, 120), dialog.変更後サイズ);
					height.Value = 60;
					// A height of 60 then gives 320 * 60 / 240 = 80 for the width.
					Assert.Equal(new Size(80, 60), dialog.変更後サイズ);
					dialog.IsAspectLocked = false;
					width.Value = 100;
					// Unlocked, only the width changes.
					Assert.Equal(new Size(100, 60), dialog.変更後サイズ);
				}
			});
		}

		[Fact]
		public void ResizeFitsThePictureInsideAndCentresIt()
		{
			// One contains the other: width first, then height when that overflows.
			Assert.Equal(new Rectangle(0, 40, 320, 240), utilForm.calcResizePicture(640, 480, 320, 320));
			// Scaling 100x100 to the width 400 would overflow the height 200, so it is 200x200
			// with x = (400 - 200) / 2 = 100.
			Assert.Equal(new Rectangle(100, 0, 200, 200), utilForm.calcResizePicture(100, 100, 400, 200));
			// Neither contains the other: a narrower source fills the height, a wider one the width.
			Assert.Equal(new Rectangle(75, 0, 50, 200), utilForm.calcResizePicture(100, 400, 200, 200));
			Assert.Equal(new Rectangle(0, 75, 200, 50), utilForm.calcResizePicture(400, 100, 200, 200));
			// The largest part of a picture with a given aspect: a wide and a tall one.
			Assert.Equal(new Size(800, 450), utilForm.calcAspectedPicture(new Size(800, 600), new Size(16, 9)));
			Assert.Equal(new Size(400, 600), utilForm.calcAspectedPicture(new Size(800, 600), new Size(400, 600)));
		}

		[Fact]
		public void ImageFormatFollowsTheExtension()
		{
			// Matching ignores case and folders; an unknown extension gives null.
			Assert.Equal(ImageFormat.Jpeg, utilForm.getImageFormatFromExtension("a.JPEG"));
			Assert.Equal(ImageFormat.Tiff, utilForm.getImageFormatFromExtension("a.tif"));
			Assert.Equal(ImageFormat.Png, utilForm.getImageFormatFromExtension(@"C:\b\a.png"));
			Assert.Null(utilForm.getImageFormatFromExtension("a.c"));
			Assert.Null(utilForm.getImageFormatFromExtension("a.xyz"));
		}
	}
}
