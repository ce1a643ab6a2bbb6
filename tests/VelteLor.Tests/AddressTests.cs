/*
 * Checks the IPv4 and MAC address value types. It covers parsing from text and what parsing
 * rejects, conversions to and from numbers, byte arrays, System.Net.IPAddress and XML, and
 * equality and ordering by numeric value. IPv4 addresses are held as a 32-bit value with the first
 * octet in the top byte, and MAC addresses as a 48-bit value read through i64.
 */
using System.IO;
using System.Net;
using System.Xml.Serialization;
using VelteLor.Utilities;
using Xunit;

namespace VelteLor.Tests
{
    public class AddressTests
    {
        [Theory]
        [InlineData("127.0.0.2", 0x7F000002u)]
        [InlineData("192.168.1.10", 0xC0A8010Au)]
        [InlineData("0.0.0.0", 0u)]
        [InlineData("255.255.255.255", 0xFFFFFFFFu)]
        public void IPv4_ParsesDottedTextWithFirstOctetOnTop(string text, uint value)
        {
            Assert.True(IPAddressV4.TryParse(text, out IPAddressV4 ip));
            Assert.Equal(value, ip.Address);
            Assert.Equal(text, ip.ToString());
            Assert.Equal(value, IPAddressV4.Parse(text).Address);
        }

        /// <summary>
        /// The rejected forms include too few or too many parts, an octet over 255, a leading zero,
        /// letters, a leading space and an empty part.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("1.2.3")]
        [InlineData("1.2.3.4.5")]
        [InlineData("256.1.1.1")]
        [InlineData("01.2.3.4")]
        [InlineData("a.b.c.d")]
        [InlineData(" 1.2.3.4")]
        [InlineData("1..2.3")]
        public void IPv4_RejectsMalformedText(string text)
        {
            Assert.False(IPAddressV4.IsValidFormat(text));
            Assert.False(IPAddressV4.TryParse(text, out IPAddressV4 ip));
            Assert.Null(ip);

            var kept = new IPAddressV4(0x01020304);
            Assert.False(kept.ConvertFromString(text));
            Assert.Equal(0x01020304u, kept.Address);
        }

        [Fact]
        public void IPv4_ConvertsToAndFromSystemIPAddress()
        {
            Assert.Equal(0x0A010203u, new IPAddressV4(IPAddress.Parse("10.1.2.3")).Address);
            Assert.Equal(IPAddress.Parse("10.1.2.3"), new IPAddressV4(0x0A010203).ToIPAddress());
            // An IPv6 address gives 0 when wrapped, while Parse returns null for IPv6 text instead
            // of throwing.
            Assert.Equal(0u, new IPAddressV4(IPAddress.IPv6Loopback).Address);
            Assert.Null(IPAddressV4.Parse("::1"));
        }

        [Fact]
        public void IPv4_EqualityAndOrderFollowTheNumericValue()
        {
            var a = IPAddressV4.Parse("10.0.0.1");
            var same = new IPAddressV4(0x0A000001);
            var b = IPAddressV4.Parse("9.255.255.255");

            Assert.True(a.Equals(same));
            Assert.True(a.Equals((object)same));
            Assert.False(a.Equals(b));
            Assert.False(a.Equals((object)"10.0.0.1"));
            Assert.False(a.Equals((object)null));
            Assert.Equal(a.GetHashCode(), same.GetHashCode());

            Assert.Equal(0, a.CompareTo(same));
            Assert.True(b.CompareTo(a) < 0);
            Assert.True(a.CompareTo(b) > 0);
            Assert.True(a.CompareTo((object)b) > 0);
            // Null and objects of other types compare as smaller than any address, returning 1
            // rather than throwing.
            Assert.Equal(1, a.CompareTo((object)null));
            Assert.Equal(1, a.CompareTo((object)"x"));
        }

        [Fact]
        public void IPv4_SubnetRules()
        {
            var ip = IPAddressV4.Parse("192.168.1.10");
            var mask = IPAddressV4.Parse("255.255.255.0");

            Assert.Equal("192.168.1.255", ip.GetBroadcastAddress(mask).ToString());
            Assert.Equal("192.168.1.0", ip.GetNetworkAddress(mask).ToString());
            // The broadcast address fills the host bits with ones: 0x7F000002 with mask 0xFF000000
            // gives 0x7FFFFFFF.
            Assert.Equal(0x7FFFFFFFu, IPAddressV4.Parse("127.0.0.2").GetBroadcastAddress(IPAddressV4.Parse("255.0.0.0")).Address);

            Assert.True(ip.IsInNetwork(IPAddressV4.Parse("192.168.1.200"), mask));
            Assert.False(ip.IsInNetwork(IPAddressV4.Parse("192.168.2.10"), mask));

            // Range bounds are inclusive, and a range given high-then-low contains nothing.
            Assert.True(ip.IsInRange(IPAddressV4.Parse("192.168.1.10"), IPAddressV4.Parse("192.168.1.10")));
            Assert.True(ip.IsInRange(IPAddressV4.Parse("192.168.1.1"), IPAddressV4.Parse("192.168.1.20")));
            Assert.False(ip.IsInRange(IPAddressV4.Parse("192.168.1.11"), IPAddressV4.Parse("192.168.1.20")));
            Assert.False(ip.IsInRange(IPAddressV4.Parse("192.168.1.20"), IPAddressV4.Parse("192.168.1.1")));
        }

        /// <summary>
        /// Colons, dashes, spaces, no separator and even mixed separators all give the same value;
        /// output is upper case with colons, or twelve bare digits.
        /// </summary>
        [Theory]
        [InlineData("00:1A:2B:3C:4D:5E")]
        [InlineData("00-1a-2b-3c-4d-5e")]
        [InlineData("001A2B3C4D5E")]
        [InlineData("00 1A 2B 3C 4D 5E")]
        [InlineData("00:1A-2B 3C4D5E")]
        public void Mac_ParsesEachSeparatorForm(string text)
        {
            Assert.True(MacAddress.TryParse(text, out MacAddress mac));
            Assert.Equal(0x001A2B3C4D5EUL, mac.i64);
            Assert.Equal("00:1A:2B:3C:4D:5E", mac.ToString());
            Assert.Equal("001A2B3C4D5E", mac.ToStringWithoutSeparator());
        }

        /// <summary>
        /// Rejected: five or seven octets, a non-hex digit, eleven digits, a doubled separator and
        /// a trailing one.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("00:1A:2B:3C:4D")]
        [InlineData("00:1A:2B:3C:4D:5E:6F")]
        [InlineData("0G:1A:2B:3C:4D:5E")]
        [InlineData("001A2B3C4D5")]
        [InlineData("00::1A:2B:3C:4D:5E")]
        [InlineData("00:1A:2B:3C:4D:5E:")]
        public void Mac_RejectsMalformedText(string text)
        {
            Assert.False(MacAddress.TryParse(text, out MacAddress mac));
            Assert.Null(mac);
        }

        [Fact]
        public void Mac_ByteArrayIsNetworkOrderAtTheOffset()
        {
            var mac = new MacAddress();
            // Six bytes are read from offset 1 with the first byte on top; the 0xEE bytes on
            // either side are ignored.
            mac.ConvertFromByteArray(new byte[] { 0xEE, 0x02, 0x00, 0x00, 0x00, 0x00, 0x01, 0xEE }, 1);
            Assert.Equal("02:00:00:00:00:01", mac.ToString());

            var buffer = new byte[8];
            // Only the low 48 bits are written, as six bytes from offset 2; the 0xFFFF above them
            // is dropped, and bytes 0 and 1 stay zero.
            new MacAddress(0xFFFF_0A1B2C3D4E5FUL).ConvertToByteArray(buffer, 2);
            Assert.Equal(new byte[] { 0, 0, 0x0A, 0x1B, 0x2C, 0x3D, 0x4E, 0x5F }, buffer);
        }

        [Fact]
        public void Mac_EqualityAndOrderFollowTheNumericValue()
        {
            var a = new MacAddress("02:00:00:00:00:01");
            var same = new MacAddress(0x020000000001UL);
            // 0x01FFFFFFFFFF is below 0x020000000001, so b sorts first.
            var b = new MacAddress("01:FF:FF:FF:FF:FF");

            Assert.True(a.Equals(same));
            Assert.True(a.Equals((object)same));
            Assert.False(a.Equals(b));
            Assert.False(a.Equals((object)"02:00:00:00:00:01"));
            Assert.Equal(a.GetHashCode(), same.GetHashCode());
            Assert.Equal(0, a.CompareTo(same));
            Assert.True(b.CompareTo(a) < 0);
            Assert.True(a.CompareTo((object)b) > 0);
            Assert.Equal(1, a.CompareTo((object)null));
        }

        [Fact]
        public void Xml_WritesTextFormAndReadsItBack()
        {
            var ipSer = new XmlSerializer(typeof(IPAddressV4));
            var sw = new StringWriter();
            ipSer.Serialize(sw, IPAddressV4.Parse("10.20.30.40"));
            Assert.Contains(">10.20.30.40<", sw.ToString());
            var ip = (IPAddressV4)ipSer.Deserialize(new StringReader(sw.ToString()));
            Assert.Equal(0x0A141E28u, ip.Address);

            var macSer = new XmlSerializer(typeof(MacAddress));
            sw = new StringWriter();
            macSer.Serialize(sw, new MacAddress("02:00:00:00:00:0A"));
            // IPv4 is written as dotted text and MAC as twelve hex digits without separators, and
            // both read back to the same value.
            Assert.Contains(">02000000000A<", sw.ToString());
            var mac = (MacAddress)macSer.Deserialize(new StringReader(sw.ToString()));
            Assert.Equal(0x02000000000AUL, mac.i64);
        }
    }
}
