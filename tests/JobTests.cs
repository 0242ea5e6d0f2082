using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace mpoView.Tests
{
	public class JobTests
	{
		[Fact]
		public void J1_StartShowsBarsAndTheSavedModes()
		{
			Properties.Settings.Default.Reset();
			Ui.WithForm(form =>
			{
				Assert.True(Ui.Get<ToolStrip>(form, "toolStrip").Visible);
				Assert.True(Ui.Get<StatusStrip>(form, "statusStrip").Visible);
				Assert.Equal("Line By Line", Ui.Get<ToolStripItem>(form, "toolStripSplitButtonスプリット").Text);
				Assert.Equal(Properties.Resources.画像左右 + "L -> R", Ui.Get<ToolStripItem>(form, "toolStripSplitButton左右").Text);
			});
		}

		[Fact]
		public void J2_OpenShowsTheMpoAndFitsTheWindow()
		{
			string path = Mpo.Write(Mpo.TempDir(), "photo.mpo", Color.Red, Color.Blue, "fuji", -250, 100, 320, 240);
			Ui.WithForm(form =>
			{
				Ui.Open(form, path);
				Assert.Equal("mpoView - " + path, form.Text);
				Assert.StartsWith("320 x 240 [parallax=-2 FinePix3D]", Ui.Get<ToolStripItem>(form, "toolStripStatusLabel画像サイズ").Text);
				Assert.Equal("1/1", Ui.Get<ToolStripItem>(form, "toolStripTextBoxファイル数").Text);
				Size outer = Ui.Get<Size>(form, "sizeCtrlOuter");
				Assert.Equal(new Size(320 + outer.Width, 240 + outer.Height), form.Size);
			});
		}
	}
}
