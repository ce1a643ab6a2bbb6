/*
 * Runs a two-step batch job over the dialog's node list. The Run button sends an authentication
 * command to every node through CommandMgr. When authentication completes, only nodes whose status
 * became AuthComplete get the WDS rebuild command. CommandMgr reports per-node status changes
 * through UpdateEvent, which rewrites the matching row's status cell and reloads the list view.
 * _itemList is the shared row store, rebuilt from _nodeInfoList at load and at completion. Close
 * stays disabled from Run until Process_Complete, which runs after the rebuild finishes or when no
 * node authenticated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using VelteLor.Dialogs.DialogItems;
using VelteLor.Utilities;
using Garlatix.Landerex;

namespace VelteLor.Dialogs
{
    public class Dialog_RebuildWDS : BaseDialog
    {
        /******************************
        * メンバ
        *****************************/
        //リストビューに表示するアイテムリスト
        private List<ListViewItem> _itemList;
        //ノードを制御するためのクラス
        private CommandMgr _commandMgr;

        private IContainer components;
        private Label MessageLabel;
        private Button Button_Run;
        private Button Button_Close;
        private Progress_ListView NodeList;
        private ColumnHeader Header_HostName;
        private ColumnHeader Header_MAC;
        private ColumnHeader Header_Status;

        public Dialog_RebuildWDS(LanderexWrapper wrapper, LanderexSocket socket, List<NodeInfo> nodeInfoList)
            : base(wrapper, socket, nodeInfoList)
        {
            this._itemList = new List<ListViewItem>();
            this._commandMgr = new CommandMgr(wrapper);
            this._commandMgr.Auth_CompleteEvent += new EventHandler<EventArgs>(_commandMgr_Auth_CompleteEvent);
            this._commandMgr.RebuildWDS_CompleteEvent += new EventHandler<EventArgs>(_commandMgr_RebuildWDS_CompleteEvent);
            this._commandMgr.UpdateEvent += new EventHandler<StatusUpdateEvent>(_commandMgr_UpdateEvent);

            //dialog初期化
            InitializeComponent();
        }

        private void Dialog_RebuildWDS_Load(object sender, EventArgs e)
        {
            // CommandMgr gets the form as its parent in Load, when the window handle exists,
            // rather than in the constructor.
            _commandMgr.Set_parent(this);

            //準備完了メッセージを表示
            this.MessageLabel.Text = Properties.Resources.Dialog_WDS_Ready;
            //プログレスバーの準備
            Create_ListViewItem();
        }

        //閉じるボタンが押された時の処理
        private void Button_Close_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void Button_Run_Click(object sender, EventArgs e)
        {
            // Sets the base dialog's _processed flag before any command is sent.
            this._processed = true;

            //表示切替
            this.MessageLabel.Text = Properties.Resources.Dialog_WDS_Run;
            // Run is hidden and never shown again, so one dialog performs the sequence once; Close
            // is re-enabled only in Process_Complete.
            this.Button_Run.Visible = false;
            this.Button_Close.Enabled = false;

            //認証からコマンド送信開始
            SendCommand_Auth();
        }

        /// <summary>
        /// リストビューを更新する
        /// </summary>
        private void Reload_NodeList()
        {
            // Invoke cannot marshal without a window handle, so reloads requested before the form
            // is created are skipped rather than queued.
            if (this.IsHandleCreated)
            {
                // Invoke blocks the caller until the reload has run on the UI thread, so a status
                // change is on screen before the event handler returns.
                this.Invoke((MethodInvoker)(() =>
                {
                    this.NodeList.Reload(_itemList);
                }));
            }
        }

        /// <summary>
        /// ノードの情報を読み込んで、リストビューアイテムを作成する
        /// </summary>
        private void Create_ListViewItem()
        {
            //すでにあるアイテムを破棄
            this._itemList.Clear();

            //* アイテム作成 */
            ListViewItem item;
            foreach (var node in _nodeInfoList)
            {
                //アイテムの初期化
                item = new ListViewItem();

                //アイテムの登録
                item.Text = node.HostName;
                // The MAC is stored as text; Update_NodeStatus parses it back into a MacAddress to
                // find this row.
                item.SubItems.Add(node.MACAddr.ToString());
                item.SubItems.Add(GetString_FromNodeState(node.Status));

                this._itemList.Add(item);
            }

            //アイテムをセット
            Reload_NodeList();
        }

        /// <summary>
        /// リストビューのアイテムを更新する
        /// </summary>
        private void Update_NodeStatus(NodeInfo node)
        {
            //該当するアイテムを検索
            var item = _itemList.Where(list => node.MACAddr.Equals(new MacAddress(list.SubItems[1].Text)));
            // Rows are matched by MAC value, not by position; only the first match is updated, and
            // if none matches the list is still reloaded unchanged.
            if (item.Any())
            {
                //=は一つだけ
                item.First().SubItems[2].Text = GetString_FromNodeState(node.Status);
            }
            //アイテムをセットしてリロードする
            Reload_NodeList();
        }

        //******************
        //認証Command送信
        //******************
        private void SendCommand_Auth()
        {
            _commandMgr.SendCommand_Auth(_nodeInfoList.ToArray(), _socket, true, false);
        }

        //******************
        //WDS再構築Command送信
        //******************
        private void SendCommand_RebuildWDS(NodeInfo[] list)
        {
            // BeginInvoke queues the send on the UI thread and returns at once, so the
            // authentication completion handler finishes before the rebuild command goes out.
            this.BeginInvoke((Action)(() =>
            {
                _commandMgr.SendCommand_RebuildWDS(list, _socket);
            }));
        }

        //終了する時の処理
        void Process_Complete()
        {
            if (this.IsHandleCreated)
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    // Rows are rebuilt from _nodeInfoList, so the final view shows each node's
                    // current Status rather than the cells edited one by one during the run.
                    Create_ListViewItem();

                    this.MessageLabel.Text = Properties.Resources.Dialog_WDS_Exit;
                    this.Button_Close.Enabled = true;
                }));
            }
        }

        //=====================================================================================
        //_commandMgrのイベント
        //=====================================================================================
        //UpdateEvent
        //ノードのステータスが更新された時に呼ばれます
        //=====================================================================================
        void _commandMgr_UpdateEvent(object sender, StatusUpdateEvent e)
        {
            //リストビューを更新
            Update_NodeStatus(e.Node);
        }

        //認証が完了しました
        void _commandMgr_Auth_CompleteEvent(object sender, System.EventArgs e)
        {
            //次のコマンドを送る
            var list = _nodeInfoList.Where(node => node.Status == NodeStatus.AuthComplete);
            // Example: of three nodes, two reach AuthComplete and the rebuild goes to those two;
            // if none do, the rebuild is skipped and the dialog finishes at once.
            if (!list.Any())
            {
                Process_Complete();
                return;
            }
            SendCommand_RebuildWDS(list.ToArray());
        }

        //WDSの再構築が完了しました
        void _commandMgr_RebuildWDS_CompleteEvent(object sender, System.EventArgs e)
        {
            //完了処理
            Process_Complete();
        }

        //======================================
        //dispose
        //======================================
        protected override void Dispose(bool disposing)
        {
            // Components are released only on explicit disposal; the base call always runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes, positions and captions come from the form's resources through ApplyResources; the
        /// column order set here (host name, MAC, status) must match the SubItems indices used in
        /// Update_NodeStatus.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Dialog_RebuildWDS));
            this.MessageLabel = new Label();
            this.Button_Run = new Button();
            this.Button_Close = new Button();
            this.NodeList = new Progress_ListView();
            this.Header_HostName = new ColumnHeader();
            this.Header_MAC = new ColumnHeader();
            this.Header_Status = new ColumnHeader();
            this.SuspendLayout();
            // 
            // MessageLabel
            // 
            resources.ApplyResources(this.MessageLabel, "MessageLabel");
            this.MessageLabel.Name = "MessageLabel";
            // 
            // Button_Run
            // 
            resources.ApplyResources(this.Button_Run, "Button_Run");
            this.Button_Run.Name = "Button_Run";
            this.Button_Run.UseVisualStyleBackColor = true;
            this.Button_Run.Click += new EventHandler(this.Button_Run_Click);
            // 
            // Button_Close
            // 
            resources.ApplyResources(this.Button_Close, "Button_Close");
            this.Button_Close.Name = "Button_Close";
            this.Button_Close.UseVisualStyleBackColor = true;
            this.Button_Close.Click += new EventHandler(this.Button_Close_Click);
            // 
            // NodeList
            // 
            this.NodeList.Columns.AddRange(new ColumnHeader[] {
            this.Header_HostName,
            this.Header_MAC,
            this.Header_Status});
            this.NodeList.FullRowSelect = true;
            this.NodeList.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            resources.ApplyResources(this.NodeList, "NodeList");
            this.NodeList.Name = "NodeList";
            this.NodeList.OwnerDraw = true;
            this.NodeList.UseCompatibleStateImageBehavior = false;
            this.NodeList.View = View.Details;
            this.NodeList.VirtualMode = true;
            // 
            // Header_HostName
            // 
            resources.ApplyResources(this.Header_HostName, "Header_HostName");
            // 
            // Header_MAC
            // 
            resources.ApplyResources(this.Header_MAC, "Header_MAC");
            // 
            // Header_Status
            // 
            resources.ApplyResources(this.Header_Status, "Header_Status");
            // 
            // Dialog_RebuildWDS
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.NodeList);
            this.Controls.Add(this.MessageLabel);
            this.Controls.Add(this.Button_Run);
            this.Controls.Add(this.Button_Close);
            this.Name = "Dialog_RebuildWDS";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.Dialog_RebuildWDS_Load);
            this.ResumeLayout(false);
        }
    }
}
