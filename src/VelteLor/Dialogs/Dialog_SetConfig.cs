/*
 * Sends one configuration request to one node and closes itself when done. On load it announces to
 * the node and opens a TCP connection, and once that connects it sends the request over it. A
 * failed connection and the set command's completion both lead to Process_Complete, which reports
 * an error unless the node's status is Complete and then closes the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using VelteLor.Command;
using Garlatix.Landerex;

namespace VelteLor.Dialogs
{
	/// <summary>
	/// 設定情報送信ダイアログ
	/// </summary>
	public partial class Dialog_SetConfig : Form
	{
		private NodeInfo _nodeInfo;
		private LanderexWrapper _wrapper;
		private LanderexSocket _socket;
		private LanderexSetRequest _request;

		private CommandMgr _commandMgr;
		private TCPMgr _tcpMgr;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Dialog_SetConfig(LanderexWrapper wrapper, LanderexSocket socket, NodeInfo nodeInfo, LanderexSetRequest request)
		{
			_wrapper = wrapper;
			_socket = socket;
			_nodeInfo = nodeInfo;
			_request = request;
			_commandMgr = new CommandMgr(wrapper);
			_commandMgr.SetCommand_CompleteEvent += _commandMgr_SetCommand_CompleteEvent;
			InitializeComponent();
			MessageLabel.Text = Properties.Resources.Dialog_ConfigCheck_Set;
		}

		/// <summary>
		/// Form Load: announce, then connect over TCP; the set runs once connected.
		/// </summary>
		private void Dialog_SetConfig_Load(object sender, EventArgs e)
		{
			_commandMgr.Set_parent(this);

			_commandMgr.SendCommand_Announce(_socket, _nodeInfo);

			_tcpMgr = new TCPMgr(_nodeInfo, _wrapper);
			_tcpMgr.CompleteEvent += _tcpMgr_CompleteEvent;
			_tcpMgr.Connect();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Closing drops the connection if one was opened, whether or not the request finished.
			if (_tcpMgr != null && _tcpMgr.Socket != null)
			{
				_tcpMgr.Disconnect();
			}
			base.OnClosing(e);
		}

		void _tcpMgr_CompleteEvent(object sender, TCPConnect_Complete e)
		{
			if (e.Status != Process_Status.Complete)
			{
				Process_Complete();
				return;
			}
			// Queued with BeginInvoke so the request is sent on the UI thread after this handler
			// returns.
			this.BeginInvoke((Action)(() =>
			{
				_commandMgr.SendCommand_SetConfig(_nodeInfo, _tcpMgr.Socket, _request);
			}));
		}

		void _commandMgr_SetCommand_CompleteEvent(object sender, EventArgs e)
		{
			Process_Complete();
		}

		/// <summary>
		/// 処理完了: a node that did not complete is reported, then the dialog closes.
		/// </summary>
		void Process_Complete()
		{
			// Invoke needs a window handle; without one, neither the error message nor Close runs.
			if (IsHandleCreated)
			{
				this.Invoke((MethodInvoker)(() =>
				{
					if (_nodeInfo.Status != NodeStatus.Complete)
					{
						MessageBox.Show(this, Properties.Resources.Msg_SetConfig_Error, VersionInfo.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					Close();
				}));
			}
		}
	}
}
