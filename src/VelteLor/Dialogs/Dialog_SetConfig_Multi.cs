/*
 * Runs one set-config request against each node in the dialog's node list, one node at a time, and
 * shows each node's host name, MAC and status in a virtual list view. Run calls ProcessStart,
 * which takes the next node, sends an announce over the shared socket and opens a TCP connection
 * to that node. A completed connection triggers the set command on it; a failed connection, or a
 * finished set, refreshes the row and queues ProcessStart again. _processCnt and _targetNode carry
 * the position across these callbacks. When no nodes remain, the label changes and Close is
 * enabled again.
 */
using Garlatix.Landerex;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using VelteLor.Command;
using VelteLor.Properties;

namespace VelteLor.Dialogs {
	public partial class Dialog_SetConfig_Multi : BaseDialog {

		/// <summary>
		/// Backing rows for NodeList in virtual mode; rebuilt on load, edited in place by
		/// Update_NodeStatus, then pushed with Reload.
		/// </summary>
		private List<ListViewItem> _itemList = new List<ListViewItem>();
		CommandMgr _commandMgr;

		TCPMgr _tcpMgr = null;
		NodeInfo _targetNode = null;

		LanderexSetRequest _request;
		/// <summary>
		/// Index of the next node to take; it only increases, so each node is handled at most once
		/// per dialog.
		/// </summary>
		int _processCnt = 0;

		public Dialog_SetConfig_Multi(LanderexWrapper wrapper, LanderexSocket socket, NodeInfo[] nodeInfoList, LanderexSetRequest request)
			: base(wrapper, socket, nodeInfoList.ToList()) {

			_request = request;

			_commandMgr = new CommandMgr(wrapper);
			_commandMgr.UpdateEvent += _commandMgr_UpdateEvent;
			_commandMgr.SetCommand_CompleteEvent += _commandMgr_SetCommand_CompleteEvent;
			InitializeComponent();
		}

		#region Event


		#region Form
		private void Dialog_SendConfig_Load(object sender, EventArgs e) {

			_commandMgr.Set_parent(this);

			this.MessageLabel.Text = Resources.Dialog_Config_Ready;

			Create_ListViewItem();
		}

		protected override void OnClosing(CancelEventArgs e) {
			// Closing during a run drops the current node's connection when one exists.
			if(_tcpMgr != null && _tcpMgr.Socket != null) {
				_tcpMgr.Disconnect();
			}

			base.OnClosing(e);
		}
		#endregion

		#region Button
		//実行
		private void Button_Run_Click(object sender, EventArgs e) {
			MessageLabel.Text = Resources.Dialog_Config_Run;

			Button_Run.Visible = false;
			Button_Close.Enabled = false;

			_processed = true;

			ProcessStart();
		}

		//閉じる
		private void Button_Close_Click(object sender, EventArgs e) {
			Close();
		}
		#endregion

		#region リストビュー
		private void Reload_NodeList() {
			// Events can arrive off the UI thread, so the refresh is marshalled with Invoke, which
			// needs a window handle; without one the refresh is skipped.
			if(IsHandleCreated) {
				this.Invoke((MethodInvoker)delegate {
					NodeList.Reload(_itemList);
				});
			}
		}

		//リストビューの項目作成
		private void Create_ListViewItem() {
			_itemList.Clear();

			foreach(NodeInfo node in _nodeInfoList) {
				ListViewItem item = new ListViewItem();

				item.Text = node.HostName;
				item.SubItems.Add(node.MACAddr.ToString());
				item.SubItems.Add(GetString_FromNodeState(node.Status));

				_itemList.Add(item);
			}

			Reload_NodeList();
		}

		private void Update_NodeStatus(NodeInfo node) {
			// Rows are found by parsing the MAC column back into a MacAddress, so the second
			// sub-item must stay the MAC text written by Create_ListViewItem; with no match only
			// the reload runs.
			IEnumerable<ListViewItem> checkItems = _itemList.Where(list => node.MACAddr.Equals(new Utilities.MacAddress(list.SubItems[1].Text)));

			if(checkItems.Any()) {
				checkItems.First().SubItems[2].Text = GetString_FromNodeState(node.Status);			//ステータスの設定
			}

			Reload_NodeList();
		}
		#endregion
		#endregion

		//@Override
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		#region Method
		/// <summary>
		/// 処理開始
		/// </summary>
		private void ProcessStart() {
			//次の処理データがない場合終了
			if(!Set_NextTarget()) {
				return;
			}

			_commandMgr.SendCommand_Announce(_socket, _targetNode);

			_tcpMgr = new TCPMgr(_targetNode, _wrapper);
			_tcpMgr.CompleteEvent += _tcpMgr_CompleteEvent;
			_tcpMgr.Connect();
		}

		/// <summary>
		/// Set
		/// </summary>
		private void SendCommand_Set() {
			// Queued on the UI thread, so the connection's completion callback returns without
			// waiting for the send.
			this.BeginInvoke((Action)delegate {
				_commandMgr.SendCommand_SetConfig(_targetNode, _tcpMgr.Socket, _request);
			});
		}

		/// <summary>
		/// 次の処理対象入手
		/// </summary>
		/// <returns>次の処理対象が存在しない場合 false</returns>
		private bool Set_NextTarget() {
			// With 3 nodes, calls take indexes 0, 1 and 2; the fourth call sees 3 >= 3, reports
			// completion and ends the chain.
			if(_processCnt >= _nodeInfoList.Count) {
				Complete();
				return false;
			}

			_targetNode = _nodeInfoList[_processCnt++];
			return true;
		}

		/// <summary>
		/// 処理終了
		/// </summary>
		private void Complete() {
			if(IsHandleCreated) {
				this.Invoke((MethodInvoker)delegate {
					MessageLabel.Text = Resources.Dialog_Config_Exit;
					Button_Close.Enabled = true;
				});
			}
		}
		#endregion

		#region Event Method
		void _commandMgr_UpdateEvent(object sender, StatusUpdateEvent e) {
			Update_NodeStatus(e.Node);
		}

		void _tcpMgr_CompleteEvent(object sender, TCPConnect_Complete e) {
			Update_NodeStatus(_targetNode);

			// A failed connection skips the set and moves straight to the next node.
			if(e.Status == Process_Status.Complete) {
				SendCommand_Set();
			} else {
				this.BeginInvoke((Action)delegate {
					ProcessStart();
				});
			}
		}

		/// <summary>
		/// Disconnects before queueing the next node, so the old connection is closed before
		/// ProcessStart replaces _tcpMgr.
		/// </summary>
		void _commandMgr_SetCommand_CompleteEvent(object sender, EventArgs e) {
			Update_NodeStatus(_targetNode);

			//通信切断
			_tcpMgr.Disconnect();

			//次の処理
			this.BeginInvoke((Action)delegate {
				ProcessStart();
			});
		}
		#endregion
	}
}
