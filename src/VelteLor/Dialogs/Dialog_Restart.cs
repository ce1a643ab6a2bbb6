/*
 * Runs the restart version of the node batch flow. The Restart button sends authentication to all
 * nodes via CommandMgr. The authentication completion handler then sends a reboot command only to
 * nodes now in AuthComplete. Reboot_CompleteEvent, or an empty authenticated set, ends in
 * Process_Complete. Per-node status updates edit the matching row in _itemList, looked up by MAC,
 * and reload the list view on the UI thread. Close stays disabled from Restart until completion.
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
	public class Dialog_Restart : BaseDialog
	{
		/******************************
		* メンバ
		*****************************/
		//リストビューに表示するアイテムリスト
		private List<ListViewItem> _itemList;
		//ノードを制御するためのクラス
		private CommandMgr _commandMgr;

		private Label MessageLabel;
		private Button Button_Restart;
		private Progress_ListView NodeList;
		private ColumnHeader Header_HostName;
		private ColumnHeader Header_MAC;
		private ColumnHeader Header_Status;
		private Button Button_Close;

		/// <summary>
		/// The column order host name, MAC, status fixes the SubItems indices 1 and 2 used by
		/// Update_NodeStatus; layout and captions come from resources.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Dialog_Restart));
			this.MessageLabel = new Label();
			this.Button_Restart = new Button();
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
			// Button_Restart
			// 
			resources.ApplyResources(this.Button_Restart, "Button_Restart");
			this.Button_Restart.Name = "Button_Restart";
			this.Button_Restart.UseVisualStyleBackColor = true;
			this.Button_Restart.Click += new EventHandler(this.Button_Restart_Click);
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
			// Dialog_Restart
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.NodeList);
			this.Controls.Add(this.MessageLabel);
			this.Controls.Add(this.Button_Restart);
			this.Controls.Add(this.Button_Close);
			this.Name = "Dialog_Restart";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new EventHandler(this.Dialog_Restart_Load);
			this.ResumeLayout(false);
		}

		public Dialog_Restart(LanderexWrapper wrapper, LanderexSocket socket, List<NodeInfo> nodeInfoList)
            : base(wrapper, socket, nodeInfoList)
        {
            this._itemList = new List<ListViewItem>();
            this._commandMgr = new CommandMgr(wrapper);
            // All three handlers are attached before InitializeComponent and before any command
            // can be sent.
            this._commandMgr.UpdateEvent += new EventHandler<StatusUpdateEvent>(_commandMgr_UpdateEvent);
			this._commandMgr.Auth_CompleteEvent += new EventHandler<EventArgs>(_commandMgr_Auth_CompleteEvent);
			this._commandMgr.Reboot_CompleteEvent += new EventHandler<EventArgs>(_commandMgr_Reboot_CompleteEvent);

			//dialog初期化
			InitializeComponent();
		}
		
		private void Dialog_Restart_Load(object sender, EventArgs e)
        {
            // Set in Load, once the window handle exists, before the first row build.
            _commandMgr.Set_parent(this);

            //準備完了メッセージを表示
            this.MessageLabel.Text = Properties.Resources.Dialog_Restart_Ready;
			//プログレスバーの準備
			Create_ListViewItem();
		}

        //リスタートボタンが押された時の処理
        private void Button_Restart_Click(object sender, EventArgs e)
		{
            // Sets the base dialog's _processed flag before authentication starts.
            _processed = true;

			//表示切替
			this.MessageLabel.Text = Properties.Resources.Dialog_Restart_Run;
			// Restart is hidden for good, so the sequence runs once per dialog; Close waits for
			// Process_Complete.
			this.Button_Restart.Visible = false;
            this.Button_Close.Enabled = false;

			//認証からコマンド送信開始
			SendCommand_Auth();
		}
		
		//閉じるボタンが押された時の処理
		private void Button_Close_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		
		/// <summary>
		/// リストビューを更新する
		/// </summary>
		private void Reload_NodeList()
		{
			// Reloads requested before the handle exists are dropped, since Invoke needs a handle.
			if (this.IsHandleCreated)
			{
				// Invoke waits for the UI thread, so the caller continues only after the view is
				// reloaded.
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
				// Stored as text and parsed back into a MacAddress when a status update looks for
				// its row.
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
			// Only the first row with an equal MAC is updated; with no match the list reloads
			// unchanged.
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
		//リスタートCommand送信
		//******************
		private void SendCommand_Reboot(NodeInfo[] list)
		{
			// BeginInvoke returns at once, so the reboot is sent after the authentication
			// completion handler has returned.
			this.BeginInvoke((Action)(() =>
			{
				_commandMgr.SendCommand_Reboot(list, _socket);
			}));
		}
		
        //終了する時の処理
        void Process_Complete()
        {
            if (this.IsHandleCreated)
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    // Rebuilding from _nodeInfoList makes the final rows reflect each node's
                    // current Status.
                    Create_ListViewItem();

                    this.MessageLabel.Text = Properties.Resources.Dialog_Restart_Exit;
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
			// Example: of five nodes, one reaches AuthComplete and only it is rebooted; with none,
			// the reboot is skipped and the dialog finishes immediately.
			if (!list.Any())
			{
                Process_Complete();
                return;
			}
			SendCommand_Reboot(list.ToArray());
		}

		//リスタートが完了しました
		void _commandMgr_Reboot_CompleteEvent(object sender, System.EventArgs e)
		{
            //完了処理
            Process_Complete();
        }
	}
}
