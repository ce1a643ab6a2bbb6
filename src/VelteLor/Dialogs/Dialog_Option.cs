/*
 * Loads the application settings from the registry into a two-page options form, enables Apply
 * whenever the user changes a control, and writes the values back on Apply or OK. The constructor
 * runs InitializeComponent and then LoadSettings. Each change handler calls Apply_Enabled, and
 * only LoadSettings and SaveSettings turn Apply off again. Before any save, and before leaving the
 * search tab, Check_SearchSettings must pass. For the address list, the four octet boxes rebuild
 * _ipAddress on every edit, Button_Add copies it into List_Address as text, and SaveIPList parses
 * that text back into the UInt32 array kept in _settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VelteLor.Dialogs.DialogItems;
using VelteLor.Settings;
using VelteLor.Properties;
using VelteLor.Utilities;

namespace VelteLor.Dialogs
{
    /// <summary>
    /// オプション設定ダイアログ
    /// </summary>
    public partial class Dialog_Option : Form
    {
        /// <summary>
        /// 登録できるIPアドレスの最大数
        /// </summary>
        private const int IPADDR_MAX_NUM = 64;

        /// <summary>
        /// アプリケーション設定クラス
        /// </summary>
        private AppSettings _settings = null;

        /// <summary>
        /// 追加対象IPアドレス
        /// </summary>
        private IPAddressV4 _ipAddress = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Dialog_Option()
        {
            InitializeComponent();

            // 背景色をセット
            Color backColor = GeneralPage.BackColor;
            // Builds a fully opaque copy of the tab page's background from its RGB parts only, so
            // the three check boxes drawn on the page match it.
            Color color = Color.FromArgb(backColor.R, backColor.G, backColor.B);
            Check_Confirm.BackColor = color;
            Check_SearchAddress.BackColor = color;
            Check_UsingDefaultPassword.BackColor = color;

            // With the header hidden and a single column, the column fills 90% of the list width;
            // a list 200 pixels wide gets a 180-pixel column.
            AddressHeader.Width = (int)(this.List_Address.Width * 0.9);

            LoadSettings();
        }

        /// <summary>
        /// 設定値をロード
        /// </summary>
        private void LoadSettings()
        {
            // 設定をレジストリから取得
            _settings = RegistryManager.Load_AppSettings();
            // When nothing is stored yet, a fresh AppSettings supplies the defaults, so the code
            // below never sees a null _settings.
            if (_settings == null)
            {
                _settings = new AppSettings();
            }

            // 設定内容をダイアログに反映させる
            Check_Confirm.Checked = !_settings.ReloadConfirm;
            // Both radio buttons are set explicitly, so exactly one of them ends up checked
            // whatever the stored value is.
            this.Radio_ReloadEnable.Checked = _settings.AutoReload;
            this.Radio_ReloadDisable.Checked = !_settings.AutoReload;

            // Setting Checked, Value or Text raises the matching change handlers, which enable
            // Apply and update dependent controls; LoadSettings disables Apply again at its end
            // for that reason. A check box whose stored value is already false raises no event, so
            // its dependent controls keep their designer state.
            this.Check_BroadCast.Checked = _settings.UseBroadcast;
            this.Check_SearchAddress.Checked = _settings.SearchAddress;
            this.Check_UsingDefaultPassword.Checked = _settings.UseDefaultPassword;
            // The designer limits this control to values from 5 to 60 seconds.
            this.Numeric_Timeout.Value = _settings.Timeout;
            this.Text_DefaultPassword.Text = _settings.DefaultPassword;

            // Runs once from the constructor, so the list starts empty and is filled only from the
            // stored array.
            LoadIPList();

            // 初期状態では一度も「適用」ボタンは押されていないのでdisable
            Button_Apply.Enabled = false;
        }

        /// <summary>
        /// 設定値をセーブ
        /// </summary>
        private void SaveSettings()
        {
            // Check_Confirm is stored inverted: checked means ReloadConfirm is false, mirroring
            // the negation used when loading.
            _settings.ReloadConfirm = !Check_Confirm.Checked;
            _settings.AutoReload = Radio_ReloadEnable.Checked;

            _settings.UseBroadcast = Check_BroadCast.Checked;
            _settings.SearchAddress = Check_SearchAddress.Checked;
            _settings.UseDefaultPassword = Check_UsingDefaultPassword.Checked;
            // The decimal value is truncated to an int for storage.
            _settings.Timeout = (int)Numeric_Timeout.Value;
            _settings.DefaultPassword = Text_DefaultPassword.Text;

            // The list is copied into _settings before the registry write, so the saved settings
            // include the current addresses.
            SaveIPList();

            // レジストリに設定を書き込み
            RegistryManager.Write_AppSettings(_settings);

            // 適用済みなので「適用」ボタンは無効にする
            Button_Apply.Enabled = false;
        }

        /// <summary>
        /// 適用ボタン押下
        /// </summary>
        private void Button_Apply_Click(object sender, EventArgs e)
        {
            // On a failed check nothing is saved, and Apply stays enabled so the user can fix the
            // settings and retry.
            if (Check_SearchSettings() == false)
            {
                return;
            }

            // 設定を保存
            SaveSettings();
        }

        /// <summary>
        /// 閉じるボタン押下
        /// </summary>
        private void Button_Cancel_Click(object sender, EventArgs e)
        {
            // Closes without saving; anything written earlier through Apply stays in the registry.
            Close();
        }

        /// <summary>
        /// OKボタン押下
        /// </summary>
        private void Button_OK_Click(object sender, EventArgs e)
        {
            // If validation fails the dialog stays open with the error already shown.
            if (Check_SearchSettings() == false)
            {
                return;
            }

            // 設定を保存
            SaveSettings();

            // Closes only after the settings were written.
            Close();
        }

        #region --- 全般設定 ---

        /// <summary>
        /// 「再起動を促すメッセージを表示する」が変更
        /// </summary>
        private void Check_Confirm_CheckedChanged(object sender, EventArgs e)
        {
            // チェックを外した時はラジオボタンをdisable
            foreach (Control control in Group_Confirm.Controls)
            {
                // Every control in the group other than the check box follows its checked state.
                if (control != Check_Confirm)
                {
                    control.Enabled = Check_Confirm.Checked;
                }
            }

            // 適用ボタンはenable
            Apply_Enabled();
        }

        /// <summary>
        /// AP機の再起動を指定
        /// 「適用ボタン」をenableにする
        /// </summary>
        private void Radio_ReloadEnable_CheckedChanged(object sender, EventArgs e)
        {
            // 適用ボタンはenable
            Apply_Enabled();
        }

        /// <summary>
        /// AP機の再起動を指定しない
        /// 「適用ボタン」をenableにする
        /// </summary>
        private void Radio_ReloadDisable_CheckedChanged(object sender, EventArgs e)
        {
            // 適用ボタンはenable
            Apply_Enabled();
        }

        /// <summary>
        /// 「デフォルトパスワードの自動入力」が変更
        /// </summary>
        private void Check_UsingDefaultPassword_CheckedChanged(object sender, EventArgs e)
        {
            // チェックを外した時はデフォルトパスワードをdisable
            foreach (Control control in Group_DefaultPassword.Controls)
            {
                // Every control in the group other than the check box follows its checked state.
                if (control != Check_UsingDefaultPassword)
                {
                    control.Enabled = Check_UsingDefaultPassword.Checked;
                }
            }

            // 適用ボタンはenable
            Apply_Enabled();
        }

        /// <summary>
        /// デフォルトパスワードが変更
        /// </summary>
        private void Text_DefaultPassword_TextChanged(object sender, EventArgs e)
        {
            // 適用ボタンはenable
            Apply_Enabled();
        }

        #endregion

        #region --- 検索設定 ---

        /// <summary>
        /// ブロードキャスト設定チェックが変更
        /// </summary>
        private void Check_BroadCast_CheckedChanged(object sender, EventArgs e)
        {
            // 適用ボタンはenable
            Apply_Enabled();
        }

        /// <summary>
        /// IPアドレス設定チェックが変更
        /// </summary>
        private void Check_SearchAddress_CheckedChanged(object sender, EventArgs e)
        {
            // チェックを外した時はボタン以外のアドレス入力欄をdisable
            foreach (Control control in Group_SearchAddr.Controls)
            {
                // The check box is excluded so it can never disable itself and lock the user out.
                // Controls whose type is exactly Button are excluded as well, so Add and Delete
                // keep the state set by their own handlers.
                if (control != Check_SearchAddress && !control.GetType().Equals(typeof(Button)))
                {
                    control.Enabled = Check_SearchAddress.Checked;
                }
            }

            // 適用ボタンはenable
            Apply_Enabled();
        }

        /// <summary>
        /// タイムアウト値が変更
        /// </summary>
        private void Numeric_Timeout_ValueChanged(object sender, EventArgs e)
        {
            // 適用ボタンはenable
            Apply_Enabled();
        }

        /// <summary>
        /// リストに表示されるノードを選択したときに呼ばれるイベント
        /// </summary>
        private void List_Address_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Delete is usable only while at least one address is selected.
            if (0 >= List_Address.SelectedItems.Count)
            {
                Button_Delete.Enabled = false;
            }
            else
            {
                Button_Delete.Enabled = true;
            }
        }

        /// <summary>
        /// 「追加」ボタン押下
        /// </summary>
        private void Button_Add_Click(object sender, EventArgs e)
        {
            // _ipAddress is null whenever the octet boxes do not form an address. Add is also
            // disabled then, so this is a second guard.
            if (this._ipAddress == null)
            {
                // エラー防止のため
                return;
            }

            // 登録数超過チェック
            if (IPADDR_MAX_NUM <= List_Address.Items.Count)
            {
                // The list already holds 64 entries, so a 65th is refused.
                MessageBox.Show(Resources.Msg_IPList_MAX,
                    "AP-415AN Setup Tool", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // 登録文字列
            String addIPStr = this._ipAddress.ToString();

            // 重複チェック
            foreach (ListViewItem item in List_Address.Items)
            {
                // Duplicates are detected by comparing displayed text, which works because every
                // entry is produced by IPAddressV4.ToString.
                if (String.Compare(item.Text, addIPStr) == 0)
                {
                    // 重複エラー
                    MessageBox.Show(Resources.Msg_IPList_Duplicate,
                        "AP-415AN Setup Tool", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // 適用ボタンはenable
            Apply_Enabled();

            // 登録リストへ表示
            ListViewItem itemAdd = new ListViewItem(addIPStr);
            // Only the text is stored; SaveIPList turns it back into a number later.
            List_Address.Items.Add(itemAdd);

            // テキスト表示クリア
            Text_IP1.Text = "";
            // Each cleared box raises Text_IP_TextChanged, which recomputes _ipAddress and the Add
            // button state and may tint the boxes; the lines below then reset the tint to the
            // normal window color.
            Text_IP2.Text = "";
            Text_IP3.Text = "";
            Text_IP4.Text = "";
            Color backColor = SystemColors.Window;
            Text_IP1.BackColor = backColor;
            Text_IP2.BackColor = backColor;
            Text_IP3.BackColor = backColor;
            Text_IP4.BackColor = backColor;

            return;
        }

        /// <summary>
        /// 「削除」ボタン押下
        /// </summary>
        private void Button_Delete_Click(object sender, EventArgs e)
        {
            // Walks the selection from last to first because each removal shrinks SelectedItems;
            // with three items selected, i runs 2, 1, 0 and every index stays valid.
            int selCount = List_Address.SelectedItems.Count;
            for (int i = selCount - 1; 0 <= i; i--)
            {
                int selIndex = List_Address.SelectedItems[i].Index;
                List_Address.Items.RemoveAt(selIndex);

                // 適用ボタンはenable
                Apply_Enabled();
            }
        }

        #endregion

        #region --- Utility ---

        /// <summary>
        /// タブ切替時にチェックを呼ぶ
        /// </summary>
        private void tabControl1_Deselecting(object sender, TabControlCancelEventArgs e)
        {
            // Index 1 is SearchPage, the second page added to OptionTab, so only leaving the
            // search tab is checked.
            if (OptionTab.SelectedIndex == 1)
            {
                if (Check_SearchSettings() == false)
                {
                    // Cancelling keeps the search tab selected until at least one search method is
                    // checked.
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// 検索設定の有効性をチェックする
        /// </summary>
        private bool Check_SearchSettings()
        {
            // どちらもチェックしていない場合エラー
            if ((Check_BroadCast.Checked == false) && (Check_SearchAddress.Checked == false))
            {
                // Broadcast and address search are both off, so no search method is left; the
                // message is shown and the caller aborts.
                MessageBox.Show(Resources.Msg_DeviceSearch_CheckError, "AP-415AN Setup Tool",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 各テキストボックスのIPアドレスを元に、
        /// インスタンスメンバの_ipAddressを設定する
        /// 不正な値の場合null
        /// </summary>
        private void Text_IP_TextChanged(object sender, EventArgs e)
        {
            // テキストから、_ipAddress（IPアドレス追加ボタン押下時に追加する文字列）を生成する
            _ipAddress = Config_Utilities.Get_IPAddress_FromStrings(
                Text_IP1.Text, Text_IP2.Text, Text_IP3.Text, Text_IP4.Text);

            // 背景色を設定
            Color backColor;
            // An unparsable entry, a broadcast address or an all-zero address is rejected: the
            // boxes turn pink and Add is disabled.
            if ((this._ipAddress == null)
                || Config_Utilities.Address_IsBroadcast(this._ipAddress)
                || Config_Utilities.Address_IsAllZero(this._ipAddress))
            {
                backColor = Color.Pink;
                Button_Add.Enabled = false;
            }
            else
            {
                backColor = SystemColors.Window;
                Button_Add.Enabled = true;
            }

            Text_IP1.BackColor = backColor;
            Text_IP2.BackColor = backColor;
            Text_IP3.BackColor = backColor;
            Text_IP4.BackColor = backColor;
        }

        /// <summary>
        /// テキスト入力制限
        /// </summary>
        private void Text_IP_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 数字・BSだけ通す
            if ((e.KeyChar < '0' || '9' < e.KeyChar) && e.KeyChar != '\b')
            {
                // Marking the key handled discards it, so only digits and backspace reach the box.
                // Pasted text does not pass through KeyPress and is checked only by
                // Text_IP_TextChanged.
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// リスト一覧のロード
        /// </summary>
        private void LoadIPList()
        {
            // With no stored list the address list simply stays empty.
            if (_settings.IPAddressList == null)
            {
                return;
            }

            foreach (UInt32 listAddress in _settings.IPAddressList)
            {
                // Each stored UInt32 is wrapped in an IPAddressV4 just to format it as display
                // text.
                IPAddressV4 listIP = new IPAddressV4();
                listIP.Address = listAddress;

                ListViewItem item = new ListViewItem(listIP.ToString());
                List_Address.Items.Add(item);
            }
        }

        /// <summary>
        /// リスト一覧のセーブ
        /// </summary>
        private void SaveIPList()
        {
            List<UInt32> list = new List<UInt32>();

            foreach (ListViewItem item in List_Address.Items)
            {
                // Entries whose text does not parse are left out of the saved array without any
                // message.
                IPAddressV4 ipAddr = IPAddressV4.Parse(item.Text);

                if (ipAddr != null)
                {
                    list.Add(ipAddr.Address);
                }
            }

            // The stored array is replaced entirely, in the same order as the list.
            _settings.IPAddressList = list.ToArray();
        }

        /// <summary>
        /// 適用ボタンをenableにする
        /// </summary>
        private void Apply_Enabled()
        {
            // This only ever enables Apply; disabling happens in LoadSettings and SaveSettings.
            Button_Apply.Enabled = true;
        }

        #endregion
    }
}
