/*
 * Turns the entries of an MPF index IFD into MPdesc records, one per image. The MP entry gives the
 * image count and the MPFentry entry holds 16-byte records, so MP must precede MPFentry in the
 * array.
 */
namespace mpoView
{
	using System;
	using System.Linq;

	class ParserMP
	{
		private IfdData[] ifd;
		private MPdesc[] mpd;

		public int 画像数 { get { return mpd.Length; } }
		public MPdesc[] MPエントリ { get { return mpd; } }
		private uint readUInt(byte[] p, int index)
		{
			uint r;
			if (isBigEndian)
			{
				byte[] buf = new byte[4];
				Array.Copy(p, index, buf, 0, 4);
				Array.Reverse(buf);
				r = BitConverter.ToUInt32(buf, 0);
			}
			else
			{
				r = BitConverter.ToUInt32(p, index);
			}
			return r;
		}

		private bool isBigEndian = false;

		public ParserMP(IfdData[] ifd, uint startTIFF, bool isBigEndian)
		{
			this.ifd = ifd;
			this.isBigEndian = isBigEndian;
			foreach (IfdData i in ifd)
			{
				switch(i.tag)
				{
					case IfdData.tagId.MP:
						uint entryCount = i.paramUInt[0];
						IfdData entries = ifd.FirstOrDefault(e => e != null && e.tag == IfdData.tagId.MPFentry && e.paramByte != null);
						uint available = entries == null ? 0 : (uint)(entries.paramByte.Length / 16);
						// The count is capped at whole records present, e.g. a count of 3 with 40
						// bytes of records yields 2 descriptors.
						mpd = new MPdesc[Math.Min(entryCount, available)];
						break;
					case IfdData.tagId.MPFentry:
						for (int j = 0; j < mpd.Length; j++)
						{
							MPdesc entry = new MPdesc();
							mpd[j] = entry;
							uint attribute = readUInt(i.paramByte, j * 16 + 0);
							entry.is従属親画像 = (attribute & 0x80000000) != 0;
							entry.is従属子画像 = (attribute & 0x40000000) != 0;
							entry.is代表画像 = (attribute & 0x20000000) != 0;
							entry.データ形式 = (int)((attribute >> 24) & 0x7);
							// Attribute layout: the top three bits are flags, bits 24 to 26 the
							// data format, the low 24 bits the type code.
							entry.種別コード = (MPdesc.MP種別)(attribute & 0x00ffffff);
							entry.データサイズ = readUInt(i.paramByte, j * 16 + 4);
							// The first image keeps its stored offset; the others count from the
							// MPF header and get startTIFF added, e.g. 0x1000 with base 0x40 gives
							// 0x1040.
							entry.データオフセット = readUInt(i.paramByte, j * 16 + 8) + (j == 0 ? 0 : startTIFF);
						}
						break;
				}
			}
		}
	}
}
