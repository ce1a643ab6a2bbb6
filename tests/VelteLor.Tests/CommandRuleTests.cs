/*
 * Pins the byte layout of set requests and the response-code mapping without a device. Each
 * Get_ConfData_ helper of Set_Settings yields one item, which the tests compare as a hex dump: a
 * 6-byte ConfId, a 2-byte big-endian length, then the data. Numbers and flags are 4-byte
 * big-endian ints, addresses are four octets with the first octet first, text is NUL-terminated
 * UTF-8 and list values are NUL-terminated ASCII. LanderexSetData puts a 4-byte item count before
 * its items, and BaseDialog maps each response code to a node status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garlatix.Landerex;
using VelteLor.Command;
using VelteLor.Dialogs;
using Xunit;
using static Garlatix.Landerex.LanderexDefines;

namespace VelteLor.Tests
{
    /// <summary>Set request encodings (Set_Settings, LanderexSetData) and response codes.</summary>
    public class CommandRuleTests
    {
        /// <summary>
        /// Writes two upper-case hex digits per byte with no separator, so expected values can be
        /// plain concatenated literals.
        /// </summary>
        static string Hex(byte[] bytes)
        {
            return string.Concat(bytes.Select(b => b.ToString("X2")));
        }

        // ConfId (6 bytes) + big-endian length (2 bytes) + data.
        static string Hex(LanderexConfigData data)
        {
            return Hex(data.GetBinaryBytes());
        }

        [Fact]
        public void NumberItems_AreBigEndianInt32UnderTheirConfIds()
        {
            // 60 is 0x3C, written as the four bytes 00 00 00 3C after the length 0004.
            Assert.Equal("000000010101" + "0004" + "0000003C", Hex(Set_Settings.Get_ConfData_LedTimeout(60)));
            Assert.Equal("000000010201" + "0004" + "00000005", Hex(Set_Settings.Get_ConfData_WirelessMode(5)));
            Assert.Equal("000000020201" + "0004" + "00000001", Hex(Set_Settings.Get_ConfData_ChannelWidth(1)));
            Assert.Equal("000000020301" + "0004" + "00000001", Hex(Set_Settings.Get_ConfData_ExChannel(1)));
            Assert.Equal("000000030101" + "0004" + "00000003", Hex(Set_Settings.Get_ConfData_NetworkAuth(3)));
            Assert.Equal("000000050101" + "0004" + "00000001", Hex(Set_Settings.Get_ConfData_Encryption(1)));
            // 1440 is 0x5A0.
            Assert.Equal("000000050301" + "0004" + "000005A0", Hex(Set_Settings.Get_ConfData_WpaInterval(1440)));
            // Shares its ConfId with WirelessMode above, so a ConfId on its own does not name a
            // single setting.
            Assert.Equal("000000010201" + "0004" + "00000003", Hex(Set_Settings.Get_ConfData_HopCnt(3)));
            // Negative values are two's complement, so -65 becomes FFFFFFBF.
            Assert.Equal("000000010301" + "0004" + "FFFFFFBF", Hex(Set_Settings.Get_ConfData_Threshold(-65)));
            // Ports above 32767 still fit the 4-byte field: 54322 is 0xD432.
            Assert.Equal("000000020101" + "0004" + "0000D432", Hex(Set_Settings.Get_ConfData_StartPort(54322)));
            Assert.Equal("000000020201" + "0004" + "0000D435", Hex(Set_Settings.Get_ConfData_EndPort(54325)));
        }

        [Fact]
        public void FlagItems_AreInverted_TrueSendsZero()
        {
            // DHCP: 0 = DHCP client on, 1 = static. Stealth: 0 = stealth on, 1 = off.
            Assert.Equal("000000010101" + "0004" + "00000000", Hex(Set_Settings.Get_ConfData_DHCP(true)));
            // false sends 1, the opposite of a direct bool-to-int mapping.
            Assert.Equal("000000010101" + "0004" + "00000001", Hex(Set_Settings.Get_ConfData_DHCP(false)));
            Assert.Equal("000000010101" + "0004" + "00000000", Hex(Set_Settings.Get_ConfData_Stealth(true)));
            Assert.Equal("000000010101" + "0004" + "00000001", Hex(Set_Settings.Get_ConfData_Stealth(false)));
        }

        [Fact]
        public void AddressItems_AreFourBytesFirstOctetFirst()
        {
            Assert.Equal("000000010201" + "0004" + "7F000002", Hex(Set_Settings.Get_ConfData_IPAddr(0x7F000002)));
            Assert.Equal("000000010301" + "0004" + "FF000000", Hex(Set_Settings.Get_ConfData_Netmask(0xFF000000)));
            Assert.Equal("000000010401" + "0004" + "C0A80001", Hex(Set_Settings.Get_ConfData_Gateway(0xC0A80001)));
        }

        [Fact]
        public void TextItems_AreUtf8WithOneNul()
        {
            // The length counts the NUL: "host" is four bytes plus one, giving 0005.
            Assert.Equal("000000010101" + "0005" + "686F737400", Hex(Set_Settings.Get_ConfData_HostName("host")));
            // A NUL already at the end of the input is not doubled.
            Assert.Equal("000000010101" + "0005" + "686F737400", Hex(Set_Settings.Get_ConfData_HostName("host\0")));
            Assert.Equal("000000020101" + "0004" + "70617300", Hex(Set_Settings.Get_ConfData_ToolPassword("pas")));
            // An empty password still sends the single NUL, so the length is 1.
            Assert.Equal("000000020101" + "0001" + "00", Hex(Set_Settings.Get_ConfData_ToolPassword("")));
            // The length counts bytes, not characters: é is C3 A9 in UTF-8, so two characters take
            // four bytes with the NUL.
            Assert.Equal("000000020101" + "0004" + "C3A97800", Hex(Set_Settings.Get_ConfData_SSID("\u00e9x")));
            // Eight key characters plus the NUL give a length of 9.
            Assert.Equal("000000050201" + "0009" + "313233343536373800", Hex(Set_Settings.Get_ConfData_EncryptionKey("12345678")));
        }

        [Fact]
        public void ListItems_AreAsciiWithOneNul()
        {
            Assert.Equal("000000020601" + "0003" + "313100", Hex(Set_Settings.Get_ConfData_Channel24("11")));
            Assert.Equal("000000020701" + "0003" + "333600", Hex(Set_Settings.Get_ConfData_Channel5("36")));
            Assert.Equal("000000020401" + "0003" + "343000", Hex(Set_Settings.Get_ConfData_DFSChannel53("40")));
            // As with text, a trailing NUL in the input stays the only one.
            Assert.Equal("000000020501" + "0004" + "31303000", Hex(Set_Settings.Get_ConfData_DFSChannel56("100\0")));
            Assert.Equal("000000010101" + "0002" + "5A00", Hex(Set_Settings.Get_ConfData_GroupID("Z")));
        }

        [Fact]
        public void SetBlock_IsCountThenItems_AndDataSizeMatches()
        {
            // The verified example of landerex-standin.md section 5.3.
            var block = new LanderexSetData(new LanderexTagsId(0x202C01u, 0x20), new[]
            {
                Set_Settings.Get_ConfData_WirelessMode(5),
                Set_Settings.Get_ConfData_Channel24("11"),
                Set_Settings.Get_ConfData_HostName("host"),
            });
            byte[] binary = block.GetBinaryData();
            // The 4 count bytes plus items of 12, 11 and 13 bytes give 40, which DataSize must
            // match.
            Assert.Equal("00000003" + "000000010201000400000005" + "0000000206010003313100" + "0000000101010005686F737400", Hex(binary));
            Assert.Equal((uint)binary.Length, block.DataSize);

            // With no items the block is just a zero count, so DataSize is 4.
            var empty = new LanderexSetData(new LanderexTagsId(0x202C01u, 0x20), new LanderexConfigData[0]);
            Assert.Equal("00000000", Hex(empty.GetBinaryData()));
            Assert.Equal(4u, empty.DataSize);
        }

        [Fact]
        public void ResponseCode_MapsToNodeStatus()
        {
            Assert.Equal(NodeStatus.Complete, BaseDialog.GetStatus_FromResponsecode(ResponseErrorCode.Success));
            Assert.Equal(NodeStatus.DeviceBusy, BaseDialog.GetStatus_FromResponsecode(ResponseErrorCode.DeviceBusy));
            Assert.Equal(NodeStatus.InternalErr, BaseDialog.GetStatus_FromResponsecode(ResponseErrorCode.InternalError));
            Assert.Equal(NodeStatus.Fail, BaseDialog.GetStatus_FromResponsecode(ResponseErrorCode.PermissionDenied));
            Assert.Equal(NodeStatus.Fail, BaseDialog.GetStatus_FromResponsecode(ResponseErrorCode.UnsupportedCommand));
            // A code with no mapping of its own, here 0xFFFF, falls to Fail like PermissionDenied
            // and UnsupportedCommand.
            Assert.Equal(NodeStatus.Fail, BaseDialog.GetStatus_FromResponsecode((ResponseErrorCode)0xFFFFu));
        }
    }
}
