/*
 * Tests Dialog_Config's value checks and request building on a dialog that is constructed but
 * never shown, with a null wrapper and a socket on a zero handle. NewDialog builds each dialog and
 * invokes the private Set_ConfigValue, which fills the controls from a NodeConfig_Status and a
 * fixed NodeConfig_Range. The tests then write control values, call private Check_ methods, Leave
 * handlers or Set_ConfigRequest by reflection, and read the controls or SetRequest back. Each
 * dialog is disposed through using at the end of its test.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Garlatix.Landerex;
using VelteLor.Command;
using VelteLor.Dialogs;
using VelteLor.Utilities;
using Xunit;

namespace VelteLor.Tests
{
    /// <summary>
    /// The value checks of Dialog_Config, reached by reflection on a dialog that is built but
    /// never shown (no wrapper is needed until the dialog loads).
    /// </summary>
    public class ConfigDialogTests
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Small channel lists in which 5 GHz channel 60 lacks its partner 64; the 40 MHz test
        /// below relies on this.
        /// </summary>
        static NodeConfig_Range Range()
        {
            return new NodeConfig_Range
            {
                ChannelList_24 = new[] { "1", "6", "11" },
                ChannelList_5 = new[] { "36", "40", "44", "48", "52", "56", "60" },
                ChannelList_W53 = new[] { "52", "56" },
                ChannelList_W56 = new[] { "100" },
            };
        }

        static Dialog_Config NewDialog(NodeConfig_Status status = null)
        {
            // A JP node, since the country decides which channels and bands the dialog allows.
            var node = new NodeInfo { MACAddr = new MacAddress("02:00:00:00:00:01"), CountryCode = "JP" };
            var dialog = new Dialog_Config(null, new LanderexSocket(IntPtr.Zero), node, status ?? new NodeConfig_Status(), Range());
            // The dialog never loads, so Set_ConfigValue is run by hand, and only then do the
            // controls hold the status values the tests read.
            Call(dialog, "Set_ConfigValue");
            return dialog;
        }

        static T Get<T>(Dialog_Config dialog, string field)
        {
            // GetField returns null for an unknown name, so a misspelt field fails here with a
            // NullReferenceException.
            return (T)typeof(Dialog_Config).GetField(field, Private).GetValue(dialog);
        }

        static object Call(Dialog_Config dialog, string method, params object[] args)
        {
            // Matching on both name and parameter count picks one overload, and Single throws when
            // none or more than one matches.
            var m = typeof(Dialog_Config).GetMethods(Private).Single(x => x.Name == method && x.GetParameters().Length == args.Length);
            return m.Invoke(dialog, args);
        }

        static bool Check(Dialog_Config dialog, string method, string box, string text)
        {
            Get<TextBox>(dialog, box).Text = text;
            // Each Check_ method is called with the single argument false, as in the tests below.
            return (bool)Call(dialog, method, false);
        }

        static void SetAddress(Dialog_Config dialog, string prefix, string address)
        {
            // The address must have four dotted parts, which go unparsed into the boxes prefix1 to
            // prefix4, so an out-of-range octet reaches the check as typed.
            var parts = address.Split('.');
            for (int i = 0; i < 4; i++)
            {
                Get<TextBox>(dialog, prefix + (i + 1)).Text = parts[i];
            }
        }

        [Fact]
        public void HostName_LettersDigitsAndInnerHyphens_OrEmpty()
        {
            using (var d = NewDialog())
            {
                // Letters, digits and inner hyphens pass, and an empty name is allowed. A hyphen
                // at either end, an underscore, a space or brackets fail.
                Assert.True(Check(d, "Check_HostName", "Text_HostName", "ap-01"));
                Assert.True(Check(d, "Check_HostName", "Text_HostName", ""));
                Assert.False(Check(d, "Check_HostName", "Text_HostName", "-ap"));
                Assert.False(Check(d, "Check_HostName", "Text_HostName", "ap-"));
                Assert.False(Check(d, "Check_HostName", "Text_HostName", "ap_01"));
                Assert.False(Check(d, "Check_HostName", "Text_HostName", "ap 01"));
                Assert.False(Check(d, "Check_HostName", "Text_HostName", "ap[1]"));
            }
        }

        [Fact]
        public void ToolPassword_LettersAndDigits_OrEmpty()
        {
            using (var d = NewDialog())
            {
                Assert.True(Check(d, "Check_ToolPass", "Text_ToolPass", "abc123"));
                Assert.True(Check(d, "Check_ToolPass", "Text_ToolPass", ""));
                Assert.False(Check(d, "Check_ToolPass", "Text_ToolPass", "abc-123"));
                // Only ASCII letters and digits count, so ä fails even though it is a letter.
                Assert.False(Check(d, "Check_ToolPass", "Text_ToolPass", "p\u00e4ss"));
            }
        }

        [Fact]
        public void Ssid_MustNotBeEmpty()
        {
            using (var d = NewDialog())
            {
                Assert.True(Check(d, "Check_SSID", "Text_SSID", "x"));
                // One character is enough, but an empty SSID fails.
                Assert.False(Check(d, "Check_SSID", "Text_SSID", ""));
            }
        }

        [Theory]
        [InlineData("", NetworkAuth.OPEN, true)]
        [InlineData("", NetworkAuth.WPA2_PSK, false)]
        [InlineData("1234567", NetworkAuth.WPA2_PSK, false)]
        [InlineData("12345678", NetworkAuth.WPA2_PSK, true)]
        [InlineData("zzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzz", NetworkAuth.WPA2_PSK, true)]   // 63 characters
        [InlineData("zzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzzz", NetworkAuth.WPA2_PSK, false)]  // 64, not hex
        [InlineData("0123456789abcdefABCDEF0123456789abcdefABCDEF0123456789abcdef0123", NetworkAuth.WPA2_PSK, true)]   // 64 hex digits
        public void EncryptionKey_EightTo63CharactersOr64HexDigits(string key, NetworkAuth auth, bool ok)
        {
            // A static check that needs no dialog. OPEN accepts an empty key, while WPA2_PSK needs
            // 8 to 63 characters of any kind or exactly 64 hex digits, so 64 z characters fail.
            Assert.Equal(ok, Dialog_Config.Check_EncryptionKey(key, auth));
        }

        [Fact]
        public void StaticAddress_MustParseAndNotBeBroadcastOrZero()
        {
            var status = new NodeConfig_Status { DHCP = false, IPAddress = IPAddressV4.Parse("192.168.0.10"),
                SubnetMask = IPAddressV4.Parse("255.255.255.0"), DefaultGateway = IPAddressV4.Parse("192.168.0.1") };
            using (var d = NewDialog(status))
            {
                // With a static address, the values from the status pass each check.
                Assert.True((bool)Call(d, "Check_IPAddress", false));
                Assert.True((bool)Call(d, "Check_Subnet", false));
                Assert.True((bool)Call(d, "Check_Gateway", false));

                // Each bad entry fails its own check: an octet of 256, the all-ones and all-zero
                // addresses, an empty last subnet field, and a gateway octet of 300.
                SetAddress(d, "Text_IP_", "192.168.0.256");
                Assert.False((bool)Call(d, "Check_IPAddress", false));
                SetAddress(d, "Text_IP_", "255.255.255.255");
                Assert.False((bool)Call(d, "Check_IPAddress", false));
                SetAddress(d, "Text_IP_", "0.0.0.0");
                Assert.False((bool)Call(d, "Check_IPAddress", false));
                Get<TextBox>(d, "Text_Subnet_4").Text = "";
                Assert.False((bool)Call(d, "Check_Subnet", false));
                Get<TextBox>(d, "Text_Gateway_1").Text = "300";
                Assert.False((bool)Call(d, "Check_Gateway", false));

                // With DHCP the address fields are not checked.
                Get<ComboBox>(d, "Combo_DHCP").SelectedIndex = 0;
                // Index 0 of Combo_DHCP turns DHCP on, and the address boxes are then not checked
                // at all, even with the bad values left in them.
                Assert.True((bool)Call(d, "Check_IPAddress", false));
                Assert.True((bool)Call(d, "Check_Subnet", false));
                Assert.True((bool)Call(d, "Check_Gateway", false));
            }
        }

        [Fact]
        public void StoredValuesOutOfRange_FallBackToDefaults()
        {
            // Each stored value just outside its range is replaced by a default when the controls
            // are filled. LEDTimeout 0 gives 60, interval 1441 gives 60, hop count 4 gives 1,
            // threshold -5 gives -65, and ports -1 and 65536 give 54322 and 54325.
            var status = new NodeConfig_Status { LEDTimeout = 0, GroupKeyUpdateInterval = 1441, HopCount = 4,
                Threshold = -5, FilterStartPort = -1, FilterEndPort = 65536 };
            using (var d = NewDialog(status))
            {
                Assert.Equal(60m, Get<NumericUpDown>(d, "Numeric_LEDTimeout").Value);
                Assert.Equal(60m, Get<NumericUpDown>(d, "Numeric_UpdateInterval").Value);
                Assert.Equal(1m, Get<NumericUpDown>(d, "Numeric_HopCnt").Value);
                Assert.Equal(-65m, Get<NumericUpDown>(d, "Numeric_Threshold").Value);
                Assert.Equal(54322m, Get<NumericUpDown>(d, "Numeric_FilterStart").Value);
                Assert.Equal(54325m, Get<NumericUpDown>(d, "Numeric_FilterEnd").Value);
            }

            // The edge values 1, 1440, 3, -100, 0 and 65535 are kept as they are, so each lies
            // inside its accepted range.
            status = new NodeConfig_Status { LEDTimeout = 1, GroupKeyUpdateInterval = 1440, HopCount = 3,
                Threshold = -100, FilterStartPort = 0, FilterEndPort = 65535 };
            using (var d = NewDialog(status))
            {
                Assert.Equal(1m, Get<NumericUpDown>(d, "Numeric_LEDTimeout").Value);
                Assert.Equal(1440m, Get<NumericUpDown>(d, "Numeric_UpdateInterval").Value);
                Assert.Equal(3m, Get<NumericUpDown>(d, "Numeric_HopCnt").Value);
                Assert.Equal(-100m, Get<NumericUpDown>(d, "Numeric_Threshold").Value);
                Assert.Equal(0m, Get<NumericUpDown>(d, "Numeric_FilterStart").Value);
                Assert.Equal(65535m, Get<NumericUpDown>(d, "Numeric_FilterEnd").Value);
            }
        }

        [Fact]
        public void FilterPorts_StartNotAboveEnd()
        {
            using (var d = NewDialog())
            {
                var start = Get<NumericUpDown>(d, "Numeric_FilterStart");
                var end = Get<NumericUpDown>(d, "Numeric_FilterEnd");

                // Leaving the start field with start above end pulls start down to end, so 60000
                // against 54325 becomes 54325.
                start.Value = 60000; end.Value = 54325;
                Call(d, "Numeric_FilterStart_Leave", d, EventArgs.Empty);
                Assert.Equal(54325m, start.Value);

                // A start already below end is left alone.
                start.Value = 0; end.Value = 100;
                Call(d, "Numeric_FilterStart_Leave", d, EventArgs.Empty);
                Assert.Equal(0m, start.Value);

                // Leaving the end field with end below start raises end to start, so 100 against
                // 200 becomes 200.
                start.Value = 200; end.Value = 100;
                Call(d, "Numeric_FilterEnd_Leave", d, EventArgs.Empty);
                Assert.Equal(200m, end.Value);
            }
        }

        [Fact]
        public void ChoosingCountryIDOrALegacyMode_Forces20MHz()
        {
            var status = new NodeConfig_Status { WirelessMode = Wireless_Mode._11NA, ChannelBand = ChannelBand._40MHz, WirelessChannel5 = "44" };
            using (var d = NewDialog(status))
            {
                var band = Get<ComboBox>(d, "Combo_ChannelBand");
                // The band combo's index equals the ChannelBand value.
                Assert.Equal((int)ChannelBand._40MHz, band.SelectedIndex);
                // 40 MHz on 11n/a offers only channels whose partner is offered (60 lacks 64).
                Assert.Equal(new[] { "36", "40", "44", "48", "52", "56" }, Get<ComboBox>(d, "Combo_Channel").Items.Cast<string>().ToArray());

                Get<ComboBox>(d, "Combo_WirelessMode").SelectedIndex = 3; // 11a
                // Choosing 11a forces 20 MHz and disables the band choice, and the channel list
                // returns to the full 5 GHz range list with 60 included.
                Assert.Equal((int)ChannelBand._20MHz, band.SelectedIndex);
                Assert.False(band.Enabled);
                Assert.Equal(Range().ChannelList_5, Get<ComboBox>(d, "Combo_Channel").Items.Cast<string>().ToArray());
            }

            status = new NodeConfig_Status { WirelessMode = Wireless_Mode._11NBG, ChannelBand = ChannelBand._20MHz };
            // The same forcing applies to an ID node when 11n/a is chosen, starting from _11NBG at
            // 20 MHz.
            var idNode = new NodeInfo { MACAddr = new MacAddress("02:00:00:00:00:02"), CountryCode = "ID" };
            using (var d = new Dialog_Config(null, new LanderexSocket(IntPtr.Zero), idNode, status, Range()))
            {
                Call(d, "Set_ConfigValue");
                Get<ComboBox>(d, "Combo_WirelessMode").SelectedIndex = 4; // 11n/a
                Assert.Equal((int)ChannelBand._20MHz, Get<ComboBox>(d, "Combo_ChannelBand").SelectedIndex);
                Assert.False(Get<ComboBox>(d, "Combo_ChannelBand").Enabled);
            }
        }

        static string[] Items(LanderexSetData block)
        {
            // BitConverter.ToString puts dashes between bytes, and removing them gives the same
            // upper-case hex as the expected strings.
            return block.ConfigList.Select(c => BitConverter.ToString(c.GetBinaryBytes()).Replace("-", "")).ToArray();
        }

        [Fact]
        public void SetRequest_HoldsEveryGroup_AddressesOnlyWhenStatic_KeyOnlyWithWpa2()
        {
            var status = new NodeConfig_Status { DHCP = false, IPAddress = IPAddressV4.Parse("127.0.0.2"),
                SubnetMask = IPAddressV4.Parse("255.0.0.0"), DefaultGateway = IPAddressV4.Parse("127.0.0.1"),
                NetworkAuth = NetworkAuth.WPA2_PSK, EncryptionKey = "PreSharedKey", GroupKeyUpdateInterval = 60 };
            using (var d = NewDialog(status))
            {
                // Set_ConfigRequest rebuilds SetRequest from the current controls, so it is called
                // again after the controls change below.
                Call(d, "Set_ConfigRequest");
                var blocks = d.SetRequest.SetDataList;
                // Seven blocks in a fixed order. 0x203C0130, for example, puts 0x30 (48) after
                // 0x203C01, the tag pair used for the SSID request in CommandTests.
                Assert.Equal(new uint[] { 0x103C0100, 0xE02C0100, 0x302C0100, 0x202C0120, 0x203C0130, 0x203C0230, 0xE02C0220 },
                    blocks.Select(b => b.TagsId.TagsData).ToArray());
                Assert.Equal(new[] { "0000000101010004" + "00000001", "0000000102010004" + "7F000002",
                    "0000000103010004" + "FF000000", "0000000104010004" + "7F000001" }, Items(blocks[2]));
                // With WPA2_PSK, block 4 holds the SSID item, auth 3, encryption 1, the key
                // "PreSharedKey" plus its NUL as 13 (0x0D) bytes, and the interval 60 as 0x3C.
                Assert.Equal(new[] { "0000000201010009" + "41502D343135414E00",
                    "0000000301010004" + "00000003", "0000000501010004" + "00000001",
                    "000000050201000D" + "5072655368617265644B657900", "0000000503010004" + "0000003C" }, Items(blocks[4]));

                Get<ComboBox>(d, "Combo_DHCP").SelectedIndex = 0;
                Get<ComboBox>(d, "Combo_NetworkAuth").SelectedIndex = 0;
                Call(d, "Set_ConfigRequest");
                blocks = d.SetRequest.SetDataList;
                // With DHCP on, only the DHCP item remains, now 0. With auth index 0 the auth
                // value is 0, and the encryption, key and interval items are left out.
                Assert.Equal(new[] { "0000000101010004" + "00000000" }, Items(blocks[2]));
                Assert.Equal(new[] { "0000000201010009" + "41502D343135414E00",
                    "0000000301010004" + "00000000" }, Items(blocks[4]));
            }
        }
    }
}
