/*
 * Shows one node's configuration in a tabbed dialog, lets the user edit it, and turns the edited
 * values into a set request for the caller. On load it switches the node's LED on and copies the
 * fetched status into the controls. Closing by any path switches the LED off and resets the node's
 * status. The wireless combo boxes cascade through their SelectedIndexChanged handlers: a mode
 * change sets the channel width and the channel list, a band change refills the channel list, and
 * a channel change sets the extension channel and the DFS lists. Fields turn pink as the user
 * types, leaving a tab with bad values is blocked, and OK checks the current tab again before
 * Set_ConfigRequest builds the request exposed through SetRequest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Linq;
using Garlatix.Landerex;
using VelteLor.Command;
using VelteLor.Dialogs.DialogItems;
using VelteLor.Properties;
using VelteLor.Utilities;

namespace VelteLor.Dialogs
{
    public partial class Dialog_Config : System.Windows.Forms.Form
    {
        private Regex _reg = null;
        /// <summary>
        /// The node being configured. Its IP address is the target of the LED commands, its country
        /// code limits the channel width and the DFS lists, and its status is reset when the dialog
        /// closes.
        /// </summary>
        private NodeInfo _nodeInfo;
        /// <summary>
        /// The wrapper and socket are passed only to the LED on and off commands; the dialog sends
        /// nothing else through them.
        /// </summary>
        private LanderexWrapper _wrapper;
        private LanderexSocket _socket;
        /// <summary>
        /// Values read from the node. This may be null, in which case the controls keep their
        /// designer defaults.
        /// </summary>
        private NodeConfig_Status _configStatus;
        /// <summary>
        /// Supplies the 2.4 GHz and 5 GHz channel lists that fill Combo_Channel.
        /// </summary>
        private NodeConfig_Range _configRange;
        /// <summary>
        /// Stays null until OK passes validation; the caller reads it through SetRequest after the
        /// dialog returns OK.
        /// </summary>
        private LanderexSetRequest _setRequest = null;
        private bool _processed = false;

        //-------------
        // [Constructor & Property]
        //-------------
        public Dialog_Config(LanderexWrapper wrapper, LanderexSocket socket, NodeInfo nodeInfo, NodeConfig_Status status, NodeConfig_Range range)
        {
            this._wrapper = wrapper;
            _configStatus = status;
            _configRange = range;
            _socket = socket;
            _nodeInfo = nodeInfo;

            _processed = false;

            InitializeComponent();
            // Appends the node's MAC address to the caption loaded from the resources, so each
            // open dialog shows which node it edits.
            this.Text += nodeInfo.MACAddr;
        }

        public bool Processed { get { return _processed; } }
        public LanderexSetRequest SetRequest { get { return _setRequest; } }

        //-------------
        // [Send_LED]
        //-------------
        private void Send_LED_ON()
        {
            // Switches the node's LED on by sending a control command to the node's IP address
            // over the shared socket. OnClosing pairs it with Send_LED_OFF.
            _wrapper.BelvoviaLedControl(_socket, _nodeInfo.IPAddr.Address,
                true, LanderexDefines.CommandOption.None);
        }

        private void Send_LED_OFF()
        {
            _wrapper.BelvoviaLedControl(_socket, _nodeInfo.IPAddr.Address,
                false, LanderexDefines.CommandOption.None);
        }

        //-------------
        // [Controll event]
        //-------------
        private void Dialog_Config_Load(object sender, EventArgs e)
        {
            // The LED is switched on before the controls are filled, so the node stays lit for the
            // whole time the dialog is open.
            Send_LED_ON();
            Set_ConfigValue();
        }

        private void Set_ConfigValue()
        {
            // With no status the method returns at once, and every control keeps its designer
            // value, e.g. an LED timeout of 1 and a hop count of 1.
            if (_configStatus == null)
            {
                return;
            }

            // General
            this.Text_HostName.Text = _configStatus.HostName;
            this.Text_ToolPass.Text = _configStatus.ToolPassword;
            // The designer range is 1 to 60. An out-of-range value such as 0 or 120 falls back to
            // 60 instead of being passed to the Value setter, which would throw
            // ArgumentOutOfRangeException.
            if (_configStatus.LEDTimeout < Numeric_LEDTimeout.Minimum || Numeric_LEDTimeout.Maximum < _configStatus.LEDTimeout)
            {
                this.Numeric_LEDTimeout.Value = 60;
            }
            else
            {
                this.Numeric_LEDTimeout.Value = (decimal)_configStatus.LEDTimeout;
            }

            // TCP/IP
            Set_IPAddress();
            // Filling the address boxes raises their TextChanged checks while Combo_DHCP still has
            // no selection. The DHCP assignment below raises its own handler, which re-runs all
            // three checks so the colours match the loaded mode.
            Set_SubnetMask();
            Set_DefaultGateway();
            // Index 0 is DHCP client and index 1 is static. The assignment also enables or
            // disables the address boxes through Combo_DHCP_SelectedIndexChanged.
            this.Combo_DHCP.SelectedIndex = _configStatus.DHCP ? 0 : 1;

            // Wireless
            this.SetValue_WirelessMode();
            // Setting the mode raises Set_WirelessChannel, which sets the channel width and fills
            // Combo_Channel. The band and channel assignments that follow cascade the same way, so
            // the channel and DFS lists are filled before SetValue_Channel and the DFS setters
            // look up the stored values in them. Reordering these calls would make the lookups
            // search stale or empty lists.
            this.Combo_ChannelBand.SelectedIndex = (Int32)_configStatus.ChannelBand;
            this.SetValue_Channel();
            this.SetValue_DFSChannel53();
            this.SetValue_DFSChannel56();
            // Runs after the channel cascade, so the stored extension channel replaces whatever
            // SetConfig_ExChannel chose. Upper selects index 1 and anything else selects Lower.
            this.Combo_ExChannel.SelectedIndex = (_configStatus.ExChannel == ExChannel.Upper ? 1 : 0);
            // A StealthMode of 0 selects the first item; any other value selects the second.
            this.Combo_Stealth.SelectedIndex = (_configStatus.StealthMode == 0 ? 0 : 1);
            this.Text_SSID.Text = _configStatus.SSID;
            // The encryption combo has a single item, so index 0 is the only choice.
            this.Combo_EncryptionMethod.SelectedIndex = 0;
            this.Text_EncryptionKey.Text = _configStatus.EncryptionKey;
            // The designer range is 0 to 1440, since NumericUpDown's default minimum is 0. A
            // stored value outside that range falls back to 60.
            if (_configStatus.GroupKeyUpdateInterval < Numeric_UpdateInterval.Minimum || Numeric_UpdateInterval.Maximum < _configStatus.GroupKeyUpdateInterval)
            {
                Numeric_UpdateInterval.Value = 60;
            }
            else
            {
                this.Numeric_UpdateInterval.Value = (decimal)_configStatus.GroupKeyUpdateInterval;
            }

            // Only OPEN selects index 0, and every other auth value shows as the second item. The
            // NetworkAuth handler then enables or disables the encryption controls to match.
            this.Combo_NetworkAuth.SelectedIndex = (_configStatus.NetworkAuth == NetworkAuth.OPEN) ? 0 : 1;

            // WDS
            this.Combo_GroupID.SelectedIndex = Combo_GroupID.FindString(_configStatus.WDSGroupID, 0);
            // FindString on the line above matches by prefix from index 0 and returns -1 when
            // nothing matches, which leaves the group ID blank. The hop count range is 1 to 3,
            // with a fallback of 1.
            if (_configStatus.HopCount < Numeric_HopCnt.Minimum || Numeric_HopCnt.Maximum < _configStatus.HopCount)
            {
                Numeric_HopCnt.Value = 1;
            }
            else
            {
                this.Numeric_HopCnt.Value = (decimal)_configStatus.HopCount;
            }

            // The designer range is -100 to -10 (negative decimals), so an out-of-range stored
            // value, including 0, falls back to -65.
            if (_configStatus.Threshold < Numeric_Threshold.Minimum || Numeric_Threshold.Maximum < _configStatus.Threshold)
            {
                Numeric_Threshold.Value = -65;
            }
            else
            {
                this.Numeric_Threshold.Value = (decimal)_configStatus.Threshold;
            }

            // Access Control
            if (_configStatus.FilterEndPort < Numeric_FilterEnd.Minimum || Numeric_FilterEnd.Maximum < _configStatus.FilterEndPort)
            {
                // Both port boxes span 0 to 65535 in the designer, so only a negative or larger
                // stored value reaches this fallback.
                Numeric_FilterEnd.Value = 54325;
            }
            else
            {
                this.Numeric_FilterEnd.Value = (decimal)_configStatus.FilterEndPort;
            }

            // The end is filled before the start. Setting Value does not raise the Leave handlers
            // that keep the start from exceeding the end, so loaded values are shown as stored.
            if (_configStatus.FilterStartPort < Numeric_FilterStart.Minimum || Numeric_FilterStart.Maximum < _configStatus.FilterStartPort)
            {
                Numeric_FilterStart.Value = 54322;
            }
            else
            {
                this.Numeric_FilterStart.Value = (decimal)_configStatus.FilterStartPort;
            }
        }

        /// <summary>
        /// The TextChanged handlers validate silently to update the colour. Messages appear only
        /// when a tab is left or OK is pressed.
        /// </summary>
        private void Text_HostName_TextChanged(object sender, EventArgs e)
        {
            Check_HostName(false);
        }

        private void Text_ToolPass_TextChanged(object sender, EventArgs e)
        {
            Check_ToolPass(false);
        }

        private bool Check_HostName(bool showMsg)
        {
            // An empty host name passes, so the field can be cleared without an error.
            if (String.IsNullOrEmpty(Text_HostName.Text))
            {
                Text_HostName.BackColor = SystemColors.Window;
                return true;
            }

            // The pattern needs a letter or digit first, then letters, digits or hyphens. With the
            // EndsWith test below, "ap-01" passes while "-ap", "ap-" and "ap_1" fail.
            Regex reg = new Regex("^[a-zA-Z0-9][a-zA-Z0-9-]*$");

            if (reg.IsMatch(Text_HostName.Text) && Text_HostName.Text.EndsWith("-") == false)
            {
                Text_HostName.BackColor = SystemColors.Window;
                return true;
            }

            // The pink background stays until a later check passes and resets it to the window
            // colour.
            Text_HostName.BackColor = Color.Pink;
            if (showMsg)
            {
                System.Windows.Forms.MessageBox.Show(Resources.Msg_ConfigValueErr,
                                                     "AP-415AN Setup Tool",
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Error);
            }
            return false;
        }

        private bool Check_ToolPass(bool showMsg)
        {
            String val = Text_ToolPass.Text;
            // An empty password also passes.
            if (String.IsNullOrEmpty(val))
            {
                Text_ToolPass.BackColor = SystemColors.Window;
                return true;
            }

            // Accepts letters and digits only, at least one: "abc123" passes, "abc 123" fails.
            Regex reg = new Regex("^[a-zA-Z0-9]+$");

            if (reg.IsMatch(val))
            {
                Text_ToolPass.BackColor = SystemColors.Window;
                return true;
            }

            Text_ToolPass.BackColor = Color.Pink;
            if (showMsg)
            {
                System.Windows.Forms.MessageBox.Show(Resources.Msg_ConfigValueErr,
                                                     "AP-415AN Setup Tool",
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Error);
            }
            return false;
        }

        // TCP/IP
        private void Combo_DHCP_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With DHCP, every non-label control on the page except this combo is disabled;
            // choosing static IP enables them again.
            Boolean isDHCP = Get_DHCP();
            foreach (System.Windows.Forms.Control control in Page_TCPIP.Controls)
            {
                if (control == Combo_DHCP) continue;
                if (control is System.Windows.Forms.Label) continue;
                control.Enabled = (isDHCP == false);
            }
            // Re-checking all three groups clears the pink when DHCP is chosen, because each check
            // then passes. Switching back to static marks any bad values again.
            Check_IPAddress(false);
            Check_Subnet(false);
            Check_Gateway(false);
        }

        // For TextBox
        // 数値入力以外は入力させないようにしたい場合はtrueにするようにしてください
        private void TextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            //押されたキーが 0～9でない場合は、イベントをキャンセルする
            if ('0' > e.KeyChar || '9' < e.KeyChar) //BackSpaceも押せるように
                if (e.KeyChar != 8)
                {
                    // Any character outside '0' to '9', other than backspace (char 8), is
                    // discarded, so an octet box takes digits only. The TextChanged checks still
                    // judge the resulting text.
                    e.Handled = true;
                }
        }

        #region [TCPIP Page]
        /// <summary>
        /// The four octet boxes of a group share one handler, so a change in any box re-checks and
        /// recolours all four.
        /// </summary>
        private void TextBox_IPAddress_TextChanged(object sender, EventArgs e)
        {
            Check_IPAddress(false);
        }
        private void TextBox_Subnetmask_TextChanged(object sender, EventArgs e)
        {
            Check_Subnet(false);
        }

        private void TextBox_DefaultGateway_TextChanged(object sender, EventArgs e)
        {
            Check_Gateway(false);
        }

        private void Set_IPAddress()
        {
            String temp = _configStatus.IPAddress.ToString();
            String[] val = temp.Split('.');
            Text_IP_1.Text = val[0];
            Text_IP_2.Text = val[1];
            Text_IP_3.Text = val[2];
            Text_IP_4.Text = val[3];
        }
        /// <summary>
        /// Uses the same four-part split as Set_IPAddress, applied to the subnet mask boxes.
        /// </summary>
        private void Set_SubnetMask()
        {
            String temp = _configStatus.SubnetMask.ToString();
            String[] val = temp.Split('.');
            Text_Subnet_1.Text = val[0];
            Text_Subnet_2.Text = val[1];
            Text_Subnet_3.Text = val[2];
            Text_Subnet_4.Text = val[3];
        }
        private void Set_DefaultGateway()
        {
            String temp = _configStatus.DefaultGateway.ToString();
            String[] val = temp.Split('.');
            Text_Gateway_1.Text = val[0];
            Text_Gateway_2.Text = val[1];
            Text_Gateway_3.Text = val[2];
            Text_Gateway_4.Text = val[3];
        }

        // Get
        private Boolean Get_DHCP()
        {
            // Index 0 means DHCP client. Any other index, including -1 when nothing is selected,
            // counts as static.
            return Combo_DHCP.SelectedIndex == 0; // DHCPClient
        }
        private IPAddressV4 Get_IPAddress()
        {
            // Builds an address from the four box texts. Check_IPAddress treats a null result as
            // invalid input.
            return Config_Utilities.Get_IPAddress_FromStrings(this.Text_IP_1.Text, this.Text_IP_2.Text, this.Text_IP_3.Text, this.Text_IP_4.Text);
        }
        private IPAddressV4 Get_NetMask()
        {
            return Config_Utilities.Get_IPAddress_FromStrings(this.Text_Subnet_1.Text, this.Text_Subnet_2.Text, this.Text_Subnet_3.Text, this.Text_Subnet_4.Text);
        }
        private IPAddressV4 Get_Gateway()
        {
            return Config_Utilities.Get_IPAddress_FromStrings(this.Text_Gateway_1.Text, this.Text_Gateway_2.Text, this.Text_Gateway_3.Text, this.Text_Gateway_4.Text);
        }

        // Check
        private Boolean Check_IPAddress(Boolean showErrMsg)
        {
            // チェック
            String errMsg = "";
            Boolean isOk = true;
            Color color = SystemColors.Window;

            // Tests index 1 directly, so with no selection the address is not checked. The subnet
            // and gateway checks instead treat no selection as static through Get_DHCP.
            if (Combo_DHCP.SelectedIndex == 1) // StaticIP
            {
                IPAddressV4 address = this.Get_IPAddress();
                if (address == null)
                {
                    isOk = false;
                    color = Color.Pink;
                    errMsg = Resources.Msg_ConfigValueErr;
                }

                // The tests run in sequence, and a later failing test replaces the message of an
                // earlier one. The null test comes first, and the other two need a non-null
                // address.
                if (address != null && Config_Utilities.Address_IsBroadcast(address))
                {
                    isOk = false;
                    color = Color.Pink;
                    errMsg = Resources.Msg_BroadCastErr;
                }

                if (address != null && Config_Utilities.Address_IsAllZero(address))
                {
                    isOk = false;
                    color = Color.Pink;
                    errMsg = Resources.Msg_Address_AllZero;
                }
            }

            // All four boxes share one colour, so the whole address turns pink even when only one
            // octet is bad.
            this.Text_IP_1.BackColor = this.Text_IP_2.BackColor = this.Text_IP_3.BackColor = this.Text_IP_4.BackColor = color;

            // A message box appears only on explicit validation; the TextChanged path passes
            // false.
            if (showErrMsg && String.IsNullOrEmpty(errMsg) == false)
            {
                System.Windows.Forms.MessageBox.Show(errMsg,
                                                     "AP-415AN Setup Tool",
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Error);
            }
            return isOk;
        }
        private Boolean Check_Subnet(Boolean showErrMsg)
        {
            // チェック
            String errMsg = "";
            Boolean isOk = true;
            Color color = SystemColors.Window;

            Boolean isDHCP = Get_DHCP();
            if (isDHCP == false)
            {
                // Only a null result counts as a bad mask; no broadcast or zero test is made here.
                IPAddressV4 netmask = this.Get_NetMask();
                if (netmask == null)
                {
                    isOk = false;
                    color = Color.Pink;
                    errMsg = Resources.Msg_ConfigValueErr;
                }
            }

            this.Text_Subnet_1.BackColor = this.Text_Subnet_2.BackColor = this.Text_Subnet_3.BackColor = this.Text_Subnet_4.BackColor = color;

            if (showErrMsg && String.IsNullOrEmpty(errMsg) == false)
            {
                System.Windows.Forms.MessageBox.Show(errMsg,
                                                     "AP-415AN Setup Tool",
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Error);
            }
            return isOk;
        }
        private Boolean Check_Gateway(Boolean showErrMsg)
        {
            // チェック
            String errMsg = "";
            Boolean isOk = true;
            Color color = SystemColors.Window;

            Boolean isDHCP = Get_DHCP();
            if (isDHCP == false)
            {
                IPAddressV4 gateway = this.Get_Gateway();
                if (gateway == null)
                {
                    isOk = false;
                    color = Color.Pink;
                    errMsg = Resources.Msg_ConfigValueErr;
                }
            }

            this.Text_Gateway_1.BackColor = this.Text_Gateway_2.BackColor = this.Text_Gateway_3.BackColor = this.Text_Gateway_4.BackColor = color;

            if (showErrMsg && String.IsNullOrEmpty(errMsg) == false)
            {
                System.Windows.Forms.MessageBox.Show(errMsg,
                                                     "AP-415AN Setup Tool",
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Error);
            }
            return isOk;
        }

        // Utilities
        private bool Check_TCPPage_Config()
        {
            // With DHCP nothing on this page needs checking. With static IP the method stops at
            // the first failing group, so at most one message box appears.
            if (Get_DHCP() == false)
            {
                if (Check_IPAddress(true) == false)
                { return false; }
                if (Check_Subnet(true) == false)
                { return false; }
                if (Check_Gateway(true) == false)
                { return false; }
            }
            return true;
        }
        #endregion

        #region [Wireless Page]
        /// <summary>
        /// All three wireless combos route to Set_WirelessChannel, which decides from the sender
        /// what to recompute.
        /// </summary>
        private void Combo_WirelessMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            Set_WirelessChannel(sender);
        }

        private void Combo_ChannelBand_SelectedIndexChanged(object sender, EventArgs e)
        {
            Set_WirelessChannel(sender);
        }

        private void Combo_Channel_SelectedIndexChanged(object sender, EventArgs e)
        {
            Set_WirelessChannel(sender);
        }

        private void Set_WirelessChannel(object sender)
        {
            if (sender is System.Windows.Forms.ComboBox == false)
            { return; }

            System.Windows.Forms.ComboBox control = (System.Windows.Forms.ComboBox)sender;

            if (control == Combo_WirelessMode)
            {
                // The width is fixed first, because it can force the band to 20 MHz and the
                // channel list depends on the band.
                SetConfig_ChannelWidth();
                SetConfig_ChannelList();
                return;
            }
            if (control == Combo_ChannelBand)
            {
                // A band change matters only for _11NA, where it switches between the full 5 GHz
                // list and the 40 MHz subset; other modes ignore the band.
                SetConfig_ChannelList();
                return;
            }
            if (control == Combo_Channel)
            {
                // Refilling the channel list selects index 0, which raises this branch. Every mode
                // or band change therefore also recomputes the extension and DFS choices.
                SetConfig_ExChannel();
                SetConfig_DFSChannelList();
                return;
            }
        }

        private void SetConfig_ChannelWidth()
        {
            Wireless_Mode mode = (Wireless_Mode)Get_WirelessMode();
            // Country code "ID" and the non-N modes lock the band at 20 MHz and disable the combo.
            // Setting the index raises Combo_ChannelBand's handler, which refills the channel
            // list.
            if (_nodeInfo.CountryCode == "ID" ||
                mode == Wireless_Mode._11B ||
                mode == Wireless_Mode._11G ||
                mode == Wireless_Mode._11BG ||
                mode == Wireless_Mode._11A)
            {
                Combo_ChannelBand.Enabled = false;
                Combo_ChannelBand.SelectedIndex = (Int32)ChannelBand._20MHz;
                return;
            }
            Combo_ChannelBand.Enabled = true;
        }

        private void SetConfig_ChannelList()
        {
            Wireless_Mode mode = (Wireless_Mode)Get_WirelessMode();

            String[] choices;
            // For example, _11NA with the band at 40 MHz uses the 40 MHz subset from
            // Config_Utilities. _11A uses the full 5 GHz list regardless of band, and unknown
            // modes fall back to the 2.4 GHz list.
            switch (mode)
            {
                case Wireless_Mode._11B:
                case Wireless_Mode._11G:
                case Wireless_Mode._11BG:
                case Wireless_Mode._11NBG:
                    choices = _configRange.ChannelList_24;
                    break;

                case Wireless_Mode._11A:
                    choices = _configRange.ChannelList_5;
                    break;

                case Wireless_Mode._11NA:
                    if (this.Combo_ChannelBand.SelectedIndex == (Int32)ChannelBand._40MHz)
                    {
                        choices = Config_Utilities.Get_NA40Mhz_ChannelList(_configRange.ChannelList_5);
                    }
                    else
                    {
                        choices = _configRange.ChannelList_5;
                    }
                    break;

                default:
                    choices = _configRange.ChannelList_24;
                    break;
            }

            // Replacing the items and selecting the first raises
            // Combo_Channel_SelectedIndexChanged when the index changes. The chosen list must hold
            // at least one channel, since index 0 is selected.
            Combo_Channel.Items.Clear();
            Combo_Channel.Items.AddRange(choices);
            Combo_Channel.SelectedIndex = 0;
        }

        private void SetConfig_ExChannel()
        {
            // The combo starts disabled; it is enabled again below only for a channel that allows
            // both lower and upper extension.
            Combo_ExChannel.Enabled = false;

            // At 20 MHz there is no extension side to choose, so the combo is set to Lower and
            // left disabled.
            if (Combo_ChannelBand.SelectedIndex == (Int32)ChannelBand._20MHz)
            {
                Combo_ExChannel.SelectedIndex = (Int32)ExChannel.Lower;
                return;
            }

            String currentChannel = Combo_Channel.Text;
            ExtendChoises status = ExtendChoises.None;
            switch ((Wireless_Mode)Get_WirelessMode())
            {
                case Wireless_Mode._11B:
                case Wireless_Mode._11BG:
                case Wireless_Mode._11G:
                case Wireless_Mode._11A:
                    // Non-N modes leave the combo disabled with its current selection.
                    return;

                case Wireless_Mode._11NBG:
                    status = Config_Utilities.Get_ExtendStatus(currentChannel, _configRange.ChannelList_24, Config_Utilities.Channel24);
                    break;

                case Wireless_Mode._11NA:
                    status = Config_Utilities.Get_ExtendStatus(currentChannel, _configRange.ChannelList_5, Config_Utilities.Channel5);
                    break;
            }

            // Lower_Upper lets the user choose, and Lower or Upper forces that side. Any other
            // status leaves the previous selection in place, still disabled.
            if (status == ExtendChoises.Lower_Upper)
            {
                Combo_ExChannel.Enabled = true;
            }
            else if (status == ExtendChoises.Lower)
            {
                Combo_ExChannel.SelectedIndex = (Int32)ExChannel.Lower;
            }
            else if (status == ExtendChoises.Upper)
            {
                Combo_ExChannel.SelectedIndex = (Int32)ExChannel.Upper;
            }
        }

        private void SetConfig_DFSChannelList()
        {
            String channel = Combo_Channel.Text;
            ChannelBand band = (ChannelBand)Get_WirelessBand();
            String country = _nodeInfo.CountryCode;

            // Both DFS combos start disabled, and at most one is enabled again below.
            Combo_DFSChannelW53.Enabled = false;
            Combo_DFSChannelW56.Enabled = false;

            String[] dfsChannels = Config_Utilities.Get_PrimaryDFSChannelList(channel, band, country);

            // When there is no DFS list for this channel, band and country, both combos stay
            // disabled and keep whatever items they already held.
            if (dfsChannels == null || Enumerable.Count(dfsChannels) <= 0)
            {
                return;
            }

            // The first time a list is found, both combos are seeded with it. This gives
            // SetValue_DFSChannel53 and SetValue_DFSChannel56 items to search during load.
            if (Combo_DFSChannelW53.Items.Count == 0 && Combo_DFSChannelW56.Items.Count == 0)
            {
                Combo_DFSChannelW53.Items.AddRange(dfsChannels);
                Combo_DFSChannelW56.Items.AddRange(dfsChannels);
            }

            // A channel in the W53 set refills and enables only the W53 combo; the W56 combo stays
            // disabled with its old items. Disabled combos still contribute their text in
            // GetConfigRequest_IfHal.
            if (Enumerable.Contains(Config_Utilities.Channel_W53, channel))
            {
                Combo_DFSChannelW53.Items.Clear();
                Combo_DFSChannelW53.Items.AddRange(dfsChannels);
                Combo_DFSChannelW53.SelectedIndex = 0;
                Combo_DFSChannelW53.Enabled = true;
                return;
            }

            // Works the same way for W56. A channel in neither set leaves both combos disabled.
            if (Enumerable.Contains(Config_Utilities.Channel_W56, channel))
            {
                Combo_DFSChannelW56.Items.Clear();
                Combo_DFSChannelW56.Items.AddRange(dfsChannels);
                Combo_DFSChannelW56.SelectedIndex = 0;
                Combo_DFSChannelW56.Enabled = true;
                return;
            }
        }

        // SetValue
        private void SetValue_WirelessMode()
        {
            // Maps the stored mode to the combo's item order: 11B, 11BG, 11NBG, 11A, 11NA. Any
            // other mode, such as _11G, shows as the first item.
            Int32 mode = 0;
            switch (_configStatus.WirelessMode)
            {
                case Wireless_Mode._11B: mode = 0; break;
                case Wireless_Mode._11BG: mode = 1; break;
                case Wireless_Mode._11NBG: mode = 2; break;
                case Wireless_Mode._11A: mode = 3; break;
                case Wireless_Mode._11NA: mode = 4; break;
                default: mode = 0; break;
            }
            this.Combo_WirelessMode.SelectedIndex = mode;
        }
        private void SetValue_Channel()
        {
            String channel = "";
            // Indexes 0 to 2 are the 2.4 GHz modes, so index 3 (11A), for example, looks up the
            // stored 5 GHz channel.
            if (this.Combo_WirelessMode.SelectedIndex <= 2)
            {
                channel = _configStatus.WirelessChannel24;
            }
            else
            {
                channel = _configStatus.WirelessChannel5;
            }

            // ConfigValueから、SetupToolのリストと合致するもののインデックス番号を見つける
            Int32 selectIndex = 0;
            // Matches the exact text against the freshly filled list. A stored channel that is not
            // listed falls back to the first item.
            for (Int32 i = 0; i < this.Combo_Channel.Items.Count; i++)
            {
                if (String.Compare(this.Combo_Channel.Items[i].ToString(), channel) == 0)
                {
                    selectIndex = i;
                    break;
                }
            }
            Combo_Channel.SelectedIndex = selectIndex;
        }

        private void SetValue_DFSChannel53()
        {
            // With no items the W53 combo stays empty. Otherwise the stored value is matched by
            // text, defaulting to the first item.
            if (Combo_DFSChannelW53.Items.Count <= 0)
            { return; }

            Int32 selectIndex = 0;
            for (Int32 i = 0; i < this.Combo_DFSChannelW53.Items.Count; i++)
            {
                if (String.Compare(_configStatus.DFSChannel53, this.Combo_DFSChannelW53.Items[i].ToString()) == 0)
                {
                    selectIndex = i;
                    break;
                }
            }
            this.Combo_DFSChannelW53.SelectedIndex = selectIndex;
        }

        private void SetValue_DFSChannel56()
        {
            // Does the same lookup for the W56 combo and the stored DFSChannel56.
            if (Combo_DFSChannelW56.Items.Count <= 0)
            { return; }

            Int32 selectIndex = 0;
            for (Int32 i = 0; i < this.Combo_DFSChannelW56.Items.Count; i++)
            {
                if (String.Compare(_configStatus.DFSChannel56, this.Combo_DFSChannelW56.Items[i].ToString()) == 0)
                {
                    selectIndex = i;
                    break;
                }
            }
            this.Combo_DFSChannelW56.SelectedIndex = selectIndex;
        }

        // NetworkAuth
        private void Combo_NetworkAuth_SelectedIndexChanged(object sender, EventArgs e)
        {
            Boolean status = false;
            // Only index 1 enables the encryption controls; index 0 and no selection both disable
            // them.
            if (this.Combo_NetworkAuth.SelectedIndex == 0) status = false;
            if (this.Combo_NetworkAuth.SelectedIndex == 1) status = true;
            this.Combo_EncryptionMethod.Enabled = status;
            this.Text_EncryptionKey.Enabled = status;
            this.Numeric_UpdateInterval.Enabled = status;

            // Re-checking clears the pink when switching to open auth, since the key is then
            // always accepted.
            Check_EncryptionKey(false);
        }

        private void Text_SSID_TextChanged(object sender, EventArgs e)
        {
            Check_SSID(false);
        }

        private void Text_EncryptionKey_TextChanged(object sender, EventArgs e)
        {
            Check_EncryptionKey(false);
        }

        // Check
        private bool Check_SSID(bool showMsg)
        {
            // Any non-empty SSID passes; no length or character limit is applied here.
            if (string.IsNullOrEmpty(Text_SSID.Text) == false)
            {
                Text_SSID.BackColor = SystemColors.Window;
                return true;
            }

            if (showMsg)
            {
                System.Windows.Forms.MessageBox.Show(Resources.Msg_ConfigValueErr,
                                                     "AP-415AN Setup Tool",
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Error);

            }
            Text_SSID.BackColor = Color.Pink;
            return false;
        }

        private bool Check_EncryptionKey(bool showMsg)
        {
            // Validates the key against the auth type currently selected, using the static
            // overload below.
            NetworkAuth networkAuth = (NetworkAuth)Get_NetworkAuth();

            if (Check_EncryptionKey(Text_EncryptionKey.Text, networkAuth))
            {
                Text_EncryptionKey.BackColor = SystemColors.Window;
                return true;
            }

            if (showMsg)
            {
                System.Windows.Forms.MessageBox.Show(Resources.Msg_ConfigValueErr,
                                                     "AP-415AN Setup Tool",
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Error);
            }
            Text_EncryptionKey.BackColor = Color.Pink;
            return false;

        }

        /// <summary>
        /// 暗号化KEYをチェックする
        /// <para>stableの場合、8文字未満はエラー</para>
        /// <para>error: stableで、8文字未満 or 64文字以上。16進数列は除く</para>
        /// </summary>
        static public bool Check_EncryptionKey(string key, NetworkAuth auth)
        {
            // Open auth accepts any key, including null or empty.
            if (auth == NetworkAuth.OPEN)
            {
                return true;
            }

            if (string.IsNullOrEmpty(key))
            {
                return false;
            }

            // A key under eight characters always fails, e.g. "abc1234" with seven.
            if (key.Length < 8)
            {
                return false;
            }

            var reg = new System.Text.RegularExpressions.Regex("[^0-9a-fA-F]");
            // A key of eight or more characters passes if it holds only hex digits, whatever its
            // length. A key with a non-hex character fails only above 63 characters. For example,
            // "password" passes (8 characters, non-hex), 64 hex digits pass, and 64 characters
            // including a 'z' fail.
            if (reg.IsMatch(key) && key.Length > 63)
            {
                return false;
            }

            return true;
        }

        #region [Controll]
        /// <summary>
        /// Reverses SetValue_WirelessMode. No selection (-1) counts as _11NA.
        /// </summary>
        private Int32 Get_WirelessMode()
        {
            switch (Combo_WirelessMode.SelectedIndex)
            {
                case 0: return (Int32)Wireless_Mode._11B;
                case 1: return (Int32)Wireless_Mode._11BG;
                case 2: return (Int32)Wireless_Mode._11NBG;
                case 3: return (Int32)Wireless_Mode._11A;
                case 4: return (Int32)Wireless_Mode._11NA;
                default: return (Int32)Wireless_Mode._11NA;
            }
        }
        /// <summary>
        /// No selection counts as 20 MHz.
        /// </summary>
        private Int32 Get_WirelessBand()
        {
            switch (Combo_ChannelBand.SelectedIndex)
            {
                case 0: return (Int32)ChannelBand._20MHz;
                case 1: return (Int32)ChannelBand._40MHz;
                default: return (Int32)ChannelBand._20MHz;
            }
        }
        private Int32 Get_ExChannel()
        {
            switch (Combo_ExChannel.SelectedIndex)
            {
                case 0: return (Int32)ExChannel.Lower;
                case 1: return (Int32)ExChannel.Upper;
                default: return (Int32)ExChannel.Lower;
            }
        }
        /// <summary>
        /// The first item returns true, and the second item or no selection returns false.
        /// Set_ConfigValue picks the first item when the stored StealthMode is 0.
        /// </summary>
        private Boolean Get_Stealth()
        {
            switch (Combo_Stealth.SelectedIndex)
            {
                case 0: return true;
                case 1: return false;
                default: return false;
            }
        }
        /// <summary>
        /// Only index 1 gives WPA2_PSK; any other index is treated as open.
        /// </summary>
        private Int32 Get_NetworkAuth()
        {
            switch (Combo_NetworkAuth.SelectedIndex)
            {
                case 0: return (Int32)NetworkAuth.OPEN;
                case 1: return (Int32)NetworkAuth.WPA2_PSK;
            }
            return (Int32)NetworkAuth.OPEN;
        }
        /// <summary>
        /// Every index gives AES.
        /// </summary>
        private Int32 Get_Encryption()
        {
            switch (Combo_EncryptionMethod.SelectedIndex)
            {
                case 0: return (Int32)Encryption.AES;
                default: return (Int32)Encryption.AES;
            }
        }

        // Utilities
        private bool Check_WirelessPage_Config()
        {
            // Checks the SSID before the key and stops at the first failure, so at most one
            // message box appears.
            if (Check_SSID(true) == false)
            { return false; }
            if (Check_EncryptionKey(true) == false)
            { return false; }
            return true;
        }
        #endregion
        #endregion

        private void Text_GroupID_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (_reg == null)
            {
                _reg = new Regex("[a-zA-Z\x08]");
            }

            if (!_reg.IsMatch(e.KeyChar.ToString()))
            {
                e.Handled = true;
            }
        }

        private void Numeric_FilterStart_Leave(object sender, EventArgs e)
        {
            // A start of 0 is left alone. Otherwise a start above the end is lowered to it, e.g.
            // start 60000 with end 54325 becomes 54325.
            decimal start = Numeric_FilterStart.Value;
            decimal end = Numeric_FilterEnd.Value;

            if (start == 0) return; // stop the check

            if (start > end)
            {
                start = end;
            }
            Numeric_FilterStart.Value = start;
        }

        private void Numeric_FilterEnd_Leave(object sender, EventArgs e)
        {
            // An end below the start is raised to it, with no exemption for 0: end 0 with start
            // 54322 becomes 54322.
            decimal start = Numeric_FilterStart.Value;
            decimal end = Numeric_FilterEnd.Value;
            if (end < start)
            {
                end = start;
            }
            Numeric_FilterEnd.Value = end;
        }

        private void Set_Config()
        {
            //1 Wireless Page
            SetConfig_DFSChannelList();
        }

        private void Button_OK_Click(object sender, EventArgs e)
        {
            // Only the tab on screen is validated here. Other tabs were checked by
            // TabControl_Deselecting when the user left them.
            if (Check_ConfigValue() == false)
            {
                return;
            }

            // The request is built before closing, so the caller can read SetRequest once the
            // dialog returns OK.
            Set_ConfigRequest();
            DialogResult = System.Windows.Forms.DialogResult.OK;
            // Close runs OnClosing, which switches the LED off.
            Close();
        }

        private void Button_Cancel_Click(object sender, EventArgs e)
        {
            // The designer also gives Button_Cancel a DialogResult of Cancel, so closing here
            // returns Cancel and no request is built.
            Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Runs for OK, Cancel and the title-bar close alike. The LED switched on in Load is
            // therefore switched off, and the node's status is reset to None.
            Send_LED_OFF();
            this._nodeInfo.Status = NodeStatus.None;
            base.OnClosing(e);
        }

        private void TabControl_Deselecting(object sender, System.Windows.Forms.TabControlCancelEventArgs e)
        {
            // During Deselecting, TabControl.SelectedIndex still names the tab being left, so
            // Check_ConfigValue validates that tab. Cancelling the event keeps the user on it.
            bool isOk = Check_ConfigValue();
            if (isOk == false)
            {
                e.Cancel = true;
            }
        }

        private bool Check_ConfigValue()
        {
            // The WDS and Access Control tabs have no checks, since their numeric boxes already
            // bound the values. An index outside 0 to 4 also passes.
            switch (TabControl.SelectedIndex)
            {
                case 0: // General Page
                    if (Check_HostName(true) == false) { return false; }
                    if (Check_ToolPass(true) == false) { return false; }
                    return true;

                case 1: // TCP/IP Page
                    if (Check_TCPPage_Config() == false) { return false; }
                    return true;

                case 2: // Wireless Page
                    if (Check_WirelessPage_Config() == false) { return false; }
                    return true;

                case 3: // WDS Page
                    return true;

                case 4: // Access Control
                    return true;
            }
            return true;
        }

        private void Set_ConfigRequest()
        {
            // Builds seven data sets, each pairing a tag and an interface index with that tag's
            // config items. The system tags use IfIndexSystem, the HAL and Belvovia wireless tags
            // use IfIndexHAL, and the two VAP tags use IfIndexVAP.
            List<LanderexSetData> dataList = new List<LanderexSetData>();

            dataList.Add(new LanderexSetData(new LanderexTagsId(TagsId.System.Config.BaseCfg, LanderexDefines.IfIndexSystem), GetConfigRequest_General()));
            dataList.Add(new LanderexSetData(new LanderexTagsId(TagsId.OEM.Belvovia.SystemCfg, LanderexDefines.IfIndexSystem), GetConfigRequest_BelvoviaSystem()));
            dataList.Add(new LanderexSetData(new LanderexTagsId(TagsId.Net.IP.Config, LanderexDefines.IfIndexSystem), GetConfigRequest_TCPIP()));
            dataList.Add(new LanderexSetData(new LanderexTagsId(TagsId.IF.HAL.Config, LanderexDefines.IfIndexHAL), GetConfigRequest_IfHal()));
            dataList.Add(new LanderexSetData(new LanderexTagsId(TagsId.IF.VAP.Config, LanderexDefines.IfIndexVAP), GetConfigRequest_IfVAP()));
            dataList.Add(new LanderexSetData(new LanderexTagsId(TagsId.IF.VAP.SecurityCfg, LanderexDefines.IfIndexVAP), GetConfigRequest_IfVAPSecurity()));
            dataList.Add(new LanderexSetData(new LanderexTagsId(TagsId.OEM.Belvovia.WirelessCfg, LanderexDefines.IfIndexHAL), GetConfigRequest_BelvoviaWireless()));
            // Replaces any earlier request object; only the OK path reaches this method.
            _setRequest = new LanderexSetRequest(dataList);
        }

        private List<LanderexConfigData> GetConfigRequest_General()
        {
            // The host name and tool password are sent as typed, even when empty.
            return new List<LanderexConfigData>()
            {
                Set_Settings.Get_ConfData_HostName(this.Text_HostName.Text),
                Set_Settings.Get_ConfData_ToolPassword(this.Text_ToolPass.Text),
            };
        }
        private List<LanderexConfigData> GetConfigRequest_BelvoviaSystem()
        {
            // The decimal value is cast to Int32, dropping any fraction.
            return new List<LanderexConfigData>()
            {
                 Set_Settings.Get_ConfData_LedTimeout((Int32)this.Numeric_LEDTimeout.Value),
            };
        }
        private List<LanderexConfigData> GetConfigRequest_TCPIP()
        {
            List<LanderexConfigData> returns = new List<LanderexConfigData>();
            // DHCP sends only the DHCP flag. Static IP sends the flag followed by the address,
            // mask and gateway.
            if (Get_DHCP())
            {
                returns.Add(Set_Settings.Get_ConfData_DHCP(true));
            }
            else
            {
                // These values rely on the TCP/IP checks having passed, since a null address would
                // fail on .Address below.
                IPAddressV4 ipaddr = Get_IPAddress();
                IPAddressV4 netmask = Get_NetMask();
                IPAddressV4 gateway = Get_Gateway();

                returns.Add(Set_Settings.Get_ConfData_DHCP(false));
                returns.Add(Set_Settings.Get_ConfData_IPAddr(ipaddr.Address));
                returns.Add(Set_Settings.Get_ConfData_Netmask(netmask.Address));
                returns.Add(Set_Settings.Get_ConfData_Gateway(gateway.Address));
            }

            return returns;
        }

        private List<LanderexConfigData> GetConfigRequest_IfHal()
        {
            List<LanderexConfigData> returns = new List<LanderexConfigData>();
            Wireless_Mode wMode = (Wireless_Mode)Get_WirelessMode();
            returns.Add(Set_Settings.Get_ConfData_WirelessMode((Int32)wMode));
            returns.Add(Set_Settings.Get_ConfData_ChannelWidth(Get_WirelessBand()));
            // The 2.4 GHz modes send Channel24, while 11A and 11NA send Channel5 plus any
            // non-empty DFS combo text. The extension channel is sent in both branches, including
            // at 20 MHz, where it holds Lower.
            if (wMode == Wireless_Mode._11B ||
                wMode == Wireless_Mode._11G ||
                wMode == Wireless_Mode._11BG ||
                wMode == Wireless_Mode._11NBG)
            {
                returns.Add(Set_Settings.Get_ConfData_Channel24(Combo_Channel.Text));
                returns.Add(Set_Settings.Get_ConfData_ExChannel(Get_ExChannel()));
            }
            else
            {
                returns.Add(Set_Settings.Get_ConfData_Channel5(Combo_Channel.Text));
                returns.Add(Set_Settings.Get_ConfData_ExChannel(Get_ExChannel()));
                // Disabled DFS combos still hold their last text, so their values are sent
                // whenever that text is non-empty.
                if (string.IsNullOrEmpty(Combo_DFSChannelW53.Text) == false)
                {
                    returns.Add(Set_Settings.Get_ConfData_DFSChannel53(Combo_DFSChannelW53.Text));
                }
                if (string.IsNullOrEmpty(Combo_DFSChannelW56.Text) == false)
                {
                    returns.Add(Set_Settings.Get_ConfData_DFSChannel56(Combo_DFSChannelW56.Text));
                }
            }
            return returns;
        }

        private List<LanderexConfigData> GetConfigRequest_IfVAP()
        {
            List<LanderexConfigData> returns = new List<LanderexConfigData>();

            returns.Add(Set_Settings.Get_ConfData_SSID(Text_SSID.Text));

            NetworkAuth networkAuth = (NetworkAuth)Get_NetworkAuth();
            returns.Add(Set_Settings.Get_ConfData_NetworkAuth((Int32)networkAuth));
            // The encryption method, key and group key interval are sent only with WPA2_PSK. Open
            // auth sends just the SSID and auth type.
            if (networkAuth != NetworkAuth.OPEN)
            {
                returns.Add(Set_Settings.Get_ConfData_Encryption(Get_Encryption()));
                returns.Add(Set_Settings.Get_ConfData_EncryptionKey(this.Text_EncryptionKey.Text));
                returns.Add(Set_Settings.Get_ConfData_WpaInterval((Int32)Numeric_UpdateInterval.Value));
            }
            return returns;
        }

        private List<LanderexConfigData> GetConfigRequest_IfVAPSecurity()
        {
            List<LanderexConfigData> returns = new List<LanderexConfigData>();

            // The security tag carries only the stealth flag taken from Get_Stealth.
            returns.Add(Set_Settings.Get_ConfData_Stealth(Get_Stealth()));

            return returns;
        }

        private List<LanderexConfigData> GetConfigRequest_BelvoviaWireless()
        {
            List<LanderexConfigData> returns = new List<LanderexConfigData>();

            // The group ID text is empty when nothing is selected. The threshold is negative, e.g.
            // -65, and the ports are sent as the Leave handlers left them.
            returns.Add(Set_Settings.Get_ConfData_GroupID(Combo_GroupID.Text));
            returns.Add(Set_Settings.Get_ConfData_HopCnt((Int32)Numeric_HopCnt.Value));
            returns.Add(Set_Settings.Get_ConfData_Threshold((Int32)Numeric_Threshold.Value));
            returns.Add(Set_Settings.Get_ConfData_StartPort((Int32)Numeric_FilterStart.Value));
            returns.Add(Set_Settings.Get_ConfData_EndPort((Int32)Numeric_FilterEnd.Value));

            return returns;
        }
    }
}
