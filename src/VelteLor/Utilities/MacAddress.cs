/*
 * Holds a 48-bit MAC address in the low bits of a 64-bit unsigned field. It converts that value to
 * and from six network-order bytes, hex text with or without separators, and XML element text.
 * Equality, hashing and ordering all use that one number, so two instances built from differently
 * formatted text compare equal when their bytes agree.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Text.RegularExpressions;


namespace VelteLor.Utilities
{
    /// <summary>
    /// MAC Address(48bit、64bit値に格納)を取り扱うためのクラス。
    /// </summary>
    public class MacAddress : IXmlSerializable, IEquatable<MacAddress>, IComparable<MacAddress>, IComparable
    {
        /// <summary>
        /// Built on the first format check and shared by all instances.
        /// </summary>
        static protected Regex formatCheckRegex;

        /// <summary>
        /// Mac Addをulong値として格納する。
        /// </summary>
        public ulong i64;

        /// <summary>
        /// デフォルトコンストラクタ。
        /// </summary>
        public MacAddress()
        {
            i64 = 0;
        }

        /// <summary>
        /// 64bitのMAC番地を与えるための
        /// オーバーロードコンストラクタ。
        /// (上位 16bit + 下位 48bit)
        /// </summary>
        /// <param name="ni64"></param>
        public MacAddress(UInt64 ni64)
        {
            i64 = ni64;
        }

        /// <summary>
        /// 文字列のコンストラクタ。
        /// これは、XMLシリアライズするためのもの。
        /// </summary>
        /// <param name="MacAddrString"></param>
        public MacAddress(string MacAddrString)
        {
            // Text that cannot be converted leaves the address at zero.
            ConvertFromString(MacAddrString);
        }

        /// <summary>
        /// long値を返す。
        /// need for xml-serialize
        /// </summary>
        /// <returns></returns>
        public Int64 GetLong()
        {
            // Clearing the sign bit keeps the result non-negative, and a 48-bit address comes back
            // unchanged.
            return (Int64)i64 & Int64.MaxValue;
        }

        /// <summary>
        /// ネットワーク通信で受信したバイト配列から読み込む。
        /// byte配列内で、このクラスの内容は指定のオフセットから
        /// 格納されている。ネットワークオーダ。
        /// </summary>
        /// <param name="Buffer"></param>
        /// <param name="Offset"></param>
        public void ConvertFromByteArray(byte[] Buffer, Int32 Offset)
        {
            // Reads six bytes starting at Offset, first byte highest, so 00 11 22 33 44 55 gives
            // 0x001122334455. The buffer must hold six bytes from Offset.
            i64 = ((UInt64)Buffer[Offset + 0] << 40)
                + ((UInt64)Buffer[Offset + 1] << 32)
                + ((UInt64)Buffer[Offset + 2] << 24)
                + ((UInt64)Buffer[Offset + 3] << 16)
                + ((UInt64)Buffer[Offset + 4] << 8)
                + ((UInt64)Buffer[Offset + 5] << 0);
        }

        public void ConvertToByteArray(Byte[] Buffer, Int32 Offset)
        {
            // Mirrors ConvertFromByteArray, and bits above the low 48 are not written.
            Buffer[Offset + 0] = (Byte)((i64 >> 40) & 0xFF);
            Buffer[Offset + 1] = (Byte)((i64 >> 32) & 0xFF);
            Buffer[Offset + 2] = (Byte)((i64 >> 24) & 0xFF);
            Buffer[Offset + 3] = (Byte)((i64 >> 16) & 0xFF);
            Buffer[Offset + 4] = (Byte)((i64 >> 8) & 0xFF);
            Buffer[Offset + 5] = (Byte)((i64 >> 0) & 0xFF);
        }

        public override String ToString()
        {
            // Produces upper-case hex pairs joined by colons, such as 00:1A:2B:3C:4D:5E, and drops
            // any bits above 48.
            return String.Format(
                "{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
                (i64 >> 40) & (UInt64)0xFF,
                (i64 >> 32) & (UInt64)0xFF,
                (i64 >> 24) & (UInt64)0xFF,
                (i64 >> 16) & (UInt64)0xFF,
                (i64 >> 8) & (UInt64)0xFF,
                (i64 >> 0) & (UInt64)0xFF);
        }

        public String ToStringWithoutSeparator()
        {
            return String.Format(
                "{0:X2}{1:X2}{2:X2}{3:X2}{4:X2}{5:X2}",
                (i64 >> 40) & (UInt64)0xFF,
                (i64 >> 32) & (UInt64)0xFF,
                (i64 >> 24) & (UInt64)0xFF,
                (i64 >> 16) & (UInt64)0xFF,
                (i64 >> 8) & (UInt64)0xFF,
                (i64 >> 0) & (UInt64)0xFF);
        }

        public static Boolean CheckStringFormat(String s)
        {
            if (formatCheckRegex == null)
            {
                // Matches six hex pairs, each optionally followed by one colon, hyphen or
                // whitespace character, ignoring case. Both "00-1a-2b-3c-4d-5e" and "001A2B3C4D5E"
                // match.
                formatCheckRegex = new Regex(@"^([0-9A-F]{2}[:\-\s]?){6}$",
                    RegexOptions.IgnoreCase);
            }

            return formatCheckRegex.IsMatch(s);
        }

        public Boolean ConvertFromString(String MacAddrString)
        {
            if (!CheckStringFormat(MacAddrString))
            {
                return false;
            }

            // A tab is whitespace to the format check as well.
            Char[] delimiters = { ':', ' ', '-', '\t' };
            String[] sps = MacAddrString.Split(delimiters, 6);
            // Example: "00-1A-2B-3C-4D-5E" splits into six pairs that join to "001A2B3C4D5E",
            // which parses as hex to 0x001A2B3C4D5E.
            String macString = String.Join("", sps);

            // Twelve hex digits always fit in 64 bits. If the parse still fails, the out argument
            // leaves the field at zero.
            Boolean isConverted = UInt64.TryParse(
                macString,
                System.Globalization.NumberStyles.HexNumber,
                null,
                out this.i64);

            return isConverted;
        }

        public override int GetHashCode()
        {
            return i64.GetHashCode();
        }

        public static Boolean TryParse(String s, out MacAddress resultMac)
        {
            MacAddress t = new MacAddress();
            if (t.ConvertFromString(s))
            {
                resultMac = t;
                return true;
            }

            resultMac = null;
            return false;
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            this.ConvertFromString(reader.ReadString());
        }

        public void WriteXml(XmlWriter writer)
        {
            // The separator-free form still passes CheckStringFormat, so ReadXml can read back
            // what this writes.
            writer.WriteString(this.ToStringWithoutSeparator());
        }

        public override Boolean Equals(Object obj)
        {
            MacAddress mac = obj as MacAddress;
            if (mac == null)
            {
                return false;
            }

            return this.Equals(mac);
        }

        public Boolean Equals(MacAddress other)
        {
            return this.i64 == other.i64;
        }
        
        public int CompareTo(MacAddress other)
        {
            // Uses unsigned numeric order, which for six-byte values is the same as comparing the
            // bytes from left to right.
            if (this.i64 < other.i64)
            {
                return -1;
            }
            else if (this.i64 > other.i64)
            {
                return 1;
            }
            return 0;
        }

        public int CompareTo(Object obj)
        {
            MacAddress mac = obj as MacAddress;
            if (mac == null)
            {
                // A null or non-MacAddress argument makes this instance compare as greater.
                return 1;
            }

            return CompareTo(mac);
        }
    }
}
