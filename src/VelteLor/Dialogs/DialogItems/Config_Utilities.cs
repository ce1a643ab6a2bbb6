/*
 * Holds Wi-Fi channel lookup tables, static helpers that query them, and small IPv4 address
 * helpers. Channel5 pairs each 5 GHz channel with its 40 MHz partner, and Get_NA40Mhz_ChannelList
 * uses it with LowerChannel and UpperChannel to keep only channels whose partner is also present.
 * Get_CountryCode turns a country string into a CountryCode whose integer value picks a column in
 * DFSChannel or PrimaryDFSChannel. A hit needs that cell to equal the same country string.
 * Get_PrimaryDFSChannelList chains the country filter, the pairing filter and a side filter. All
 * tables are static readonly fields, so no setup or call order is needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelteLor.Utilities;
using VelteLor.Command;

namespace VelteLor.Dialogs.DialogItems
{
    public class Config_Utilities
    {
        /// <summary>
        /// Each row holds a channel, the channel four below it and the channel four above it, with
        /// "0" where no such channel exists in the table. Row "5" gives "1" and "9", and row "10"
        /// gives "6" and "0". The layout matches the checkList argument of Get_ExtendStatus.
        /// </summary>
        public static readonly string[,] Channel24 = new string[,]{
                                          {"1",  "0" ,"5"},
                                          {"2",  "0" ,"6"},
                                          {"3",  "0" ,"7"},
                                          {"4",  "0" ,"8"},
                                          {"5",  "1" ,"9"},
                                          {"6",  "2" ,"10"},
                                          {"7",  "3" ,"11"},
                                          {"8",  "4" ,"12"},
                                          {"9",  "5" ,"13"},
                                          {"10", "6" ,"0"},
                                          {"11", "7" ,"0"},
                                          {"12", "8" ,"0"},
                                          {"13", "9" ,"0"}
                                      };
        /// <summary>
        /// Same three-column layout for 5 GHz. Each row names its 40 MHz partner in the second
        /// column when the channel is the upper one of the pair, or in the third when it is the
        /// lower one, so 36 lists 40 above and 40 lists 36 below. Rows 140 and 165 have "0" in both
        /// columns, so they have no partner.
        /// </summary>
        public static readonly string[,] Channel5 = new string[,]{
                                          {"36",     "0" ,"40"},
                                          {"40",     "36" ,"0"},
                                          {"44",     "0" ,"48"},
                                          {"48",     "44" ,"0"},
                                          {"52",     "0" ,"56"},
                                          {"56",     "52" ,"0"},
                                          {"60",     "0" ,"64"},
                                          {"64",     "60" ,"0"},
                                          {"100",    "0" ,"104"},
                                          {"104",    "100" ,"0"},
                                          {"108",    "0" ,"112"},
                                          {"112",    "108" ,"0"},
                                          {"116",    "0" ,"120"},
                                          {"120",    "116" ,"0"},
                                          {"124",    "0" ,"128"},
                                          {"128",    "124" ,"0"},
                                          {"132",    "0" ,"136"},
                                          {"136",    "132" ,"0"},
                                          {"140",    "0" ,"0"},
                                          {"149",    "0" ,"153"},
                                          {"153",    "149" ,"0"},
                                          {"157",    "0" ,"161"},
                                          {"161",    "157" ,"0"},
                                          {"165",    "0" ,"0"}
                                      };
        /// <summary>
        /// Columns after the channel are indexed by the CountryCode value, so the column order must match
        /// that enum; a cell equal to the country code marks the channel as DFS for that country.
        /// </summary>
        public static readonly string[,] DFSChannel = new string[,]{
                                          {"36",  "",  "" , "" , "", "", ""},
                                          {"40",  "",  "" , "" , "", "", ""},
                                          {"44",  "",  "" , "" , "", "", ""},
                                          {"48",  "",  "" , "" , "", "", ""},
                                          {"52",  "",  "" , "CN" , "JP", "US", "DE"},
                                          {"56",  "",  "" , "CN" , "JP", "US", "DE"},
                                          {"60",  "",  "" , "CN" , "JP", "US", "DE"},
                                          {"64",  "",  "" , "CN" , "JP", "US", "DE"},
                                          {"100", "",  "" , "CN" , "JP", "US", "DE"},
                                          {"104", "",  "" , "CN" , "JP", "US", "DE"},
                                          {"108", "",  "" , "CN" , "JP", "US", "DE"},
                                          {"112", "",  "" , "CN" , "JP", "US", "DE"},
                                          {"116", "",  "" , "CN" , "JP", "US", "DE"},
                                          {"120", "",  "" , "CN" , "JP", ""  , "DE"},
                                          {"124", "",  "" , "CN" , "JP", ""  , "DE"},
                                          {"128", "",  "" , "CN" , "JP", ""  , "DE"},
                                          {"132", "",  "" , "CN" , "JP", "US", "DE"},
                                          {"136", "",  "" , "CN" , "JP", "US", "DE"},
                                          {"140", "",  "" , "CN" , "JP", "US", "DE"},
                                          {"149", "",  "" , "" , "", "", ""},
                                          {"153", "",  "" , "" , "", "", ""},
                                          {"157", "",  "" , "" , "", "", ""},
                                          {"161", "",  "" , "" , "", "", ""},
                                          {"165", "",  "" , "" , "", "", ""}
                                      };
        /// <summary>
        /// Same column layout as DFSChannel, but a matching cell marks a channel that
        /// Get_PrimaryDFSChannelList returns for that country. Cells holding "CN" and "US" cover
        /// 36-48 and 149-165, while "JP" and "DE" appear only in rows 36-48.
        /// </summary>
        public static readonly string[,] PrimaryDFSChannel = new string[,]{
                                          {"36",  "", "" , "CN" , "JP", "US", "DE"},
                                          {"40",  "", "" , "CN" , "JP", "US", "DE"},
                                          {"44",  "", "" , "CN" , "JP", "US", "DE"},
                                          {"48",  "", "" , "CN" , "JP", "US", "DE"},
                                          {"52",  "", "" , "" , "", "", ""},
                                          {"56",  "", "" , "" , "", "", ""},
                                          {"60",  "", "" , "" , "", "", ""},
                                          {"64",  "", "" , "" , "", "", ""},
                                          {"100", "", "" , "" , "", "", ""},
                                          {"104", "", "" , "" , "", "", ""},
                                          {"108", "", "" , "" , "", "", ""},
                                          {"112", "", "" , "" , "", "", ""},
                                          {"116", "", "" , "" , "", "", ""},
                                          {"120", "", "" , "" , "", "", ""},
                                          {"124", "", "" , "" , "", "", ""},
                                          {"128", "", "" , "" , "", "", ""},
                                          {"132", "", "" , "" , "", "", ""},
                                          {"136", "", "" , "" , "", "", ""},
                                          {"140", "", "" , "" , "", "", ""},
                                          {"149", "", "" , "CN" , "",  "US", ""},
                                          {"153", "", "" , "CN" , "",  "US", ""},
                                          {"157", "", "" , "CN" , "",  "US", ""},
                                          {"161", "", "" , "CN" , "",  "US", ""},
                                          {"165", "", "" , "CN" , "",  "US", ""}
                                      };
        /// <summary>
        /// These are the lower and upper members of each 40 MHz pair, index for index (36 with 40,
        /// 44 with 48 and so on). 140 and 165 are in neither list, so they never form a pair.
        /// </summary>
        public static readonly string[] LowerChannel = new string[] { "36", "44", "52", "60", "100", "108", "116", "124", "132", "149", "157" };
        public static readonly string[] UpperChannel = new string[] { "40", "48", "56", "64", "104", "112", "120", "128", "136", "153", "161" };

        public static readonly string[] Channel_W53 = new string[] { "52", "56", "60", "64" };
        public static readonly string[] Channel_W56 = new string[] { "100", "104", "108", "112", "116", "120", "124", "128", "132", "136", "140" };

        /// <summary>
        /// Returns, in input order, each channel of chList whose 40 MHz partner from Channel5 is
        /// also in chList. For example, {"36","40","44"} gives {"36","40"}, because 44's partner 48
        /// is missing. Channels not in Channel5 are dropped. A channel listed twice is returned
        /// twice.
        /// </summary>
        public static string[] Get_NA40Mhz_ChannelList(string[] chList)
        {
            List<string> lst = new List<string>();
            List<string> lst_rt = new List<string>();
            lst.AddRange(chList);
            foreach (string ch in lst)
            {
                string ext40_ch = "";
                for (int s = 0; s < Config_Utilities.Channel5.GetLength(0); s++)
                {
                    string channel = Config_Utilities.Channel5[s, 0];
                    string lower_channel = Config_Utilities.Channel5[s, 1];
                    string upper_channel = Config_Utilities.Channel5[s, 2];
                    if (string.Compare(channel, ch) == 0)
                    {
                        // A lower channel takes the partner above (third column) and an upper
                        // channel the partner below (second column).
                        if (Config_Utilities.LowerChannel.Contains(ch))
                        {
                            ext40_ch = upper_channel;
                        }
                        else if (Config_Utilities.UpperChannel.Contains(ch))
                        {
                            ext40_ch = lower_channel;
                        }
                        // The check runs against the original array. ext40_ch stays "" for
                        // channels in neither pair list, such as 140 and 165, so it matches
                        // nothing unless chList holds an empty string.
                        if (chList.Contains(ext40_ch))
                        {
                            lst_rt.Add(ch);
                        }
                    }
                }
            }

            return lst_rt.ToArray();
        }

        /// <summary>
        /// Finds the first checkList row whose first column equals target and reports which of its
        /// two neighbour columns appear in chList. For example, with Channel24, target "5" and
        /// chList {"1","5"} give Lower, because "1" is present and "9" is not. A target with no row
        /// gives None. A "0" cell counts as absent unless chList itself contains "0".
        /// </summary>
        public static ExtendChoises Get_ExtendStatus(string target, string[] chList, string[,] checkList)
        {
            int l = checkList.GetLength(0);
            for (int i = 0; i < l; i++)
            {
                string ch = checkList[i, 0];
                string lower_ch = checkList[i, 1];
                string upper_ch = checkList[i, 2];
                if (string.Compare(ch, target) == 0)
                {
                    if (chList.Contains(lower_ch) && chList.Contains(upper_ch))
                    {
                        return ExtendChoises.Lower_Upper;
                    }else if (chList.Contains(lower_ch) && !chList.Contains(upper_ch))
                    {
                        return ExtendChoises.Lower;
                    }else if (!chList.Contains(lower_ch) && chList.Contains(upper_ch))
                    {
                        return ExtendChoises.Upper;
                    }else
                    {
                        return ExtendChoises.None;
                    }
                }
            }

            return ExtendChoises.None;
        }

        /// <summary>
        /// Returns null for an unrecognised country code; otherwise returns the channels whose
        /// PrimaryDFSChannel cell in the country's column equals the code. For 40 MHz the list is
        /// first cut to paired channels, then one side is removed: if channel is a lower channel
        /// the upper ones go, and otherwise (including channels in neither list) the lower ones go.
        /// For example, if the US column yields 36-48 and 149-165, then at 40 MHz around "36"
        /// pairing drops 165 and side removal leaves 36, 44, 149 and 157.
        /// </summary>
        public static string[] Get_PrimaryDFSChannelList(string channel, ChannelBand band ,string countryCode)
        {
            CountryCode cc = Get_CountryCode(countryCode);
            // Checked before indexing because CountryCode.Unknown is not a table column.
            if(cc == CountryCode.Unknown){
                return null;
            }
            List<string> rt_lst = new List<string>();
            List<string> rt_lst2 = new List<string>();
            int length = Config_Utilities.PrimaryDFSChannel.GetLength(0);
            for (int i = 0; i < length; i++)
            {
                // Empty cells never equal a recognised code, so rows with "" in this column are
                // skipped.
                string cc_str = Config_Utilities.PrimaryDFSChannel[i, (int)cc];
                if (string.Compare(countryCode, cc_str) == 0)
                {
                    rt_lst.Add(Config_Utilities.PrimaryDFSChannel[i, 0]);
                }
            }

            if (band == ChannelBand._40MHz)
            {
                rt_lst = Get_NA40Mhz_ChannelList(rt_lst.ToArray()).ToList();
                string[] target_lst;
                if (LowerChannel.Contains(channel))
                {
                    target_lst = UpperChannel;
                }
                else
                {
                    target_lst = LowerChannel;
                }
                foreach (var v in rt_lst)
                {
                    if (!target_lst.Contains(v))
                    {
                        rt_lst2.Add(v);
                    }
                }
            }
            else
            {
                // For any other band the country list is returned unfiltered, including unpaired
                // channels such as 165.
                rt_lst2 = rt_lst;
            }
            return rt_lst2.ToArray();
        }
        /// <summary>
        /// Returns true only when a DFSChannel row matches ch and its cell in the country's column
        /// equals countryCode. An unknown code returns false before any column is indexed. Channels
        /// whose country cells are all empty, such as 36 or 149, are false for every code, and a
        /// channel absent from the table is false too.
        /// </summary>
        public static bool IsDFSChannel(string ch, string countryCode)
        {
            CountryCode cc = Get_CountryCode(countryCode);
            if (cc == CountryCode.Unknown)
            {
                return false;
            }
            int length = Config_Utilities.DFSChannel.GetLength(0);

            for (int i = 0; i < length; i++)
            {
                string channel = Config_Utilities.DFSChannel[i, 0];
                string cc_str = Config_Utilities.DFSChannel[i, (int)cc];
                if (string.Compare(ch,channel) == 0 && string.Compare(countryCode, cc_str) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps six two-letter codes by exact, case-sensitive match. Lower-case input such as "us",
        /// or null, falls to Unknown, which makes IsDFSChannel return false and
        /// Get_PrimaryDFSChannelList return null.
        /// </summary>
        static CountryCode Get_CountryCode(string cc)
        {
            switch (cc)
            {
                case "IN":
                    return CountryCode.IN;
                case "ID":
                    return CountryCode.ID;
                case "CN":
                    return CountryCode.CN;
                case "JP":
                    return CountryCode.JP;
                case "US":
                    return CountryCode.US;
                case "DE":
                    return CountryCode.DE;
                default:
                    return CountryCode.Unknown;
            }
        }

        /// <summary>
        /// Joins the four parts with dots and parses the result. A parse failure returns null
        /// instead of throwing, so callers must check for null. A null part is formatted as empty
        /// text.
        /// </summary>
        public static IPAddressV4 Get_IPAddress_FromStrings(string str1, string str2, string str3, string str4)
        {
            IPAddressV4 rt_ip;
            string ipstr = string.Format("{0}.{1}.{2}.{3}", str1, str2, str3, str4);
            if (!IPAddressV4.TryParse(ipstr, out rt_ip))
            {
                return null;
            }
            else
            {
                return rt_ip;
            }
        }

        public static bool Address_IsBroadcast(IPAddressV4 ip)
        {
            // The reference address is parsed on every call, and the result comes from
            // IPAddressV4.Equals with ip as the argument.
            IPAddressV4 broadcastIP = IPAddressV4.Parse("255.255.255.255");
            if (broadcastIP.Equals(ip))
            {
                return true;
            }
            return false;
        }

        public static bool Address_IsAllZero(IPAddressV4 ip)
        {
            // Same approach as Address_IsBroadcast, with the all-zero address as the reference.
            IPAddressV4 zeroIP = IPAddressV4.Parse("0.0.0.0");
            if (zeroIP.Equals(ip))
            {
                return true;
            }
            return false;
        }
    }
}
