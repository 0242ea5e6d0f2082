/*
 * Walks the JPEG marker segments of a stream from its current position, collecting frame
 * dimensions, the IFD entries of each APP1 segment and the first MP descriptor list found in an
 * APP2 segment. The constructor runs the whole parse, so every property is ready once it returns.
 * In MPO mode that descriptor list, read while the first image is walked, sets how many images are
 * walked and where each later one starts. Without one, the whole stream counts as a single image
 * at offset zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace mpoView
{
    class ParserExif
    {
        public long[] ファイルサイズ { get { return lstFilesize.ToArray(); } }
        public long[] ファイルオフセット { get { return lstFileSplitter.ToArray(); } }

        public MPdesc[] MPフォーマット付属情報 { get { return descMP; } }
        public IfdData[][] IFD_APP1 { get { return lstIfdAPP1.ToArray(); } }
        public int[] ピクセル数 { get { return new int[] { width, height }; } }
        public enum 解析モード { MPOファイル, JPGファイル };
        public enum 視差情報タイプ { NintendoDS, FUJIFILM };

        private Stream ms;

        private List<long> lstFilesize = new List<long>();
        private List<long> lstFileSplitter = new List<long>();

        private MPdesc[] descMP;
        private List<IfdData[]> lstIfdAPP1 = new List<IfdData[]>();

        /// <summary>
        /// Replaced by the descriptor count while the first image is walked; the loop in analyze
        /// re-reads it on each pass, so the count takes effect at once.
        /// </summary>
        private int nImages = 1;
        private int width, height;

        /// <summary>
        /// Slot that holds the parallax type in the five-element arrays UtilMPO builds.
        /// </summary>
        public const int 視差情報タイプ_インデックス = 4;

        public ParserExif(Stream ms)
        {
            this.ms = ms;
            analyze(解析モード.MPOファイル);
        }

        public ParserExif(Stream ms, 解析モード mode)
        {
            this.ms = ms;
            analyze(mode);
        }

        /// <summary>
        /// Returns the distance from the current position to the next FF D8 pair. For example,
        /// bytes 00 FF D8 give 1 and leave the stream just past the D8. Reaching the end of the
        /// stream throws.
        /// </summary>
        public long findSOI()
        {
            long count = 0;
            bool isAfterFF = false;
            int b;

            while ((b = ms.ReadByte()) != -1)
            {
                if (isAfterFF)
                {
                    // count counts the D8 byte's predecessor too, so count - 1 points at the FF.
                    if (b == 0xD8) return count - 1;
                    isAfterFF = b == 0xFF;
                }
                else
                {
                    isAfterFF = b == 0xFF;
                }
                count++;
            }
            throw new IOException();
        }

        public void analyze(解析モード mode)
        {
            byte[] marker = new byte[2];      //2byte
            byte[] length = new byte[2];      //2byte
            for (int i = 0; i < (mode == 解析モード.MPOファイル ? nImages : 1); i++)
            {
                if (i > 0) ms.Seek(lstFileSplitter[i], SeekOrigin.Begin);
                long start = ms.Position;
                ms.Seek(start + findSOI() + 2, SeekOrigin.Begin);
                bool isSOS = false;
                for (long j = ms.Position; j < ms.Length && !isSOS; j = ms.Position)
                {
                    ms.Read(marker, 0, 2);
                    ms.Read(length, 0, 2);
                    // Lengths are big-endian and count their own two bytes, so a value below 2
                    // cannot be valid.
                    Array.Reverse(length);
                    ushort segmentLength = BitConverter.ToUInt16(length,0);
                    if (segmentLength < 2) throw new IOException();
                    long next = ms.Position;
                    ushort markerId = (ushort)((marker[0] << 8) | marker[1]);
                    parseMarker(markerId, segmentLength);
                    // Seeking from the saved position makes the skip independent of how much
                    // parseMarker read; a length of 16 moves 14 bytes past the length field.
                    ms.Seek(next + segmentLength - 2, SeekOrigin.Begin);
                    // Start of scan ends the walk, because compressed data follows it.
                    isSOS = markerId == 0xffda;
                }
                if (!isSOS) throw new IOException();
            }
            if (lstFilesize.Count == 0)
            {
                lstFilesize.Add(ms.Length);
                lstFileSplitter.Add(0);
            }

        }

        private void parseMarker(ushort id,ushort size)
        {
            ParserIFD pa;
            switch (id)
            {
                case 0xffe1:
                    pa = new ParserIFD(ms, null);
                    lstIfdAPP1.Add(pa.parseAPP1());
                    break;
                case 0xffe2:
                    pa = new ParserIFD(ms, null);
                    MPdesc[] mp = pa.parseAPP2();
                    if (mp != null)
                    {
                        // Only the first descriptor list sets the sizes, offsets and image count.
                        if (descMP != null) break;     //second APP2 skip
                        descMP = mp;
                        nImages = mp.Length;
                        foreach (MPdesc m in mp)
                        {
                            lstFilesize.Add(m.データサイズ);
                            lstFileSplitter.Add(m.データオフセット);
                        }
                    }
                    break;
                case 0xffc0:
                case 0xffc1:
                case 0xffc2:
                case 0xffc3:
                case 0xffc5:
                case 0xffc6:
                case 0xffc7:
                case 0xffc9:
                case 0xffca:
                case 0xffcb:
                case 0xffcd:
                case 0xffce:
                case 0xffcf:
                    {
                        // Precision, height, width and component count after the length need 8
                        // bytes. Each frame header overwrites the dimensions, so the last one read
                        // wins.
                        if (size < 8) throw new IOException();
                        byte[] pix = new byte[2];
                        ms.ReadByte();    //データ精度
                        ms.Read(pix, 0, 2);
                        height = (pix[0] << 8) + pix[1];
                        ms.Read(pix, 0, 2);
                        width = (pix[0] << 8) + pix[1];
                    }
                    break;
            }
        }
    }
}
