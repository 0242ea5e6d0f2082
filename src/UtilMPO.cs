/*
 * Splits a two-image MPO stream into two JPEG byte streams, reads stereo parallax from maker notes
 * and builds a row-interleaved bitmap. findMPOborder gets image ranges from ParserExif, and
 * splitMPOtoJPEG copies them into memory. calcInterleavedImageSize turns a parallax ratio into a
 * pixel shift and a placement, which makeInterleavedImage uses to crop and alternate rows.
 * Parallax arrays hold their source kind at ParserExif.視差情報タイプ_インデックス.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Drawing;

namespace mpoView
{
    class UtilMPO
    {
        public enum インタリーブ順 { 左右, 右左 }


        // MPO判定
        public static bool isMPO(string path)
        {
            // Decided by the extension alone, case-insensitively; the contents are not read.
            return path.ToLower().EndsWith(".mpo");
        }


        // MPOファイルの左右イメージ境界を探す
        public static void findMPOborder(Stream src,long[] pos,long[] len, int[] pxsize)
        {
            //target start pos
            long savedPos = src.Position;
            // ParserExif parses from the current position, hence the seek to zero; the caller's
            // position is restored at the end. With fewer than two descriptor entries, the [1]
            // index throws.
            src.Seek(0, SeekOrigin.Begin);
            ParserExif pe = new ParserExif(src);
            //get pixsize
            pe.ピクセル数.CopyTo(pxsize,0);
            //get rightside start pos and filesize
            long[] start = pe.ファイルオフセット,size = pe.ファイルサイズ;
            //seek rightside start
            src.Seek(start[1], SeekOrigin.Begin);
            //find rightside SOI
            long offset = pe.findSOI();
            //copy filesize
            pos[0] = 0;
            pos[1] = start[1] + offset;
            len[0] = size[0];
            len[1] = size[1] - offset;
            //target start pos
            src.Seek(savedPos, SeekOrigin.Begin);
        }

        //左右JPEG分割
        public static void splitMPOtoJPEG(Stream src, out MemoryStream msL, out MemoryStream msR)
        {
            int w, h;
            splitMPOtoJPEG(src, out msL, out msR,out w,out h);
        }

        public static void splitMPOtoJPEG(Stream src, out MemoryStream msL, out MemoryStream msR,out int imgw,out int imgh)
        {
            msL = null;
            msR = null;
            try
            {
                long[] start = new long[2],size = new long[2];
                int[] pxsize = new int[2];
                findMPOborder(src, start, size, pxsize);
                imgw = pxsize[0];
                imgh = pxsize[1];
                byte[] buf = new byte[65536];
                msL = new MemoryStream();
                msR = new MemoryStream();
                MemoryStream[] ms = new MemoryStream[] { msL, msR };
                for (int i = 0; i < 2; i++)
                {
                    src.Seek(start[i], SeekOrigin.Begin);
                    long readsize = 0;
                    // Copies in chunks of up to 64 KiB until either the range or the stream ends,
                    // so 150000 bytes take 65536, 65536 and 18928. Both outputs are left
                    // positioned at their end.
                    for (long j = src.Position; j < src.Length && j < start[i] + size[i]; j = src.Position)
                    {
                        int len = (int)Math.Min(buf.Length, size[i] - readsize);
                        readsize += len;
                        len = src.Read(buf, 0, len);
                        ms[i].Write(buf, 0, len);
                    }
                }
            }
            catch (Exception e)
            {
                // Partly filled outputs are closed and set to null before rethrowing.
                if (msL != null)
                {
                    msL.Close();
                    msL = null;
                }
                if (msR != null)
                {
                    msR.Close();
                    msR = null;
                }
                throw e;
            }
        }

        public static Bitmap makeInterleavedImage(Image imgL, Image imgR, int width, int height, インタリーブ順 order, int[] parallax,Color color)
        {
            // Returns null unless both sizes match. The caller owns the result; the Graphics and
            // both intermediate images are disposed here, and area outside the computed rectangle
            // keeps the fill color.
            if (!imgL.Size.Equals(imgR.Size)) return null;

            Size srcSize;
            int[] parallaxPos;
            Rectangle dstRect;

            Rectangle rectInterleavedImage = calcInterleavedImageSize(imgL.Width, imgL.Height, width, height, parallax, out srcSize,out parallaxPos,out dstRect);
            int prxAbs = Math.Abs(parallaxPos[0]);

            //補正変位
            int[] prxOrder = new int[2];
            // Index (int)order holds the left image. A non-negative shift crops the left image and
            // a negative one crops the right. For example, prx -12 with 左右 reads the left from x 0
            // and the right from x 12.
            prxOrder[(int)order] = parallaxPos[0] < 0 ? 0 : prxAbs;
            prxOrder[(int)order ^ 1] = parallaxPos[0] < 0 ? prxAbs : 0; 


            //左右画像をリサイズした画像を取得
            Bitmap[] imgSrc = new Bitmap[2];
            imgSrc[(int)order] = utilForm.stretchImage(imgL, srcSize.Width, srcSize.Height, color);
            imgSrc[(int)order ^ 1] = utilForm.stretchImage(imgR, srcSize.Width, srcSize.Height, color);

            //インタレースイメージ作成
            Bitmap bmpIltImg = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            Graphics gra = Graphics.FromImage(bmpIltImg);

            using (SolidBrush brush = new SolidBrush(color)) gra.FillRectangle(brush, 0, 0, width, height);  //レターボックスを塗りつぶす

            for (int j = 0; j < rectInterleavedImage.Height; j++)       //1行ずつランダムアクセス
            {
                // Even rows come from imgSrc[0] and odd rows from imgSrc[1]. Each is a one-pixel
                // slice of the same source row, starting at that image's shift and drawn at the
                // rectangle's offset.
                int index = j & 1;  //even,odd
                gra.DrawImage(imgSrc[index],
                    rectInterleavedImage.X,
                    rectInterleavedImage.Y + j,
                    new Rectangle(prxOrder[index], j, rectInterleavedImage.Width, 1),
                    GraphicsUnit.Pixel);
            }

            //GC
            gra.Dispose();
            imgSrc[0].Dispose();
            imgSrc[1].Dispose();

            return bmpIltImg;
        }

        // インタリーブ画像の座標計算
        public static Rectangle calcInterleavedImageSize(int srcW,int srcH,int width, int height, int[] parallax,out Size resizedSize,out int[] resizedParallax, out Rectangle dstRect)
        {
            // parallax[0]/parallax[1] is read as a percent of width. The returned rectangle is
            // where rows are drawn, resizedSize is the source size and resizedParallax[0] is the
            // signed shift; integer division truncates toward zero.
            dstRect = utilForm.calcResizePicture(srcW, srcH, width, height);
            int rw, rh,ax,ay,iw,ih,prx;
            if (dstRect.Height == height)
            {
                //縦をピクセル合わせ, なので横レターボックス
                //元の横視差の割合のまま, 拡大して視差を保つ (縮小なら横長が維持されるので問題なし)
                prx = parallax[0] * dstRect.Width / (parallax[1] * 100);
                // Height fits here. For example, ratio -3/1 and a fitted 800×600 in a 1000-wide
                // frame give prx -24, iw 776 and ax 112, which centres the narrower rows.
                rw = dstRect.Width;
                rh = dstRect.Height;
                iw = dstRect.Width - Math.Abs(prx);
                ih = rh;
                ax = (width - iw) >> 1;
                ay = 0;
                
            }
            else
            {
                //横をピクセル合わせ, なので縦レターボックス
                prx = parallax[0] * srcW / (parallax[1] * 100);
                //(正規化された)画素単位で横幅が考慮されているので,視差比もそれに準拠させるべき
                //元の横視差の割合のまま, 拡大して視差を保つ (縮小なら横長が維持されるので問題なし)
                prx = prx * dstRect.Width / (srcW - Math.Abs(prx));

                // Width fits here. For example, srcW 1000, srcH 750, ratio -3/1 and fitted width
                // 800 give prx -30 in source pixels, then -24000/970 truncates to -24. The sources
                // become 824×618, and cropping 24 leaves exactly 800.
                rw = dstRect.Width + Math.Abs(prx);
                //横幅が変わるので, 縦方向も伸縮させなければならない
                rh = rw * srcH / srcW;

                //左右視差で足りなくなる分を吸収するために膨らませる
                iw = dstRect.Width;
                ih = rh;
                ax = 0;
                ay = (height - ih) >> 1;
            }
            resizedSize = new Size(rw, rh);
            resizedParallax = new int[]{prx,0};

            return new Rectangle(ax, ay, iw, ih);
        }

        //視差の取得
        public static int[] getParallax(ParserExif[] exifs)
        {
            // The first image's Maker tag picks both the reader and the image searched: exifs[0]
            // for Nintendo, otherwise exifs[1]. The first APP1 segment that yields a result wins,
            // and null is returned if none does.
            bool nintendo = isMakerNintendo(exifs[0]);
            foreach (IfdData[] ifds in exifs[nintendo ? 0 : 1].IFD_APP1)
            {
                int[] prx = nintendo ? getNintendoParallax(ifds) : getFUJIFILMparallax(ifds);
                if (prx != null) return prx;
            }
            return null;
        }

        public static bool isMakerNintendo(ParserExif exif)
        {
            foreach (IfdData[] ifds in exif.IFD_APP1)
            {
                foreach (IfdData ifd in ifds)
                {
                    if (ifd.tag == IfdData.tagId.Maker)
                    {
                        // Only the first Maker tag found decides, compared case-sensitively; no
                        // Maker tag means false.
                        return ifd.paramString.Equals("Nintendo");
                    }
                }
            }
            return false;
        }

        public static bool isMakerNoteFUJIFILM(IfdData ifd)
        {
            if (ifd.paramByte.Length < 8) return false;
            return Encoding.ASCII.GetString(ifd.paramByte, 0, 8).Equals("FUJIFILM");
        }

        private static int[] getNintendoParallax(IfdData[] ifds, bool isMakerNote = false)
        {
            // The first SubIFD or MakerNote entry returns its recursion result at once, so later
            // entries are never examined. Tag 0x1101 is matched only inside a maker note.
            foreach (IfdData ifd in ifds)
            {
                switch (ifd.tag)
                {
                    case IfdData.tagId.SubIFD: return getNintendoParallax(ifd.subIFD, isMakerNote);
                    case IfdData.tagId.MakerNote: return getNintendoParallax(ifd.subIFD, true);
                    default:
                        if (isMakerNote && (ushort)ifd.tag == 0x1101)
                        {
                            try
                            {
                                if (Encoding.ASCII.GetString(ifd.paramByte, 0, 4).Equals("3DS1"))
                                {
                                    // The high byte minus 0xc0, shifted, plus the low byte forms
                                    // val. For example, 0xC1 and 0x00 give 256, and 2^(256/128+2)
                                    // is 16, so -1600 is stored. An entry too short throws into
                                    // the empty catch, and the scan continues.
                                    byte ms = ifd.paramByte[0x2b], ls = ifd.paramByte[0x2a];
                                    int val = ((byte)(ms - 0xc0) << 8) + ls;
                                    int m = -(int)Math.Round(Math.Pow(2, (val / 128.0) + 2));
                                    return new int[] { 100 * (short)m, 0, 0, 0, (int)ParserExif.視差情報タイプ.NintendoDS };    //視差はもともと0-1ではなく%で入ってる
                                }
                            }
                            catch (Exception) { }
                        }
                        break;
                }
            }
            return null;
        }
        private static int[] getFUJIFILMparallax(IfdData[] ifds, bool isMakerNote = false)
        {
            if (ifds == null) return null;
            int[] prx = new int[4];
            bool[] found = new bool[2];
            foreach (IfdData ifd in ifds)
            {
                switch (ifd.tag)
                {
                    case IfdData.tagId.SubIFD: return getFUJIFILMparallax(ifd.subIFD, isMakerNote);
                    case IfdData.tagId.MakerNote:
                        // Maker notes are followed only when they carry the FUJIFILM header;
                        // otherwise scanning continues. Inside one, tags 0xb211 and 0xb212 fill
                        // slots 0–1 and 2–3 from the first rational's two parts, and both are
                        // required.
                        if (isMakerNoteFUJIFILM(ifd)) return getFUJIFILMparallax(ifd.subIFD, true);
                        break;
                }
                if (isMakerNote)
                {
                    switch ((ushort)ifd.tag)
                    {
                        case 0xb211: found[0] = true; prx[0] = (int)ifd.paramRational[0, 0]; prx[1] = (int)ifd.paramRational[0, 1]; break;
                        case 0xb212: found[1] = true; prx[2] = (int)ifd.paramRational[0, 0]; prx[3] = (int)ifd.paramRational[0, 1]; break;
                    }
                    // This break ends the foreach, not the switch, once both tags are found.
                    if (found[0] && found[1]) break;
                }
            }
            int[] prx2 = new int[5];
            for (int i = 0; i < found.Length; i++)
            {
                if (!found[i]) return null;
                Array.Copy(prx, i * 2, prx2, i * 2, 2);
            }
            prx2[ParserExif.視差情報タイプ_インデックス] = (int)ParserExif.視差情報タイプ.FUJIFILM;
            return prx2;
        }


    }
}
