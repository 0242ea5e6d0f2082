/*
 * Static helpers for the viewer's forms. Size math fits one rectangle into another while keeping
 * its aspect ratio, and stretchImage uses calcResizePicture to draw an image letterboxed on a
 * background color. Other helpers select DataGridView rows, share column widths across a grid's
 * client area, map image formats to names and extensions, build a Bitmap from bytes, compare byte
 * arrays through the C runtime's memcmp and reduce an image's pixel rows to a 64-bit value taken
 * from a SHA-1 digest.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Security.Cryptography;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace mpoView
{
	partial class utilForm
	{
		/// <param name="src">元サイズ(幅と高さ)</param>
		/// <param name="aspect">画面に表示するアスペクト比(幅と高さが必要)</param>
		/// <returns>変換されたサイズ</returns>
		public static Size calcAspectedPicture(Size src, Size aspect)
		{
			// Returns the largest size with the aspect ratio that fits inside src; e.g. 4000x3000
			// with 16:9 gives 4000x2250.
			double ratio = (double)aspect.Width / aspect.Height;
			double re_w, re_h;
			if (ratio >= 1.0)
			{
				// 横長の場合
				re_w = Math.Min(src.Width, src.Height * ratio); // アス比に適合するのは幅の車か高さの車か
				re_h = Math.Round(re_w / ratio);
			}
			else
			{
				// 縦長の場合
				re_h = Math.Min(src.Height, src.Width / ratio);
				// Portrait example: 3000x4000 with 9:16 keeps height 4000 and rounds width to
				// 2250.
				re_w = Math.Round(re_h * ratio);
			}
			return new Size((int)re_w, (int)re_h);
		}
		
		/// <param name="srcW">変換元横幅</param>
		/// <param name="srcH">変換元縦幅</param>
		/// <param name="dstW">変換先横幅</param>
		/// <param name="dstH">変換先縦幅</param>
		public static Rectangle calcResizePicture(int srcW, int srcH, int dstW, int dstH)
		{
			// Fits a srcW x srcH image inside dstW x dstH keeping its proportions, centered;
			// integer division truncates.
			int w, h;

			Rectangle srcRect = new Rectangle(0, 0, srcW, srcH);
			Rectangle dstRect = new Rectangle(0, 0, dstW, dstH);
			// Both rectangles start at the origin, so containment means src is no larger, or no
			// smaller, in both dimensions; e.g. 800x600 into 400x400 gives height 300, so the
			// result is (0, 50, 400, 300).
			if (dstRect.Contains(srcRect) || srcRect.Contains(dstRect))
			{
				h = (srcH * dstW) / srcW;
				if (h <= dstH)
				{
					w = dstW;
				}
				else
				{
					w = (srcW * dstH) / srcH;
					h = dstH;
				}
			}
			else
			{
				// One side larger and one smaller: a narrower source is fitted to the height, e.g.
				// 300x600 into 400x400 gives (100, 0, 200, 400); a wider one is fitted to the
				// width.
				if (srcW < dstW)
				{
					w = srcW * dstH / srcH;
					h = dstH;
				}
				else
				{
					h = srcH * dstW / srcW;
					w = dstW;
				}
			}

			return new Rectangle((dstW - w) >> 1, (dstH - h) >> 1, w, h);
		}
		
		/// <summary>
		/// 元の画像サイズと変換先のサイズを指定して、新しい画像を作る
		/// </summary>
		/// <param name="imgSrc">変換する元の image</param>
		/// <param name="ratioW">幅を指定された比率で前処理して変換する</param>
		/// <param name="ratioH">高さを指定された比率で前処理して変換する</param>
		/// <param name="dstW">変換先の幅</param>
		/// <param name="dstH">変換先の高さ</param>
		/// <param name="color">変換領域以外に付ける背景色</param>
		public static Bitmap stretchImage(Image imgSrc, float ratioW, float ratioH, int dstW, int dstH, Color color)
		{
			// Returns a new Bitmap the caller owns, or null for a null source.
			if (imgSrc == null)
				return null;

			// Unscaled and already the target size, so a plain copy is enough.
			if (ratioW == 1.0f && ratioH == 1.0f && imgSrc.Width == dstW && imgSrc.Height == dstH)
				return new Bitmap(imgSrc);

			// ratioW and ratioH scale the source size used for fitting, e.g. a 400x400 image with
			// ratioW 2 is fitted as 800x400.
			Rectangle dstRect = calcResizePicture((int)(imgSrc.Width * ratioW), (int)(imgSrc.Height * ratioH), dstW, dstH);

			// The scaled copy only sets the target size; the background fill covers it before the
			// fitted image is drawn.
			Bitmap imgDst = new Bitmap(imgSrc, dstW, dstH);
			Graphics gr = Graphics.FromImage(imgDst);

			using (SolidBrush brush = new SolidBrush(color)) gr.FillRectangle(brush, 0, 0, dstW, dstH);
			gr.InterpolationMode = InterpolationMode.Bilinear;
			gr.DrawImage(imgSrc, dstRect);
			gr.Dispose();

			return imgDst;
		}
		
		public static Bitmap stretchImage(Image imgSrc, int dstW, int dstH, Color color)
		{
			return stretchImage(imgSrc, 1.0f, 1.0f, dstW, dstH, color);
		}

		public static void selectDataGridViewRow(DataGridView dataGrid, DataGridViewRow row)
		{
			// A null row clears every selection.
			if (row == null)
			{
				foreach (DataGridViewRow rr in dataGrid.Rows)
				{
					rr.Selected = false;
				}
				return;
			}

			// Selects the row, then clears every other row, compared with Equals.
			row.Selected = true;
			foreach (DataGridViewRow rr in dataGrid.Rows)
			{
				if (row.Equals(rr) == false)
					rr.Selected = false;
			}
		}
		
		/// <summary>
		/// DataGridView の指定した行だけを選択し、それ以外の行の選択を解除する。
		/// </summary>
		/// <param name="dataGrid">対象となる DataGridView</param>
		/// <param name="rows">選択を解除しない対象の行一覧</param>
		public static void selectDataGridViewRow(DataGridView dataGrid, DataGridViewRow[] rows)
		{
			if (rows == null)
			{
				// 対象が null なら全ての選択を解除
				foreach (DataGridViewRow rr in dataGrid.Rows)
				{
					rr.Selected = false;
				}
				return;
			}

			// 選択するものを設定
			foreach (DataGridViewRow rto in rows)
				rto.Selected = true;

			// 選択から外すものを設定
			foreach (DataGridViewRow rr in dataGrid.Rows)
			{
				// Linear search through rows for each grid row.
				if (rows.Contains(rr))
					continue;
				rr.Selected = false;
			}
		}
		
		/// <param name="dataGrid">対象とする dataGridView</param>
		/// <param name="isExpandOnly">DatGridView の幅が足りない時にのみ自動変換し、幅に余裕がある場合は自動変換を行わない</param>
		/// <param name="isTailOnly">一番右端のカラムの横幅のみを調整して余裕を埋める</param>
		public static void resizeDataGridView(DataGridView dataGrid, bool isExpandOnly = false, bool isTailOnly = false)
		{
			// 1. DataGridView.VerticalScrollBar を取得
			int sliderWidth = SystemInformation.BorderSize.Width * 4;	// DataGridView の枠の幅
			if (dataGrid.RowHeadersVisible == true)				// 行見出しの幅
				sliderWidth += dataGrid.RowHeadersWidth;
			// VerticalScrollBar is not public, so reflection reads it; its width counts only while
			// it is visible.
			VScrollBar vs = dataGrid.GetType().GetProperty("VerticalScrollBar",
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dataGrid, null) as System.Windows.Forms.VScrollBar;
			if (vs.Visible == true)								// スクロールバーの幅
				sliderWidth += vs.Width;

			// 2. 有効な幅を求める
			int validWidth = dataGrid.ClientSize.Width - sliderWidth;

			// 3. 必要な幅を求める
			int needWidth = 0;
			// Ends as the last visible column in the Columns collection, which absorbs any
			// rounding leftover at the end.
			DataGridViewColumn lastVisibleColumn = null;
			foreach (DataGridViewColumn item in dataGrid.Columns)
			{
				if (item.Visible == false)
					continue;
				lastVisibleColumn = item;
				needWidth += item.Width;
			}

			// 4. 足りている or 広過ぎる?
			if (isExpandOnly == true)
			{
				// With isExpandOnly, columns that already fill or exceed the space are left as
				// they are, so the call only widens them.
				if (needWidth >= validWidth)
					return;
			}

			// 5. 比例幅で変更後の領域を埋める
			int totalWidth = 0;
			foreach (DataGridViewColumn item in dataGrid.Columns)
			{
				if (item.Visible == false)
					continue;
				lastVisibleColumn = item;

				// Each visible column keeps its share of the total, never below MinimumWidth; e.g.
				// 100 and 300 of 400 over 800 become 200 and 600. With no visible columns this
				// loop does nothing.
				float ratio = (float)item.Width / needWidth;
				if (isTailOnly == false)
					item.Width = Math.Max(item.MinimumWidth, (int)Math.Round(ratio * validWidth));
				totalWidth += item.Width;
			}

			// 6. 最右翼の列の幅で微調整
			if (lastVisibleColumn != null)
			{
				// Adds the gap between validWidth and the summed widths; with isTailOnly this is
				// the only column whose width changes.
				lastVisibleColumn.Width = Math.Max(lastVisibleColumn.MinimumWidth, lastVisibleColumn.Width + (validWidth - totalWidth));
			}
		}
		
		public static string getImageFormatString(ImageFormat fmt)
		{
			// Short display names; MemoryBmp and any unmatched format give an empty string.
			if (fmt.Equals(ImageFormat.Jpeg))
				return "JPEG";
			else if (fmt.Equals(ImageFormat.Png))
				return "PNG";
			else if (fmt.Equals(ImageFormat.Gif))
				return "GIF";
			else if (fmt.Equals(ImageFormat.Bmp))
				return "BMP";
			else if (fmt.Equals(ImageFormat.Emf))
				return "EMF";
			else if (fmt.Equals(ImageFormat.Exif))
				return "Exif";
			else if (fmt.Equals(ImageFormat.Icon))
				return "ICO";
			else if (fmt.Equals(ImageFormat.Tiff))
				return "TIFF";
			else if (fmt.Equals(ImageFormat.Wmf))
				return "WMF";
			else if (fmt.Equals(ImageFormat.MemoryBmp))
				return "";
			return "";
		}

		public static Bitmap loadBitmapFromMemory(byte[] data)
		{
			// Null input and data that fails to decode both return null.
			if (data == null)
				return null;

			MemoryStream ms = null; 
			try
			{
				ms = new MemoryStream(data);
				return new Bitmap(ms);
			}
			catch (Exception)
			{
				// The Bitmap keeps reading its stream, so the stream is closed only when no
				// Bitmap was made.
				if (ms != null)
					ms.Close();
				return null;
			}
		}


		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
		static unsafe extern int memcmp(byte* b1, byte* b2, UIntPtr count);
		public static unsafe int compareArrays(byte[] p1, byte[] p2)
		{
			// Different lengths order by length alone; the same array object compares equal
			// without a call.
			if (p1.Length != p2.Length)
				return p1.Length - p2.Length;

			if (p1.Equals(p2))
				return 0;

			fixed (byte* fx1 = p1)
			fixed (byte* fx2 = p2)
			{
				// memcmp's sign gives the order of the first differing byte.
				return memcmp(fx1, fx2, (UIntPtr)(ulong)p1.Length);
			}
		}

		public static long getImageHash(Image image)
		{
			// Hashes the raw rows of the locked bitmap, Stride bytes each including any padding; a
			// non-Bitmap image is copied to a temporary Bitmap that is disposed at the end.
			SHA1 sha1 = SHA1.Create();
			// 画像のピクセルデータをSHA1でハッシュ化する
			Bitmap bm = (image is Bitmap) ? (Bitmap)image : new Bitmap(image);
			BitmapData bmpData = bm.LockBits(new Rectangle(0, 0, bm.Width, bm.Height), ImageLockMode.ReadOnly, bm.PixelFormat);
			IntPtr sp = bmpData.Scan0;

			byte[] rgbArray = new byte[bmpData.Stride];
			byte[] outputBuf = new byte[bmpData.Stride];
			// All rows but the last go through TransformBlock and the last one ends the digest, so
			// a one-row image skips this loop.
			for (int i = 0, n = bm.Height; i < n - 1; i++)
			{
				System.Runtime.InteropServices.Marshal.Copy(sp, rgbArray, 0, bmpData.Stride);
				sp = sp + bmpData.Stride;
				sha1.TransformBlock(rgbArray, 0, rgbArray.Length, outputBuf, 0);
			}

			System.Runtime.InteropServices.Marshal.Copy(sp, rgbArray, 0, bmpData.Stride);
			sha1.TransformFinalBlock(rgbArray, 0, rgbArray.Length);


			bm.UnlockBits(bmpData);
			// The 64-bit value is built from the digest's even-indexed bytes 0 to 14, read in
			// BitConverter's host order.
			byte[] hashed = sha1.Hash;

			// 数値化して返してしまおう。
			long hashedLong = BitConverter.ToInt64(new byte[] { hashed[0], hashed[2], hashed[4], hashed[6], hashed[8], hashed[10], hashed[12], hashed[14] }, 0);

			sha1.Dispose();
			if (!(image is Bitmap))
				bm.Dispose();

			return hashedLong;
		}

		public static ImageFormat getImageFormatFromExtension(string path)
		{
			// ImageFormat の拡張子は知らん。自分で使用するものを返す
			string extension = Path.GetExtension(path);
			// Path.GetExtension keeps the dot, so anything shorter than four characters, e.g.
			// ".ab" or no extension, returns null.
			if (extension.Length < 4)
				return null;
			// Matching ignores case; unlisted extensions such as mpo return null.
			extension = extension.Substring(1).ToLower();
			if (extension.Equals("jpg") || extension.Equals("jpeg"))
				return ImageFormat.Jpeg;
			else if (extension.Equals("bmp"))
				return ImageFormat.Bmp;
			else if (extension.Equals("gif"))
				return ImageFormat.Gif;
			else if (extension.Equals("tif") || extension.Equals("tiff"))
				return ImageFormat.Tiff;
			else if (extension.Equals("png"))
				return ImageFormat.Png;
			else
				return null;
		}
	}
}
