/*
 * Reads Exif and MPF metadata from a stream into arrays of IfdData entries. parseAPP1 and
 * parseAPP2 start at the segment's identifier text. They read the TIFF header to learn the byte
 * order and the base offset, then hand off to parseIFD, which walks the 12-byte entries and
 * recurses into sub-IFDs and maker notes. Offsets inside a block count from startTIFF, and
 * multi-byte reads follow isBigEndian, so both must be set before parseIFD runs. visitedIFD
 * records IFD positions already parsed and is shared with maker-note parsers, so an offset chain
 * that loops back ends instead of recursing forever.
 */
namespace mpoView
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.IO;

	/// <summary>
	/// フォーマットは Exif2.2 (JEITA CP-3451)
	/// </summary>
	class ParserIFD
	{
		/// <summary>
		/// Shared with any maker-note parser created during the walk, so every reader moves the
		/// same position.
		/// </summary>
		Stream ms;
		/// <summary>
		/// Maker name from a Maker entry; selects which maker-note layout parseMakernote tries.
		/// </summary>
		String maker;
		bool isBigEndian;
		/// <summary>
		/// Absolute stream position of the TIFF header; seekIFD adds it to every stored offset.
		/// </summary>
		uint startTIFF;
		/// <summary>
		/// Absolute positions of IFDs already parsed; a second visit to one returns an empty array.
		/// </summary>
		HashSet<long> visitedIFD = new HashSet<long>();

		public ParserIFD(Stream ms, String maker)
		{
			this.ms = ms;
			this.maker = maker;
		}

		public IfdData[] parseAPP1()
		{
			IfdData[] r = null;
			String str = readString(4);
			if (str.Equals("Exif"))
			{
				// Skips the two bytes after the identifier; the TIFF header then gives the byte
				// order ("MM" is big-endian, anything else little), two skipped bytes and the
				// first-IFD offset.
				readSkip(2);
				str = readString(2);
				isBigEndian = str.Equals("MM");
				readSkip(2);
				uint length = readUInt();
				// Eight header bytes have been read, so this is the header's own position; e.g. a
				// first-IFD offset of 8 skips nothing and lands right after the header.
				startTIFF = (uint)ms.Position - 8;
				readSkip((int)(length - 8));
				r = parseIFD();
			}

			return r;
		}

		public MPdesc[] parseAPP2()
		{
			isBigEndian = true;
			// Four bytes of "MPF" plus a zero byte read as "MPF" because readString drops zero
			// bytes from the length.
			String str = readString(4);
			if (!str.Equals("MPF"))
				return null;

			str = readString(2);
			isBigEndian = str.Equals("MM");
			readSkip(2);
			uint length = readUInt();
			startTIFF = (uint)ms.Position - 8;
			readSkip((int)(length - 8));

			// The MPF IFD entries go to ParserMP with the same base, since its image offsets count
			// from it.
			ParserMP mp = new ParserMP(parseIFD(), startTIFF, isBigEndian);
			return mp.MPエントリ;
		}

		/// <summary>
		/// Returns null for any maker other than the two handled, or when parsing throws, which
		/// includes a null maker.
		/// </summary>
		public IfdData[] parseMakernote(uint startTIFF)
		{
			try
			{
				// This layout starts with the maker name and then a little-endian offset counted
				// from the name's first byte; 12 bytes (name and offset) are already read, so
				// skipping offset minus 12 reaches the IFD.
				if (maker.Equals("FUJIFILM") && readString(8).Equals("FUJIFILM"))
				{
					isBigEndian = false;
					this.startTIFF = (uint)ms.Position - 8;
					uint offset = readUInt();
					readSkip((int)(offset - 12));
					return parseIFD();
				}
				// This layout is big-endian, with offsets relative to the outer TIFF header that
				// the caller passes in.
				if (maker.Equals("Nintendo"))
				{
					isBigEndian = true;
					this.startTIFF = startTIFF;
					return parseIFD();
				}
			}
			catch (Exception)
			{
			}
			return null;
		}

		// 読み込み関数
		private String readString(int length)
		{
			// Decodes ASCII after cutting the length by one for each zero byte, e.g. "MPF" plus
			// one zero gives "MPF"; all zeros give an empty string.
			byte[] buf = new byte[length];
			ms.Read(buf, 0, length);
			for (int i = length - 1; i >= 0; i--)
			{
				if (buf[i] == 0)
					length--;
			}
			if (length <= 0)
				return String.Empty;
			return Encoding.ASCII.GetString(buf, 0, length);
		}
		private void readSkip(int length)
		{
			if (length == 0)
				return;
			ms.Seek(length, SeekOrigin.Current);
		}

		private byte readByte()
		{
			int r = ms.ReadByte();
			// End of stream is reported as IOException instead of -1.
			if (r == -1)
			{
				throw new IOException();
			}
			return (byte)r;
		}

		private ushort readUShort()
		{
			byte[] buf = new byte[2];
			ms.Read(buf, 0, 2);
			// Bytes are reversed when the file is big-endian, then BitConverter decodes them in
			// host order.
			if (isBigEndian)
				Array.Reverse(buf);
			return BitConverter.ToUInt16(buf, 0);
		}

		private uint readUInt()
		{
			byte[] buf = new byte[4];
			ms.Read(buf, 0, 4);
			if (isBigEndian)
				Array.Reverse(buf);
			return BitConverter.ToUInt32(buf, 0);
		}

		private void readByteArray(byte[] dst)
		{
			ms.Read(dst, 0, dst.Length);
		}

		private void readUShortArray(ushort[] dst)
		{
			byte[] buf = new byte[dst.Length * 2];
			ms.Read(buf, 0, buf.Length);

			for (int i = 0; i < buf.Length; i += 2)
			{
				if (isBigEndian)
					Array.Reverse(buf, i, 2);
				// i >> 1 turns the byte offset into the element index; the uint, float and double
				// readers use >> 2 and >> 3 the same way.
				dst[i >> 1] = BitConverter.ToUInt16(buf, i);
			}
		}

		private void readUIntArray(uint[] dst)
		{
			byte[] buf = new byte[dst.Length * 4];
			ms.Read(buf, 0, buf.Length);

			for (int i = 0; i < buf.Length; i += 4)
			{
				if (isBigEndian)
					Array.Reverse(buf, i, 4);
				dst[i >> 2] = BitConverter.ToUInt32(buf, i);
			}
		}

		private void readFloatArray(float[] dst)
		{
			byte[] buf = new byte[dst.Length * 4];
			ms.Read(buf, 0, buf.Length);

			for (int i = 0; i < buf.Length; i += 4)
			{
				if (isBigEndian)
					Array.Reverse(buf, i, 4);
				dst[i >> 2] = BitConverter.ToSingle(buf, i);
			}
		}

		private void readDoubleArray(double[] dst)
		{
			byte[] buf = new byte[dst.Length * 8];
			ms.Read(buf, 0, buf.Length);

			for (int i = 0; i < buf.Length; i += 8)
			{
				if (isBigEndian)
					Array.Reverse(buf, i, 8);
				dst[i >> 3] = BitConverter.ToDouble(buf, i);
			}
		}

		private void readRationalArray(uint[,] dst)
		{
			byte[] buf = new byte[dst.GetLength(0) * 8];
			ms.Read(buf, 0, buf.Length);

			for (int i = 0; i < buf.Length; i += 8)
			{
				if (isBigEndian)
				{
					// Numerator and denominator are separate 32-bit values, so each half is
					// reversed on its own; column 0 holds the numerator, column 1 the denominator.
					Array.Reverse(buf, i + 0, 4);
					Array.Reverse(buf, i + 4, 4);
				}
				dst[i >> 3, 0] = BitConverter.ToUInt32(buf, i);
				dst[i >> 3, 1] = BitConverter.ToUInt32(buf, i + 4);
			}
		}

		/// <summary>
		/// Recovers the inline value field's bytes in file order from the number readUInt made;
		/// e.g. big-endian bytes 41 42 00 00 give value 0x41420000, and taking the top byte first
		/// yields 41 42 again. Fills dst when given, else allocates length bytes.
		/// </summary>
		private byte[] convertUIntToBytes(byte[] dst, uint src, int length)
		{
			if (dst == null)
				dst = new byte[length];

			for (int i = 0; i < length; i++)
			{
				if (isBigEndian)
				{
					dst[i] = (byte)(src >> 24);
					src <<= 8;
				}
				else
				{
					dst[i] = (byte)src;
					src >>= 8;
				}
			}
			return dst;
		}

		/// <summary>
		/// Same as convertUIntToBytes with 16-bit halves; for big-endian data the high half comes
		/// first.
		/// </summary>
		private ushort[] convertUIntToUShorts(ushort[] dst, uint src, int length)
		{
			if (dst == null)
				dst = new ushort[length];

			for (int i = 0; i < length; i++)
			{
				if (isBigEndian)
				{
					dst[i] = (ushort)(src >> 16);
					src <<= 16;
				}
				else
				{
					dst[i] = (ushort)src;
					src >>= 16;
				}
			}
			return dst;
		}

		private void seekIFD(uint pos)
		{
			// Stored offsets count from the TIFF header, so the base is added to get an absolute
			// position.
			ms.Seek(pos + startTIFF, SeekOrigin.Begin);
		}

		/// <summary>
		/// Bytes per element for each format; 0 marks an unknown format, whose entry parseIFD
		/// leaves without data.
		/// </summary>
		private static int formatSize(IfdData.paramFormat format)
		{
			switch (format)
			{
				case IfdData.paramFormat.ascii:
				case IfdData.paramFormat.unsigned8bit:
				case IfdData.paramFormat.signed8bit:
				case IfdData.paramFormat.undefined:
					return 1;
				case IfdData.paramFormat.unsigned16bit:
				case IfdData.paramFormat.signed16bit:
					return 2;
				case IfdData.paramFormat.unsigned32bit:
				case IfdData.paramFormat.signed32bit:
				case IfdData.paramFormat.signedFloat:
					return 4;
				case IfdData.paramFormat.unsignedRational:
				case IfdData.paramFormat.signedRational:
				case IfdData.paramFormat.signedDouble:
					return 8;
				default:
					return 0;
			}
		}

		private IfdData[] parseIFD()
		{
			// Keyed on the absolute position of the entry count, so an IFD reached again through a
			// looping offset yields no entries.
			if (!visitedIFD.Add(ms.Position))
				return new IfdData[0];

			int count = readUShort();
			// Each entry is 12 bytes: tag, format, count and a 4-byte value that holds the data
			// itself when it fits, else an offset.
			long entryPos = ms.Position;
			IfdData[] r = new IfdData[count];

			for (int n = 0; n < count; n++)
			{
				// Reading out-of-line data or recursing moves the stream, so every entry starts by
				// seeking back to its own slot.
				ms.Seek(entryPos, SeekOrigin.Begin);
				entryPos += 12;

				IfdData d = new IfdData();
				r[n] = d;
				d.tag = (IfdData.tagId)readUShort();
				d.format = (IfdData.paramFormat)readUShort();
				int length = (int)readUInt();
				uint value = readUInt();

				// Flags as signed every format at or after signed8bit in the enum's order, except
				// undefined.
				if (d.format >= IfdData.paramFormat.signed8bit && d.format != IfdData.paramFormat.undefined)
					d.isSignedParam = true;

				int unit = formatSize(d.format);
				// A negative count (a value above int.MaxValue) or data larger than the whole
				// stream leaves the entry with only tag and format set.
				if (unit == 0 || length < 0 || (long)length * unit > ms.Length)
					continue;

				switch (d.format)
				{
					case IfdData.paramFormat.ascii:
						// Up to four characters sit in the value field; only one trailing zero
						// byte is dropped here.
						if (length <= 4)
						{
							byte[] buf = convertUIntToBytes(null, value, length);
							int strLength = buf.Length;
							if (buf.Length != 0 && buf[buf.Length - 1] == 0)
								strLength--;
							d.paramString = Encoding.ASCII.GetString(buf, 0, strLength);
						}
						else
						{
							seekIFD(value);
							// paramPos keeps the absolute position of out-of-line data.
							d.paramPos = ms.Position;
							d.paramString = readString(length);
						}
						break;
					case IfdData.paramFormat.unsigned8bit:
					case IfdData.paramFormat.signed8bit:
					case IfdData.paramFormat.undefined:
						d.paramByte = new byte[length];
						if (length <= 4)
						{
							convertUIntToBytes(d.paramByte, value, length);
						}
						else
						{
							seekIFD(value);
							d.paramPos = ms.Position;
							readByteArray(d.paramByte);
						}
						break;
					case IfdData.paramFormat.unsigned16bit:
					case IfdData.paramFormat.signed16bit:
						d.paramUShort = new ushort[length];
						// Two 16-bit values fill the 4-byte field, so counts above 2 are stored
						// elsewhere.
						if (length <= 2)
						{
							convertUIntToUShorts(d.paramUShort, value, length);
						}
						else
						{
							seekIFD(value);
							d.paramPos = ms.Position;
							readUShortArray(d.paramUShort);
						}
						break;
					case IfdData.paramFormat.unsigned32bit:
					case IfdData.paramFormat.signed32bit:
						d.paramUInt = new uint[length];
						// Only a count of 1 is stored inline; a count of 0 reads nothing.
						if (length == 1)
						{
							d.paramUInt[0] = value;
						}
						else
						{
							seekIFD(value);
							d.paramPos = ms.Position;
							readUIntArray(d.paramUInt);
						}
						break;
					case IfdData.paramFormat.unsignedRational:
					case IfdData.paramFormat.signedRational:
						// Rationals and doubles take 8 bytes each and never fit the field, so
						// value is always an offset.
						d.paramRational = new uint[length, 2];
						seekIFD(value);
						d.paramPos = ms.Position;
						readRationalArray(d.paramRational);
						break;
					case IfdData.paramFormat.signedFloat:
						d.paramFloat = new float[length];
						if (length == 1)
						{
							// Reinterprets the field's 32 bits as a float without numeric
							// conversion.
							d.paramFloat[0] = BitConverter.ToSingle(BitConverter.GetBytes(value), 0);
						}
						else
						{
							seekIFD(value);
							d.paramPos = ms.Position;
							readFloatArray(d.paramFloat);
						}
						break;
					case IfdData.paramFormat.signedDouble:
						d.paramDouble = new double[length];
						seekIFD(value);
						d.paramPos = ms.Position;
						readDoubleArray(d.paramDouble);
						break;
					default:
						continue;
				}

				switch (d.tag)
				{
					case IfdData.tagId.Maker:
						// The walk shares this field, so a Maker entry read earlier, including in
						// an enclosing IFD, chooses the maker-note layout.
						maker = d.paramString;
						break;
					case IfdData.tagId.SubIFD:
					case IfdData.tagId.InterCompat:
						if (d.paramUInt == null || d.paramUInt.Length == 0)
							break;
						// The first value is the nested IFD's offset; the loop seeks back to the
						// next entry afterwards.
						seekIFD(d.paramUInt[0]);
						d.subIFD = parseIFD();
						break;
					case IfdData.tagId.MakerNote:
						// value is taken as an offset only when it is above 4.
						if (value > 4)
						{
							seekIFD(value);
							// A separate parser holds its own byte order and base, so maker-note
							// settings don't alter this walk; sharing visitedIFD still stops loops
							// across both.
							ParserIFD p = new ParserIFD(ms, maker);
							p.visitedIFD = visitedIFD;
							d.subIFD = p.parseMakernote(startTIFF);
						}
						break;
				}
			}
			return r;
		}
	}
}
