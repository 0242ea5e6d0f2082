/*
 * Shows one MPO stereo image in the mpoBox control and lets the user step through the *.mpo files
 * of that image's folder, switch split and left/right modes, zoom, shift parallax and go full
 * screen. Loading runs off the UI thread: setCurrentFile records the folder listing and path,
 * queues the path and signals an event, and a worker loop hands only the newest queued path to
 * mpoBox. mpoBox_ImageLoaded then resizes and places the window, finds the file's index and shows
 * "n/total". Size and location changes restart a one-shot System.Timers timer, whose handler
 * marshals a redraw back to the UI thread with Invoke. Closing sets isClosing, wakes and joins the
 * worker, then saves the split and direction modes that the menu handlers wrote into application
 * settings.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Text;
using System.Runtime;
using Microsoft.Win32;

namespace mpoView
{
	public partial class FormPhotoView : Form
	{
		/// <summary>
		/// Full path of the last file passed to setCurrentFile, or null after clearFiles; it
		/// enables the save menu items in contextMenuStrip_Opened.
		/// </summary>
		private string sourcePath;
		/// <summary>
		/// Sorted *.mpo files of sourcePath's folder; clearFiles makes it an empty array, never
		/// null, so Length checks need no null test.
		/// </summary>
		private string[] filesInSourceDir;
		/// <summary>
		/// Zero-based position of sourcePath in filesInSourceDir, recomputed after each successful
		/// load; if the path is not found it ends equal to Length.
		/// </summary>
		private int IndexFilesInSourceDir;
		/// <summary>
		/// Scroll position saved on Deactivate and restored on Activated; Point.Empty means nothing
		/// to restore and is set again by setCurrentFile.
		/// </summary>
		private Point ptScroll = Point.Empty;
		private bool isClosing;
		/// <summary>
		/// Extra width and height of the window around mpoBox, added to an image size in
		/// fitWindowSize to get a window size.
		/// </summary>
		private Size sizeCtrlOuter;
		private bool isSelecting;
		/// <summary>
		/// Drag selection: element 0 is the press point and element 1 the latest point; null means
		/// no selection.
		/// </summary>
		private Point[] ptSelection;
		private Thread threadLoadImage;
		private AutoResetEvent eventLoadImage = new AutoResetEvent(false);
		/// <summary>
		/// Synchronized because the UI thread enqueues while the loader thread dequeues.
		/// </summary>
		private Queue queueLoadImage = Queue.Synchronized(new Queue());
		/// <summary>
		/// Debounce timer for redraws after a resize or move; AutoReset is set false, so it fires
		/// once per burst of changes.
		/// </summary>
		System.Timers.Timer timerResize = new System.Timers.Timer();

		public FormPhotoView()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			// Mono's ToolStripTextBox takes the width of its text; the n/total box keeps its designed width (80).
			toolStripTextBoxファイル数.TextBox.MinimumSize = new Size(80, 0);
		}

		//フォームがロードされたときにイベントハンドラを追加します
		private void FormPhotoView_Load(object sender, EventArgs e)
		{
			// Runs first so filesInSourceDir is non-null before any handler below can read it.
			clearFiles();
			//ウィンドウサイズ
			this.sizeCtrlOuter = utilForm.getWindowOuterSize(this, mpoBox);

			mpoBox.ImageClicked += new EventHandler(mpoBox_Clicked);
			mpoBox.ImageMouseDown += new EventHandler<MouseEventArgs>(mpoBox_MouseDown);
			mpoBox.ImageMouseUp += new EventHandler<MouseEventArgs>(mpoBox_MouseUp);
			mpoBox.ImageMouseMove += new EventHandler<MouseEventArgs>(mpoBox_MouseMove);
			mpoBox.MouseWheel += new MouseEventHandler(mpoBox_MouseWheel);
			mpoBox.ClientSizeChanged += new EventHandler(mpoBox_ClientSizeChanged);
			mpoBox.ImageLoaded += new EventHandler<ImageLoadedEventArgs>(mpoBox_ImageLoaded);
			timerResize.Elapsed += new System.Timers.ElapsedEventHandler(this.OnTimerResizeElapsed);

			// Each setter calls a menu handler, which also writes the mode back to settings; an
			// unknown stored split value falls back to LineByLine.
			setCurrentSplitMode((MPObox.スプリットモード)mpoView.Properties.Settings.Default.splitMode);
			setCurrentDirectionMode((MPObox.左右モード)mpoView.Properties.Settings.Default.DirectionMode);
			mpoBox.Notify(MPObox.通知.ウィンドウ移動);

			// IsBackground is left false, so this thread keeps running until WndProc handles
			// WM_CLOSE and wakes it to exit.
			this.threadLoadImage = new Thread(new ThreadStart(setCurrentFileThread));
			this.threadLoadImage.Name = "setCurrentFileThread";
			this.threadLoadImage.Start();

			// Index 0 is the program path; arguments starting with '-' or '/' are skipped, so "-x
			// a.mpo b.mpo" opens only a.mpo.
			int i = 0;
			foreach (string arg in Environment.GetCommandLineArgs()) {
				if (i++ == 0) {
					continue;
				}
				if (arg[0] == '-' || arg[0] == '/') {
					continue;
				}
				setCurrentFile(arg);
				break; // コマンドラインの２つ目以降の引数は無視する
			}
		}

		/// <summary>
		/// The "no file" state, used at start-up and after a failed load.
		/// </summary>
		private void clearFiles() {
			this.sourcePath = null;
			this.filesInSourceDir = new string[0];
			IndexFilesInSourceDir = 0;
		}

		// フォームアクティブ
		private void FormPhotoView_Activated(object sender, System.EventArgs e) {
			if (ptScroll.IsEmpty) {
				return;
			}
			panelPhotos.AutoScrollPosition = ptScroll;
		}

		// フォーム非アクティブ
		private void FormPhotoView_Deactivate(object sender, System.EventArgs e) {
			this.ptScroll = new Point(panelPhotos.HorizontalScroll.Value, panelPhotos.VerticalScroll.Value);
		}

		//ファイルを開いた後、その結果でフォームのサイズやタイトルを変更したり
		private void mpoBox_ImageLoaded(object sender, ImageLoadedEventArgs arg) {
			// Can arrive while the window is closing; then the form is left untouched.
			if (isClosing) {
				return;
			}
			// A null message means the load succeeded.
			if (arg.message == null) {
				updateImageStatus();
				// Old client size and location are kept to tell, after resizing, whether a redraw
				// is already on its way.
				Rectangle rectOld = ClientRectangle;
				Point ptOld = Location;
				this.mpoBox.Dock = DockStyle.Fill;
				Size = fitWindowSize(arg.width, arg.height);
				var scr = Screen.GetBounds(panelPhotos);
				// The window is always moved to the top-left corner of the screen that holds
				// panelPhotos.
				Location = new Point(scr.X, scr.Y);
				Refresh();
				// LineByLine drawing depends on whether the window's Y is even or odd, as
				// panelPhotos_Scroll also shows. The image is set directly only if neither the
				// client size nor, in LineByLine, the Y parity changed; otherwise
				// ClientSizeChanged or LocationChanged has restarted timerResize and its Notify
				// call handles the redraw.
				if (rectOld.Size.Equals(ClientRectangle.Size) &&
				    (!(getCurrentSplitMode() == MPObox.スプリットモード.LineByLine) ||
				     (ptOld.Y & 1) == (Location.Y & 1))) {
					timerResize.Stop();
					this.mpoBox.setPicImage(arg.img);
				}

				//ファイル一覧を更新
				IndexFilesInSourceDir = 0;
				// Case-insensitive linear search; with files [a, b, c] and path b the index ends
				// at 1 and the box shows "2/3".
				string path = sourcePath.ToLower();
				foreach (string s in filesInSourceDir) {
					if (s.ToLower().Equals(path)) {
						break;
					}
					IndexFilesInSourceDir++;
				}
			} else {
				// clearFiles empties the list, so the box below is set to "".
				MessageBox.Show(this, arg.message, Properties.Resources.エラーキャプション,
				                MessageBoxButtons.OK, MessageBoxIcon.Hand);
				clearFiles();
			}
			//ファイルの番号を更新
			toolStripTextBoxファイル数.Text =
				(filesInSourceDir.Length == 0) ? "" :
				(IndexFilesInSourceDir+1)+"/"+filesInSourceDir.Length;
      
			// Undoes what setCurrentFile switched off before queuing the load.
			this.mpoBox.IsDrawable = true;
			Cursor = Cursors.Arrow;
		}

		// バックグラウンドで画像読み込み
		private void setCurrentFileThread() {
			// WaitOne blocks until Set; isClosing is checked after each wake so the Set in WndProc
			// ends the loop.
			while (eventLoadImage.WaitOne()) {
				if (isClosing) {
					break;
				}
				string path = null;
				// Drains the queue keeping only the last path, so three quick Page Down presses
				// queued before one wake load just the third file.
				while (queueLoadImage.Count > 0) {
					path = (string)queueLoadImage.Dequeue();
				}
				if (path != null) {
          // The load itself runs on this thread, not the UI thread.
          this.mpoBox.MPOpath = path;
				}
			}
		}
    
		/// <summary>
		/// Runs on the UI thread and returns before the image has loaded.
		/// </summary>
		private void setCurrentFile(string path) {
			Cursor = Cursors.WaitCursor;
			mpoBox.IsDrawable = false;
			ptScroll = Point.Empty;
			clearSelection();
			path = Path.GetFullPath(path);
			// A file with another extension is not listed, so after loading it the index search
			// ends at Length.
			filesInSourceDir = Directory.GetFiles(Path.GetDirectoryName(path), "*.mpo");
			// Sorted with the default culture-aware string comparison; this order defines Prev and
			// Next.
			Array.Sort(filesInSourceDir);
			sourcePath = path;
			// Enqueue comes before Set so the woken loader finds the path.
			queueLoadImage.Enqueue(path);
			eventLoadImage.Set();
		}
		
		// ウィンドウ終了メッセージ
		const int WM_CLOSE = 0x10;
		
		//　メインフォームのクローズ処理
		protected override void WndProc(ref Message m) {
			// Order matters: isClosing first so the loader and ImageLoaded stop, the timer next so
			// it no longer Invokes, then Set and Join wait for the loader, which finishes any
			// running load first.
			if (m.Msg == WM_CLOSE) {
				isClosing = true;
				timerResize.Stop();
				eventLoadImage.Set(); // 読み込みスレッド終了
				threadLoadImage.Join();
				Properties.Settings.Default.Save();
			}
			// Always forwarded, so the close itself goes on.
			base.WndProc(ref m);
		}
		
		// ウィンドウサイズ変更
		private void mpoBox_ClientSizeChanged(object sender, EventArgs e) {
			// Restarting on each change means a drag-resize firing every 50 ms redraws only once,
			// 200 ms after the last change, or 10 ms when maximized.
			timerResize.Stop();
			timerResize.AutoReset = false;
			timerResize.Interval = (WindowState == FormWindowState.Maximized) ? 10 : 200;
			timerResize.Start();
		}

		private void FormPhotoView_LocationChanged(object sender, EventArgs e) {
			// Only LineByLine redraws on a move, since it depends on the window's vertical
			// position.
			if (getCurrentSplitMode() == MPObox.スプリットモード.LineByLine) {
				mpoBox_ClientSizeChanged(sender, e);
			}
		}

		private void panelPhotos_Scroll(object sender, ScrollEventArgs e) {
			// 画像上で下にホイールスクロールしていくと表示がずれていく問題に対応
			if (getCurrentSplitMode() == MPObox.スプリットモード.LineByLine && e.ScrollOrientation == ScrollOrientation.VerticalScroll &&
			    (panelPhotos.VerticalScroll.Value & 1) != 0) {
				// Clears the low bit so the offset stays even: 37 becomes 36.
				panelPhotos.VerticalScroll.Value &= ~1;	// 2の倍数
			}
		}
		
		// Resize timer elapsed
		void OnTimerResizeElapsed(object sender, System.Timers.ElapsedEventArgs e) {
			
			// Elapsed runs on a thread-pool thread, so the work is marshalled to the UI thread
			// with Invoke, which blocks until it is done.
			this.Invoke((MethodInvoker)delegate() {
				//　メインフォームのサイズが変わったので、MPObox の OnResize　で
				//　図の再描画を行いたいが, Activated イベントで位置を戻されるので再描画
				//　する。
				mpoBox.Notify(MPObox.通知.ウィンドウ移動);
				
				//　フル画面で背景に回った時に再描画したい処理
				updateImageStatus();
			});
		}

		// 画像情報を更新
		void updateImageStatus() {
			string path = mpoBox.MPOpath;
			// No file: title, size label and count box are reset.
			if (path == null) {
				Text = Properties.Resources.アプリケーション名;
				toolStripStatusLabel画像サイズ.Text = string.Empty;
				toolStripTextBoxファイル数.Text = string.Empty;
			} else {
				StringBuilder sb = new StringBuilder();
				Size szImg = mpoBox.ImageSize;
				sb.Append(szImg.Width);
				sb.Append(" x ");
				sb.Append(szImg.Height);
				int[] parallax = mpoBox.Parallax;
				if (parallax != null) {
					sb.Append(" [parallax=");
					// Integer division by 100: 250 shows as 2; shiftParallax moves 100 per step,
					// one displayed unit.
					sb.Append(parallax[0] / 100);
					sb.Append(" ");
					sb.Append(mpoBox.CameraType.ToString());
					sb.Append("] ");
				}
				Size szView = mpoBox.ViewSize;
				// The view size is appended only when it differs, as in "3840 x 2160 (1920 x
				// 1080)".
				if (!szImg.Equals(szView)) {
					sb.Append("(");
					sb.Append(szView.Width);
					sb.Append(" x ");
					sb.Append(szView.Height);
					sb.Append(")");
				}
				toolStripStatusLabel画像サイズ.Text = sb.ToString();
				this.Text = Properties.Resources.アプリケーション名 + " - " + path;
			}
		}

		// 現在の分割モード取得
		MPObox.スプリットモード getCurrentSplitMode() {
			// The mode is read back from the split button's text, which each menu handler sets to
			// its item's text; no match, such as the designer text, gives Unknown.
			string state = toolStripSplitButtonスプリット.Text;
			if (state.Equals(lineByLineToolStripMenuItem.Text)) {
				return MPObox.スプリットモード.LineByLine;
			} else if (state.Equals(stereoScopeToolStripMenuItem.Text)) {
				return MPObox.スプリットモード.StereoScope;
			} else if (state.Equals(parallelledToolStripMenuItem.Text)) {
				return MPObox.スプリットモード.Parallelled;
			} else if (state.Equals(sideBySideToolStripMenuItem.Text)) {
				return MPObox.スプリットモード.SideBySide;
			} else if (state.Equals(onlyLeftToolStripMenuItem.Text)) {
				return MPObox.スプリットモード.Lonly;
			} else if (state.Equals(onlyRightToolStripMenuItem.Text)) {
				return MPObox.スプリットモード.Ronly;
			}
			return MPObox.スプリットモード.Unknown;
		}

		// 分割モード設定
		void setCurrentSplitMode(MPObox.スプリットモード mode) {
			// Calls the menu handlers with null arguments so button text, mpoBox and settings
			// change together.
			switch (mode) {
				case MPObox.スプリットモード.Parallelled:
					parallelledToolStripMenuItem_Click(null, null);
					break;
				case MPObox.スプリットモード.StereoScope:
					stereoScopeToolStripMenuItem_Click(null, null);
					break;
				case MPObox.スプリットモード.SideBySide:
					sideBySideToolStripMenuItem_Click(null, null);
					break;
				case MPObox.スプリットモード.LineByLine:
					lineByLineToolStripMenuItem_Click(null, null);
					break;
				case MPObox.スプリットモード.Lonly:
					onlyLeftToolStripMenuItem_Click(null, null);
					break;
				case MPObox.スプリットモード.Ronly:
					onlyRightToolStripMenuItem_Click(null, null);
					break;
				default:
					lineByLineToolStripMenuItem_Click(null, null);
					break;
			}
		}

		// メニューが選択される度、分割方法の設定と表示の更新
		void lineByLineToolStripMenuItem_Click(object sender, EventArgs e) {
			// Same pattern in each mode handler: button text for getCurrentSplitMode, the mode
			// into mpoBox and settings (saved on close), then status refresh and selection reset.
			toolStripSplitButtonスプリット.Text = lineByLineToolStripMenuItem.Text;
			mpoBox.SplitMode = MPObox.スプリットモード.LineByLine;
			mpoView.Properties.Settings.Default.splitMode = (int)mpoBox.SplitMode;
			updateImageStatus();
			clearSelection();
		}

		void sideBySideToolStripMenuItem_Click(object sender, EventArgs e) {
			toolStripSplitButtonスプリット.Text = sideBySideToolStripMenuItem.Text;
			mpoBox.SplitMode = MPObox.スプリットモード.SideBySide;
			mpoView.Properties.Settings.Default.splitMode = (int)mpoBox.SplitMode;
			updateImageStatus();
			clearSelection();
		}

		void stereoScopeToolStripMenuItem_Click(object sender, EventArgs e) {
			toolStripSplitButtonスプリット.Text = stereoScopeToolStripMenuItem.Text;
			mpoBox.SplitMode = MPObox.スプリットモード.StereoScope;
			mpoView.Properties.Settings.Default.splitMode = (int)mpoBox.SplitMode;
			updateImageStatus();
			clearSelection();
		}

		void parallelledToolStripMenuItem_Click(object sender, EventArgs e) {
			toolStripSplitButtonスプリット.Text = parallelledToolStripMenuItem.Text;
			mpoBox.SplitMode = MPObox.スプリットモード.Parallelled;
			mpoView.Properties.Settings.Default.splitMode = (int)mpoBox.SplitMode;
			updateImageStatus();
			clearSelection();
		}

		void onlyLeftToolStripMenuItem_Click(object sender, EventArgs e) {
			toolStripSplitButtonスプリット.Text = onlyLeftToolStripMenuItem.Text;
			mpoBox.SplitMode = MPObox.スプリットモード.Lonly;
			mpoView.Properties.Settings.Default.splitMode = (int)mpoBox.SplitMode;
			updateImageStatus();
			clearSelection();
		}

		void onlyRightToolStripMenuItem_Click(object sender, EventArgs e) {
			toolStripSplitButtonスプリット.Text = onlyRightToolStripMenuItem.Text;
			mpoBox.SplitMode = MPObox.スプリットモード.Ronly;
			mpoView.Properties.Settings.Default.splitMode = (int)mpoBox.SplitMode;
			updateImageStatus();
			clearSelection();
		}

		void toolStripSplitButtonスプリット_Click(object sender, EventArgs e) {
			toolStripSplitButtonスプリット.ShowDropDown();
		}

		// 現在の向きモード取得
		MPObox.左右モード getCurrentDirectionMode() {
			string state = toolStripSplitButton左右.Text;
			// The button text is a prefix plus the item text, so EndsWith picks the mode; anything
			// else counts as 正方向.
			return state.EndsWith(モード2ToolStripMenuItem.Text) ?
				MPObox.左右モード.逆方向 : MPObox.左右モード.正方向;
		}

		// 向きモード設定
		void setCurrentDirectionMode(MPObox.左右モード mode) {
			switch (mode) {
				case MPObox.左右モード.正方向:
					モード1ToolStripMenuItem_Click(null, null);
					break;
				case MPObox.左右モード.逆方向:
					モード2ToolStripMenuItem_Click(null, null);
					break;
				default:
					モード1ToolStripMenuItem_Click(null, null);
					break;
			}
		}

		// メニューが選択される度、向きモードの設定と表示の更新
		void モード1ToolStripMenuItem_Click(object sender, EventArgs e) {
			toolStripSplitButton左右.Text = Properties.Resources.画像左右 + モード1ToolStripMenuItem.Text;
			mpoBox.LrMode = MPObox.左右モード.正方向;
			mpoView.Properties.Settings.Default.DirectionMode = (int)mpoBox.LrMode;
		}

		void モード2ToolStripMenuItem_Click(object sender, EventArgs e) {
			toolStripSplitButton左右.Text = Properties.Resources.画像左右 + モード2ToolStripMenuItem.Text;
			mpoBox.LrMode = MPObox.左右モード.逆方向;
			mpoView.Properties.Settings.Default.DirectionMode = (int)mpoBox.LrMode;
		}

		void toolStripSplitButton左右_Click(object sender, EventArgs e) {
			toolStripSplitButton左右.ShowDropDown();
		}

		void jumpNextImage() {
			// With an empty list Length-1 is -1, so 0 >= -1 returns at once.
			if (IndexFilesInSourceDir >= filesInSourceDir.Length - 1) {
				return;
			}
			// Set ahead of the load; ImageLoaded recomputes it from the path.
			IndexFilesInSourceDir++;
			setCurrentFile(filesInSourceDir[IndexFilesInSourceDir]);
		}

		void jumpPrevImage() {
			if (IndexFilesInSourceDir < 1) {
				return;
			}
			IndexFilesInSourceDir--;
			setCurrentFile(filesInSourceDir[IndexFilesInSourceDir]);
		}

		void fullScreen() {
			if (isFullScreen()) {
				return;
			}
			// Dropped back to Normal first, so the switch to Maximized after the border is removed
			// is a real state change.
			if (WindowState == FormWindowState.Maximized) {
				WindowState = FormWindowState.Normal;
			}
			FormBorderStyle = FormBorderStyle.None;
			WindowState = FormWindowState.Maximized;
			toolStripContainer.TopToolStripPanelVisible = false;
			toolStripContainer.BottomToolStripPanelVisible = false;
			// Expects the toolbar as the first control of the top panel; the zoom buttons stay
			// disabled while full screen.
			ToolStrip childToolbar = (ToolStrip)toolStripContainer.TopToolStripPanel.Controls[0];
			childToolbar.Items.Find("toolStripButtonZoomIn", false)[0].Enabled = false;
			childToolbar.Items.Find("toolStripButtonZoomOut", false)[0].Enabled = false;
	        childToolbar.Items.Find("toolStripButtonZoomDisable", false)[0].Enabled = false;

		}

		void windowScreen() {
			FormBorderStyle = FormBorderStyle.Sizable;
			WindowState = FormWindowState.Normal;
			toolStripContainer.TopToolStripPanelVisible = true;
			toolStripContainer.BottomToolStripPanelVisible = true;
		  ToolStrip childToolbar = (ToolStrip)toolStripContainer.TopToolStripPanel.Controls[0];
      childToolbar.Items.Find("toolStripButtonZoomIn", false)[0].Enabled = true;
      childToolbar.Items.Find("toolStripButtonZoomOut", false)[0].Enabled = true;
      childToolbar.Items.Find("toolStripButtonZoomDisable", false)[0].Enabled = true;

		}

		public bool isFullScreen() {
			// Only fullScreen makes the window borderless. WindowState is not asked: Mono on 64-bit
			// reads the window manager's maximized state wrongly and always answers Normal.
			return FormBorderStyle == FormBorderStyle.None;
		}

		void contextMenuStrip_Opened(object sender, EventArgs e) {
			// Save items are enabled only once a file has been requested.
			bool p = (sourcePath != null);
			saveImageAsToolStripMenuItem.Enabled = p;
			saveAsToolStripMenuItemSaveAs.Enabled = p;
		}

		void FormPhotoView_KeyDown(object sender, KeyEventArgs e) {
			// KeyPreview is on, so the form sees these before the focused control; Prior and Next
			// are Page Up and Page Down.
			switch (e.KeyCode) {
				case Keys.Prior:
					jumpPrevImage();
					break;
				case Keys.Next:
					jumpNextImage();
					break;
				case Keys.Return:
					if (e.Shift) {
						fullScreen();	// Shift + Enterのみ
					}
					break;
				case Keys.Escape:
					// Escape leaves full screen first and closes the window only when already
					// windowed.
					if (isFullScreen()) {
						windowScreen();
					} else {
						Close();
					}
					break;
				case Keys.Left:
					shiftParallax(-1);
					break;
				case Keys.Right:
					shiftParallax(1);
					break;
			}
		}

		void FormPhotoView_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
			// 方向キーを PreviewKeyDown イベントハンドラで指定して入力キーを IsInputKey で
			// 通知するようにする
			e.IsInputKey |= (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right);
		}

		void shiftParallax(int d) {
			// Null means no parallax to shift.
			int[] parallax = mpoBox.Parallax;
			if (parallax == null) {
				return;
			}
			// The first element is changed in place and the array assigned back so the setter sees
			// it: 0 becomes -100, shown as -1.
			parallax[0] += d * 100;
			mpoBox.Parallax = parallax;
			updateImageStatus();
		}

		void toolStripButton開く_Click(object sender, EventArgs e) {
			// Cleared so the dialog does not offer the designer's placeholder name.
			openFileDialogMPO.FileName = string.Empty;
			if (openFileDialogMPO.ShowDialog() != DialogResult.OK) {
				return;
			}
			setCurrentFile(openFileDialogMPO.FileName);
		}

		void toolStripButton保存_Click(object sender, EventArgs e) {
			if (mpoBox.MPOpath == null) {
				return;
			}
			// StereoScope saves the same way as Parallelled; Lonly and Ronly differ only in the
			// first argument; Unknown saves nothing.
			switch (getCurrentSplitMode()) {
				case MPObox.スプリットモード.LineByLine:
					mpoBox.saveImageLineByLine();
					break;
				case MPObox.スプリットモード.SideBySide:
					mpoBox.saveImageSideBySide();
					break;
				case MPObox.スプリットモード.StereoScope:
					mpoBox.saveImageParallelled();
					break;
				case MPObox.スプリットモード.Parallelled:
					mpoBox.saveImageParallelled();
					break;
				case MPObox.スプリットモード.Lonly:
					mpoBox.saveImageSeparated(0, 1);
					break;
				case MPObox.スプリットモード.Ronly:
					mpoBox.saveImageSeparated(1, 1);
					break;
			}
		}

		void toolStripButton分割保存_Click(object sender, EventArgs e) {
			if (mpoBox.MPOpath != null) {
				mpoBox.saveImageSeparated(0, 2);
			}
		}

		void toolStripButton前画像_Click(object sender, EventArgs e) {
			jumpPrevImage();
		}

		void toolStripButton次画像_Click(object sender, EventArgs e) {
			jumpNextImage();
		}

		void toolStripButtonフルスクリーン_Click(object sender, EventArgs e) {
			if (isFullScreen()) {
				windowScreen();
			} else {
				fullScreen();
			}
		}

		void toolStripButtonHelp_Click(object sender, EventArgs e) {
			FormDialogAbout frm = new FormDialogAbout();
			frm.ShowDialog();
		}

		void toolStripTextBoxファイル数_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			if (this.isClosing) {
				return;
			}
			// The part before '/' is the wanted number, so "5/12" selects filesInSourceDir[4].
			string[] elm = toolStripTextBoxファイル数.Text.Split('/');
			try {
				int index = int.Parse(elm[0]);
				// Out-of-range, non-numeric or current numbers all go to the catch, which restores
				// "n/total" and cancels so focus stays in the box.
				if (index <= 0 || index > filesInSourceDir.Length || index-1 == IndexFilesInSourceDir) {
					throw new Exception();
				}
				setCurrentFile(filesInSourceDir[index-1]);
			}
			catch (Exception) {
				toolStripTextBoxファイル数.Text = (
				                                  this.IndexFilesInSourceDir+1)+"/"+
					filesInSourceDir.Length;
				e.Cancel = true;
			}
		}

		void toolStripTextBoxファイル数_Validated(object sender, System.EventArgs e) {
		}

		void toolStripTextBoxファイル数_Enter(object sender, System.EventArgs e) {
		}

		void toolStripTextBoxファイル数_Leave(object sender, System.EventArgs e) {
			// Leaving the box runs its Validating, so a typed number takes effect.
			this.toolStripContainer.TopToolStripPanel.Validate();
		}

		void mpoBox_Clicked(object sender, EventArgs e) {
			// Clicking the image toggles the toolbars only in full screen, which hid them.
			if (!isFullScreen()) {
				return;
			}
			toolStripContainer.TopToolStripPanelVisible = !toolStripContainer.TopToolStripPanelVisible;
			toolStripContainer.BottomToolStripPanelVisible = !toolStripContainer.BottomToolStripPanelVisible;
		}

		void mpoBox_MouseDown(object sender, MouseEventArgs e) {
			// Selection works only windowed in LineByLine; any non-left press clears it.
			if (isFullScreen() || getCurrentSplitMode() != MPObox.スプリットモード.LineByLine) {
				return;
			}
			if (e.Button != MouseButtons.Left) {
				clearSelection();
				return;
			}
			isSelecting = true;
			ptSelection = new Point[] { e.Location, e.Location };
		}

		void mpoBox_MouseMove(object sender, MouseEventArgs e) {
			if (!isSelecting || ptSelection == null) {
				return;
			}
			ptSelection[1] = e.Location;
		}

		void mpoBox_MouseUp(object sender, MouseEventArgs e) {
			if (isFullScreen() || getCurrentSplitMode() != MPObox.スプリットモード.LineByLine ||
			    ptSelection == null || e.Button != MouseButtons.Left) {
				return;
			}
			ptSelection[1] = e.Location;
			isSelecting = false;
		}

		void mpoBox_MouseWheel(object sender, MouseEventArgs e) {
			// Wheel up goes to the previous file, down to the next; a zero delta does nothing.
			if (e.Delta > 0) {
				jumpPrevImage();
			} else if (e.Delta < 0) {
				jumpNextImage();
			}
		}

		void clearSelection() {
			ptSelection = null;
			isSelecting = false;
		}

		void toolStripTextBoxファイル数_KeyDown(object sender, KeyEventArgs e) {
			if (mpoBox.MPOpath == null) {
				return;
			}
			// Enter only acts once a file is loaded.
			if (e.KeyCode == Keys.Return) {
				// ValidateChildren runs the box's Validating; Mono does not implement Validate.
				toolStripContainer.TopToolStripPanel.ValidateChildren();
			}
		}

		void toolStripButtonZoomIn_Click(object sender, EventArgs e) {
			if (mpoBox.MPOpath == null) {
				return;
			}
			// Current scale: image 2000 wide shown 1000 wide gives 0.5, and ×1.1 asks for 1100; in
			// Parallelled the ratio is doubled first.
			float ratio = (float)mpoBox.ViewSize.Width / mpoBox.ImageSize.Width;
			if (mpoBox.SplitMode == MPObox.スプリットモード.Parallelled) {
				ratio *= 2;
			}
			updateZoom(ratio * 1.1f);
		}

		void toolStripButtonZoomOut_Click(object sender, EventArgs e) {
			if (mpoBox.MPOpath == null) {
				return;
			}
			float ratio = (float)mpoBox.ViewSize.Width / mpoBox.ImageSize.Width;
			if (mpoBox.SplitMode == MPObox.スプリットモード.Parallelled) {
				ratio *= 2;
			}
			updateZoom(ratio / 1.1f);
		}

		void toolStripButtonZoomDisable_Click(object sender, EventArgs e) {
			if (mpoBox.MPOpath == null) {
				return;
			}
			updateZoom(1.0f);
		}

		void updateZoom(float ratio) {
			// Sizes are truncated to int.
			int width = (int)(mpoBox.ImageSize.Width * ratio);
			int height = (int)(mpoBox.ImageSize.Height * ratio);
			bool isShrinked;
			Size = fitWindowSize(width, height, out isShrinked);
			Rectangle rectScreen = Screen.GetBounds(panelPhotos);
			// The window is moved only when it no longer fits on the screen.
			if (!rectScreen.Contains(Bounds)) {
				Location = new Point(rectScreen.X, rectScreen.Y);
			}
			// When shrunk, mpoBox is undocked at the full zoomed size so panelPhotos' AutoScroll
			// shows scrollbars.
			if (isShrinked) {
				this.mpoBox.Dock = DockStyle.None;
				this.mpoBox.Size = new System.Drawing.Size(width, height);
			} else {
				this.mpoBox.Dock = DockStyle.Fill;
			}
		}
		
		// 画像のサイズから最適なウィンドウのサイズを求める
		Size fitWindowSize(int width, int height, out bool isShrinked) {
			// Keeps the whole window's aspect ratio, chrome included, and bounds it by the screen.
			// Screen 1920x1080, chrome 16x90, image 3000x1500: window 3016x1590, width 1920,
			// height 1920*1590/3016 = 1012.
			Size sizeScreen = Screen.GetBounds(panelPhotos).Size;
			Size sizeWindow = new Size(width + sizeCtrlOuter.Width, height + sizeCtrlOuter.Height);
			Size fit = new Size();
			if (sizeWindow.Width > sizeWindow.Height) {
				// isShrinked reports only whether the longer side exceeded the screen.
				isShrinked = sizeWindow.Width > sizeScreen.Width;
				fit.Width = Math.Min(sizeScreen.Width, sizeWindow.Width);
				for (;;) {
					fit.Height = fit.Width * sizeWindow.Height / sizeWindow.Width;
					if (fit.Height <= sizeScreen.Height) {
						break;
					}
					fit.Height = Math.Min(sizeScreen.Height, sizeWindow.Height);
					fit.Width = fit.Height * sizeWindow.Width / sizeWindow.Height;
				}
			} else {
				// Portrait and square windows fit the height first, then clamp the width the same
				// way.
				isShrinked = sizeWindow.Height > sizeScreen.Height;
				fit.Height = Math.Min(sizeScreen.Height, sizeWindow.Height);
				for (;;) {
					fit.Width = fit.Height * sizeWindow.Width / sizeWindow.Height;
					if (fit.Width <= sizeScreen.Width) {
						break;
					}
					fit.Width = Math.Min(sizeScreen.Width, sizeWindow.Width);
					fit.Height = fit.Width * sizeWindow.Height / sizeWindow.Width;
				}
			}
			return fit;
		}

		Size fitWindowSize(int width, int height) {
			bool isShrinked;
			return fitWindowSize(width, height, out isShrinked);
		}

		void FormPhotoView_DragDrop(object sender, DragEventArgs e) {
			// Only the first dropped path is opened.
			string[] array = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			if (array.Length > 0) {
				setCurrentFile(array[0]);
			}
		}

		void FormPhotoView_DragEnter(object sender, DragEventArgs e) {
			if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
				string[] array = (string[])e.Data.GetData(DataFormats.FileDrop, false);
				// Exactly one file is accepted; anything else shows no drop effect.
				if (array.Length == 1) {
					e.Effect = DragDropEffects.Move;
					return;
				}
			}
			e.Effect = DragDropEffects.None;
		}

		void FormPhotoView_DragLeave(object sender, EventArgs e) {
		}

		/// <summary>
		/// Same step as the Left arrow key; the next button matches Right.
		/// </summary>
		void toolStripButtonParallaxLeft_Click(object sender, EventArgs e) {
			shiftParallax(-1);
		}

		void toolStripButtonParallaxRight_Click(object sender, EventArgs e) {
			shiftParallax(1);
		}
	}
}
