/*
 * Starts the viewer: names the UI thread, sets visual styles and text rendering, then runs
 * FormPhotoView until it closes.
 */
namespace mpoView
{
	using System;
	using System.Windows.Forms;

	static class Program
	{
		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{
			System.Threading.Thread.CurrentThread.Name = "Main";
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new FormPhotoView());
		}
	}
}
