/*
 * Tests how Get_Settings decodes one Get reply into ConfigStatus and ConfigRange. Helper methods
 * build config items, config tags and channel-list contexts. Decode wraps them in a reply, raises
 * that reply through the socket's OnReceived, closes the get and returns it for checking. The
 * cases cover numbers of several byte lengths, text items, value rules, channel lists, and a reply
 * whose sender id differs from the node's MAC.
 */
using System;
using System.Collections.Generic;
using Garlatix.Landerex;
using VelteLor.Command;
using VelteLor.Utilities;
using Xunit;

namespace VelteLor.Tests
{
    /// <summary>
    /// Decoding of a Get reply's config values (Get_Settings), with replies built the way the
    /// wrapper builds them and delivered through the socket's Received event.
    /// </summary>
    public class GetSettingsTests
    {
        /// <summary>
        /// The node's MAC as six bytes, equal to the MacAddress string in Decode; replies sent with
        /// this id count as the node's own.
        /// </summary>
        static readonly byte[] Mac = { 0x02, 0x00, 0x00, 0x00, 0x00, 0x01 };

        /// <summary>
        /// Builds one config item from raw value bytes; the decoder chooses how to read them by the
        /// tag and item id.
        /// </summary>
        static LanderexConfigData Conf(uint confId, params byte[] data)
        {
            return new LanderexConfigData(new LanderexConfId(confId), data);
        }

        /// <summary>
        /// ASCII text plus one trailing NUL; the Strings test shows that the decoder drops exactly
        /// one trailing NUL.
        /// </summary>
        static LanderexConfigData Text(uint confId, string text)
        {
            return new LanderexConfigData(new LanderexConfId(confId), System.Text.Encoding.ASCII.GetBytes(text + "\0"));
        }

        /// <summary>
        /// Wraps items in a common-config tag under the given tag id, with the id's second part,
        /// the two numeric fields and the extra bytes all left at zero or empty.
        /// </summary>
        static LanderexGetData ConfigTag(uint tag, params LanderexConfigData[] items)
        {
            var id = new LanderexTagsId(tag, 0);
            return new LanderexGetData(id, 0, 0, new LanderexTagCommonConfig(id, new byte[0], items));
        }

        /// <summary>
        /// Puts the channel lists into a context tag with a fixed tag id, each list keyed by its
        /// config id.
        /// </summary>
        static LanderexGetData ListContext(params LanderexListContextData[] lists)
        {
            var id = new LanderexTagsId(0x202A01u, 0x20);
            return new LanderexGetData(id, 0, 0, new LanderexTagCommonContext(id, new byte[0], lists));
        }

        static LanderexListContextData List(uint confId, params string[] items)
        {
            return new LanderexListContextData(new LanderexConfId(confId), items);
        }

        /// <summary>Sends one Get reply (0x13) from hostId to a Get_Settings for the node 02:00:00:00:00:01.</summary>
        static Get_Settings Decode(byte[] hostId, params LanderexGetData[] tags)
        {
            // The socket is built on a zero handle; the reply is raised straight through
            // OnReceived, so nothing is read from a network.
            var socket = new LanderexSocket(IntPtr.Zero);
            var node = new NodeInfo { MACAddr = new MacAddress("02:00:00:00:00:01"), IPAddr = IPAddressV4.Parse("127.0.0.2") };
            // The Get_Settings is made for the node before the reply is raised, so that it is
            // listening when OnReceived runs.
            var get = new Get_Settings(null, socket, node, null);
            var response = new LanderexResponseData(socket, 0x7F000002, hostId, 0, 0, 0,
                (byte)LanderexDefines.Command.GetResponse, new byte[2], new LanderexGetResponse(new List<LanderexGetData>(tags)));
            socket.OnReceived(socket, new LanderexReceiveEventArgs(response));
            // The get is closed before its results are read.
            get.Close();
            return get;
        }

        [Fact]
        public void SystemAndNetworkValues_AreDecoded()
        {
            var get = Decode(Mac,
                ConfigTag(0x103C01u, Text(0x010101, "ap-01"), Text(0x020101, "secret")),
                ConfigTag(0xE02C01u, Conf(0x010101, 0, 0, 0, 30)),
                ConfigTag(0x302C01u, Conf(0x010101, 1), Conf(0x010201, 0x7F, 0, 0, 2),
                    Conf(0x010301, 0xFF, 0, 0, 0), Conf(0x010401, 0x7F, 0, 0, 1)));
            var s = get.ConfigStatus;

            Assert.Equal(Process_Status.Complete, get.Status);
            Assert.Equal("ap-01", s.HostName);
            Assert.Equal("secret", s.ToolPassword);
            Assert.Equal(30, s.LEDTimeout);
            // A one-byte value of 1 gives DHCP off; the last line of this test shows that 0 gives
            // DHCP on.
            Assert.False(s.DHCP);
            Assert.Equal("127.0.0.2", s.IPAddress.ToString());
            Assert.Equal("255.0.0.0", s.SubnetMask.ToString());
            Assert.Equal("127.0.0.1", s.DefaultGateway.ToString());

            Assert.True(Decode(Mac, ConfigTag(0x302C01u, Conf(0x010101, 0))).ConfigStatus.DHCP);
        }

        [Fact]
        public void WirelessValues_AreDecoded()
        {
            // Worked values: the bytes 0, 0, 5, 0xA0 give 5 × 256 + 160 = 1440; the single byte
            // 0xBF is read as a signed byte, 191 − 256 = −65; and 0xD4, 0x32 give 212 × 256 + 50 =
            // 54322.
            var get = Decode(Mac,
                ConfigTag(0x202C01u, Conf(0x010201, 0, 0, 0, 4), Conf(0x020201, 0, 0, 0, 2), Conf(0x020301, 0, 0, 0, 1),
                    Text(0x020601, "6"), Text(0x020701, "44"), Text(0x020401, "52"), Text(0x020501, "100")),
                ConfigTag(0x203C01u, Text(0x020101, "office"), Conf(0x030101, 0, 0, 0, 0), Conf(0x050101, 0, 0, 0, 1),
                    Text(0x050201, "PreShared1"), Conf(0x050301, 0, 0, 5, 0xA0)),
                ConfigTag(0x203C02u, Conf(0x010101, 0, 0, 0, 0)),
                ConfigTag(0xE02C02u, Text(0x010101, "B"), Conf(0x010201, 0, 0, 0, 3), Conf(0x010301, 0xBF),
                    Conf(0x020101, 0, 0, 0xD4, 0x32), Conf(0x020201, 0, 0, 0xD4, 0x35)));
            var s = get.ConfigStatus;

            Assert.Equal(Wireless_Mode._11A, s.WirelessMode);
            Assert.Equal(ChannelBand._40MHz, s.ChannelBand);
            Assert.Equal(ExChannel.Upper, s.ExChannel);
            Assert.Equal("6", s.WirelessChannel24);
            Assert.Equal("44", s.WirelessChannel5);
            Assert.Equal("52", s.DFSChannel53);
            Assert.Equal("100", s.DFSChannel56);
            Assert.Equal("office", s.SSID);
            Assert.Equal(NetworkAuth.OPEN, s.NetworkAuth);
            Assert.Equal(Encryption.AES, s.Encryption);
            Assert.Equal("PreShared1", s.EncryptionKey);
            Assert.Equal(1440, s.GroupKeyUpdateInterval);
            Assert.Equal(StealthMode.ENABLE, s.StealthMode);
            Assert.Equal("B", s.WDSGroupID);
            Assert.Equal(3, s.HopCount);
            Assert.Equal(-65, s.Threshold);
            Assert.Equal(54322, s.FilterStartPort);
            Assert.Equal(54325, s.FilterEndPort);
        }

        [Fact]
        public void ValueRules_ElevenGShownAsElevenNA_ZeroWidthIs20MHz()
        {
            // A stored 11g (1) is shown as 11n/a; a 20 MHz width stays 0.
            var s = Decode(Mac,
                ConfigTag(0x202C01u, Conf(0x010201, 0, 0, 0, 1), Conf(0x020201, 0, 0, 0, 0))).ConfigStatus;
            Assert.Equal(Wireless_Mode._11NA, s.WirelessMode);
            Assert.Equal(ChannelBand._20MHz, s.ChannelBand);
        }

        [Fact]
        public void Numbers_ZeroOneTwoOrLastFourBytesBigEndian_TheReplyStaysAsItWas()
        {
            // No bytes give 0, a single byte gives its own value, and with six bytes only the last
            // four count, so 9, 9, 0, 0, 0, 20 gives 20.
            Assert.Equal(0, Decode(Mac, ConfigTag(0xE02C01u, Conf(0x010101))).ConfigStatus.LEDTimeout);
            Assert.Equal(45, Decode(Mac, ConfigTag(0xE02C01u, Conf(0x010101, 45))).ConfigStatus.LEDTimeout);
            Assert.Equal(20, Decode(Mac, ConfigTag(0xE02C01u, Conf(0x010101, 9, 9, 0, 0, 0, 20))).ConfigStatus.LEDTimeout);
            // A 16-bit port number.
            Assert.Equal(54322, Decode(Mac, ConfigTag(0xE02C02u, Conf(0x020101, 0xD4, 0x32))).ConfigStatus.FilterStartPort);

            // The same array is compared after decoding, which shows that the decoder reads the
            // value bytes without changing them in the reply.
            byte[] value = { 0, 0, 0, 30 };
            Decode(Mac, ConfigTag(0xE02C01u, Conf(0x010101, value)));
            Assert.Equal(new byte[] { 0, 0, 0, 30 }, value);
        }

        [Fact]
        public void Strings_EachByteIsOneCharAndOneTrailingNulIsDropped()
        {
            // With "A", "B" and two NULs, only the last NUL is dropped and the other one stays in
            // the text.
            Assert.Equal("AB\0", Decode(Mac, ConfigTag(0x203C01u, Conf(0x020101, 0x41, 0x42, 0, 0))).ConfigStatus.SSID);
            Assert.Equal("AB", Decode(Mac, ConfigTag(0x203C01u, Conf(0x020101, 0x41, 0x42))).ConfigStatus.SSID);
            // The byte 0xE9 becomes the character U+00E9, so each byte maps to the character with
            // the same code, with no ASCII or UTF-8 decoding.
            Assert.Equal("\u00e9", Decode(Mac, ConfigTag(0x203C01u, Conf(0x020101, 0xE9, 0))).ConfigStatus.SSID);
        }

        [Fact]
        public void ChannelListContexts_FillTheRange()
        {
            // Each list is stored under its config id; ListCheck is true here because all four
            // lists are present and not empty.
            var get = Decode(Mac, ListContext(
                List(0x020601, "1", "6", "11"),
                List(0x020701, "36", "40"),
                List(0x020401, "52"),
                List(0x020501, "100", "104")));
            var r = get.ConfigRange;
            Assert.Equal(new[] { "1", "6", "11" }, r.ChannelList_24);
            Assert.Equal(new[] { "36", "40" }, r.ChannelList_5);
            Assert.Equal(new[] { "52" }, r.ChannelList_W53);
            Assert.Equal(new[] { "100", "104" }, r.ChannelList_W56);
            Assert.True(r.ListCheck());

            // One empty list is enough for ListCheck to be false, and so is one list left out
            // entirely (the next case).
            var partial = Decode(Mac, ListContext(List(0x020601, "1"), List(0x020701, "36"), List(0x020401, "52"), List(0x020501)));
            Assert.False(partial.ConfigRange.ListCheck());
            var missing = Decode(Mac, ListContext(List(0x020601, "1"), List(0x020701, "36"), List(0x020401, "52")));
            Assert.False(missing.ConfigRange.ListCheck());
        }

        [Fact]
        public void ReplyFromAnotherNode_IsIgnoredAndDefaultsStay()
        {
            // The sender id ends in 0x09 instead of 0x01, so the reply is not the node's own: the
            // status is not Complete, and the host name, SSID and channel list keep their
            // defaults.
            var get = Decode(new byte[] { 0x02, 0, 0, 0, 0, 0x09 },
                ConfigTag(0x103C01u, Text(0x010101, "other")),
                ConfigTag(0x203C01u, Text(0x020101, "other")));
            Assert.NotEqual(Process_Status.Complete, get.Status);
            Assert.Equal("", get.ConfigStatus.HostName);
            Assert.Equal("AP-415AN", get.ConfigStatus.SSID);
            Assert.Null(get.ConfigRange.ChannelList_24);
        }
    }
}
