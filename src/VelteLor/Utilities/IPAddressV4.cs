/*
 * Holds an IPv4 address as a 32-bit unsigned number with the first octet in the high byte. It
 * converts that number to and from dotted text, System.Net.IPAddress and XML element text. Because
 * the value is one integer, comparison, range checks and subnet arithmetic are plain unsigned
 * integer operations. Text input passes through IsValidFormat before ConvertFromString builds the
 * number, and both TryParse and ReadXml rely on that path.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

//http://msdn.microsoft.com/en-us/library/s5x7e2a8%28v=VS.80%29.aspx

namespace VelteLor.Utilities
{
    public class IPAddressV4 : IEquatable<IPAddressV4>, IComparable<IPAddressV4>, IComparable, IXmlSerializable
    {
        protected uint myIpAddr;
        private static Regex checkRegex;

        public uint Address
        {
            get
            {
                return myIpAddr;
            }
            set
            {
                myIpAddr = value;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// デフォルトコンストラクタ
        /// </summary>
        public IPAddressV4()
        {
            myIpAddr = 0;
        }

        public IPAddressV4(uint ui)
        {
            myIpAddr = ui;
        }

        public IPAddressV4(IPAddress ip)
        {
            // A non-IPv4 address, such as an IPv6 one, leaves the value at zero.
            if (ip.AddressFamily == AddressFamily.InterNetwork)
            {
                byte[] inIp = ip.GetAddressBytes();
                // Shifting the first octet left by 24 in int arithmetic gives a negative sum once
                // that octet is 128 or more. Masking the widened sum with 0xffffffff restores the
                // 32-bit pattern before the cast.
                long net = (inIp[3]) + (inIp[2] << 8) + (inIp[1] << 16) + (inIp[0] << 24);
                myIpAddr = (uint)(net & 0xffffffff);
            }
            else
            {
                myIpAddr = 0;
            }
        }

        public static IPAddressV4 Parse(string s)
        {
            // IPAddress.Parse throws on unparsable text, and null is returned only for text that
            // parses to a non-IPv4 address.
            IPAddress ip = IPAddress.Parse(s);
            if (ip.AddressFamily == AddressFamily.InterNetwork)
            {
                return new IPAddressV4(ip);
            }

            return null;
        }

        public static Boolean IsValidFormat(String s)
        {
            if (String.IsNullOrEmpty(s))
            {
                return false;
            }

            // The regex is built once on first use and shared by all instances.
            if (checkRegex == null)
            {
                checkRegex = new Regex(@"^(([1-9]?[0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\.){3}([1-9]?[0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$");
            }
            return checkRegex.IsMatch(s);
        }

        public Boolean ConvertFromString(String s)
        {
            //IPAddressやMacAddressと違って
            //TryParse()のエラーチェックよりも
            //フォーマットのチェックを先に入れるようにした。
            if (!IsValidFormat(s))
            {
                // On failure the stored value is left as it was.
                return false;
            }

            Char[] sep = { '.' };
            String[] octets = s.Split(sep, 4);

            uint n = 0;
            uint t = 0;
            for (int i = 0; i <= 3; ++i)
            {
                t = Convert.ToUInt32(octets[i]);
                n <<= 8;
                n += t;
            }
            myIpAddr = n;

            return true;
        }

        /// <summary>
        /// IPAddress構造体のstatic TryParse相当のメソッド。
        /// こちらはstatic。
        /// </summary>
        /// <param name="s"></param>
        /// <param name="ipv4"></param>
        public static bool TryParse(String s, out IPAddressV4 ipv4)
        {
            ipv4 = new IPAddressV4();
            if (ipv4.ConvertFromString(s))
            {
                return true;
            }
            else
            {
                ipv4 = null;
                return false;
            }
        }

        public int CompareTo(IPAddressV4 other)
        {
            if (this.myIpAddr < other.myIpAddr)
            {
                return -1;
            }
            else if (other.myIpAddr < this.myIpAddr)
            {
                return 1;
            }
            return 0;
        }

        public int CompareTo(Object o)
        {
            IPAddressV4 ipv4 = o as IPAddressV4;
            if (ipv4 == null)
            {
                // A null or non-IPv4 argument makes this instance compare as greater.
                return 1;
            }

            return this.CompareTo(ipv4);
        }

        public bool Equals(IPAddressV4 other)
        {
            return myIpAddr == other.myIpAddr;
        }

        public override bool Equals(object comparand)
        {
            IPAddressV4 ipv4 = comparand as IPAddressV4;
            if (ipv4 == null)
            {
                return false;
            }
            return this.Equals(ipv4);
        }

        public override int GetHashCode()
        {
            // Equal addresses give equal hashes, which keeps this consistent with Equals.
            return (int)myIpAddr;
        }

        /// <summary>
        /// startAddr以上、endAddr以下であるか
        /// </summary>
        /// <param name="startAddr"></param>
        /// <param name="endAddr"></param>
        /// <returns></returns>
        public bool IsInRange(IPAddressV4 startAddr, IPAddressV4 endAddr)
        {
            bool isInRange = false;
            if (startAddr.myIpAddr <= myIpAddr && myIpAddr <= endAddr.myIpAddr)
            {
                isInRange = true;
            }
            return isInRange;
        }

        /// <summary>
        /// 自身がsubnetマスクをかけてbaseAddrと合致するか
        /// </summary>
        /// <param name="baseAddr"></param>
        /// <param name="netmaskAddr"></param>
        /// <returns></returns>
        public bool IsInNetwork(IPAddressV4 baseAddr, IPAddressV4 netmaskAddr)
        {
            bool isInNetwork = false;
            if ((baseAddr.myIpAddr & netmaskAddr.myIpAddr) == (myIpAddr & netmaskAddr.myIpAddr))
            {
                isInNetwork = true;
            }
            return isInNetwork;
        }

        /// <summary>
        /// 自身のアドレスにサブネットマスクをかけたネットワーク部分を取り出す
        /// </summary>
        /// <param name="subnetmask"></param>
        /// <returns></returns>
        public IPAddressV4 GetNetworkAddress(IPAddressV4 subnetmask)
        {
            return new IPAddressV4(this.myIpAddr & subnetmask.myIpAddr);
        }

        /// <summary>
        /// 自身のアドレスのブロードキャストアドレスを取り出す
        /// </summary>
        /// <param name="subnetmask"></param>
        /// <returns></returns>
        public IPAddressV4 GetBroadcastAddress(IPAddressV4 subnetmask)
        {
            return new IPAddressV4((this.myIpAddr | (~subnetmask.myIpAddr)) & 0xffffffff);
        }

        /// <summary>
        /// obj.ToString()の内容を文字列にしたものを返す。
        /// </summary>
        /// <returns>文字列データ</returns>
        public override String ToString()
        {
            return String.Format(
                "{0}.{1}.{2}.{3}",
                (myIpAddr & 0xff000000) >> 24,
                (myIpAddr & 0x00ff0000) >> 16,
                (myIpAddr & 0x0000ff00) >> 8,
                (myIpAddr & 0x000000ff));
        }

        /// <summary>
        /// System.Net.IPAddressに変換する
        /// </summary>
        /// <returns></returns>
        public IPAddress ToIPAddress()
        {
            // Bytes go out high byte first, which is the network order that the IPAddress
            // byte-array constructor expects.
            return new IPAddress(new byte[] {
                (byte)((myIpAddr & 0xff000000) >> 24),
                (byte)((myIpAddr & 0x00ff0000) >> 16),
                (byte)((myIpAddr & 0x0000ff00) >> 8),
                (byte)( myIpAddr & 0x000000ff)});
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Text that fails the format check leaves the address unchanged, which is zero for a
            // freshly created instance.
            String s = reader.ReadString();
            this.ConvertFromString(s);
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteString(this.ToString());
        }
    }
}
