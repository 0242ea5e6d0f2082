/*
 * Holds the fields of one Multi-Picture image entry (dependency and representative flags, data
 * format, type code, and the image's byte size and offset) and renders them as labelled lines, one
 * field per line, with flags as 1 or 0 and size and offset in hex.
 */
using System.Text;

namespace mpoView
{
    internal class MPdesc
    {
        /// <summary>
        /// Members without a value count on from the previous one, so モニタ表示用クラス2 is 0x10002,
        /// マルチビュー個別画像立体視 0x20002 and マルチビュー個別画像マルチアングル 0x20003.
        /// </summary>
        public enum MP種別
        {
            BaselineMP主画像 = 0x30000, 
            モニタ表示用クラス1 = 0x10001, 
            モニタ表示用クラス2, 
            マルチビュー個別画像パノラマ = 0x20001,
            マルチビュー個別画像立体視, 
            マルチビュー個別画像マルチアングル, 
            未定義種別 = 0
        } ;




        public bool is従属親画像;
        public bool is従属子画像;
        public bool is代表画像;
        public int データ形式;
        public MP種別 種別コード;
        public uint データサイズ;
        public uint データオフセット;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("従属親画像フラグ = " + (is従属親画像 ? "1" : "0") + "\n");
            sb.Append("従属子画像フラグ = " + (is従属子画像 ? "1" : "0") + "\n");
            sb.Append("代表画像フラグ = " + (is代表画像 ? "1" : "0") + "\n");
            sb.Append("データ形式 = " + データ形式 + "\n");
            sb.Append("種別コード = ");
            switch (種別コード)
            {
                case MP種別.BaselineMP主画像:
                    sb.Append("BaselineMP主画像");
                    break;
                case MP種別.モニタ表示用クラス1:
                    sb.Append("モニタ表示用クラス1");
                    break;
                case MP種別.モニタ表示用クラス2:
                    sb.Append("モニタ表示用クラス2");
                    break;
                case MP種別.マルチビュー個別画像パノラマ:
                    sb.Append("マルチビュー個別画像パノラマ");
                    break;
                case MP種別.マルチビュー個別画像立体視:
                    sb.Append("マルチビュー個別画像立体視");
                    break;
                case MP種別.マルチビュー個別画像マルチアングル:
                    sb.Append("マルチビュー個別画像マルチアングル");
                    break;
                case MP種別.未定義種別:
                    sb.Append("未定義種別");
                    break;
                // A code matching no member, e.g. 0x40000, prints as "unknown".
                default:
                    sb.Append("unknown");
                    break;
            }
            sb.Append("\n");
            // Hex is lowercase and unpadded, so a size of 4096 prints "0x1000".
            sb.Append("データサイズ = 0x" + データサイズ.ToString("x") + "\n");
            sb.Append("データオフセット = 0x" + データオフセット.ToString("x"));
            return sb.ToString();
        }
    }
}
