/*
 * Resets the nodes handed to the dialog in two phases. The run button asks the command manager to
 * authenticate every node, and when that finishes only the nodes whose status reached AuthComplete
 * are sent the factory-default command. Per-node status changes arrive through UpdateEvent and
 * rewrite the matching row. Both completion paths end in Process_Complete, which rebuilds the rows
 * and re-enables Close.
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
	/// <summary>
	/// Signs in to the selected nodes, then resets each signed-in node to its factory
	/// configuration and restarts it.
	/// </summary>
	public class Dialog_FactoryDefault : BaseDialog
	{
		//リストビューに表示するアイテムリスト
		private List<ListViewItem> _itemList;
		//ノードを制御するためのクラス
		private CommandMgr _commandMgr;

		private Label MessageLabel;
		private Button Button_Initialize;
		private Progress_ListView NodeList;
		private ColumnHeader Header_HostName;
		private ColumnHeader Header_MAC;
		private ColumnHeader Header_Status;
		private Button Button_Close;

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Dialog_FactoryDefault));
			this.MessageLabel = new Label();
			this.Button_Initialize = new Button();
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
			// Button_Initialize
			// 
			resources.ApplyResources(this.Button_Initialize, "Button_Initialize");
			this.Button_Initialize.Name = "Button_Initialize";
			this.Button_Initialize.UseVisualStyleBackColor = true;
			this.Button_Initialize.Click += new EventHandler(this.Button_Initialize_Click);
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
			// Dialog_FactoryDefault
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.NodeList);
			this.Controls.Add(this.MessageLabel);
			this.Controls.Add(this.Button_Initialize);
			this.Controls.Add(this.Button_Close);
			this.Name = "Dialog_FactoryDefault";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new EventHandler(this.Dialog_FactoryDefault_Load);
			this.ResumeLayout(false);
		}

		public Dialog_FactoryDefault(LanderexWrapper wrapper, LanderexSocket socket, List<NodeInfo> nodeInfoList)
			: base(wrapper, socket, nodeInfoList)
		{
			this._itemList = new List<ListViewItem>();
			this._commandMgr = new CommandMgr(wrapper);
			this._commandMgr.UpdateEvent += new EventHandler<StatusUpdateEvent>(_commandMgr_UpdateEvent);
			this._commandMgr.Auth_CompleteEvent += new EventHandler<EventArgs>(_commandMgr_Auth_CompleteEvent);
			this._commandMgr.FactoryDefault_CompleteEvent += new EventHandler<EventArgs>(_commandMgr_FactoryDefault_CompleteEvent);

			//dialog初期化
			InitializeComponent();
		}

		private void Dialog_FactoryDefault_Load(object sender, EventArgs e)
		{
			_commandMgr.Set_parent(this);

			//準備完了メッセージを表示
			this.MessageLabel.Text = Properties.Resources.Dialog_Initialize_Ready;
			Create_ListViewItem();
		}

		//初期化ボタンが押された時の処理
		private void Button_Initialize_Click(object sender, EventArgs e)
		{
			_processed = true;

			this.MessageLabel.Text = Properties.Resources.Dialog_Initialize_Run;
			this.Button_Initialize.Visible = false;
			this.Button_Close.Enabled = false;

			//認証からコマンド送信開始(失敗したノードは飛ばして続ける)
			_commandMgr.SendCommand_Auth(_nodeInfoList.ToArray(), _socket, true, false);
		}

		//閉じるボタンが押された時の処理
		private void Button_Close_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void Reload_NodeList()
		{
			// Invoke needs a window handle, so before the handle exists or after it is destroyed
			// the reload is skipped, and the list catches up at the next reload.
			if (this.IsHandleCreated)
			{
				this.Invoke((MethodInvoker)(() =>
				{
					this.NodeList.Reload(_itemList);
				}));
			}
		}

		private void Create_ListViewItem()
		{
			this._itemList.Clear();

			foreach (var node in _nodeInfoList)
			{
				ListViewItem item = new ListViewItem();
				item.Text = node.HostName;
				item.SubItems.Add(node.MACAddr.ToString());
				item.SubItems.Add(GetString_FromNodeState(node.Status));
				this._itemList.Add(item);
			}

			Reload_NodeList();
		}

		private void Update_NodeStatus(NodeInfo node)
		{
			// A row is found by parsing its MAC column text back into a MacAddress and comparing
			// values, so the text written by Create_ListViewItem must stay parseable; a node with
			// no row only triggers a reload.
			var item = _itemList.Where(list => node.MACAddr.Equals(new MacAddress(list.SubItems[1].Text)));
			if (item.Any())
			{
				item.First().SubItems[2].Text = GetString_FromNodeState(node.Status);
			}
			Reload_NodeList();
		}

		//終了する時の処理
		void Process_Complete()
		{
			if (this.IsHandleCreated)
			{
				this.Invoke((MethodInvoker)(() =>
				{
					// Rebuilding every row from _nodeInfoList makes the final list show each
					// node's last status, including the nodes that were never sent the reset.
					Create_ListViewItem();

					this.MessageLabel.Text = Properties.Resources.Dialog_Initialize_Exit;
					this.Button_Close.Enabled = true;
				}));
			}
		}

		void _commandMgr_UpdateEvent(object sender, StatusUpdateEvent e)
		{
			Update_NodeStatus(e.Node);
		}

		//認証が完了しました
		void _commandMgr_Auth_CompleteEvent(object sender, EventArgs e)
		{
			var list = _nodeInfoList.Where(node => node.Status == NodeStatus.AuthComplete).ToArray();
			// If no node authenticated there is nothing to reset and the run ends here; with three
			// nodes of which one reached AuthComplete, only that one is sent the reset.
			if (list.Length == 0)
			{
				Process_Complete();
				return;
			}
			// BeginInvoke queues the send on the UI thread and lets this handler return before the
			// reset starts.
			this.BeginInvoke((Action)(() =>
			{
				_commandMgr.SendCommand_FactoryDefault(list, _socket);
			}));
		}

		//初期化が完了しました
		void _commandMgr_FactoryDefault_CompleteEvent(object sender, EventArgs e)
		{
			Process_Complete();
		}
	}
}
