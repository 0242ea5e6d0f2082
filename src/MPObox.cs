/*
 * Loads an MPO stereo file into two bitmaps, builds one canvas bitmap from them for the chosen
 * split mode, and shows it in a PictureBox that fills the control. Setting MPOpath takes
 * lockLoadImage and runs loadImage, which splits the file into two JPEG streams and builds a
 * bitmap and an Exif parser for each. It then reads the parallax, swaps out the old images, builds
 * the canvas and reports the result through ImageLoaded. Changing SplitMode, LrMode or Parallax,
 * or a window move that changes the size or the row parity, goes through redrawBG, which rebuilds
 * the canvas from curBmps and curRect and gives it to the PictureBox. The save methods build
 * images at a chosen or fixed size and write them to disk, and WndProc sets the destroyed flag
 * under the same lock and paints a black loading screen while IsDrawable is false.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;

namespace mpoView
{
	public class MPObox : UserControl
	{

		/// <summary>
		/// Field order matches the Win32 RECT, because BeginPaint fills it as PAINTSTRUCT.rcPaint.
		/// </summary>
		public struct RECT
		{
			public Int32 left;
			public Int32 top;
			public Int32 right;
			public Int32 bottom;
		}

		/// <summary>
		/// Laid out to match the Win32 PAINTSTRUCT so BeginPaint can fill it in place; the fixed
		/// buffer keeps the 32 reserved bytes inline, and Boolean fields marshal as 4-byte BOOL by
		/// default.
		/// </summary>
		public unsafe struct PAINTSTRUCT
		{
			public IntPtr hdc;
			public Boolean fErase;
			public RECT rcPaint;
			public Boolean fRestore;
			public Boolean fIncUpdate;
			public fixed Byte rgbReserved[32];
		}

		/// <summary>
		/// Used only by WndProc while drawing is off, always paired with EndPaint on the same
		/// PAINTSTRUCT.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		public extern static System.IntPtr BeginPaint(System.IntPtr hWnd, out PAINTSTRUCT ps);

		[System.Runtime.InteropServices.DllImport("user32.dll")]
		public extern static System.IntPtr EndPaint(System.IntPtr hWnd, ref PAINTSTRUCT ps);

		private const PixelFormat pixfmt = PixelFormat.Format24bppRgb;
		/// <summary>
		/// createCanvas picks a composer by this value; Unknown matches no case, so the canvas
		/// stays null.
		/// </summary>
		public enum スプリットモード : int
		{
			Unknown = 0,
			LineByLine,
			SideBySide,
			StereoScope,
			Parallelled,
			Lonly,
			Ronly
		};
		/// <summary>
		/// Default mode; the constructor sets it again after InitializeComponent.
		/// </summary>
		private スプリットモード splitMode = スプリットモード.StereoScope;
		/// <summary>
		/// Decides which of curBmps is drawn first; 逆方向 swaps the pair through idx ^ 1 in the
		/// composers and flips the row order in the line-by-line ones.
		/// </summary>
		public enum 左右モード : int
		{
			正方向 = 0,
			逆方向
		};
		private 左右モード lrMode = 左右モード.正方向;
		/// <summary>
		/// CameraType maps the parallax type onto these values; any other type, or no parallax
		/// data, gives 非対応.
		/// </summary>
		public enum カメラ機種 : int
		{
			Nintendo3DS = 0,
			FinePix3D,
			非対応
		};

		/// <summary>
		/// Full path of the loaded file; null when nothing is loaded or the last load failed.
		/// </summary>
		private String mpoPath = null;
		/// <summary>
		/// Exif parsers for both images, stored only after both have been parsed.
		/// </summary>
		private ParserExif[] exif = null;
		/// <summary>
		/// Passed to the interleave helpers; after a load, a zero at index 1 or 3 has been replaced
		/// by the first image's width or height.
		/// </summary>
		private Int32[] parallax = null;
		/// <summary>
		/// Set only by loadImage, so a Parallax value assigned later is used for drawing while the
		/// getter still returns null if this flag is true.
		/// </summary>
		private Boolean isNoParallax = true;
		/// <summary>
		/// The setter rebuilds and installs the canvas but does not Invalidate; the getter hides
		/// the zeroed fallback array by returning null.
		/// </summary>
		public Int32[] Parallax
		{
			set
			{
				parallax = value;
				redrawBG();
			}
			get
			{
				return isNoParallax ? null : parallax;
			}
		}
		public カメラ機種 CameraType
		{
			get
			{
				if (!isNoParallax)
				{
					// The element at 視差情報タイプ_インデックス holds the camera kind, so CameraType reads
					// it only when getParallax returned real data; the zeroed fallback has four
					// elements and is never indexed here.
					switch ((ParserExif.視差情報タイプ)parallax[ParserExif.視差情報タイプ_インデックス])
					{
						case ParserExif.視差情報タイプ.NintendoDS:
							return カメラ機種.Nintendo3DS;
						case ParserExif.視差情報タイプ.FUJIFILM:
							return カメラ機種.FinePix3D;
					}
				}
				return カメラ機種.非対応;
			}
		}
		/// <summary>
		/// Screen rectangle of the client area; its size becomes the canvas size and its Y parity
		/// sets the line-by-line row order.
		/// </summary>
		private Rectangle curRect = new Rectangle();
		/// <summary>
		/// Destination and source rectangles from the last stereo-scope render; createCanvas resets
		/// scopeRect when it drops a canvas.
		/// </summary>
		private Rectangle[] viewRect = new Rectangle[2],
							scopeRect = new Rectangle[2];
		/// <summary>
		/// Size reported by the last composer: the whole bitmap for most modes, one pane for
		/// Parallelled.
		/// </summary>
		private Size viewSize = new Size(0, 0);
		/// <summary>
		/// The two decoded images, index 0 first in the file; owned by this control and released by
		/// unloadImage.
		/// </summary>
		private Bitmap[] curBmps = null;
		private Single zoom = 1.0F;
		/// <summary>
		/// Each set rebuilds the canvas and repaints, even if the value has not changed.
		/// </summary>
		public スプリットモード SplitMode
		{
			set
			{
				splitMode = value;
				redrawBG();
				this.Invalidate();
			}
			get
			{
				return splitMode;
			}
		}
		public 左右モード LrMode
		{
			set
			{
				lrMode = value;
				redrawBG();
				this.Invalidate();
			}
			get
			{
				return lrMode;
			}
		}
		/// <summary>
		/// Reports the first image's size, or 0×0 when nothing is loaded.
		/// </summary>
		public Size ImageSize
		{
			get
			{
				return curBmps == null ? new Size(0, 0) : new Size(curBmps[0].Width, curBmps[0].Height);
			}
		}
		public Size ViewSize
		{
			get
			{
				return curBmps == null ? new Size(0, 0) : viewSize;
			}
		}
		/// <summary>
		/// The lock keeps a load and the WM_DESTROY flag from interleaving. mpoPath is set before
		/// loading so a handler called synchronously already sees the new path; on failure it is
		/// cleared after the event has fired. Null unloads everything.
		/// </summary>
		public String MPOpath
		{
			set
			{
				lock (lockLoadImage)
				{
					if (value != null)
					{
						mpoPath = Path.GetFullPath(value);
						if (!loadImage(value)) mpoPath = null;
					}
					else
					{
						mpoPath = null;
						unloadImage();
					}
				}
			}
			get
			{
				return mpoPath;
			}
		}

		/// <summary>
		/// When false, WndProc paints the loading screen and the PictureBox is hidden.
		/// </summary>
		private Boolean isDrawable = true;
		public Boolean IsDrawable
		{
			set
			{
				isDrawable = value;
				if (picImage != null) picImage.Visible = value;
				this.Invalidate();
			}
			get
			{
				return isDrawable;
			}
		}

		private Bitmap canvas = null;

		/// <summary>
		/// InitializeComponent must run first because it creates picImage and the dialogs that the
		/// other members use.
		/// </summary>
		public MPObox()
		{
			InitializeComponent();

			mpoPath = null;
			lrMode = 左右モード.正方向;
			splitMode = スプリットモード.StereoScope;
			zoom = 1.0F;
			viewSize.Width = viewSize.Height = 0;
			viewRect = new Rectangle[2];
			scopeRect = new Rectangle[2];
		}
		/// <summary>
		/// curRect stays empty until this runs, so canvas sizes depend on the control having
		/// loaded.
		/// </summary>
		private void MPObox_Load(object sender, EventArgs e)
		{
			// ImageViewer座標を取得する
			curRect = this.RectangleToScreen(this.ClientRectangle);
			// The Dispose override only releases components; the bitmaps are freed through this
			// Disposed hook.
			this.Disposed += this.MPObox_Disposed;
		}
		private void MPObox_Disposed(Object sender, EventArgs e)
		{
			unloadImage();
		}

		public enum 通知 : int
		{
			ウィンドウ移動 = 0
		}
		/// <summary>
		/// For a move, the canvas is rebuilt only when the size changes or, in LineByLine, when the
		/// top row changes parity: moving from Y=100 to Y=101 redraws, while moving from 100 to 102
		/// does not.
		/// </summary>
		public void Notify(通知 action)
		{
			switch (action)
			{
				case 通知.ウィンドウ移動:
					Rectangle prevRect = curRect;
					curRect = this.RectangleToScreen(this.ClientRectangle);
					if( !curRect.Size.Equals(prevRect.Size) || ((splitMode == スプリットモード.LineByLine) && ((curRect.Y & 1) != (prevRect.Y & 1))) )
					{
						redrawBG();
						this.Invalidate();
					}
					break;
			}
		}

		/// <summary>
		/// Guards the MPOpath setter and the isDestroyed flag set in WndProc.
		/// </summary>
		private Object lockLoadImage = new Object();
		private Boolean isDestroyed;
		private const Int32 WM_DESTROY = 0x0002;
		private const Int32 WM_PAINT = 0x000F;

		/// <summary>
		/// Builds the new bitmaps and parsers in locals and releases the old images only once
		/// parsing has succeeded, so an error before that point leaves the previous bitmaps in
		/// place. Returns true when no exception was caught.
		/// </summary>
		private Boolean loadImage(String path)
		{
			Bitmap[] bmps = new Bitmap[2];
			ParserExif[] pexifs = new ParserExif[2];
			MemoryStream[] defjpgs = new MemoryStream[2];
			FileStream fsp = null;
			ImageLoadedEventArgs e = new ImageLoadedEventArgs();
			try
			{
				// isDestroyed is set under the same lock once the window gets WM_DESTROY, so a
				// load that starts after destruction returns false without touching disposed
				// controls.
				if (isDestroyed) return false;

				// 形式判定
				if (!UtilMPO.isMPO(path)) throw new Exception(mpoView.Properties.Resources.画像非MPOエラー);

				// 本処理
				fsp = new FileStream(path, FileMode.Open, FileAccess.Read);
				// width and height only go into the event arguments; parallax defaults use the
				// decoded bitmap instead.
				Int32 width, height;
				UtilMPO.splitMPOtoJPEG(fsp, out defjpgs[0], out defjpgs[1], out width, out height);
				for (Int32 i = 0; i < 2; i++)
				{
					// The Bitmap keeps reading its stream, so the JPEG streams are rewound and
					// parsed for Exif, then left open for the Bitmap.
					bmps[i] = new Bitmap(defjpgs[i]);
					defjpgs[i].Seek(0, SeekOrigin.Begin);
					pexifs[i] = new ParserExif(defjpgs[i], ParserExif.解析モード.JPGファイル);
					defjpgs[i] = null;
				}
				exif = pexifs;
				parallax = UtilMPO.getParallax(pexifs);
				isNoParallax = (parallax==null);
				// The four-element zero array gives indexes 1 and 3 for the defaults below.
				if (isNoParallax) parallax = new Int32[4];
				// For a 640×480 first image with no parallax data, parallax becomes {0, 640, 0,
				// 480}.
				if (parallax[1] == 0) parallax[1] = bmps[0].Width;
				if (parallax[3] == 0) parallax[3] = bmps[0].Height;

				// Must come before curBmps is assigned, or the new bitmaps would be disposed along
				// with the old ones.
				unloadImage();

				curBmps = bmps;
				// 基本画像化
				createCanvas();

				e.width = width; e.height = height;
				e.img = canvas;
			}
			catch (Exception ex)
			{
				// The new bitmaps are disposed, and curBmps is cleared only if they had already
				// been installed, so that it never points at disposed bitmaps.
				for (Int32 i = 0; i < 2; i++) if (bmps[i] != null) bmps[i].Dispose();
				if (curBmps == bmps) curBmps = null;
				// A failed load is reported through the same event, with the reason in message.
				e.message = ex.Message;
			}
			finally
			{
				if (fsp != null) fsp.Close();
				for (Int32 i = 0; i < 2; i++) if (defjpgs[i] != null) defjpgs[i].Close();
			}

			// 画像読み込み通知
			EventHandler<ImageLoadedEventArgs> handler = ImageLoaded;
			if (handler != null)
			{
				// A load may run on a worker thread; the handler is then posted to the UI thread
				// without waiting, so a UI thread that waits for lockLoadImage or for the worker
				// cannot deadlock it. The event carries canvas itself, so handlers must not
				// dispose it.
				if (this.InvokeRequired)	// Invokeが必要かチェック
					this.BeginInvoke(handler, this, e);			// 渡されたデリゲートでイベントを呼び出す
				else
					handler(this, e);
			}
			return e.message == null;
		}
		/// <summary>
		/// Frees both source bitmaps and the canvas, then clears the PictureBox on its own thread.
		/// </summary>
		private void unloadImage()
		{
			if (curBmps != null)
			{
				foreach (Bitmap bmp in curBmps) bmp.Dispose();
				curBmps = null;
			}
			if (canvas != null)
			{
				canvas.Dispose();
				canvas = null;
			}
			// setPicImage touches the PictureBox, so a call from another thread is posted to the
			// UI thread, without waiting, as the ImageLoaded event is.
			if (this.InvokeRequired)	// Invokeが必要かチェック
				this.BeginInvoke((MethodInvoker)delegate
				{
					setPicImage(null);
				});
			else
				setPicImage(null);

		}

		/// <summary>
		/// Disposes whatever image the PictureBox held before taking the new one, so the caller
		/// gives up ownership of img.
		/// </summary>
		public void setPicImage(Image img)
		{
			if (picImage.Image != null) picImage.Image.Dispose();
			picImage.Image = img;
		}
		/// <summary>
		/// Drops the previous canvas and its sizes, then builds a new one at curRect.Size for the
		/// current mode; with no images loaded the canvas stays null.
		/// </summary>
		private void createCanvas()
		{
			if (canvas != null)
			{
				canvas.Dispose(); canvas = null;
				viewSize = new Size(0, 0);
				scopeRect = new Rectangle[2];
			}
			if (curBmps != null)
			{
				switch (splitMode)
				{
					case スプリットモード.LineByLine:
						canvas = createImageLineByLine(curRect.Size, ref viewSize);
						break;
					case スプリットモード.SideBySide:
						canvas = createImageSideBySide(curRect.Size, ref viewSize);
						break;
					case スプリットモード.StereoScope:
						canvas = createImageStereoScope(curRect.Size, ref viewSize);
						break;
					case スプリットモード.Parallelled:
						canvas = createImageParallelled(curRect.Size, ref viewSize);
						break;
					case スプリットモード.Lonly:
						canvas = createImagePair(curRect.Size, ref viewSize, 0);
						break;
					case スプリットモード.Ronly:
						canvas = createImagePair(curRect.Size, ref viewSize, 1);
						break;
				}
			}
		}
		/// <summary>
		/// Builds on the calling thread, then installs the canvas with Invoke, which waits for the
		/// UI thread, unlike the posted calls used by the load path.
		/// </summary>
		private void redrawBG()
		{
			this.createCanvas();
			if (this.InvokeRequired)	// Invokeが必要かチェック
				this.Invoke((MethodInvoker)delegate
				{
					this.setPicImage(canvas);
				});
			else
				setPicImage(canvas);
		}

		/// <summary>
		/// Stretches one image over the whole area without keeping its aspect ratio; LrMode is not
		/// consulted, since idx comes straight from Lonly (0) or Ronly (1).
		/// </summary>
		private Bitmap createImagePair(Size size, ref Size imageSize, Int32 idx)
		{
			Bitmap bitmap = new Bitmap(size.Width, size.Height);
			Graphics gra = Graphics.FromImage(bitmap);
			gra.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
			gra.DrawImage(curBmps[idx], 0, 0, size.Width, size.Height);
			gra.Dispose();

			imageSize.Width = bitmap.Width;
			imageSize.Height = bitmap.Height;
			return bitmap;
		}
		/// <summary>
		/// At Y=0 with 正方向 the order is 左右; at Y=1, or with 逆方向 at an even Y, it becomes 右左.
		/// </summary>
		private Bitmap createImageLineByLine(Size size, ref Size imageSize)
		{
			Boolean isEven = ((curRect.Y & 1) == 0);
			if (lrMode == 左右モード.逆方向) isEven = !isEven;
			Bitmap bitmap = UtilMPO.makeInterleavedImage(curBmps[0], curBmps[1],
				size.Width, size.Height,
				isEven ? UtilMPO.インタリーブ順.左右 : UtilMPO.インタリーブ順.右左,
				parallax,
				this.BackColor);
			imageSize.Width = bitmap.Width; imageSize.Height = bitmap.Height;

			return bitmap;
		}
		/// <summary>
		/// Fills the background, then draws a centred crop of each image into its half of the
		/// bitmap, the first by LrMode on the left.
		/// </summary>
		private Bitmap createImageStereoScope(Size size, ref Size imageSize)
		{
			Bitmap bitmap = new Bitmap(size.Width, size.Height);
			Graphics gra = Graphics.FromImage(bitmap);
			using (SolidBrush brush = new SolidBrush(this.BackColor)) gra.FillRectangle(brush,
					0, 0, bitmap.Width, bitmap.Height);

			Int32 idx = lrMode == 左右モード.正方向 ? 0 : 1;

			gra.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
			Size orig = curBmps[0].Size;
			// Each half is size.Width >> 1 wide, so with an odd width such as 1001 both panes are
			// 500 wide and the last column keeps the background.
			Size resized = utilForm.calcAspectedPicture(orig, new Size(size.Width >> 1, size.Height));
			viewRect[0] = new Rectangle(0, 0, size.Width >> 1, size.Height);
			viewRect[1] = new Rectangle(size.Width >> 1, 0, size.Width >> 1, size.Height);
			// Centres a crop of the resized size on the original: for a 640×480 image and a
			// 400×300 result it starts at (120, 90).
			scopeRect[0] = new Rectangle((orig.Width - resized.Width) >> 1,
										 (orig.Height - resized.Height) >> 1,
										 resized.Width,
										 resized.Height);
			scopeRect[1] = scopeRect[0];
			gra.DrawImage(curBmps[idx], viewRect[0], scopeRect[0], GraphicsUnit.Pixel);
			gra.DrawImage(curBmps[idx ^ 1], viewRect[1], scopeRect[1], GraphicsUnit.Pixel);
			gra.Dispose();

			imageSize.Width = bitmap.Width; imageSize.Height = bitmap.Height;
			return bitmap;
		}
		/// <summary>
		/// Uses calcInterleavedImageSize to get the stretch size, the horizontal shift spos[0] and
		/// the copy rectangle, then draws both stretched images squeezed to half width in the left
		/// and right halves.
		/// </summary>
		private Bitmap createImageSideBySide(Size size, ref Size imageSize)
		{
			Bitmap bitmap = new Bitmap(size.Width, size.Height);
			Graphics gra = Graphics.FromImage(bitmap);
			using (SolidBrush brush = new SolidBrush(this.BackColor)) gra.FillRectangle(brush,
					0, 0, bitmap.Width, bitmap.Height);

			// 正の場合は左、負の場合は右
			Int32 idx = lrMode == 左右モード.正方向 ? 0 : 1;

			gra.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
			{
				// 縁付けと、重ねた時の位置関係の算出
				Int32[] spos;
				Size resizedSize;
				Rectangle viewArea;
				Rectangle interlacedImageRect;
				interlacedImageRect = UtilMPO.calcInterleavedImageSize(curBmps[0].Width, curBmps[0].Height,
					size.Width, size.Height, parallax, out resizedSize, out spos, out viewArea);

				// コピー先矩形の作成
				Int32 abspos = Math.Abs(spos[0]);
				Int32[] posx = new Int32[] { 0, 0 };
				// The shift goes to the slot holding curBmps[0] when spos[0] is not negative, and
				// to the other slot otherwise; for spos[0] = -6, posx[idx] = 0 and posx[idx ^ 1] =
				// 6.
				posx[idx] = spos[0] < 0 ? 0 : abspos;
				posx[idx ^ 1] = spos[0] < 0 ? abspos : 0;

				// 描画元画像の新規作成と描画
				Bitmap[] curs = new Bitmap[2];
				curs[idx] = utilForm.stretchImage(curBmps[0], resizedSize.Width, resizedSize.Height, this.BackColor);
				curs[idx ^ 1] = utilForm.stretchImage(curBmps[1], resizedSize.Width, resizedSize.Height, this.BackColor);
				// A quarter of the spare width centres each pane in its half: with a width of 1000
				// and a rectangle 800 wide, offset is 50 and each pane is 400 wide, at 50–450 and
				// 550–950.
				Int32 offset = (size.Width - interlacedImageRect.Width) >> 2;
				// Each pane is given by three points (upper-left, upper-right, lower-left): libgdiplus
				// does not squeeze into a destination rectangle as high as the source.
				Int32 half = interlacedImageRect.Width >> 1, top = interlacedImageRect.Y, bottom = top + interlacedImageRect.Height;
				Int32 right = offset + (size.Width >> 1);
				gra.DrawImage(curs[0],
					new Point[] { new Point(offset, top), new Point(offset + half, top), new Point(offset, bottom) },
					new Rectangle(posx[0], 0, interlacedImageRect.Width, interlacedImageRect.Height), GraphicsUnit.Pixel);
				gra.DrawImage(curs[1],
					new Point[] { new Point(right, top), new Point(right + half, top), new Point(right, bottom) },
					new Rectangle(posx[1], 0, interlacedImageRect.Width, interlacedImageRect.Height), GraphicsUnit.Pixel);
				// Only the stretched copies are disposed; curBmps is untouched.
				curs[0].Dispose(); curs[1].Dispose();
			}
			gra.Dispose();

			imageSize.Width = bitmap.Width; imageSize.Height = bitmap.Height;
			return bitmap;
		}

		private Bitmap createImageParallelled(Size size, ref Size imageSize)
		{
			return createImageParallelled(size, this.BackColor, ref imageSize);
		}
		/// <summary>
		/// Fits a pair twice as wide as one image into the area and draws each image into one half;
		/// imageSize gets a single pane's size rather than the bitmap's.
		/// </summary>
		private Bitmap createImageParallelled(Size size, Color colorBG, ref Size imageSize)
		{
			Rectangle pairRect = utilForm.calcResizePicture(curBmps[0].Width << 1, curBmps[0].Height,
				size.Width, size.Height);
			Bitmap bitmap = new Bitmap(size.Width, size.Height);
			Graphics gra = Graphics.FromImage(bitmap);
			using (SolidBrush brush = new SolidBrush(colorBG)) gra.FillRectangle(brush,
					0, 0, bitmap.Width, bitmap.Height);

			// 正の場合は左、負の場合は右
			Int32 idx = lrMode == 左右モード.正方向 ? 0 : 1;

			gra.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
			gra.DrawImage(curBmps[idx],
				pairRect.X, pairRect.Y,
				pairRect.Width >> 1, pairRect.Height);
			gra.DrawImage(curBmps[idx ^ 1],
				pairRect.X + (pairRect.Width >> 1), pairRect.Y,
				pairRect.Width >> 1, pairRect.Height);
			gra.Dispose();

			imageSize.Width = pairRect.Width >> 1; imageSize.Height = pairRect.Height;
			return bitmap;
		}
		/// <summary>
		/// size is the whole output bitmap; the pair is fitted inside it with colorBG as the margin
		/// colour.
		/// </summary>
		public void saveImageParallelled(String path, ImageFormat fmt, Size size, Color colorBG)
		{
			// 保存モード（100%表示で出力する）に移行
			Single prevZoom = zoom;
			zoom = 1.0F;

			Size imageSize = new Size();
			Bitmap bitmap = createImageParallelled(size, colorBG, ref imageSize);
			zoom = prevZoom;

			// 保存する
			bitmap.Save(path, fmt);

			bitmap.Dispose();
		}
		/// <summary>
		/// The dialog starts at double the image width because the output holds both images side by
		/// side.
		/// </summary>
		public void saveImageParallelled()
		{
			// リサイズダイアログを呼ぶ
			FormDialogSize dlg = new FormDialogSize(null, true);
			dlg.ソースサイズ = new Size(curBmps[0].Size.Width << 1, curBmps[0].Size.Height);
			dlg.変更後サイズ = dlg.ソースサイズ;
			dlg.IsAspectLocked = true;
			dlg.BGカラー = Color.White;
			if (dlg.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) return;
			Size size = dlg.変更後サイズ;
			Color colorBG = dlg.BGカラー;
			dlg.Dispose();

			// Bitmapを作って保存ダイアログを呼ぶ
			saveFileDialogImage.FileName = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(mpoPath) + "_ST.jpg");
			// Cancelling here or picking an unknown extension returns without writing anything.
			if (saveFileDialogImage.ShowDialog() != DialogResult.OK) return;
			String fileName = saveFileDialogImage.FileName;
			ImageFormat fmt = utilForm.getImageFormatFromExtension(fileName);
			if (fmt == null)
			{
				MessageBox.Show(this, mpoView.Properties.Resources.画像ファイル拡張子エラー, mpoView.Properties.Resources.エラーキャプション,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// 保存する
			saveImageParallelled(fileName, fmt, size, colorBG);
		}
		/// <summary>
		/// Uses fixed even parity instead of the screen row, so 正方向 always saves in 左右 order.
		/// </summary>
		public void saveImageLineByLine(String path, ImageFormat fmt, Size size, Color colorBG)
		{
			Boolean isEven = true;
			if (lrMode == 左右モード.逆方向) isEven = !isEven;
			Bitmap bitmap = UtilMPO.makeInterleavedImage(curBmps[0], curBmps[1],
				size.Width, size.Height,
				isEven ? UtilMPO.インタリーブ順.左右 : UtilMPO.インタリーブ順.右左,
				parallax,
				colorBG);

			bitmap.Save(path, fmt);

			bitmap.Dispose();
		}
		/// <summary>
		/// Unlike the parallelled save, this dialog receives parallax, and the source size is a
		/// single image. A JPEG target needs a Yes on the warning box, and any other answer
		/// cancels.
		/// </summary>
		public void saveImageLineByLine()
		{
			// リサイズダイアログを呼ぶ
			FormDialogSize dlg = new FormDialogSize(parallax, true);
			dlg.ソースサイズ = curBmps[0].Size;
			dlg.変更後サイズ = dlg.ソースサイズ;
			dlg.IsAspectLocked = true;
			dlg.BGカラー = Color.White;
			if (dlg.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) return;
			Size size = dlg.変更後サイズ;
			Color colorBG = dlg.BGカラー;
			dlg.Dispose();

			// Bitmapを作って保存ダイアログを呼ぶ
			saveFileDialogPNG.FileName = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(mpoPath) + "_3D.png");
			if (saveFileDialogPNG.ShowDialog() != DialogResult.OK) return;
			String fileName = saveFileDialogPNG.FileName;
			ImageFormat fmt = utilForm.getImageFormatFromExtension(fileName);
			if (fmt == null)
			{
				MessageBox.Show(this, mpoView.Properties.Resources.画像ファイル拡張子エラー, mpoView.Properties.Resources.エラーキャプション,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if (fmt.Equals(ImageFormat.Jpeg) && MessageBox.Show(this, mpoView.Properties.Resources.画像不可逆圧縮警告, mpoView.Properties.Resources.警告キャプション,
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;

			// 保存する
			saveImageLineByLine(fileName, fmt, size, colorBG);
		}

		/// <summary>
		/// Output is the size of the first image and uses the control's BackColor.
		/// </summary>
		public void saveImageSideBySide(String path, ImageFormat fmt)
		{
			Size imageSize = new Size();
			Bitmap bitmap = createImageSideBySide(curBmps[0].Size, ref imageSize);
			bitmap.Save(path, fmt);
			bitmap.Dispose();
		}
		public void saveImageSideBySide()
		{
			// Bitmapを作って保存ダイアログを呼ぶ
			saveFileDialogPNG.FileName = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(mpoPath) + "_SS.png");
			if (saveFileDialogPNG.ShowDialog() != DialogResult.OK) return;
			String fileName = saveFileDialogPNG.FileName;
			ImageFormat fmt = utilForm.getImageFormatFromExtension(fileName);
			if (fmt == null)
			{
				MessageBox.Show(this, mpoView.Properties.Resources.画像ファイル拡張子エラー, mpoView.Properties.Resources.エラーキャプション,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// 保存する
			saveImageSideBySide(fileName, fmt);
		}

		/// <summary>
		/// Sizes the output with calcAspectedPicture against 1920×1080; since
		/// createImageStereoScope writes viewRect and scopeRect, a save also replaces the values
		/// left from the last screen render.
		/// </summary>
		public void saveImageStereoScope(String path, ImageFormat fmt)
		{
			Size imageSize;
			{
				Size size = new Size(1920, 1080);
				imageSize = new Size();
				Bitmap bitmap = createImageStereoScope(
						utilForm.calcAspectedPicture(curBmps[0].Size, size),
						ref imageSize);
				bitmap.Save(path, fmt);
				bitmap.Dispose();
			}
		}
		public void saveImageStereoScope()
		{
			// Bitmapを作って保存ダイアログを呼ぶ
			saveFileDialogPNG.FileName = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(mpoPath) + "_SS.png");
			if (saveFileDialogPNG.ShowDialog() != DialogResult.OK) return;
			String fileName = saveFileDialogPNG.FileName;
			ImageFormat fmt = utilForm.getImageFormatFromExtension(fileName);
			if (fmt == null)
			{
				MessageBox.Show(this, mpoView.Properties.Resources.画像ファイル拡張子エラー, mpoView.Properties.Resources.エラーキャプション,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// 保存する
			saveImageStereoScope(fileName, fmt);
		}

		/// <summary>
		/// If neither format is JPEG or null, both bitmaps are re-encoded directly. Otherwise the
		/// MPO is read again so JPEG outputs get the original JPEG bytes unchanged, and a null
		/// format skips that side.
		/// </summary>
		public void saveImageSeparated(String[] path, ImageFormat[] fmt)
		{
			if (fmt[0] != ImageFormat.Jpeg && fmt[0] != null && fmt[1] != ImageFormat.Jpeg && fmt[1] != null)
			{
				for (Int32 i = 0; i < 2; i++) curBmps[i].Save(path[i], fmt[i]);
				return;
			}

			MemoryStream[] defjpgs = new MemoryStream[2];
			FileStream fso = null;
			FileStream fsi = null;
			try
			{
				fsi = new FileStream(mpoPath, FileMode.Open, FileAccess.Read);
				UtilMPO.splitMPOtoJPEG(fsi, out defjpgs[0], out defjpgs[1]);
				fsi.Close(); fsi = null;

				for (Int32 i = 0; i < 2; i++)
				{
					if (fmt[i] != null)
					{
						if (fmt[i] != ImageFormat.Jpeg)
						{
							curBmps[i].Save(path[i], fmt[i]);
						}
						else
						{
							// FileMode.Create overwrites an existing file.
							fso = new FileStream(path[i], FileMode.Create);
							defjpgs[i].WriteTo(fso);
							fso.Close(); fso = null;
						}
					}
				}
			}
			finally
			{
				for (Int32 i = 0; i < 2; i++) if (defjpgs[i] != null) defjpgs[i].Close();
				if (fso != null) fso.Close();
				if (fsi != null) fsi.Close();
			}
		}
		/// <summary>
		/// Shows one dialog per side from idx to idx + count - 1, which must stay within 0..1
		/// because the arrays have two slots. Cancelling or a bad extension at any step aborts
		/// before anything is written, and write errors are shown in a message box.
		/// </summary>
		public void saveImageSeparated(Int32 idx = 0, Int32 count = 2)
		{
			String dirName = Path.GetDirectoryName(mpoPath) + @"\" + Path.GetFileNameWithoutExtension(mpoPath);
			String ext = Path.GetExtension(mpoPath);
			String[] lrName = new String[] { "_L", "_R" };
			String[] path = new String[2];
			ImageFormat[] fmt = new ImageFormat[2];
			for (Int32 i = idx, imax = idx + count; i < imax; i++)
			{
				// 保存先決めて
				path[i] = dirName + lrName[i] + ext;
				// Only the file name is suggested: for C:\a\photo.MPO it is "photo_L", then
				// "photo_R".
				saveFileDialogImage.FileName = Path.GetFileNameWithoutExtension(path[i]);
				if (saveFileDialogImage.ShowDialog() != DialogResult.OK) return;
				String fileName = saveFileDialogImage.FileName;
				ImageFormat imgfmt = utilForm.getImageFormatFromExtension(fileName);
				if (imgfmt == null)
				{
					MessageBox.Show(this, mpoView.Properties.Resources.画像ファイル拡張子エラー, mpoView.Properties.Resources.エラーキャプション,
							MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				path[i] = fileName;
				fmt[i] = imgfmt;
			}

			// 保存する
			try
			{
				saveImageSeparated(path, fmt);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, mpoView.Properties.Resources.エラーキャプション,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void saveLineByLineImageAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			saveImageLineByLine();
		}

		private void saveStereoScopeImageAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			saveImageStereoScope();
		}

		private void saveSeparatedImageAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			saveImageSeparated(0, 2);
		}

		private void saveSideBySideImageAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			saveImageSideBySide();
		}

		private void saveParallelledImageAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			saveImageParallelled();
		}

		/// <summary>
		/// Every save reads curBmps or mpoPath, so the items are enabled only while images are
		/// loaded.
		/// </summary>
		private void contextMenuStrip_Opened(object sender, EventArgs e)
		{
			// 画像が読み込まれているかどうか
			Boolean isEnabled = (curBmps != null);
			saveStereoScopeImageAsToolStripMenuItem.Enabled = isEnabled;
			saveLineByLineImageAsToolStripMenuItem.Enabled = isEnabled;
			saveSeparatedImageAsToolStripMenuItem.Enabled = isEnabled;
			saveParallelledImageAsToolStripMenuItem.Enabled = isEnabled;
			saveSideBySideImageAsToolStripMenuItem.Enabled = isEnabled;
		}
		#region イベント群
		/// <summary>
		/// The mouse and click events are forwarded from picImage with the PictureBox as sender,
		/// not this control.
		/// </summary>
		public event System.EventHandler ImageClicked;
		public event System.EventHandler<MouseEventArgs> ImageMouseUp;
		public event System.EventHandler<MouseEventArgs> ImageMouseDown;
		public event System.EventHandler<MouseEventArgs> ImageMouseMove;
		public event System.EventHandler<ImageLoadedEventArgs> ImageLoaded;

		private void picImage_Click(object sender, EventArgs e)
		{
			if (ImageClicked != null) ImageClicked(sender, e);
		}

		private void picImage_MouseDown(object sender, MouseEventArgs e)
		{
			// Capturing the mouse keeps MouseMove and MouseUp coming while the button is held,
			// even outside the picture.
			picImage.Capture = true;
			if (ImageMouseDown != null) ImageMouseDown(sender, e);
		}

		private void picImage_MouseUp(object sender, MouseEventArgs e)
		{
			picImage.Capture = false;
			if (ImageMouseUp != null) ImageMouseUp(sender, e);
		}

		private void picImage_MouseMove(object sender, MouseEventArgs e)
		{
			if (ImageMouseMove != null) ImageMouseMove(sender, e);
		}
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				// Taking the lock waits for any running load to finish; after that, new loads see
				// the flag, and the message still goes on to the base handler.
				case WM_DESTROY:
					lock (lockLoadImage)
					{
						isDestroyed = true;
					}
					break;
				case WM_PAINT:
					// While drawing is off, painting is done here: the dirty area is blacked out
					// and a loading message with the path is shown; the normal paint runs first,
					// so it does not draw over it.
					if (!isDrawable)
					{
						// The base paint validates the dirty area, as BeginPaint does on Windows;
						// Mono's stand-in cannot, and the WM_PAINT would come back at once.
						base.WndProc(ref m);
						PAINTSTRUCT ps;
						BeginPaint(this.Handle, out ps);
						Graphics gra = this.CreateGraphics();
						gra.FillRectangle(Brushes.Black, ps.rcPaint.left, ps.rcPaint.top, ps.rcPaint.right - ps.rcPaint.left, ps.rcPaint.bottom - ps.rcPaint.top);
						if (mpoPath != null)
						{
							Font font = new System.Drawing.Font(@"MS UI Gothic", 14f);
							TextFormatFlags flags =
								TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter |
								TextFormatFlags.WordBreak;
							TextRenderer.DrawText(gra, @"Loading " + mpoPath, font, this.ClientRectangle, Color.White, Color.Black, flags);
							font.Dispose();
						}
						gra.Dispose();
						EndPaint(this.Handle, ref ps);
						return;
					}
					break;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Marks the arrow keys as input keys so they reach the control's key events instead of
		/// moving focus.
		/// </summary>
		private void MPObox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right) e.IsInputKey = true;
		}

		private void picImage_SizeChanged(object sender, EventArgs e)
		{
		}
		#endregion

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem saveSeparatedImageAsToolStripMenuItem;
		private System.Windows.Forms.SaveFileDialog saveFileDialogImage;
		private System.Windows.Forms.SaveFileDialog saveFileDialogPNG;
		private System.Windows.Forms.ToolStripMenuItem saveLineByLineImageAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveStereoScopeImageAsToolStripMenuItem;
		private System.Windows.Forms.PictureBox picImage;
		private System.Windows.Forms.ToolStripMenuItem saveSideBySideImageAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveParallelledImageAsToolStripMenuItem;

		/// <summary>
		/// Only components is released here; the bitmaps go through MPObox_Disposed, which is
		/// hooked up in MPObox_Load.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// picImage is docked to fill the control, so its click and mouse events stand for clicks
		/// on the whole control, and the context menu is attached to the control itself.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.saveLineByLineImageAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveSideBySideImageAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveStereoScopeImageAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveSeparatedImageAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveParallelledImageAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveFileDialogImage = new System.Windows.Forms.SaveFileDialog();
			this.saveFileDialogPNG = new System.Windows.Forms.SaveFileDialog();
			this.picImage = new System.Windows.Forms.PictureBox();
			this.contextMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picImage)).BeginInit();
			this.SuspendLayout();
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.saveLineByLineImageAsToolStripMenuItem,
				this.saveSideBySideImageAsToolStripMenuItem,
				this.saveStereoScopeImageAsToolStripMenuItem,
				this.saveSeparatedImageAsToolStripMenuItem,
				this.saveParallelledImageAsToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(258, 114);
			this.contextMenuStrip.Opened += new System.EventHandler(this.contextMenuStrip_Opened);
			// 
			// saveLineByLineImageAsToolStripMenuItem
			// 
			this.saveLineByLineImageAsToolStripMenuItem.Name = "saveLineByLineImageAsToolStripMenuItem";
			this.saveLineByLineImageAsToolStripMenuItem.Size = new System.Drawing.Size(257, 22);
			this.saveLineByLineImageAsToolStripMenuItem.Text = "Save Line-By-Line Image As...";
			this.saveLineByLineImageAsToolStripMenuItem.Click += new System.EventHandler(this.saveLineByLineImageAsToolStripMenuItem_Click);
			// 
			// saveSideBySideImageAsToolStripMenuItem
			// 
			this.saveSideBySideImageAsToolStripMenuItem.Name = "saveSideBySideImageAsToolStripMenuItem";
			this.saveSideBySideImageAsToolStripMenuItem.Size = new System.Drawing.Size(257, 22);
			this.saveSideBySideImageAsToolStripMenuItem.Text = "Save Side-By-Side Image As...";
			this.saveSideBySideImageAsToolStripMenuItem.Click += new System.EventHandler(this.saveSideBySideImageAsToolStripMenuItem_Click);
			// 
			// saveStereoScopeImageAsToolStripMenuItem
			// 
			this.saveStereoScopeImageAsToolStripMenuItem.Name = "saveStereoScopeImageAsToolStripMenuItem";
			this.saveStereoScopeImageAsToolStripMenuItem.Size = new System.Drawing.Size(257, 22);
			this.saveStereoScopeImageAsToolStripMenuItem.Text = "Save Stereo Scope Image As...";
			this.saveStereoScopeImageAsToolStripMenuItem.Click += new System.EventHandler(this.saveStereoScopeImageAsToolStripMenuItem_Click);
			// 
			// saveSeparatedImageAsToolStripMenuItem
			// 
			this.saveSeparatedImageAsToolStripMenuItem.Name = "saveSeparatedImageAsToolStripMenuItem";
			this.saveSeparatedImageAsToolStripMenuItem.Size = new System.Drawing.Size(257, 22);
			this.saveSeparatedImageAsToolStripMenuItem.Text = "Save Separated Images As...";
			this.saveSeparatedImageAsToolStripMenuItem.Click += new System.EventHandler(this.saveSeparatedImageAsToolStripMenuItem_Click);
			// 
			// saveParallelledImageAsToolStripMenuItem
			// 
			this.saveParallelledImageAsToolStripMenuItem.Name = "saveParallelledImageAsToolStripMenuItem";
			this.saveParallelledImageAsToolStripMenuItem.Size = new System.Drawing.Size(257, 22);
			this.saveParallelledImageAsToolStripMenuItem.Text = "Save Parallelled Image As...";
			this.saveParallelledImageAsToolStripMenuItem.Click += new System.EventHandler(this.saveParallelledImageAsToolStripMenuItem_Click);
			// 
			// saveFileDialogImage
			// 
			this.saveFileDialogImage.DefaultExt = "jpg";
			this.saveFileDialogImage.Filter = "JPEG Image|*.jpg;*.jpeg|PNG|*.png|BMP|*.bmp|TIFF|*.tif;*.tiff|All Files|*.*";
			this.saveFileDialogImage.Title = "Save Image As";
			// 
			// saveFileDialogPNG
			// 
			this.saveFileDialogPNG.DefaultExt = "jpg";
			this.saveFileDialogPNG.Filter = "PNG Image|*.png|JPEG Image|*.jpg;*.jpeg|All Files|*.*";
			this.saveFileDialogPNG.Title = "Save Separated As";
			// 
			// picImage
			// 
			this.picImage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.picImage.Location = new System.Drawing.Point(0, 0);
			this.picImage.Name = "picImage";
			this.picImage.Size = new System.Drawing.Size(150, 150);
			this.picImage.TabIndex = 1;
			this.picImage.TabStop = false;
			this.picImage.SizeChanged += new System.EventHandler(this.picImage_SizeChanged);
			this.picImage.Click += new System.EventHandler(this.picImage_Click);
			this.picImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picImage_MouseDown);
			this.picImage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picImage_MouseMove);
			this.picImage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picImage_MouseUp);
			// 
			// MPObox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.ContextMenuStrip = this.contextMenuStrip;
			this.Controls.Add(this.picImage);
			this.Name = "MPObox";
			this.Load += new System.EventHandler(this.MPObox_Load);
			this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.MPObox_PreviewKeyDown);
			this.contextMenuStrip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picImage)).EndInit();
			this.ResumeLayout(false);
		}

	}
}
