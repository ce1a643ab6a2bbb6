/*
 * Checks the channel and address helpers of Config_Utilities against the static channel tables and
 * small hand-made lists. The areas covered are which 5 GHz channels can run at 40 MHz, on which
 * side a 2.4 GHz channel can extend, which primary channels each country offers instead of a DFS
 * channel, which channels count as DFS, and how address fields are joined and tested. The only
 * shared state is two read-only lists of every 2.4 and 5 GHz channel, so the tests run in any
 * order.
 */
using System.Linq;
using VelteLor.Command;
using VelteLor.Dialogs.DialogItems;
using VelteLor.Utilities;
using Xunit;

namespace VelteLor.Tests
{
    /// <summary>Channel rules of Config_Utilities (band, country, 40 MHz extension channel).</summary>
    public class ChannelRuleTests
    {
        static readonly string[] All24 = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13" };
        /// <summary>
        /// Takes the first column of each row of the Channel5 table, in table order; the 40 MHz
        /// expectation below is derived from it.
        /// </summary>
        static readonly string[] All5 = Enumerable.Range(0, Config_Utilities.Channel5.GetLength(0))
            .Select(i => Config_Utilities.Channel5[i, 0]).ToArray();

        [Fact]
        public void FortyMHzList_KeepsOnlyChannelsWhosePartnerIsOffered()
        {
            // With every 5 GHz channel offered, only 140 and 165 drop out, so each other channel
            // in the table has its partner there.
            Assert.Equal(All5.Where(c => c != "140" && c != "165").ToArray(), Config_Utilities.Get_NA40Mhz_ChannelList(All5));
            Assert.Equal(new[] { "36", "40" }, Config_Utilities.Get_NA40Mhz_ChannelList(new[] { "36", "40", "44" }));
            // Input order is kept (48 before 44), and 52 goes because its partner 56 is not in the
            // list.
            Assert.Equal(new[] { "48", "44" }, Config_Utilities.Get_NA40Mhz_ChannelList(new[] { "48", "44", "52" }));
            Assert.Empty(Config_Utilities.Get_NA40Mhz_ChannelList(new[] { "40" }));
            // A channel without a partner in the table, or one that is not a 5 GHz channel at all
            // like 7, gives an empty list rather than an error, as does an empty input.
            Assert.Empty(Config_Utilities.Get_NA40Mhz_ChannelList(new[] { "140", "165", "7" }));
            Assert.Empty(Config_Utilities.Get_NA40Mhz_ChannelList(new string[0]));
        }

        [Theory]
        [InlineData("1", ExtendChoises.Upper)]         // no channel 4 below
        [InlineData("7", ExtendChoises.Lower_Upper)]
        [InlineData("11", ExtendChoises.Lower)]        // no channel 4 above
        [InlineData("14", ExtendChoises.None)]         // not in the table
        public void ExtensionSide_24GHz(string channel, ExtendChoises expected)
        {
            // The partner lies four channels away, so 7 can reach both 3 and 11 while 1 has only 5
            // above it, and 14 gives None because Channel24 lacks it.
            Assert.Equal(expected, Config_Utilities.Get_ExtendStatus(channel, All24, Config_Utilities.Channel24));
        }

        [Fact]
        public void ExtensionSide_DependsOnTheOfferedList()
        {
            // Channel 9 pairs with 5 and 13; a list of 1..11 (no 13) leaves only the lower side.
            Assert.Equal(ExtendChoises.Lower, Config_Utilities.Get_ExtendStatus("9", All24.Take(11).ToArray(), Config_Utilities.Channel24));
            // Both partners must also be in the offered list, and a list holding only 7 contains
            // neither 3 nor 11.
            Assert.Equal(ExtendChoises.None, Config_Utilities.Get_ExtendStatus("7", new[] { "7" }, Config_Utilities.Channel24));
        }

        [Fact]
        public void PrimaryDfsChoices_PerCountryAt20MHz()
        {
            // At 20 MHz every channel from 36 to 48 is a choice, and US and CN add the 149 to 165
            // block.
            Assert.Equal(new[] { "36", "40", "44", "48" }, Config_Utilities.Get_PrimaryDFSChannelList("52", ChannelBand._20MHz, "JP"));
            Assert.Equal(new[] { "36", "40", "44", "48" }, Config_Utilities.Get_PrimaryDFSChannelList("52", ChannelBand._20MHz, "DE"));
            Assert.Equal(new[] { "36", "40", "44", "48", "149", "153", "157", "161", "165" },
                Config_Utilities.Get_PrimaryDFSChannelList("52", ChannelBand._20MHz, "US"));
            Assert.Equal(new[] { "36", "40", "44", "48", "149", "153", "157", "161", "165" },
                Config_Utilities.Get_PrimaryDFSChannelList("52", ChannelBand._20MHz, "CN"));
            // IN and ID return an empty array, but an unknown or lower-case code returns null, so
            // callers can tell an unsupported country from one with no choices.
            Assert.Empty(Config_Utilities.Get_PrimaryDFSChannelList("52", ChannelBand._20MHz, "IN"));
            Assert.Empty(Config_Utilities.Get_PrimaryDFSChannelList("52", ChannelBand._20MHz, "ID"));
            Assert.Null(Config_Utilities.Get_PrimaryDFSChannelList("52", ChannelBand._20MHz, "jp"));
            Assert.Null(Config_Utilities.Get_PrimaryDFSChannelList("52", ChannelBand._20MHz, "XX"));
        }

        [Fact]
        public void PrimaryDfsChoices_At40MHzKeepTheCurrentChannelsSide()
        {
            // Lower channel (extension above): lower channels of complete pairs only.
            Assert.Equal(new[] { "36", "44" }, Config_Utilities.Get_PrimaryDFSChannelList("52", ChannelBand._40MHz, "JP"));
            // 52 is the lower channel of 52/56 and 100 is the lower of 100/104, so only lower
            // channels of pairs are offered, and 165 has no pair and is left out.
            Assert.Equal(new[] { "36", "44", "149", "157" }, Config_Utilities.Get_PrimaryDFSChannelList("100", ChannelBand._40MHz, "US"));
            // Upper channel (extension below): upper channels only.
            Assert.Equal(new[] { "40", "48" }, Config_Utilities.Get_PrimaryDFSChannelList("56", ChannelBand._40MHz, "JP"));
            Assert.Equal(new[] { "40", "48", "153", "161" }, Config_Utilities.Get_PrimaryDFSChannelList("104", ChannelBand._40MHz, "US"));
        }

        [Theory]
        [InlineData("52", "JP", true)]
        [InlineData("140", "DE", true)]
        [InlineData("116", "US", true)]
        [InlineData("120", "US", false)]   // US: 120-128 are not offered as DFS
        [InlineData("36", "JP", false)]
        [InlineData("149", "CN", false)]
        [InlineData("52", "IN", false)]
        [InlineData("52", "XX", false)]
        public void DfsChannel_PerCountry(string channel, string country, bool dfs)
        {
            // Unknown countries and countries without DFS give false instead of throwing.
            Assert.Equal(dfs, Config_Utilities.IsDFSChannel(channel, country));
        }

        [Fact]
        public void AddressFields_JoinAndSpecialAddresses()
        {
            Assert.Equal(0xC0A80001u, Config_Utilities.Get_IPAddress_FromStrings("192", "168", "0", "1").Address);
            Assert.Null(Config_Utilities.Get_IPAddress_FromStrings("256", "168", "0", "1"));
            Assert.Null(Config_Utilities.Get_IPAddress_FromStrings("", "168", "0", "1"));
            Assert.Null(Config_Utilities.Get_IPAddress_FromStrings("01", "168", "0", "1"));

            Assert.True(Config_Utilities.Address_IsBroadcast(IPAddressV4.Parse("255.255.255.255")));
            Assert.False(Config_Utilities.Address_IsBroadcast(IPAddressV4.Parse("192.168.0.255")));
            Assert.True(Config_Utilities.Address_IsAllZero(IPAddressV4.Parse("0.0.0.0")));
            Assert.False(Config_Utilities.Address_IsAllZero(IPAddressV4.Parse("0.0.0.1")));
        }
    }
}
