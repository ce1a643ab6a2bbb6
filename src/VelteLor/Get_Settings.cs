/*
 * Reads a node's settings with one Get request and unpacks the reply into two result objects.
 * Start sends the caller's LanderexGetRequest. _socket_Received takes the Get reply, checks that
 * it comes from the target node, and hands each tag to Analyze_Conf_Tag or Analyze_Context_Tag
 * according to the tag data's type. Those route each entry by tag id and then by config id to
 * small handlers, which decode the raw bytes and write into the shared _configStatus (current
 * values) or _configRange (allowed channel lists). Status becomes Complete only after every tag is
 * unpacked, so both results are whole once Complete is seen, and anything the reply does not carry
 * keeps the defaults set in NodeConfig_Status's constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Garlatix.Landerex;
using static Garlatix.Landerex.LanderexDefines;
using VelteLor.Utilities;

namespace VelteLor
{
    namespace Command
    {
        public class Get_Settings
        {
            private NodeInfo _targetNode;
            private LanderexWrapper _wrapper;
            private LanderexSocket _socket;
            private LanderexGetRequest _request;
            private NodeConfig_Status _configStatus;
            /// <summary>
            /// Stays all null until a context tag with list entries arrives. ListCheck tells
            /// whether all four channel lists were filled.
            /// </summary>
            private NodeConfig_Range _configRange;
            private Process_Status _status;

            public Get_Settings(LanderexWrapper wrapper, LanderexSocket socket, NodeInfo info, LanderexGetRequest request)
            {
                _configStatus = new NodeConfig_Status();
                _configRange = new NodeConfig_Range();
                _targetNode = info;
                // The node is marked Running as soon as this object is built, before Start, and
                // nothing in this class sets it back.
                _targetNode.Status = NodeStatus.Running;
                _wrapper = wrapper;
                _socket = socket;
                _socket.Received += _socket_Received;
                _request = request;
            }

            public void Close()
            {
                _socket.Received -= _socket_Received;
            }
            public Process_Status Status { get { return _status; } }

            public NodeConfig_Status ConfigStatus
            {
                get { return _configStatus; }
            }
            public NodeConfig_Range ConfigRange
            {
                get { return _configRange; }
            }

            public void Start()
            {
                _status = Process_Status.Running;
                Console.WriteLine("Get_Settings Start");
                // Both time settings are left at their default values and the number argument is
                // 0. The reply is requested with CommandOption.EncryptRes.
                LanderexDefines.TimeSet initTime = new LanderexDefines.TimeSet();
                LanderexDefines.TimeSet interval = new LanderexDefines.TimeSet();

                _wrapper.GetCommand(_socket, _targetNode.IPAddr.Address, 0, initTime, interval, _request, CommandOption.EncryptRes);
            }
            private void _socket_Received(object sender, LanderexReceiveEventArgs args)
            {

                LanderexResponseData response = args.Response;
                // Only Get replies are handled. Replies failing BaseDialog.Check_MACAddress for
                // the target node are ignored and leave Status Running.
                if (args.Command == LanderexDefines.Command.Get)
                {
                    if ( !VelteLor.Dialogs.BaseDialog.Check_MACAddress(response, _targetNode))
                        return;

                    LanderexGetResponse data = response.GetResponse;

                    foreach (LanderexGetData tags in data.TagsDataList)
                    {
                        // The two type checks are independent, so tags of neither type are skipped
                        // silently. Results from several tags accumulate in the same objects, and
                        // a later entry for the same setting overwrites an earlier one.
                        if (tags.TagData is LanderexTagCommonConfig)
                        {
                            Analyze_Conf_Tag(tags);
                        }
                        if(tags.TagData is LanderexTagCommonContext)
                        {
                            Analyze_Context_Tag(tags);
                        }
                    }
                    // Set after the loop even when the reply held no tags, in which case every
                    // setting keeps its default.
                    _status = Process_Status.Complete;
                }
            }
            void Analyze_Context_Tag(LanderexGetData tags)
            {
                // The cast is valid because _socket_Received calls this only after the is-check on
                // TagData.
                LanderexTagCommonContext tag = (LanderexTagCommonContext)tags.TagData;
          
                LanderexListContextData lctxt;

                foreach (LanderexContextData ctxt in tag.ContextList)
                {
                    // Only List-typed context entries are read, and among those only the ones
                    // under the IF.HAL context tag. Every other entry is ignored.
                    switch(ctxt.Type)
                    {
                        case ConfigType.List:
                            {
                                lctxt = (LanderexListContextData)ctxt;
                                switch (tags.TagsId.TagsId)
                                {
                                    case TagsId.IF.HAL.Context: // IF_HAL
                                        AnalyzeCtx_IF_HAL(lctxt);
                                        break;
                    
                                }
                                break;
                            }
                            

                    }
                }
                

            }
            void AnalyzeCtx_IF_HAL(LanderexListContextData data)
            {


                // Each matching config id stores its list as a new array copied from ListData.
                // These four lists are what NodeConfig_Range.ListCheck tests, and an id not listed
                // here leaves the range untouched.
                switch (data.ConfId.ConfId)
                {
                    case ConfID.IF.HAL.Config.UseChannel24://Wireless 2.4GHz Channel
                        {
                            // Example: a list of three channels becomes a three-element array, and
                            // a second list for the same id replaces the first.
                            _configRange.ChannelList_24 = data.ListData.ToArray();
                            break;
                        }
                    case ConfID.IF.HAL.Config.UseChannel5://Wireless 5GHz Channel
                        {
                            _configRange.ChannelList_5 = data.ListData.ToArray();
                            break;
                        }
                    case ConfID.IF.HAL.Config.DfsChannelW53://W53
                        {
                            _configRange.ChannelList_W53 = data.ListData.ToArray();
                            break;
                        }
                    case ConfID.IF.HAL.Config.DfsChannelW56://W56
                        {
                            _configRange.ChannelList_W56 = data.ListData.ToArray();
                            break;
                        }
                }
            }
            void Analyze_Conf_Tag(LanderexGetData tags)
            {
                LanderexTagCommonConfig tag = (LanderexTagCommonConfig)tags.TagData;

                foreach (LanderexConfigData conf in tag.ConfigList)
                {
                    // The tag id is the same for every entry of one tag, so all of its entries go
                    // to the same handler, which then picks the setting by config id. Unknown tag
                    // ids drop all their entries.
                    switch (tags.TagsId.TagsId)
                    {
                        // Each case passes the entry to a handler that checks its config id. Ids a
                        // handler does not know are ignored, so a tag may carry more entries than
                        // are read.
                        case TagsId.System.Config.BaseCfg: // Syste Info
                        AnalyzeConf_System_Info(conf);

                        break;
                        case TagsId.IF.HAL.Config: // IF_HAL
                        AnalyzeConf_IF_HAL(conf);

                        break;
                        case TagsId.IF.VAP.Config: // IF_VAP
                        AnalyzeConf_IF_VAP(conf);

                        break;
                        case TagsId.Net.IP.Config:
                        AnalyzeConf_Net_IP(conf);
                        break;
                        case TagsId.OEM.Belvovia.WirelessCfg:
                        AnalyzeConf_OEM_Belvovia_Wireless(conf);
                        break;
                        case TagsId.OEM.Belvovia.SystemCfg:
                        AnalyzeConf_OEM_Belvovia_System(conf);
                        break;
                        case TagsId.IF.VAP.SecurityCfg:
                        Analyze_IF_VAP_Security(conf);
                        break;


                    }
                }
            }
            void AnalyzeConf_System_Info(LanderexConfigData confData)
            {
                switch (confData.ConfId.ConfId)
                {
                    case ConfID.System.Config.HostName://Hostname
                        {	//-IF_?=TAGID_BASIC_SETTING
                            // Text settings such as these are decoded byte by byte through
                            // Convert_ByteArraytoString, which drops a single trailing NUL.
                            _configStatus.HostName = Convert_ByteArraytoString(confData.Data);
                            break;
                        }
                    case ConfID.System.Config.Password://ToolPassword
                        {	//-IF_?=TAGID_BASIC_SETTING
                            _configStatus.ToolPassword = Convert_ByteArraytoString(confData.Data);
                            break;
                        }

                }

            }
            void AnalyzeConf_Net_IP(LanderexConfigData confData)
            {
                switch (confData.ConfId.ConfId)
                {
                    case ConfID.Net.IP.Config.DhcpClient://DHCP
                        {	//IF_HAL_?=CATID_TCPIP_SETTING
                            // Only the first byte counts: zero gives true and any other value
                            // gives false.
                            _configStatus.DHCP = confData.Data[0] != 0 ? false : true;
                            break;
                        }
                    case ConfID.Net.IP.Config.IpAddress://IP
                        {	//IF_HAL_?=CATID_TCPIP_SETTING
                            // The address bytes go through Convert_ByteArraytoInt, so with four
                            // bytes the first byte ends up as the most significant byte of the
                            // UInt32 handed to IPAddressV4.
                            _configStatus.IPAddress = new IPAddressV4((UInt32)Convert_ByteArraytoInt(confData.Data));
                            break;
                        }
                    case ConfID.Net.IP.Config.NetMask://SubMask
                        {	//IF_HAL_?=CATID_TCPIP_SETTING
                            _configStatus.SubnetMask = new IPAddressV4((UInt32)Convert_ByteArraytoInt(confData.Data));
                            break;

                        }
                    case ConfID.Net.IP.Config.Gateway://Gateway
                        {	//IF_HAL_?=CATID_TCPIP_SETTING
                            _configStatus.DefaultGateway = new IPAddressV4((UInt32)Convert_ByteArraytoInt(confData.Data));
                            break;
                        }

                }
            }
            void AnalyzeConf_IF_HAL(LanderexConfigData confData)
            {
                switch (confData.ConfId.ConfId)
                {

                    case ConfID.IF.HAL.Config.WirelessMode://Mode
                        {	//IF_HAL_?=TAGID_IF_WIRELESS_SETTING
                            Wireless_Mode wmode = (Wireless_Mode)Convert_ByteArraytoInt(confData.Data);
                            // A reported _11G mode is stored as _11NA, and every other mode value
                            // is stored unchanged.
                            _configStatus.WirelessMode = wmode == Wireless_Mode._11G ? Wireless_Mode._11NA : wmode;
                            break;
                        }
                    case ConfID.IF.HAL.Config.ChannelWidth://ChannelBand
                        {	//IF_HAL_?=TAGID_IF_WIRELESS_SETTING
                            // Any positive value becomes 1, and zero or a negative value becomes
                            // 0, before the cast, so only those two ChannelBand values can result.
                            _configStatus.ChannelBand = (ChannelBand)(Convert_ByteArraytoInt(confData.Data) > 0 ? 1 : 0);
                            break;
                        }
                    case ConfID.IF.HAL.Config.UseChannel24://Ch24
                        {	//IF_HAL_?=TAGID_IF_WIRELESS_SETTING
                            // The current channel is kept as text, while the allowed channels for
                            // the same config id come from the context tag into NodeConfig_Range.
                            _configStatus.WirelessChannel24 = Convert_ByteArraytoString(confData.Data);
                            break;
                        }
                    case ConfID.IF.HAL.Config.UseChannel5:// Ch5
                        {	//IF_HAL_?=TAGID_IF_WIRELESS_SETTING
                            _configStatus.WirelessChannel5 = Convert_ByteArraytoString(confData.Data);
                            break;
                        }
                    case ConfID.IF.HAL.Config.ExChannel://Ex_Ch
                        {
                            // Enum values here and below are cast straight from the decoded
                            // integer, so a value the enum does not name is stored as it is.
                            _configStatus.ExChannel = (ExChannel)Convert_ByteArraytoInt(confData.Data);
                            break;
                        }

                    case ConfID.IF.HAL.Config.DfsChannelW53://W53
                        {
                            _configStatus.DFSChannel53 = Convert_ByteArraytoString(confData.Data);
                            break;
                        }
                    case ConfID.IF.HAL.Config.DfsChannelW56://W56
                        {
                            _configStatus.DFSChannel56 = Convert_ByteArraytoString(confData.Data);
                            break;
                        }

                }
            }
            /// <summary>
            /// Reads only the stealth setting of the VAP security tag, and the value is cast from
            /// the decoded integer.
            /// </summary>
            void Analyze_IF_VAP_Security(LanderexConfigData confData)
            {
                switch (confData.ConfId.ConfId)
                {

                    case ConfID.IF.VAP.Security.Stealth://StealthMode
                        {	//IF_HAL_?=TAGID_IF_WIRELESS_SETTING
                            _configStatus.StealthMode = (StealthMode)Convert_ByteArraytoInt(confData.Data);
                            break;
                        }
                }
            }
            /// <summary>
            /// Besides the SSID and key, which are text, this reads three numeric values through
            /// Convert_ByteArraytoInt. The group key interval is stored as that plain integer.
            /// </summary>
            void AnalyzeConf_IF_VAP(LanderexConfigData confData)
            {
                switch (confData.ConfId.ConfId)
                {
                    case ConfID.IF.VAP.Config.SSID://SSID
                        {	//IF_VAP_?=TAGID_VAP_SETTING
                            _configStatus.SSID = Convert_ByteArraytoString(confData.Data);
                            break;
                        }
                    case ConfID.IF.VAP.Config.NetworkAuth://Auth
                        {	//IF_VAP_?=TAGID_VAP_SECURITY
                            _configStatus.NetworkAuth = (NetworkAuth)Convert_ByteArraytoInt(confData.Data);
                            break;
                        }
                    case ConfID.IF.VAP.Config.WpaEncType://Encrypt
                        {	//IF_VAP_?=TAGID_VAP_SECURITY
                            _configStatus.Encryption = (Encryption)Convert_ByteArraytoInt(confData.Data);
                            break;
                        }
                    case ConfID.IF.VAP.Config.WpaPsk://Key
                        {	//IF_VAP_?=TAGID_VAP_SECURITY
                            _configStatus.EncryptionKey = Convert_ByteArraytoString(confData.Data);
                            break;
                        }
                    case ConfID.IF.VAP.Config.WpaInterval://UpdateTime
                        {	//IF_VAP_?=TAGID_VAP_SECURITY
                            _configStatus.GroupKeyUpdateInterval = Convert_ByteArraytoInt(confData.Data);
                            break;
                        }
                }
            }
            /// <summary>
            /// The group id is text, while hop count, filter ports and threshold are numbers. The
            /// threshold uses its own signed decoding instead of Convert_ByteArraytoInt.
            /// </summary>
            void AnalyzeConf_OEM_Belvovia_Wireless(LanderexConfigData confData)
            {
                switch (confData.ConfId.ConfId)
                {
                    case ConfID.OEM.Belvovia.Wireless.WdsGroupId://GroupID
                        {	//TAGID_BELVOVIA_WIRELESS
                            _configStatus.WDSGroupID = Convert_ByteArraytoString(confData.Data);
                            break;
                        }
                    case ConfID.OEM.Belvovia.Wireless.MaxHopCount://APCount
                        {	//TAGID_BELVOVIA_WIRELESS
                            _configStatus.HopCount = Convert_ByteArraytoInt(confData.Data);
                            break;
                        }
                    case ConfID.OEM.Belvovia.Wireless.RssiThreshold://Thrreshold
                        {	//TAGID_BELVOVIA_WIRELESS
                            // Reset first because the loop only ORs bits in. Each byte v gives ~(v
                            // ^ 0xFF), which equals v with the upper 24 bits set, that is v - 256
                            // as a signed int; for a single byte 0xBF that is -65.
                            _configStatus.Threshold = 0;
                            foreach (byte v in confData.Data)
                            {
                                _configStatus.Threshold |= ~(v ^ 0xFF);
                            }

                            break;
                        }
                    case ConfID.OEM.Belvovia.Wireless.MCastFilStart://FilteringStart
                        {	//TAGID_BELVOVIA_WIRELESS
                            // A two-byte port such as 0xD4 0x32 decodes big-endian to 54322.
                            _configStatus.FilterStartPort = Convert_ByteArraytoInt(confData.Data);
                            break;
                        }
                    case ConfID.OEM.Belvovia.Wireless.MCastFilEnd://FilteringEnd
                        {	//TAGID_BELVOVIA_WIRELESS
                            _configStatus.FilterEndPort = Convert_ByteArraytoInt(confData.Data);
                            break;
                        }
                }
            }
            void AnalyzeConf_OEM_Belvovia_System(LanderexConfigData confData)
            {
                switch (confData.ConfId.ConfId)
                {
                    case ConfID.OEM.Belvovia.System.LedTimeout: //LEDTime
                        {
                            // The LED timeout is a plain integer, and a missing entry leaves the
                            // default of 60.
                            _configStatus.LEDTimeout = Convert_ByteArraytoInt(confData.Data);
                            break;
                        }
                }
            }

            string Convert_ByteArraytoString(byte[] data)
            {
                string st = "";
                // Each byte becomes the char with the same numeric value, so bytes 41 42 00 (hex)
                // build "AB\0", which the check below trims to "AB". Only one trailing NUL is
                // removed, so 41 00 00 leaves "A\0".
                foreach (byte b in data)
                {
                    st = st + (char)b;
                }
                if (st.EndsWith("\0"))
                {
                    st = st.Remove(st.Length - 1, 1);
                }

                return st;
            }
            /// <summary>
            /// An empty array gives 0 and a single byte is taken as-is. Longer arrays are read as a
            /// big-endian number from a reversed copy, zero-filled to at least four bytes; of more
            /// than four bytes the last four count.
            /// </summary>
            int Convert_ByteArraytoInt(byte[] data)
            {
                if (data.Length == 0)
                    return 0;
                if (data.Length == 1)
                    return (int)data[0];

                // Worked example for bytes 01 02 03: buf is 01 02 03 00, reversing the first three
                // gives 03 02 01 00, and BitConverter on a little-endian machine reads 0x00010203,
                // which is 66051.
                byte[] buf = new byte[Math.Max(data.Length, 4)];
                data.CopyTo(buf, 0);
                // Only the copied bytes are reversed, so the zero padding stays at the high end
                // and short input keeps its value.
                Array.Reverse(buf, 0, data.Length);
                return BitConverter.ToInt32(buf, 0);

            }
        }
        /// <summary>
        /// Holds the node's current settings as decoded by Get_Settings. The fields are public and
        /// written directly, and the constructor supplies the value each one keeps when the reply
        /// lacks it.
        /// </summary>
        public class NodeConfig_Status
        {
            public string HostName;
            public string ToolPassword;
            public int LEDTimeout;
            public bool DHCP;
            public IPAddressV4 IPAddress;
            public IPAddressV4 SubnetMask;
            public IPAddressV4 DefaultGateway;
            public Wireless_Mode WirelessMode;
            public ChannelBand ChannelBand;
            public string WirelessChannel24;
            public string WirelessChannel5;
            public ExChannel ExChannel;
            public string DFSChannel53;
            public string DFSChannel56;
            public string SSID;
            public StealthMode StealthMode;
            public NetworkAuth NetworkAuth;
            public Encryption Encryption;
            public string EncryptionKey;
            public Int32 GroupKeyUpdateInterval;
            public string WDSGroupID;
            public Int32 HopCount;
            public Int32 Threshold;
            public Int32 FilterStartPort;
            public Int32 FilterEndPort;
            public NodeConfig_Status()
            {
                this.HostName = "";
                this.ToolPassword = "";
                this.LEDTimeout = 60;
                this.DHCP = false;
                this.IPAddress = new IPAddressV4();
                this.SubnetMask = new IPAddressV4();
                this.DefaultGateway = new IPAddressV4();
                this.WirelessMode = Wireless_Mode._11NBG;
                this.ChannelBand = ChannelBand._40MHz;
                this.WirelessChannel24 = "11";
                this.WirelessChannel5 = "";
                this.ExChannel = ExChannel.Lower;
                this.DFSChannel53 = "";
                this.DFSChannel56 = "";
                this.SSID = "AP-415AN";
                this.StealthMode = StealthMode.DISABLE;
                this.NetworkAuth = NetworkAuth.WPA2_PSK;
                this.Encryption = Encryption.AES;
                this.EncryptionKey = "PreSharedKey";
                this.GroupKeyUpdateInterval = 60;
                this.WDSGroupID = "Z";
                this.HopCount = 1;
                this.Threshold = -65;
                this.FilterStartPort = 54322;
                this.FilterEndPort = 54325;
            }
            /// <summary>
            /// Returns the string ending in exactly one added NUL unless it already ends in one,
            /// the reverse of the trim in Convert_ByteArraytoString. "AB" becomes "AB\0", and
            /// "AB\0" is returned unchanged.
            /// </summary>
            public string Get_StringwithNull(string str)
            {
                if(str.EndsWith("\0"))
                    return str;

                return str + '\0';
            }
        }
        /// <summary>
        /// Allowed channel lists reported by the node's context data, filled by AnalyzeCtx_IF_HAL.
        /// </summary>
        public class NodeConfig_Range
        {
            public string[] ChannelList_24;
            public string[] ChannelList_5;
            public string[] ChannelList_W53;
            public string[] ChannelList_W56;

            /// <summary>
            /// True only when all four lists are non-null and hold at least one entry. A reply that
            /// omitted any one of the four context lists makes it false.
            /// </summary>
            public bool ListCheck()
            {
                if(ChannelList_24 == null || ChannelList_24.Count() <= 0)
                    return false;
                if(ChannelList_5 == null || ChannelList_5.Count() <= 0)
                    return false;
                if(ChannelList_W53 == null || ChannelList_W53.Count() <= 0)
                    return false;
                if(ChannelList_W56 == null || ChannelList_W56.Count() <= 0)
                    return false;

                return true;
            }
        }
    }
}
