/*
 * Runs a modal dialog that edits one batch of settings for several nodes at once, where each
 * setting has its own check box and only checked settings are sent. On load it turns on the LED of
 * every listed node, fills the DFS channel lists and prefills the controls from the given status.
 * Closing turns the LEDs off and, if the close goes ahead, releases the socket made in the
 * constructor. Check box and combo events keep dependent controls enabled and filled, and some
 * check boxes move together as groups. OK validates the Wireless page, then packs the checked
 * settings into a set request grouped by tag, which the caller reads through SetRequest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Garlatix.Landerex;
using static Garlatix.Landerex.LanderexDefines;

using VelteLor.Command;
using VelteLor.Dialogs.DialogItems;
using Msg = VelteLor.Properties.Resources;

namespace VelteLor.Dialogs
{
    public partial class Dialog_Config_Multi : Form
    {
        /// <summary>
        /// Supplies socket creation, LED commands and socket release for every node in the list.
        /// </summary>
        private LanderexWrapper _wrapper;
        /// <summary>
        /// Every node in this array receives the LED on and off commands. Only element 0 is read
        /// for the country code, so the array must hold at least one node before the band or DFS
        /// logic runs.
        /// </summary>
        private NodeInfo[] _nodeInfoList;
        /// <summary>
        /// Current values used to prefill the controls. When it is null, Set_ConfigValue leaves
        /// every control at its designer default.
        /// </summary>
        private NodeConfig_Status _configStatus;
        /// <summary>
        /// Supplies the 2.4 GHz and 5 GHz channel lists that SetConfig_ChannelList and
        /// SetConfig_ExChannel choose from.
        /// </summary>
        private NodeConfig_Range _configRange;
        /// <summary>
        /// One socket serves the LED on command, the LED off command and the final CloseSocket call
        /// in OnClosing.
        /// </summary>
        private LanderexSocket _socket;
        /// <summary>
        /// Built only by Set_ConfigRequest after OK passes validation, and stays null if nothing
        /// was gathered.
        /// </summary>
        private LanderexSetRequest _setRequest;

        public Dialog_Config_Multi(NodeInfo[] nodeInfoList, LanderexWrapper wrapper, NodeConfig_Status status, NodeConfig_Range range)
        {
            // The fields are stored before InitializeComponent and the socket is created right
            // after, so both are ready by the time the Load event sends the LED commands.
            _wrapper = wrapper;
            _configStatus = status;
            _configRange = range;
            _nodeInfoList = nodeInfoList;

            InitializeComponent();
            CreateSocket();
        }

        /// <summary>
        /// 設定情報取得
        /// </summary>
        public LanderexSetRequest SetRequest
        {
            // Null unless OK produced at least one setting, so the caller should check for null
            // after a DialogResult of OK.
            get { return _setRequest; }
        }

        #region フォームイベント

        /// <summary>
        /// フォーム表示時
        /// </summary>
        private void Dialog_Config_Multi_Load(object sender, EventArgs e)
        {
            // The order matters. The DFS lists are filled before Set_ConfigValue so that
            // SetValue_DFSChannel53 and SetValue_DFSChannel56 have items to match the saved values
            // against.
            Send_LED_ON();
            SetConfig_DFSChannelList();
            Set_ConfigValue();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The LED off command goes out before base.OnClosing, so it is sent even when a
            // handler cancels the close.
            Send_LED_OFF();

            base.OnClosing(e);
            // The socket is released once the close goes ahead.
            if (!e.Cancel) _wrapper.CloseSocket(_socket);
        }

        /// <summary>
        /// OKボタン押下
        /// </summary>
        private void Button_OK_Click(object sender, EventArgs e)
        {
            // Only the active tab is checked. If the Wireless page is open, an empty SSID or a bad
            // key stops the dialog from closing and shows a message.
            if (!Check_ConfigValue())
            {
                // 設定値エラー
                return;
            }

            // Runs only after validation passes, so an invalid form never yields a request.
            Set_ConfigRequest();

            // Setting the result before Close makes the close return OK. The Close call then runs
            // OnClosing, which turns the LEDs off and frees the socket.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// キャンセルボタン押下
        /// </summary>
        private void Button_Cancel_Click(object sender, EventArgs e)
        {
            // Button_Cancel already carries DialogResult.Cancel from the designer, so this Close
            // ends the dialog with Cancel, and OnClosing still runs.
            Close();
        }

        /// <summary>
        /// タブ選択変更時
        /// </summary>
        private void tabControl1_Deselecting(object sender, TabControlCancelEventArgs e)
        {
            // Cancelling the deselect keeps the user on the Wireless tab until its SSID and key
            // pass. Other tabs are not checked by Check_ConfigValue.
            if (!Check_ConfigValue())
            {
                // 設定値エラー
                e.Cancel = true;
            }
        }

        /// <summary>
        /// LED 点灯秒数　チェックボックス変更時
        /// </summary>
        private void LEDTimeout_CheckedChanged(object sender, EventArgs e)
        {
            // チェックボックスのオンオフで入力可不可切り替え
            Numeric_LEDTimeout.Enabled = CB_LEDTimeout.Checked;
            // ボタン Enableのチェック
            Check_CheckedStatus();
        }

        /// <summary>
        /// Moves the six channel check boxes together. Each assignment raises that box's
        /// CheckedChanged only if its value changes, and that handler calls back here with the same
        /// state. The recursion therefore stops once all six match.
        /// </summary>
        private void Set_CheckState_WirelessChannel(bool state)
        {
            CB_WirelessMode.Checked = state;
            CB_ChannelBand.Checked = state;
            CB_Channel.Checked = state;
            CB_ExChannel.Checked = state;
            CB_DFSChannel53.Checked = state;
            CB_DFSChannel56.Checked = state;

            // ボタン Enableのチェック
            Check_CheckedStatus();
        }

        /// <summary>
        /// Keeps the four security check boxes in step the same way. Handlers re-enter this method,
        /// but stop once every box already holds the state.
        /// </summary>
        private void Set_CheckState_WirelessSecurity(bool state)
        {
            CB_NetworkAuth.Checked = state;
            CB_EncryptionMethod.Checked = state;
            CB_EncryptionKey.Checked = state;
            CB_GroupKeyInterval.Checked = state;

            // ボタン Enableのチェック
            Check_CheckedStatus();
        }

        // Wireless : Wireless Mode
        private void WirelessMode_CheckedChanged(object sender, EventArgs e)
        {
            // Moves the whole channel group first, so the other five handlers also refresh their
            // own controls, before this combo's Enabled state is set.
            Set_CheckState_WirelessChannel(CB_WirelessMode.Checked);

            Combo_WirelessMode.Enabled = CB_WirelessMode.Checked;
        }

        // Wireless : Channel Band
        private void ChannelBand_CheckedChanged(object sender, EventArgs e)
        {
            // SetEnable_ChannelBand may also force the band back to index 0 when the mode or
            // country fixes it.
            Set_CheckState_WirelessChannel(CB_ChannelBand.Checked);

            SetEnable_ChannelBand();
        }

        // Wireless : Channel
        private void Channel_CheckedChanged(object sender, EventArgs e)
        {
            // Ticking any channel box ticks all six, so the band, channel and DFS settings always
            // go out as one set.
            Set_CheckState_WirelessChannel(CB_Channel.Checked);

            Combo_Channel.Enabled = CB_Channel.Checked;
        }

        // Wireless : Extend Channel
        private void ExtendChannel_CheckedChanged(object sender, EventArgs e)
        {
            Set_CheckState_WirelessChannel(CB_ExChannel.Checked);

            // Recomputes whether the extension combo is fixed or free for the current channel and
            // band.
            SetConfig_ExChannel();
        }

        // Wireless : DFSChannel53
        private void DFSChannel53_CheckedChanged(object sender, EventArgs e)
        {
            Set_CheckState_WirelessChannel(CB_DFSChannel53.Checked);

            // Both DFS boxes are in the channel group, so either one toggles the other as well.
            SetEnable_DFSChannel();
        }

        // Wireless : DFSChannel56
        private void CB_DFSChannel56_CheckedChanged(object sender, EventArgs e)
        {
            Set_CheckState_WirelessChannel(CB_DFSChannel56.Checked);

            SetEnable_DFSChannel();
        }

        // Wireless : Stealth Mode
        private void StealthMode_CheckedChanged(object sender, EventArgs e)
        {
            // Stealth is on its own and is not part of either group.
            Combo_Stealth.Enabled = CB_StealthMode.Checked;

            // ボタン Enableのチェック
            Check_CheckedStatus();
        }

        // Wireless : SSID
        private void SSID_CheckedChanged(object sender, EventArgs e)
        {
            Text_SSID.Enabled = CB_SSID.Checked;

            // Re-colours the SSID box at once without a message. Unchecking turns it back to the
            // normal colour.
            Check_SSID(false);

            // ボタン Enableのチェック
            Check_CheckedStatus();
        }

        // Wireless : Network Authentication
        private void NetworkAuth_CheckedChanged(object sender, EventArgs e)
        {
            // Network authentication leads the security group, so ticking it also ticks the
            // encryption method, key and interval boxes.
            Set_CheckState_WirelessSecurity(CB_NetworkAuth.Checked);

            Combo_NetworkAuth.Enabled = CB_NetworkAuth.Checked;
        }

        // Wireless : Encryption method
        private void EncryptionMethod_CheckedChanged(object sender, EventArgs e)
        {
            Set_CheckState_WirelessSecurity(CB_EncryptionMethod.Checked);

            SetEnable_EncryptionType();
        }

        // Wireless : Encryption key
        private void EncryptionKey_CheckedChanged(object sender, EventArgs e)
        {
            Set_CheckState_WirelessSecurity(CB_EncryptionKey.Checked);

            SetEnable_EncryptionKey();

            // Refreshes the key box colour right away, without a message box, as the check state
            // changes.
            Check_EncryptionKey(false);
        }

        // Wireless : GroupKey Update interval
        private void GroupKeyInterval_CheckedChanged(object sender, EventArgs e)
        {
            // Enable state also depends on the authentication choice, so the numeric box stays
            // disabled while Open (index 0) is selected.
            Set_CheckState_WirelessSecurity(CB_GroupKeyInterval.Checked);

            SetEnable_GroupkeyInterval();

            // ボタン Enableのチェック
            Check_CheckedStatus();
        }

        #region ComboBox SelectedIndex

        // Wireless : Wireless Mode
        private void Combo_WirelessMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // All three combo handlers go through Set_WirelessChannel, which decides by sender
            // what to refresh.
            Set_WirelessChannel(sender);
        }

        // Wireless : Channel Band
        private void Combo_ChannelBand_SelectedIndexChanged(object sender, EventArgs e)
        {
            Set_WirelessChannel(sender);
        }

        // Wieless : Channel
        private void Combo_Channel_SelectedIndexChanged(object sender, EventArgs e)
        {
            Set_WirelessChannel(sender);
        }

        #endregion

        #endregion

        #region SetEnable

        /// <summary>
        /// Wireless Channel Band
        /// Enable制御
        /// </summary>
        private void SetEnable_ChannelBand()
        {
            // An unticked box always disables the combo, whatever the mode.
            if (!CB_ChannelBand.Checked)
            {
                Combo_ChannelBand.Enabled = false;
                return;
            }

            // 以下の場合、固定
            Wireless_Mode mode = (Wireless_Mode)Get_WirelessMode();
            // The band is locked to index 0 (20 MHz in Get_WirelessBand) for country code "ID" or
            // the non-N modes 11B, 11G, 11BG and 11A. Only the first node's country is used.
            if (_nodeInfoList[0].CountryCode == "ID" || mode == Wireless_Mode._11B || mode == Wireless_Mode._11G || mode == Wireless_Mode._11BG || mode == Wireless_Mode._11A)
            {
                Combo_ChannelBand.Enabled = false;
                // Setting the index raises Combo_ChannelBand_SelectedIndexChanged when the value
                // changes, which rebuilds the channel list for 20 MHz.
                Combo_ChannelBand.SelectedIndex = 0;
                return;
            }

            Combo_ChannelBand.Enabled = true;
        }

        /// <summary>
        /// Wireless DFS Channel
        /// Enable制御
        /// </summary>
        private void SetEnable_DFSChannel()
        {
            // Compares the channel by its displayed text, so it must match the strings in
            // Channel_W53 and Channel_W56 exactly.
            string ch = Combo_Channel.Text;

            // 無効に設定
            Combo_DFSChannelW53.Enabled = false;
            // Both combos start disabled, and each is enabled again only when its box is ticked,
            // it holds items and the current channel is in its group.
            Combo_DFSChannelW56.Enabled = false;

            // W53 有効
            if (CB_DFSChannel53.Checked && Combo_DFSChannelW53.Items.Count > 0
                && Config_Utilities.Channel_W53.Contains(ch))
            {
                Combo_DFSChannelW53.Enabled = true;
            }

            // W56 有効
            if (CB_DFSChannel56.Checked && Combo_DFSChannelW56.Items.Count > 0
                && Config_Utilities.Channel_W56.Contains(ch))
            {
                Combo_DFSChannelW56.Enabled = true;
            }
        }

        /// <summary>
        /// Encryption Type 有効無効を設定
        /// </summary>
        private void SetEnable_EncryptionType()
        {
            // Index 0 is Open (see Get_NetworkAuth), which takes no encryption, so the method
            // combo stays off then even when ticked.
            if (!CB_EncryptionMethod.Checked || Combo_NetworkAuth.SelectedIndex == 0)
            {
                Combo_EncryptionMethod.Enabled = false;
                return;
            }
            else
            {
                Combo_EncryptionMethod.Enabled = true;
                return;
            }
        }

        /// <summary>
        /// Encryption Key 有効無効を設定
        /// </summary>
        private void SetEnable_EncryptionKey()
        {
            // Follows the same rule as SetEnable_EncryptionType: the key box is editable only when
            // ticked and authentication is not Open.
            if (!CB_EncryptionKey.Checked || Combo_NetworkAuth.SelectedIndex == 0)
            {
                Text_EncryptionKey.Enabled = false;
                return;
            }
            else
            {
                Text_EncryptionKey.Enabled = true;
                return;
            }
        }

        /// <summary>
        /// Groupkey Update interval 有効無効を設定
        /// </summary>
        private void SetEnable_GroupkeyInterval()
        {
            // Follows the same rule: the interval is editable only when ticked and authentication
            // is not Open.
            if (!CB_GroupKeyInterval.Checked || Combo_NetworkAuth.SelectedIndex == 0)
            {
                Numeric_UpdateInterval.Enabled = false;
                return;
            }
            else
            {
                Numeric_UpdateInterval.Enabled = true;
                return;
            }
        }

        #endregion

        #region SetConfig

        /// <summary>
        /// WirelessMode / ChannelBand 設定
        /// </summary>
        private void Set_WirelessChannel(object sender)
        {
            // Senders that are not combo boxes are ignored, so this cannot be driven by other
            // control events.
            if (!(sender is ComboBox)) return;

            ComboBox cmb = (ComboBox)sender;

            // wireless mode
            if (cmb == Combo_WirelessMode)
            {
                // A mode change can lock the band first, and the channel list is then rebuilt for
                // the resulting mode and band.
                SetEnable_ChannelBand(); // 設定可不可
                // Rebuilding the list selects index 0, which raises Combo_Channel's event and so
                // reaches the channel branch below.
                SetConfig_ChannelList(); // チャネル設定
            }
            // channel band
            else if (cmb == Combo_ChannelBand)
            {
                SetConfig_ChannelList(); // チャネル設定
            }
            // channel
            else if (cmb == Combo_Channel)
            {
                // A new channel changes which extension sides are allowed and which DFS group, W53
                // or W56, applies.
                SetConfig_ExChannel(); // extend channel
                SetConfig_DFSChannelList(); // DFS channel
            }
        }

        /// <summary>
        /// チャネルリストを設定する
        /// </summary>
        private void SetConfig_ChannelList()
        {
            // No mode selection (index -1) maps to 11NA in Get_WirelessMode, so the 5 GHz list is
            // used then.
            Wireless_Mode mod = (Wireless_Mode)Get_WirelessMode();

            string[] ch;
            switch (mod)
            {
                case Wireless_Mode._11B:
                case Wireless_Mode._11G:
                case Wireless_Mode._11BG:
                case Wireless_Mode._11NBG:
                    ch = _configRange.ChannelList_24;
                    break;
                case Wireless_Mode._11A:
                    ch = _configRange.ChannelList_5;
                    break;
                case Wireless_Mode._11NA:
                    // Index 1 is 40 MHz. For 11NA the 5 GHz list is filtered by
                    // Get_NA40Mhz_ChannelList to channels that can use that width.
                    if (Combo_ChannelBand.SelectedIndex == 1)
                    {
                        ch = Config_Utilities.Get_NA40Mhz_ChannelList(_configRange.ChannelList_5);
                    }
                    else
                    {
                        ch = _configRange.ChannelList_5;
                    }
                    break;
                // Any other mode, including 11G, uses the 2.4 GHz list.
                default:
                    ch = _configRange.ChannelList_24;
                    break;
            }

            Combo_Channel.Items.Clear();
            Combo_Channel.Items.AddRange(ch);
            // The chosen list must hold at least one channel for index 0 to be valid. The
            // selection change then triggers the extension and DFS refresh through
            // Set_WirelessChannel.
            Combo_Channel.SelectedIndex = 0;
        }

        /// <summary>
        /// Wireless Extend Channel
        /// 設定制御
        /// </summary>
        private void SetConfig_ExChannel()
        {
            // The combo starts disabled and is re-enabled only when both sides are possible.
            Combo_ExChannel.Enabled = false;

            if (!CB_ExChannel.Checked) return;

            // At 20 MHz there is no extension choice, so index 0 (Lower in Get_ExChannel) is
            // fixed.
            if (Combo_ChannelBand.SelectedIndex == 0) // channel band : W20Mhz
            {
                Combo_ExChannel.SelectedIndex = 0;
                return;
            }

            string ch = Combo_Channel.Text;

            // extend channel status
            ExtendChoises ret = ExtendChoises.None;

            // Only 11NBG and 11NA are looked up. Every other mode leaves ret at None, which keeps
            // the combo disabled and its selection unchanged.
            Wireless_Mode mode = (Wireless_Mode)Get_WirelessMode();
            switch (mode)
            {
                case Wireless_Mode._11NBG:
                    ret = Config_Utilities.Get_ExtendStatus(ch, _configRange.ChannelList_24, Config_Utilities.Channel24);
                    break;
                case Wireless_Mode._11NA:
                    ret = Config_Utilities.Get_ExtendStatus(ch, _configRange.ChannelList_5, Config_Utilities.Channel5);
                    break;
            }

            // Lower_Upper lets the user pick either side. Lower and Upper are forced onto index 0
            // and index 1, with the combo left disabled.
            if (ret == ExtendChoises.Lower_Upper)
            {
                Combo_ExChannel.Enabled = true;
            }
            else if (ret == ExtendChoises.Lower)
            {
                Combo_ExChannel.SelectedIndex = 0;  // Lower
            }
            else if (ret == ExtendChoises.Upper)
            {
                Combo_ExChannel.SelectedIndex = 1; // Upper
            }
        }

        /// <summary>
        /// Wireless DFS Channel
        /// 設定制御
        /// </summary>
        private void SetConfig_DFSChannelList()
        {
            // Called from Load before any value is restored, and again whenever the channel
            // selection changes.
            string ch = Combo_Channel.Text;
            ChannelBand band = (ChannelBand)Get_WirelessBand();
            string country = _nodeInfoList[0].CountryCode;

            // 無効に設定
            Combo_DFSChannelW53.Enabled = false;
            // Both combos go disabled first, so a channel with no DFS list leaves them both off.
            Combo_DFSChannelW56.Enabled = false;

            string[] dfsChList = Config_Utilities.Get_PrimaryDFSChannelList(ch, band, country);
            // No primary DFS list for this channel, band and country means nothing to fill, and
            // any earlier items stay as they were.
            if (dfsChList == null || dfsChList.Count() <= 0) return;

            // The first time a list is found, both combos get it, so each has items when the saved
            // DFS values are restored.
            if (Combo_DFSChannelW53.Items.Count == 0 && Combo_DFSChannelW56.Items.Count == 0)
            {
                Combo_DFSChannelW53.Items.AddRange(dfsChList);
                Combo_DFSChannelW56.Items.AddRange(dfsChList);
            }

            // W53 のチェックがオンの場合は有効
            if (Config_Utilities.Channel_W53.Contains(ch))
            {
                // Only the group that contains the current channel is refilled and reset to its
                // first entry. The other combo keeps its older items.
                Combo_DFSChannelW53.Items.Clear();
                Combo_DFSChannelW53.Items.AddRange(dfsChList);
                Combo_DFSChannelW53.SelectedIndex = 0;

                if (CB_DFSChannel53.Checked)
                {
                    Combo_DFSChannelW53.Enabled = true;
                }
            }
            // W56 のチェックがオンの場合は有効
            else if (Config_Utilities.Channel_W56.Contains(ch))
            {
                Combo_DFSChannelW56.Items.Clear();
                Combo_DFSChannelW56.Items.AddRange(dfsChList);
                Combo_DFSChannelW56.SelectedIndex = 0;

                if (CB_DFSChannel56.Checked)
                {
                    Combo_DFSChannelW56.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Wireless Mode 設定初期値
        /// </summary>
        private void SetValue_WirelessMode()
        {
            // Maps the saved mode to the combo index, the inverse of Get_WirelessMode. For
            // example, 11NBG gives index 2 and 11NA gives 4.
            int no = 0;
            switch (_configStatus.WirelessMode)
            {
                case Wireless_Mode._11B:
                    no = 0;
                    break;

                case Wireless_Mode._11BG:
                    no = 1;
                    break;

                case Wireless_Mode._11NBG:
                    no = 2;
                    break;

                case Wireless_Mode._11A:
                    no = 3;
                    break;

                case Wireless_Mode._11NA:
                    no = 4;
                    break;

                // Modes without an entry, such as 11G, fall back to index 0 (11B).
                default:
                    no = 0;
                    break;
            }

            // When the index actually changes, this raises
            // Combo_WirelessMode_SelectedIndexChanged, which locks the band if needed and rebuilds
            // the channel list.
            Combo_WirelessMode.SelectedIndex = no;
        }

        /// <summary>
        /// Wireless Channel 設定初期値
        /// </summary>
        private void SetValue_Channel()
        {
            string ch = "";
            // Indexes 0 to 2 are the 2.4 GHz modes (11B, 11BG, 11NBG), so they take the saved 2.4
            // GHz channel. Indexes 3 and 4 take the 5 GHz one.
            if (Combo_WirelessMode.SelectedIndex <= 2)
            {
                ch = _configStatus.WirelessChannel24;
            }
            else
            {
                ch = _configStatus.WirelessChannel5;
            }

            for (int n = 0; n < Combo_Channel.Items.Count; n++)
            {
                // Needs an exact, case-sensitive text match with a list entry. For example, a
                // saved "36" matches only an item whose text is exactly "36".
                if (string.Compare(Combo_Channel.Items[n].ToString(), ch) == 0)
                {
                    Combo_Channel.SelectedIndex = n;
                    return;
                }
            }

            // A saved channel missing from the rebuilt list falls back to the first channel.
            Combo_Channel.SelectedIndex = 0;
        }

        /// <summary>
        /// Wireless DFSChannel 設定初期値
        /// </summary>
        private void SetValue_DFSChannel53()
        {
            // An empty combo is left untouched, which happens when no DFS list was found for the
            // channel.
            if (Combo_DFSChannelW53.Items.Count <= 0) return;

            for (int n = 0; n < Combo_DFSChannelW53.Items.Count; n++)
            {
                if (string.Compare(_configStatus.DFSChannel53, Combo_DFSChannelW53.Items[n].ToString()) == 0)
                {
                    Combo_DFSChannelW53.SelectedIndex = n;
                    return;
                }
            }

            // A saved value not in the list selects the first DFS channel instead.
            Combo_DFSChannelW53.SelectedIndex = 0;
        }
        /// <summary>
        /// Works the same as SetValue_DFSChannel53, for the W56 combo and its saved value.
        /// </summary>
        private void SetValue_DFSChannel56()
        {
            if (Combo_DFSChannelW56.Items.Count <= 0) return;

            for (int n = 0; n < Combo_DFSChannelW56.Items.Count; n++)
            {
                if (string.Compare(_configStatus.DFSChannel56, Combo_DFSChannelW56.Items[n].ToString()) == 0)
                {
                    Combo_DFSChannelW56.SelectedIndex = n;
                    return;
                }
            }

            Combo_DFSChannelW56.SelectedIndex = 0;
        }

        /// <summary>
        /// Wireless Network Authentication 選択変更時
        /// </summary>
        private void Combo_NetworkAuth_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool enable = false;
            // Index 1 is WPA2_PSK. All three security inputs are switched together here without
            // looking at their own boxes, so SetEnable_* can later narrow this when a box changes.
            if (CB_NetworkAuth.Checked && Combo_NetworkAuth.SelectedIndex == 1)
            {
                enable = true;
            }
            Combo_EncryptionMethod.Enabled = enable;
            Text_EncryptionKey.Enabled = enable;
            Numeric_UpdateInterval.Enabled = enable;

            // 暗号化キーに入力チェック
            Check_EncryptionKey(false);

        }

        // TextBox TextChanged SSID
        private void Text_SSID_TextChanged(object sender, EventArgs e)
        {
            // Live feedback only, so no message box is shown while typing.
            Check_SSID(false);
        }

        // TextBox TextChanged Encryption Key
        private void Text_EncryptionKey_TextChanged(object sender, EventArgs e)
        {
            Check_EncryptionKey(false);
        }

        /// <summary>
        /// SSID チェック
        /// </summary>
        /// <return>
        /// true : 入力値あり
        /// false : 入力値なし
        /// </return>
        private bool Check_SSID(bool showMsg)
        {
            // Fails only when the SSID is ticked and empty. An unticked SSID always passes and
            // gets the normal colour back.
            if (CB_SSID.Checked && string.IsNullOrEmpty(Text_SSID.Text))
            {
                Text_SSID.BackColor = System.Drawing.Color.Pink;
                if (showMsg)
                {
                    // Only Check_WirelessPage_Config passes showMsg as true, so the message
                    // appears on OK or a tab change, not while typing.
                    MessageBox.Show(Msg.Msg_ConfigValueErr, "AP-415AN Setup Tool", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return false;
            }

            Text_SSID.BackColor = System.Drawing.SystemColors.Window;
            return true;
        }

        /// <summary>
        /// Encryption Key チェック
        /// </summary>
        /// <return>
        /// true : 入力値あり
        /// false : 入力値なし
        /// </return>
        private bool Check_EncryptionKey(bool showMsg)
        {
            // Reads the authentication from the combo even when its box is unticked, because the
            // key rules depend on the chosen type.
            NetworkAuth node_auth = (NetworkAuth)Get_NetworkAuth();

            // チェックなしの場合、修正不要
            if (!CB_EncryptionKey.Checked)
            {
                Text_EncryptionKey.BackColor = System.Drawing.SystemColors.Window;
                return true;
            }

            // 暗号化キーが空でないときはチェック
            if (CB_EncryptionKey.Checked
                && Dialog_Config.Check_EncryptionKey(Text_EncryptionKey.Text, node_auth))
            {
                // Validation itself is done by Dialog_Config.Check_EncryptionKey, using the key
                // text and the selected authentication.
                Text_EncryptionKey.BackColor = System.Drawing.SystemColors.Window;
                return true;
            }

            if (showMsg)
            {
                MessageBox.Show(Msg.Msg_ConfigValueErr, "AP-415AN Setup Tool", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // Any failed key is coloured pink, whether or not a message was shown.
            Text_EncryptionKey.BackColor = System.Drawing.Color.Pink;
            return false;
        }

        /// <summary>
        /// Wireless Mode 取得
        /// </summary>
        /// <returns></returns>
        private int Get_WirelessMode()
        {
            // Index order matches the designer items and SetValue_WirelessMode: 11B, 11BG, 11NBG,
            // 11A, 11NA.
            switch (Combo_WirelessMode.SelectedIndex)
            {
                case 0: return (int)Wireless_Mode._11B;
                case 1: return (int)Wireless_Mode._11BG;
                case 2: return (int)Wireless_Mode._11NBG;
                case 3: return (int)Wireless_Mode._11A;
                case 4: return (int)Wireless_Mode._11NA;
                // No selection (index -1) is read as 11NA.
                default: return (int)Wireless_Mode._11NA;
            }
        }

        /// <summary>
        /// Wireless Channel Band 取得
        /// </summary>
        /// <returns></returns>
        private int Get_WirelessBand()
        {
            switch (Combo_ChannelBand.SelectedIndex)
            {
                case 0: return (int)ChannelBand._20MHz;
                case 1: return (int)ChannelBand._40MHz;
                // No selection is read as 20 MHz.
                default: return (int)ChannelBand._20MHz;
            }
        }

        /// <summary>
        /// Wireless Extend Channel 取得
        /// </summary>
        private int Get_ExChannel()
        {
            switch (Combo_ExChannel.SelectedIndex)
            {
                case 0: return (int)ExChannel.Lower;
                case 1: return (int)ExChannel.Upper;
                // No selection is read as Lower.
                default: return (int)ExChannel.Lower;
            }
        }

        /// <summary>
        /// Wireless Stealth
        /// </summary>
        private bool Get_Stealth()
        {
            // Index 0 means stealth on, matching how Set_ConfigValue maps StealthMode.ENABLE.
            switch (Combo_Stealth.SelectedIndex)
            {
                // Index 0 means stealth on.
                case 0: return true;
                case 1: return false;
                default: return false;
            }
        }

        /// <summary>
        /// Wireless Network Authentication
        /// </summary>
        private int Get_NetworkAuth()
        {
            switch (Combo_NetworkAuth.SelectedIndex)
            {
                case 0: return (int)NetworkAuth.OPEN;
                case 1: return (int)NetworkAuth.WPA2_PSK;
                // No selection is read as Open.
                default: return (int)NetworkAuth.OPEN;
            }
        }

        /// <summary>
        /// Wireless Encryption
        /// </summary>
        private int Get_Encryption()
        {
            switch (Combo_EncryptionMethod.SelectedIndex)
            {
                // Every index, including no selection, returns AES, since this switch has only a
                // default branch.
                default: return (int)Encryption.AES;
            }
        }

        /// <summary>
        /// Wireless Page Check
        /// </summary>
        private bool Check_WirelessPage_Config()
        {
            // SSID
            if (!Check_SSID(true))
            {
                // The SSID is checked first, so an empty SSID reports its message and the key is
                // not checked.
                return false;
            }

            // Encryption Key
            if (!Check_EncryptionKey(true))
            {
                return false;
            }

            return true;
        }

        #endregion

        // WDS : Groud ID check box click
        private void GroupID_CheckedChanged(object sender, EventArgs e)
        {
            // WDS settings stand alone and are not tied into a group.
            Combo_GroupID.Enabled = CB_GroupID.Checked;
            Check_CheckedStatus();
        }

        // WDS : Maximum Hop Count check
        private void MaxHopCount_CheckedChanged(object sender, EventArgs e)
        {
            Numeric_HopCnt.Enabled = CB_HopCount.Checked;
            Check_CheckedStatus();
        }

        // WDS : Signal Threshold check
        private void SignalThreshold_CheckedChanged(object sender, EventArgs e)
        {
            Numeric_Threshold.Enabled = CB_Threshold.Checked;
            Check_CheckedStatus();
        }

        // Filter Start
        private void FilterStartPort_CheckedChanged(object sender, EventArgs e)
        {
            // Start and end are ticked together. Each assignment raises the other handler only
            // when the value differs, so the pair settles after one round trip.
            Numeric_FilterStart.Enabled = CB_FilterStart.Checked;

            // StartとEndは同時にセットにする
            CB_FilterEnd.Checked = CB_FilterStart.Checked;

            // ボタンEnableチェック
            Check_CheckedStatus();
        }

        // Filter End
        private void FilterEndPort_CheckedChanged(object sender, EventArgs e)
        {
            Numeric_FilterEnd.Enabled = CB_FilterEnd.Checked;

            // StartとEndは同時にセットにする
            CB_FilterStart.Checked = CB_FilterEnd.Checked;

            // ボタンEnableチェック
            Check_CheckedStatus();
        }

        /// <summary>
        /// Filter Start Port
        /// 入力欄チェック
        /// </summary>
        private void Numeric_FilterStart_Leave(object sender, EventArgs e)
        {
            // Runs when focus leaves the start box. It lowers a start above the end, for example
            // start 8000 and end 5000 give a start of 5000.
            decimal start = Numeric_FilterStart.Value;
            decimal end = Numeric_FilterEnd.Value;

            // A start of 0 is left as typed and is not clamped against the end.
            if (start == 0) return;

            // Start値の方が大きいとき
            if (start > end) start = end;

            Numeric_FilterStart.Value = start;
        }

        /// <summary>
        /// Filter End Port
        /// 入力欄チェック
        /// </summary>
        private void Numeric_FilterEnd_Leave(object sender, EventArgs e)
        {
            // Runs when focus leaves the end box. It raises an end below the start, for example
            // start 100 and end 50 give an end of 100.
            decimal start = Numeric_FilterStart.Value;
            decimal end = Numeric_FilterEnd.Value;

            // EndがStart値より小さいとき
            if (end < start) end = start;

            Numeric_FilterEnd.Value = end;
        }

        /// <summary>
        /// Soket 作成
        /// </summary>
        private bool CreateSocket()
        {
            // _socket stays null when the wrapper returns no socket. The bool result reports that
            // case.
            _socket = _wrapper.CreateSocket(false);
            if (_socket == null) return false;

            return true;
        }

        /// <summary>
        /// LED ON
        /// </summary>
        private void Send_LED_ON()
        {
            // Sends one LED-on command per node through the shared socket when the dialog loads.
            foreach (NodeInfo node in _nodeInfoList)
            {
                _wrapper.BelvoviaLedControl(_socket, node.IPAddr.Address, true, CommandOption.None);
            }
        }

        /// <summary>
        /// LED OFF
        /// </summary>
        private void Send_LED_OFF()
        {
            // Sends the matching LED-off command to each node, called from OnClosing.
            foreach (NodeInfo node in _nodeInfoList)
            {
                _wrapper.BelvoviaLedControl(_socket, node.IPAddr.Address, false, CommandOption.None);
            }
        }

        /// <summary>
        /// 設定内容初期値セット
        /// </summary>
        private void Set_ConfigValue()
        {
            if (_configStatus == null) return;

            // A timeout outside 1 to 60 shows as 60. For example, 0 becomes 60, while 30 stays 30.
            Numeric_LEDTimeout.Value = _configStatus.LEDTimeout < 1 || _configStatus.LEDTimeout > 60 ? 60 : _configStatus.LEDTimeout;

            // wireless page
            SetValue_WirelessMode();
            // The band goes in after the mode so its event rebuilds the channel list for the saved
            // width. The saved ChannelBand value must be 0 or 1, the only two combo items.
            Combo_ChannelBand.SelectedIndex = (int)_configStatus.ChannelBand;
            // The channel is chosen only after both the mode and band lists are final, and its
            // selection event refreshes the DFS lists before the next two calls.
            SetValue_Channel();
            SetValue_DFSChannel53();
            SetValue_DFSChannel56();
            // The extension combo holds only index 0 (Lower) and index 1 (Upper), so any value
            // other than Upper shows as Lower.
            Combo_ExChannel.SelectedIndex = _configStatus.ExChannel == ExChannel.Upper ? 1 : 0;

            Combo_Stealth.SelectedIndex = _configStatus.StealthMode == StealthMode.ENABLE ? 0 : 1;
            Text_SSID.Text = _configStatus.SSID;
            Combo_EncryptionMethod.SelectedIndex = 0; // TKIP : Fix
            Text_EncryptionKey.Text = _configStatus.EncryptionKey;
            // The saved interval must lie within 0 to 1440, the box's range. Otherwise
            // NumericUpDown throws ArgumentOutOfRangeException.
            Numeric_UpdateInterval.Value = _configStatus.GroupKeyUpdateInterval;
            // Authentication is set after the key and interval, so its change event decides their
            // enable state from the final selection.
            Combo_NetworkAuth.SelectedIndex = _configStatus.NetworkAuth == NetworkAuth.OPEN ? 0 : 1;

            // WDS Page
            Combo_GroupID.SelectedIndex = Combo_GroupID.FindString(_configStatus.WDSGroupID, 0);
            // The hop count must be within 1 to 3, the designer range of this box.
            Numeric_HopCnt.Value = _configStatus.HopCount;
            // A threshold outside -100 to -10 shows as -65. For example, -120 becomes -65, while
            // -70 stays -70.
            Numeric_Threshold.Value = _configStatus.Threshold < -100 || _configStatus.Threshold > -10 ? -65 : _configStatus.Threshold;

            // AccessControl Page
            Numeric_FilterEnd.Value = _configStatus.FilterEndPort;
            Numeric_FilterStart.Value = _configStatus.FilterStartPort;
        }

        /// <summary>
        /// Set 設定要求作成
        /// </summary>
        private void Set_ConfigRequest()
        {
            // Each ticked setting is packed into a data item, and items are grouped by tag and
            // interface index into one set data entry each.
            List<LanderexSetData> setDataList = new List<LanderexSetData>();

            #region General

            // LED TimeOut
            if (CB_LEDTimeout.Checked)
            {
                LanderexConfigData[] confDatas = new LanderexConfigData[1];
                confDatas[0] = Set_Settings.Get_ConfData_LedTimeout((int)Numeric_LEDTimeout.Value);

                // LED timeout goes alone under the system config tag.
                setDataList.Add(new LanderexSetData(new LanderexTagsId(TagsId.OEM.Belvovia.SystemCfg, LanderexDefines.IfIndexSystem), confDatas));
            }
            #endregion

            #region Wireless : Mode

            // Mode, band, channel, extension and DFS values share one HAL config entry. That entry
            // is added only when at least one of them is ticked.
            List<LanderexConfigData> set_mode = new List<LanderexConfigData>();

            // Wireless Mode
            if (CB_WirelessMode.Checked)
            {
                set_mode.Add(Set_Settings.Get_ConfData_WirelessMode(Get_WirelessMode()));
            }

            // Channel band
            if (CB_ChannelBand.Checked)
            {
                set_mode.Add(Set_Settings.Get_ConfData_ChannelWidth(Get_WirelessBand()));
            }

            // Primary Channel
            if (CB_Channel.Checked)
            {
                // Index 2 or below is a 2.4 GHz mode, so the channel is sent as a 2.4 GHz setting.
                // Otherwise it goes as 5 GHz.
                if (Combo_WirelessMode.SelectedIndex <= 2)
                {
                    set_mode.Add(Set_Settings.Get_ConfData_Channel24(Combo_Channel.Text));
                }
                else
                {
                    set_mode.Add(Set_Settings.Get_ConfData_Channel5(Combo_Channel.Text));
                }
            }

            // Extend Channel
            if (CB_ExChannel.Checked)
            {
                set_mode.Add(Set_Settings.Get_ConfData_ExChannel(Get_ExChannel()));
            }

            // DFS Channel W53
            if (CB_DFSChannel53.Checked && !string.IsNullOrEmpty(Combo_DFSChannelW53.Text))
            {
                set_mode.Add(Set_Settings.Get_ConfData_DFSChannel53(Combo_DFSChannelW53.Text));
            }

            // DFS Channel W56
            if (CB_DFSChannel56.Checked && !string.IsNullOrEmpty(Combo_DFSChannelW56.Text))
            {
                set_mode.Add(Set_Settings.Get_ConfData_DFSChannel56(Combo_DFSChannelW56.Text));
            }

            if (set_mode.Count > 0)
            {
                setDataList.Add(new LanderexSetData(new LanderexTagsId(TagsId.IF.HAL.Config, LanderexDefines.IfIndexHAL), set_mode));
            }

            #endregion

            #region Wireless : Security

            List<LanderexConfigData> set_security = new List<LanderexConfigData>();

            // SSID
            if (CB_SSID.Checked)
            {
                set_security.Add(Set_Settings.Get_ConfData_SSID(Text_SSID.Text));
            }

            // Read from the combo whether or not its box is ticked, because it decides which
            // dependent settings follow.
            int nwAuth = Get_NetworkAuth();

            // Network Authentication
            if (CB_NetworkAuth.Checked)
            {
                set_security.Add(Set_Settings.Get_ConfData_NetworkAuth(nwAuth));
            }

            // OpenSystem 以外の場合
            if (nwAuth != (int)NetworkAuth.OPEN)
            {
                // Encryption
                if (CB_EncryptionMethod.Checked)
                {
                    set_security.Add(Set_Settings.Get_ConfData_Encryption(Get_Encryption()));
                }

                // EncryptionKey
                if (CB_EncryptionKey.Checked)
                {
                    set_security.Add(Set_Settings.Get_ConfData_EncryptionKey(Text_EncryptionKey.Text));
                }

                // Groupkey UpdateInterval
                if (CB_GroupKeyInterval.Checked)
                {
                    set_security.Add(Set_Settings.Get_ConfData_WpaInterval((int)Numeric_UpdateInterval.Value));
                }
            }

            if (set_security.Count > 0)
            {
                setDataList.Add(new LanderexSetData(new LanderexTagsId(TagsId.IF.VAP.Config, LanderexDefines.IfIndexVAP), set_security));
            }
            #endregion

            #region Wireless : Stealth

            // Stealth
            if (CB_StealthMode.Checked)
            {
                // Stealth goes under its own VAP security config tag, separate from the other
                // security items.
                LanderexConfigData[] set_stealth = new LanderexConfigData[1];
                set_stealth[0] = Set_Settings.Get_ConfData_Stealth(Get_Stealth());

                setDataList.Add(new LanderexSetData(new LanderexTagsId(TagsId.IF.VAP.SecurityCfg, LanderexDefines.IfIndexVAP), set_stealth));
            }
            #endregion

            #region WDS

            // WDS settings and the filter ports below are collected into this one list and sent
            // under a single wireless config entry.
            List<LanderexConfigData> set_wds = new List<LanderexConfigData>();

            // Group ID
            if (CB_GroupID.Checked)
            {
                set_wds.Add(Set_Settings.Get_ConfData_GroupID(Combo_GroupID.Text));
            }

            // Max Hop Count
            if (CB_HopCount.Checked)
            {
                set_wds.Add(Set_Settings.Get_ConfData_HopCnt((int)Numeric_HopCnt.Value));
            }

            // Threshold
            if (CB_Threshold.Checked)
            {
                set_wds.Add(Set_Settings.Get_ConfData_Threshold((int)Numeric_Threshold.Value));
            }
            #endregion

            #region Access Control

            // Stert Filter Port
            if (CB_FilterStart.Checked)
            {
                set_wds.Add(Set_Settings.Get_ConfData_StartPort((int)Numeric_FilterStart.Value));
            }

            // End Filter Port
            if (CB_FilterEnd.Checked)
            {
                set_wds.Add(Set_Settings.Get_ConfData_EndPort((int)Numeric_FilterEnd.Value));
            }

            if (set_wds.Count > 0)
            {
                setDataList.Add(new LanderexSetData(new LanderexTagsId(TagsId.OEM.Belvovia.WirelessCfg, LanderexDefines.IfIndexHAL), set_wds));
            }
            #endregion

            // データ有
            if (setDataList.Count <= 0) return;

            _setRequest = new LanderexSetRequest(setDataList);
        }

        /// <summary>
        /// チェック
        /// </summary>
        /// <returns>
        /// true : チェック問題なし
        /// false : チェック問題あり
        /// </returns>
        private bool Check_ConfigValue()
        {
            // Index 1 is the Wireless page, from the designer tab order General, Wireless, WDS,
            // Access Control. Only that page has checks.
            switch (tabControl.SelectedIndex)
            {
                case 1: // Wireless
                    if (!Check_WirelessPage_Config()) return false;
                    break;
            }

            return true;
        }

        /// <summary>
        /// チェックがあるかどうか
        /// </summary>
        private void Check_CheckedStatus()
        {
            // ステータスチェック
            // チェックあり : ボタンEnable
            // チェックなし : ボタンDisable
            for (int i = 0; i < this.tabControl.TabPages.Count; i++)
            {
                // Scans only the direct children of each page. The Wireless boxes sit inside
                // panel1, so they need the second loop.
                foreach (var control in this.tabControl.TabPages[i].Controls)
                {
                    if (control is CheckBox)
                    {
                        CheckBox cb = (CheckBox)control;
                        if (cb.Checked)
                        {
                            // One ticked box anywhere is enough to enable OK.
                            Button_OK.Enabled = true;
                            return;
                        }
                    }
                }
            }
            foreach (var control in this.panel1.Controls)
            {
                if (control is CheckBox)
                {
                    CheckBox cb = (CheckBox)control;
                    if (cb.Checked)
                    {
                        Button_OK.Enabled = true;
                        return;
                    }
                }
            }
            // Reached only when no box on any page or in panel1 is ticked, so OK cannot submit an
            // empty request.
            Button_OK.Enabled = false;
        }
    }
}
