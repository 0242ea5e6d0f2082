/*
 * Holds one decoded TIFF/Exif-style IFD entry: its tag number, its field type, and its value in
 * whichever typed array matches that type, with nested entries in subIFD. ToString picks the array
 * by format and prints every value after an "id = 0x...." header, so the array matching format
 * must be filled first; the others are never read.
 */
using System.Text;

namespace mpoView
{
    internal class IfdData
    {
        public tagId tag;
        public paramFormat format;
        public bool isSignedParam;
        public long paramPos;
        public byte[] paramByte;
        public ushort[] paramUShort;
        public uint[] paramUInt;
        public float[] paramFloat;
        public double[] paramDouble;
        /// <summary>
        /// One row per rational, with column 0 the numerator and column 1 the denominator; signed
        /// rationals are kept here as raw uint bits.
        /// </summary>
        public uint[,] paramRational;
        public string paramString;
        public IfdData[] subIFD;

        public enum tagId
        {
            /// <summary>
            /// Values are raw 16-bit tag numbers, so a tag read from data casts straight to this
            /// type, listed or not.
            /// </summary>
            MakerNote = 0x927C, Maker = 0x010F, SubIFD = 0x8769, InterCompat = 0xA005, MP = 0xB001, MPFentry = 0xB002,
        }
        public enum paramFormat
        {
            /// <summary>
            /// Counting on from 1 gives the twelve TIFF field type codes in order, e.g.
            /// signedRational is 10 and signedDouble 12.
            /// </summary>
            unsigned8bit = 1, ascii, unsigned16bit, unsigned32bit, unsignedRational,
            signed8bit, undefined, signed16bit, signed32bit, signedRational, signedFloat, signedDouble
        }
        public override string ToString()
        {
            // The tag shows as four lowercase hex digits, e.g. 0x010F gives "id = 0x010f"; a
            // format outside the enum leaves only this header.
            string s = string.Format("id = 0x{0:x4}", (ushort)tag);
            StringBuilder sb = new StringBuilder();
            switch (format)
            {
                case paramFormat.ascii:
                    s += "\n " + paramString;
                    break;

                case paramFormat.unsigned8bit:
                case paramFormat.signed8bit:
                case paramFormat.undefined:
                    // Signed and undefined bytes print like unsigned ones, two hex digits each,
                    // e.g. {0x01, 0xFF} gives " 01 FF".
                    for (int i = 0; i < paramByte.Length; i++)
                    {
                        sb.Append(string.Format(" {0:X2}", paramByte[i]));
                    }
                    s += "\n" + sb.ToString();
                    break;

                case paramFormat.unsigned16bit:
                case paramFormat.signed16bit:
                    for (int i = 0; i < paramUShort.Length; i++)
                    {
                        sb.Append(string.Format(" {0:X4}", paramUShort[i]));
                    }
                    s += "\n" + sb.ToString();
                    break;

                case paramFormat.unsigned32bit:
                case paramFormat.signed32bit:
                    for (int i = 0; i < paramUInt.Length; i++)
                    {
                        sb.Append(string.Format(" {0:X8}", paramUInt[i]));
                    }
                    s += "\n" + sb.ToString();
                    break;

                case paramFormat.signedRational:
                    for (int i = 0; i < paramRational.GetLength(0); i++)
                    {
                        // The int cast reinterprets the stored bits, so a numerator of 0xFFFFFFFF
                        // prints as -1.
                        sb.Append(string.Format(" {0:D}/{1:D}", (int)paramRational[i, 0], (int)paramRational[i, 1]));
                    }
                    s += "\n" + sb.ToString();
                    break;

                case paramFormat.unsignedRational:
                    for (int i = 0; i < paramRational.GetLength(0); i++)
                    {
                        sb.Append(string.Format(" {0:D}/{1:D}", paramRational[i, 0], paramRational[i, 1]));
                    }
                    s += "\n" + sb.ToString();
                    break;

                case paramFormat.signedFloat:
                    for (int i = 0; i < paramFloat.Length; i++)
                    {
                        // "f" gives two decimals in the current culture, so 1.5 prints " 1.50".
                        sb.Append(string.Format(" {0:f}", paramFloat[i]));
                    }
                    s += "\n" + sb.ToString();
                    break;

                case paramFormat.signedDouble:
                    for (int i = 0; i < paramDouble.Length; i++)
                    {
                        sb.Append(string.Format(" {0:f}", paramDouble[i]));
                    }
                    s += "\n" + sb.ToString();
                    break;
            }
            return s;
        }
    }
}
