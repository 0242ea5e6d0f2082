/*
 * Drives the main window end to end, one test per job: opening MPO files, rejecting bad ones,
 * display and eye-order modes, folder browsing, zoom, full screen, parallax, saving views, the
 * about box and the installer's file association. Each test writes its input files with Mpo into a
 * fresh temporary folder and runs a FormPhotoView through Ui.WithForm or Ui.Run. It reaches
 * private controls, fields and handlers by name through Ui.Get and Ui.Call, and checks the window
 * title, the status and index boxes and pixels of the shown picture. Dialogs are answered by
 * handlers queued with Ui.OnDialog before the click that opens them. Saved choices are checked by
 * reloading Properties.Settings.Default and starting a second form.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace mpoView.Tests
{
	/// <summary>One test a job, through the main window as the program joins it.</summary>
	public class JobTests
	{
		/// <summary>
		/// Text of the status label; after an open it starts with the picture size, e.g. "320 x
		/// 240", followed for files that carry it by a parallax tag.
		/// </summary>
		static string Status(FormPhotoView form) { return Ui.Get<ToolStripItem>(form, "toolStripStatusLabel画像サイズ").Text; }
		/// <summary>
		/// Text of toolStripTextBoxファイル数, written as position/count among the folder's MPO files,
		/// e.g. "2/3"; it is empty when no folder list is held.
		/// </summary>
		static string Index(FormPhotoView form) { return Ui.Get<ToolStripItem>(form, "toolStripTextBoxファイル数").Text; }
		static MPObox Box(FormPhotoView form) { return Ui.Get<MPObox>(form, "mpoBox"); }

		[Fact]
		public void StartShowsBarsAndTheSavedModes()
		{
			Ui.WithForm(form =>
			{
				Assert.True(Ui.Get<ToolStrip>(form, "toolStrip").Visible);
				Assert.True(Ui.Get<StatusStrip>(form, "statusStrip").Visible);
				Assert.Equal("Line By Line", Ui.Get<ToolStripItem>(form, "toolStripSplitButtonスプリット").Text);
				Assert.Equal(Properties.Resources.画像左右 + "L -> R", Ui.Get<ToolStripItem>(form, "toolStripSplitButton左右").Text);
			});
		}

		[Fact]
		public void OpenShowsTheMpoAndFitsTheWindow()
		{
			// The extra arguments give a "fuji" tag, the values -250 and 100, and a 320x240 size;
			// the status below reports parallax=-2 for this file.
			string path = Mpo.Write(Mpo.TempDir(), "photo.mpo", Color.Red, Color.Blue, "fuji", -250, 100, 320, 240);
			Ui.WithForm(form =>
			{
				// Stereo-scope mode keeps the left eye on the left half, so red is expected at a
				// quarter of the width and blue at three quarters.
				Ui.Click(form, "stereoScopeToolStripMenuItem");
				Ui.Open(form, path);
				Assert.Equal("mpoView - " + path, form.Text);
				Assert.StartsWith("320 x 240 [parallax=-2 FinePix3D]", Status(form));
				Assert.Equal("1/1", Index(form));
				// sizeCtrlOuter is the window's size beyond the picture area, so a window that
				// fits the picture exactly is 320x240 plus this amount.
				Size outer = Ui.Get<Size>(form, "sizeCtrlOuter");
				Assert.Equal(new Size(320 + outer.Width, 240 + outer.Height), form.Size);
				Bitmap shown = Ui.Picture(form);
				Assert.True(Ui.IsRed(shown.GetPixel(shown.Width / 4, shown.Height / 2)));
				Assert.True(Ui.IsBlue(shown.GetPixel(shown.Width * 3 / 4, shown.Height / 2)));
				// A bare file name, as a command line gives it, is taken in the current folder.
				string cwd = Environment.CurrentDirectory;
				Environment.CurrentDirectory = Path.GetDirectoryName(path);
				// The current folder is restored in finally so a failing open cannot leave later
				// tests in the temporary folder.
				try { Ui.Open(form, "photo.mpo"); } finally { Environment.CurrentDirectory = cwd; }
				Assert.Equal("mpoView - " + path, form.Text);
				Assert.Equal("1/1", Index(form));
				// Closing while a large file loads does not wait forever for the loader.
				string large = Mpo.Write(Path.GetDirectoryName(path), "large.mpo", Color.Red, Color.Blue, null, 0, 0, 4000, 3000);
				FormPhotoView closing = new FormPhotoView();
				closing.Show();
				// setCurrentFile is called directly rather than through Ui.Open, so the test waits
				// only until the box has taken the path and then closes at once; IsDisposed proves
				// Close returned.
				Ui.Call(closing, "setCurrentFile", large);
				Ui.WaitFor(() => large.Equals(Box(closing).MPOpath));
				closing.Close();
				Assert.True(closing.IsDisposed);
			});
		}

		[Fact]
		public void BadFilesShowTheErrorAndLeaveTheWindowUsable()
		{
			string dir = Mpo.TempDir();
			string good = Mpo.Write(dir, "good.mpo", Color.Red, Color.Blue);
			string jpg = Path.Combine(dir, "photo.jpg"), broken = Path.Combine(dir, "broken.mpo");
			File.WriteAllBytes(jpg, Mpo.Jpeg(Color.Red));
			// The broken file is the first 200 bytes of a valid MPO, so it is named like one but
			// cannot be read.
			File.WriteAllBytes(broken, File.ReadAllBytes(good).Take(200).ToArray());
			Ui.WithForm(form =>
			{
				// Each pair holds a file and the message expected for it; null means the default
				// IOException message.
				foreach (string[] bad in new[] { new[] { jpg, Properties.Resources.画像非MPOエラー }, new[] { broken, null } })
				{
					string caption = null, message = null;
					// The handler is queued before the open because the error box is modal and
					// would otherwise block Ui.Open.
					Ui.OnDialog(box => { caption = box.Text; message = Ui.MessageOf(box); box.Close(); });
					Ui.Open(form, bad[0]);
					Assert.Equal(Properties.Resources.エラーキャプション, caption);
					Assert.Equal(bad[1] ?? new IOException().Message, message);
					// After a failed open no folder list is kept, the index box is cleared and the
					// cursor is back to the arrow.
					Assert.Empty(Ui.Get<string[]>(form, "filesInSourceDir"));
					Assert.Equal("", Index(form));
					Assert.Equal(Cursors.Arrow, form.Cursor);
				}
				Ui.Open(form, good);
				Assert.Equal("mpoView - " + good, form.Text);
				// The folder holds broken.mpo, good.mpo and photo.jpg; "2/2" shows that the JPEG
				// is left out, the broken MPO is counted and good.mpo sorts second.
				Assert.Equal("2/2", Index(form));
				// A box that was never laid out has no room for the picture: the load fails and keeps no picture.
				using (MPObox unplaced = new MPObox())
				{
					unplaced.MPOpath = good;
					// The failed load keeps no path, reading back null, and reports a 0x0 image
					// size.
					Assert.Null(unplaced.MPOpath);
					Assert.Equal(new Size(0, 0), unplaced.ImageSize);
				}
			});
		}

		[Fact]
		public void DisplayModesRedrawAndTheChoiceIsSaved()
		{
			// Each picture has two halves: red|green on the left, blue|yellow on the right.
			string path = Path.Combine(Mpo.TempDir(), "photo.mpo");
			// Both JPEGs are 160x120; the second colour fills the right half of each.
			File.WriteAllBytes(path, Mpo.Build(Mpo.Jpeg(Color.Red, 160, 120, Color.Lime), Mpo.Jpeg(Color.Blue, 160, 120, Color.Yellow)));
			// Colour tests loose enough to allow JPEG noise around pure green and yellow.
			Func<Color, bool> green = c => c.G > 180 && c.R < 80, yellow = c => c.R > 180 && c.G > 180 && c.B < 80;
			Ui.WithForm(form =>
			{
				Ui.Open(form, path);
				// Each of these modes shows the left picture then the right one across the width,
				// so the quarters read red, green, blue, yellow.
				foreach (string item in new[] { "sideBySideToolStripMenuItem", "stereoScopeToolStripMenuItem", "parallelledToolStripMenuItem" })
				{
					Ui.Click(form, item);
					Bitmap shown = Ui.Picture(form);
					// Samples the middle row at eighth/8 of the width; with a 320 pixel picture,
					// at(3) reads x = 120, the middle of the second quarter.
					Func<int, Color> at = eighth => shown.GetPixel(shown.Width * eighth / 8, shown.Height / 2);
					Assert.True(Ui.IsRed(at(1)) && green(at(3)) && Ui.IsBlue(at(5)) && yellow(at(7)), item);
				}
				Ui.Click(form, "onlyLeftToolStripMenuItem");
				// Near the left edge at mid-height the single shown picture is in its first half:
				// red for the left eye, blue for the right.
				Assert.True(Ui.IsRed(Ui.Picture(form).GetPixel(40, 60)));
				Ui.Click(form, "onlyRightToolStripMenuItem");
				Assert.True(Ui.IsBlue(Ui.Picture(form).GetPixel(40, 60)));
				Assert.Equal(MPObox.スプリットモード.Ronly, Box(form).SplitMode);
				Assert.Equal("Only Right", Ui.Get<ToolStripItem>(form, "toolStripSplitButtonスプリット").Text);
			});
			// Reload rereads the stored settings, so the check proves the mode was written out and
			// not only held in memory.
			Properties.Settings.Default.Reload();
			Assert.Equal((int)MPObox.スプリットモード.Ronly, Properties.Settings.Default.splitMode);
			// A new form starts in the saved mode.
			Ui.WithForm(form => Assert.Equal("Only Right", Ui.Get<ToolStripItem>(form, "toolStripSplitButtonスプリット").Text), true);
		}

		[Fact]
		public void SwapExchangesTheEyesInEveryModeAndIsSaved()
		{
			string path = Mpo.Write(Mpo.TempDir(), "photo.mpo", Color.Red, Color.Blue, null, 0, 0, 160, 120);
			Ui.WithForm(form =>
			{
				Ui.Open(form, path);
				// Line-by-line interleaves rows of the two eyes; which eye takes the even rows is
				// read from the middle row rather than assumed, then the next row must be the
				// other eye.
				Ui.Click(form, "lineByLineToolStripMenuItem");
				Bitmap shown = Ui.Picture(form);
				int y = shown.Height / 2, x = shown.Width / 2;
				bool evenIsRed = Ui.IsRed(shown.GetPixel(x, y));
				Assert.True(evenIsRed ? Ui.IsBlue(shown.GetPixel(x, y + 1)) : Ui.IsRed(shown.GetPixel(x, y + 1)));
				// After モード2ToolStripMenuItem the same two rows must show the opposite eyes.
				Ui.Click(form, "モード2ToolStripMenuItem");
				shown = Ui.Picture(form);
				Assert.Equal(evenIsRed, Ui.IsBlue(shown.GetPixel(x, y)));
				Assert.Equal(evenIsRed, Ui.IsRed(shown.GetPixel(x, y + 1)));
				// The exchange also holds in stereo-scope mode: blue now on the left, red on the
				// right.
				Ui.Click(form, "stereoScopeToolStripMenuItem");
				shown = Ui.Picture(form);
				Assert.True(Ui.IsBlue(shown.GetPixel(shown.Width / 4, shown.Height / 2)));
				Assert.True(Ui.IsRed(shown.GetPixel(shown.Width * 3 / 4, shown.Height / 2)));
			});
			Properties.Settings.Default.Reload();
			// The exchanged order is stored as 逆方向 and restored, with its button text, by a new
			// form.
			Assert.Equal((int)MPObox.左右モード.逆方向, Properties.Settings.Default.DirectionMode);
			Ui.WithForm(form =>
			{
				Assert.Equal(Properties.Resources.画像左右 + "R -> L", Ui.Get<ToolStripItem>(form, "toolStripSplitButton左右").Text);
				Assert.Equal(MPObox.左右モード.逆方向, Box(form).LrMode);
			}, true);
		}

		[Fact]
		public void BrowseTheFolderInSortedOrder()
		{
			string dir = Mpo.TempDir();
			string a = Mpo.Write(dir, "a.mpo", Color.Red, Color.Blue), b = Mpo.Write(dir, "b.mpo", Color.Red, Color.Blue), c = Mpo.Write(dir, "c.mpo", Color.Red, Color.Blue);
			File.WriteAllBytes(Path.Combine(dir, "d.jpg"), Mpo.Jpeg(Color.Red));
			Ui.WithForm(form =>
			{
				// Runs one browsing action, waits until the box can draw, pumps messages for 300
				// ms, checks the title names the expected file and returns the index text.
				Func<string, Action, string> step = (expected, act) =>
				{
					act();
					Ui.WaitFor(() => Box(form).IsDrawable);
					Ui.Pump(300);
					Assert.Equal("mpoView - " + expected, form.Text);
					return Index(form);
				};
				ToolStripTextBox box = Ui.Get<ToolStripTextBox>(form, "toolStripTextBoxファイル数");
				Assert.Equal(80, box.Width);
				// Types a number into the index box and sends Return to its KeyDown handler, as a
				// user jumping to a position would.
				Action<string> enter = typed => { box.Text = typed; Ui.Call(form, "toolStripTextBoxファイル数_KeyDown", box, new KeyEventArgs(Keys.Return)); };
				// The folder holds a, b and c as MPO files plus d.jpg; opening b gives "2/3", as
				// the JPEG is not counted and names sort in order.
				Ui.Open(form, b);
				Assert.Equal("2/3", Index(form));
				Assert.Equal("3/3", step(c, () => Ui.Click(form, "toolStripButton次画像")));
				// PageDown on the last file stays there; browsing does not wrap.
				Assert.Equal("3/3", step(c, () => Ui.Key(form, Keys.PageDown)));
				Assert.Equal("2/3", step(b, () => Ui.Key(form, Keys.PageUp)));
				// A wheel delta of +120 moves back one file and -120 forward one.
				Assert.Equal("1/3", step(a, () => Ui.Call(form, "mpoBox_MouseWheel", form, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 120))));
				// The previous button on the first file stays on it.
				Assert.Equal("1/3", step(a, () => Ui.Click(form, "toolStripButton前画像")));
				Assert.Equal("2/3", step(b, () => Ui.Call(form, "mpoBox_MouseWheel", form, new MouseEventArgs(MouseButtons.None, 0, 0, 0, -120))));
				Assert.Equal("3/3", step(c, () => enter("3")));
				// Out-of-range ("0", "4"), non-numeric ("x") and current ("3") entries all leave
				// the box reading "3/3".
				foreach (string typed in new[] { "0", "4", "x", "3" })
				{
					enter(typed);
					Assert.Equal("3/3", box.Text);
				}
			});
		}

		[Fact]
		public void ZoomResizesTheWindowAndScrollsWhatIsTooLarge()
		{
			string dir = Mpo.TempDir();
			string small = Mpo.Write(dir, "a.mpo", Color.Red, Color.Blue, null, 0, 0, 320, 240);
			string large = Mpo.Write(dir, "b.mpo", Color.Red, Color.Blue, null, 0, 0, 1600, 1200);
			Ui.WithForm(form =>
			{
				Ui.Open(form, small);
				Size outer = Ui.Get<Size>(form, "sizeCtrlOuter");
				// A window as tall as wide, wider than the portrait screen the tests run on.
				Ui.Open(form, Mpo.Write(dir, "c.mpo", Color.Red, Color.Blue, null, 0, 0, 1100 - outer.Width, 1100 - outer.Height));
				Assert.True(form.Width <= Screen.GetBounds(form).Width);
				Ui.Open(form, small);
				Ui.Click(form, "toolStripButtonZoomIn");
				// One zoom-in step turns 320x240 into 352x264, a factor of 1.1, and the window
				// follows.
				Assert.Equal(new Size(352 + outer.Width, 264 + outer.Height), form.Size);
				Ui.Pump(400);
				Ui.Click(form, "toolStripButtonZoomOut");
				// Zooming out undoes the step, 352 / 1.1 = 320, allowing two pixels either way.
				Assert.InRange(form.Width - outer.Width, 318, 322);
				Ui.Open(form, large);
				Rectangle screen = Screen.GetBounds(form);
				// A 1600x1200 picture is fitted so the window stays inside the screen.
				Assert.True(form.Width <= screen.Width && form.Height <= screen.Height);
				// Disabling zoom undocks the box at the picture's own size; the window stays
				// within the screen and the panel scrolls instead.
				Ui.Click(form, "toolStripButtonZoomDisable");
				Assert.Equal(DockStyle.None, Box(form).Dock);
				Assert.Equal(new Size(1600, 1200), Box(form).Size);
				Assert.True(form.Width <= screen.Width);
				Assert.True(Ui.Get<Panel>(form, "panelPhotos").HorizontalScroll.Visible);
			});
		}

		[Fact]
		public void FullScreenHidesTheBarsAndEscapeLeavesIt()
		{
			string path = Mpo.Write(Mpo.TempDir(), "photo.mpo", Color.Red, Color.Blue);
			// Ui.Run is used here so the test creates the form and owns its lifetime, since Escape
			// can close it before the test ends.
			Ui.Run(() =>
			{
				FormPhotoView form = new FormPhotoView();
				try
				{
					form.Show();
					Ui.Open(form, path);
					ToolStripContainer bars = Ui.Get<ToolStripContainer>(form, "toolStripContainer");
					Ui.Click(form, "toolStripButtonフルスクリーン");
					Assert.True(form.isFullScreen());
					Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
					// Full screen hides both tool strip panels and disables zooming.
					Assert.False(bars.TopToolStripPanelVisible || bars.BottomToolStripPanelVisible);
					Assert.False(Ui.Get<ToolStripItem>(form, "toolStripButtonZoomIn").Enabled);
					// A click on the picture brings both bars back.
					Ui.Call(Box(form), "picImage_Click", null, EventArgs.Empty);
					Assert.True(bars.TopToolStripPanelVisible && bars.BottomToolStripPanelVisible);
					// Escape leaves full screen, restoring the sizable border and zoom.
					Ui.Key(form, Keys.Escape);
					Assert.False(form.isFullScreen());
					Assert.Equal(FormBorderStyle.Sizable, form.FormBorderStyle);
					Assert.True(Ui.Get<ToolStripItem>(form, "toolStripButtonZoomIn").Enabled);
					// Shift+Return is the key for entering full screen again.
					Ui.Call(form, "FormPhotoView_KeyDown", form, new KeyEventArgs(Keys.Return | Keys.Shift));
					Assert.True(form.isFullScreen());
					Ui.Key(form, Keys.Escape);
					// The first Escape leaves full screen; the second closes or hides the window.
					Ui.Key(form, Keys.Escape);
					Ui.Pump(200);
					Assert.True(form.IsDisposed || !form.Visible);
				}
				finally
				{
					// Closes the form only if the Escape keys above did not.
					if (!form.IsDisposed) form.Close();
				}
			});
		}

		[Fact]
		public void ParallaxShiftsByOneStepWhereTheFileHasIt()
		{
			string dir = Mpo.TempDir();
			string fuji = Mpo.Write(dir, "a.mpo", Color.Red, Color.Blue, "fuji", -250, 100, 160, 120);
			string plain = Mpo.Write(dir, "b.mpo", Color.Red, Color.Blue, null, 0, 0, 160, 120);
			Ui.WithForm(form =>
			{
				Ui.Open(form, fuji);
				Image before = Ui.Picture(form);
				Ui.Key(form, Keys.Right);
				// One step right moves the file's value from -250 to -150.
				Assert.Equal(-150, Box(form).Parallax[0]);
				Assert.Contains("[parallax=-1 FinePix3D]", Status(form));
				// A parallax change builds a new picture rather than redrawing the old one.
				Assert.NotSame(before, Ui.Picture(form));
				Ui.Click(form, "toolStripButtonParallaxLeft");
				Ui.Click(form, "toolStripButtonParallaxLeft");
				// The shown steps match the value divided by 100 toward zero: -250 shows -2, -150
				// shows -1, and two steps left to -350 show -3.
				Assert.Contains("[parallax=-3 FinePix3D]", Status(form));
				Ui.Open(form, plain);
				string status = Status(form);
				Ui.Key(form, Keys.Left);
				// A file without a parallax value has none, and the arrow key leaves the status
				// unchanged.
				Assert.Null(Box(form).Parallax);
				Assert.Equal(status, Status(form));
			});
		}

		[Fact]
		public void SaveWritesTheViewOfTheMode()
		{
			string dir = Mpo.TempDir();
			byte[] right = Mpo.Jpeg(Color.Blue, 160, 120);
			string path = Path.Combine(dir, "photo.mpo");
			File.WriteAllBytes(path, Mpo.Build(Mpo.Jpeg(Color.Red, 160, 120), right));
			string png = Path.Combine(dir, "view.png"), jpg = Path.Combine(dir, "right.jpg");
			Ui.WithForm(form =>
			{
				Ui.Open(form, path);
				Ui.Click(form, "lineByLineToolStripMenuItem");
				// The first save is cancelled at the size dialog; the final folder listing shows
				// it wrote nothing.
				Ui.OnDialog(size => size.CancelButton.PerformClick());
				Ui.Click(form, "toolStripButton保存");
				Ui.OnDialog(size =>
				{
					FormDialogSize dialog = (FormDialogSize)size;
					// The size dialog opens at the picture's size, 160x120, and is accepted at
					// 80x60 before the file dialog names the PNG.
					Assert.Equal(new Size(160, 120), dialog.変更後サイズ);
					dialog.変更後サイズ = new Size(80, 60);
					dialog.AcceptButton.PerformClick();
				}, save => Ui.SaveAs(save, png));
				Ui.Click(form, "toolStripButton保存");
				// With only the right eye shown, saving asks no size and goes straight to the file
				// dialog.
				Ui.Click(form, "onlyRightToolStripMenuItem");
				Ui.OnDialog(save => Ui.SaveAs(save, jpg));
				Ui.Click(form, "toolStripButton保存");
			});
			using (Bitmap saved = new Bitmap(png))
			{
				Assert.Equal(new Size(80, 60), saved.Size);
				// Neighbouring rows of the saved PNG differ in colour, so the line-by-line view
				// was kept while shrinking.
				Assert.NotEqual(Ui.IsRed(saved.GetPixel(40, 30)), Ui.IsRed(saved.GetPixel(40, 31)));
			}
			MemoryStream l, r;
			UtilMPO.splitMPOtoJPEG(new MemoryStream(File.ReadAllBytes(path)), out l, out r);
			// The right-eye JPEG equals the right image split from the MPO byte for byte.
			Assert.Equal(r.ToArray(), File.ReadAllBytes(jpg));
			// Exactly three files remain, so the cancelled save and the right-eye save left
			// nothing else.
			Assert.Equal(new[] { "photo.mpo", "right.jpg", "view.png" }, Array.ConvertAll(Directory.GetFiles(dir), Path.GetFileName));
		}

		[Fact]
		public void PictureMenuSavesAndRefusesUnknownExtensions()
		{
			string dir = Mpo.TempDir();
			string path = Mpo.Write(dir, "photo.mpo", Color.Red, Color.Blue);
			string png = Path.Combine(dir, "scope.png");
			Ui.WithForm(form =>
			{
				MPObox box = Box(form);
				ToolStripItem item = Ui.Get<ToolStripItem>(box, "saveStereoScopeImageAsToolStripMenuItem");
				Ui.Call(box, "contextMenuStrip_Opened", null, EventArgs.Empty);
				// Before any file is open the save item is disabled when the menu opens; it is
				// enabled once a picture is shown.
				Assert.False(item.Enabled);
				Ui.Open(form, path);
				Ui.Call(box, "contextMenuStrip_Opened", null, EventArgs.Empty);
				Assert.True(item.Enabled);
				Ui.OnDialog(save => Ui.SaveAs(save, png));
				item.PerformClick();
				string message = null;
				// An unknown extension is refused with 画像ファイル拡張子エラー and, as checked afterwards, no
				// file is written.
				Ui.OnDialog(save => Ui.SaveAs(save, Path.Combine(dir, "side.xyz")), error => { message = Ui.MessageOf(error); error.Close(); });
				Ui.Click(box, "saveSideBySideImageAsToolStripMenuItem");
				Assert.Equal(Properties.Resources.画像ファイル拡張子エラー, message);
			});
			// The stereo-scope image keeps the left eye, red, on its left half.
			using (Bitmap saved = new Bitmap(png)) Assert.True(Ui.IsRed(saved.GetPixel(saved.Width / 4, saved.Height / 2)));
			Assert.False(File.Exists(Path.Combine(dir, "side.xyz")));
		}

		[Fact]
		public void AboutOpensAndCloses()
		{
			Ui.WithForm(form =>
			{
				string shown = null;
				Ui.OnDialog(about =>
				{
					// The about box's first two controls carry the program name and its version
					// line.
					shown = string.Join("|", Array.ConvertAll(new Control[] { about.Controls[0], about.Controls[1] }, c => c.Text));
					about.AcceptButton.PerformClick();
				});
				Ui.Click(form, "toolStripButtonHelp");
				Assert.Equal("mpoView|Version " + Application.ProductVersion, shown);
				// ProductVersion is the started program's informational version: the csproj's Version, whole.
				System.Reflection.Assembly program = typeof(FormPhotoView).Assembly;
				// The assembly version to three parts must equal the informational version, so
				// ProductVersion holds the whole version number.
				Assert.Equal(program.GetName().Version.ToString(3), program.GetCustomAttributes(typeof(System.Reflection.AssemblyInformationalVersionAttribute), false)
					.Cast<System.Reflection.AssemblyInformationalVersionAttribute>().Single().InformationalVersion);
			});
		}

		[Fact]
		public void InstallAssociatesMpoAndUninstallRemovesIt()
		{
			// Builds an installer with the pn, pv and dir parameters a setup run would pass.
			Func<string, Installer> host = version =>
			{
				Installer installer = new Installer();
				installer.Context = new InstallContext();
				installer.Context.Parameters["pn"] = "mpoView";
				installer.Context.Parameters["pv"] = version;
				installer.Context.Parameters["dir"] = @"C:\App\";
				return installer;
			};
			Registry.ClassesRoot.DeleteSubKeyTree(".mpo", false);
			// The REGKEY key under the current user is created so that uninstalling can be seen to
			// remove it.
			Registry.CurrentUser.CreateSubKey(FormPhotoView.REGKEY).Close();
			host("1.2,beta").Install(new Hashtable());
			using (RegistryKey ext = Registry.ClassesRoot.OpenSubKey(".mpo"))
			{
				// The version "1.2,beta" gives the ProgID mpoView.1.2, taking the part before the
				// comma.
				Assert.Equal("mpoView.1.2", ext.GetValue(""));
				Assert.Equal("mpoView", ext.GetValue("App"));
			}
			using (RegistryKey open = Registry.ClassesRoot.OpenSubKey(@"mpoView.1.2\shell\open\command"))
				Assert.Equal("\"C:\\App\\mpoView.exe\" \"%1\"", open.GetValue(""));
			host("1.2,beta").Uninstall(new Hashtable());
			Assert.Null(Registry.ClassesRoot.OpenSubKey(".mpo"));
			Assert.Null(Registry.ClassesRoot.OpenSubKey("mpoView.1.2"));
			Assert.Null(Registry.CurrentUser.OpenSubKey(FormPhotoView.REGKEY));
			// Uninstalling a later version removes the association that the earlier one made.
			host("1.2,beta").Install(new Hashtable());
			host("1.3").Uninstall(new Hashtable());
			Assert.Null(Registry.ClassesRoot.OpenSubKey(".mpo"));
			Assert.Null(Registry.ClassesRoot.OpenSubKey("mpoView.1.2"));

			using (RegistryKey other = Registry.ClassesRoot.CreateSubKey(".mpo")) other.SetValue("App", "Other");
			// When .mpo already belongs to another App, installing leaves it untouched and creates
			// no ProgID.
			host("1.2,beta").Install(new Hashtable());
			using (RegistryKey ext = Registry.ClassesRoot.OpenSubKey(".mpo")) Assert.Equal("Other", ext.GetValue("App"));
			Assert.Null(Registry.ClassesRoot.OpenSubKey("mpoView.1.2"));
			// Removes the foreign association so later runs start clean.
			Registry.ClassesRoot.DeleteSubKeyTree(".mpo");
		}
	}
}
