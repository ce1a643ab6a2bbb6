/*
 * Updates firmware one node at a time once a valid image file is chosen. ProcessStart takes the
 * next node through Set_NextTarget, announces to it over the shared socket and opens a new TCPMgr
 * connection. When that connection reports Complete the image is sent over it; otherwise the node
 * is skipped. The firmware completion event disconnects and calls ProcessStart again, so the cycle
 * repeats until _processCnt reaches the list count and Complete re-enables Close. _targetNode and
 * _tcpMgr hold the node in progress, and progress events update that node's row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using VelteLor.Command;
using VelteLor.Dialogs.DialogItems;
using VelteLor.Utilities;
using Garlatix.Landerex;

namespace VelteLor.Dialogs
{
	/// <summary>
	/// Updates the firmware of the selected nodes one after another, each over its own TCP
	/// connection, showing the progress of the node being updated.
	/// </summary>
	public class Dialog_FirmwareUpdate : BaseDialog
	{
		private List<ListViewItem> _itemList = new List<ListViewItem>();
		private CommandMgr _commandMgr;

		private TCPMgr _tcpMgr = null;
		private NodeInfo _targetNode = null;
		/// <summary>
		/// Index of the next node to process; it only grows, so each node is tried once per run.
		/// </summary>
		private int _processCnt = 0;
		private string _filePath;

		private Label MessageLabel;
		private Label Label_File;
		private TextBox Text_File;
		private Button Button_File;
		private Button Button_Run;
		private Button Button_Close;
		private Progress_ListView NodeList;
		private ColumnHeader Header_HostName;
		private ColumnHeader Header_MAC;
		private ColumnHeader Header_Status;

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Dialog_FirmwareUpdate));
			this.MessageLabel = new Label();
			this.Label_File = new Label();
			this.Text_File = new TextBox();
			this.Button_File = new Button();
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
			// Label_File
			// 
			resources.ApplyResources(this.Label_File, "Label_File");
			this.Label_File.Name = "Label_File";
			// 
			// Text_File
			// 
			resources.ApplyResources(this.Text_File, "Text_File");
			this.Text_File.Name = "Text_File";
			this.Text_File.ReadOnly = true;
			// 
			// Button_File
			// 
			resources.ApplyResources(this.Button_File, "Button_File");
			this.Button_File.Name = "Button_File";
			this.Button_File.UseVisualStyleBackColor = true;
			this.Button_File.Click += new EventHandler(this.Button_File_Click);
			// 
			// Button_Run
			// 
			resources.ApplyResources(this.Button_Run, "Button_Run");
			this.Button_Run.Name = "Button_Run";
			this.Button_Run.Enabled = false;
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
			// Dialog_FirmwareUpdate
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.NodeList);
			this.Controls.Add(this.MessageLabel);
			this.Controls.Add(this.Label_File);
			this.Controls.Add(this.Text_File);
			this.Controls.Add(this.Button_File);
			this.Controls.Add(this.Button_Run);
			this.Controls.Add(this.Button_Close);
			this.Name = "Dialog_FirmwareUpdate";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new EventHandler(this.Dialog_FirmwareUpdate_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public Dialog_FirmwareUpdate(LanderexWrapper wrapper, LanderexSocket socket, List<NodeInfo> nodeInfoList)
			: base(wrapper, socket, nodeInfoList)
		{
			_commandMgr = new CommandMgr(wrapper);
			_commandMgr.UpdateEvent += _commandMgr_UpdateEvent;
			_commandMgr.Firmup_ProgressEvent += _commandMgr_Firmup_ProgressEvent;
			_commandMgr.Firmup_CompleteEvent += _commandMgr_Firmup_CompleteEvent;
			InitializeComponent();
		}

		private void Dialog_FirmwareUpdate_Load(object sender, EventArgs e)
		{
			_commandMgr.Set_parent(this);

			this.MessageLabel.Text = Properties.Resources.Dialog_Firmware_Ready;
			Create_ListViewItem();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Closing in the middle of an update drops the current node's TCP connection, and the
			// null checks cover closing before any node was started.
			if (_tcpMgr != null && _tcpMgr.Socket != null)
			{
				_tcpMgr.Disconnect();
			}
			base.OnClosing(e);
		}

		//ファイル選択
		private void Button_File_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = Properties.Resources.Filter_BIN;
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					Set_FirmwareFile(dialog.FileName);
				}
			}
		}

		/// <summary>
		/// Takes the file only when its header names this tool's model.
		/// </summary>
		private void Set_FirmwareFile(string filePath)
		{
			FirmwareBinaryParser parser = new FirmwareBinaryParser();
			// LoadFile runs first, so IsValidData is read only for a file that loaded; on either
			// failure the earlier file choice and the Run button state stay as they were.
			if (!parser.LoadFile(filePath) || !parser.IsValidData)
			{
				MessageBox.Show(Properties.Resources.Msg_InvalidFirmwareFile, VersionInfo.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			_filePath = filePath;
			this.Text_File.Text = filePath;
			this.Button_Run.Enabled = true;
		}

		//実行
		private void Button_Run_Click(object sender, EventArgs e)
		{
			_processed = true;

			this.MessageLabel.Text = Properties.Resources.Dialog_Firmware_Run;
			this.Button_File.Enabled = false;
			this.Button_Run.Visible = false;
			this.Button_Close.Enabled = false;

			ProcessStart();
		}

		//閉じる
		private void Button_Close_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void Reload_NodeList()
		{
			if (IsHandleCreated)
			{
				this.Invoke((MethodInvoker)delegate
				{
					NodeList.Reload(_itemList);
				});
			}
		}

		private void Create_ListViewItem()
		{
			_itemList.Clear();

			foreach (NodeInfo node in _nodeInfoList)
			{
				ListViewItem item = new ListViewItem();
				item.Text = node.HostName;
				item.SubItems.Add(node.MACAddr.ToString());
				item.SubItems.Add(GetString_FromNodeState(node.Status));
				_itemList.Add(item);
			}

			Reload_NodeList();
		}

		/// <summary>
		/// A progress value (0 to 100) is drawn as a bar in the status column, or as a percentage
		/// where no bar can be drawn; null shows the status text.
		/// </summary>
		private void Update_NodeStatus(NodeInfo node, int? progress)
		{
			IEnumerable<ListViewItem> checkItems = _itemList.Where(list => node.MACAddr.Equals(new MacAddress(list.SubItems[1].Text)));
			if (checkItems.Any())
			{
				ListViewItem.ListViewSubItem status = checkItems.First().SubItems[2];
				// With a value the cell shows, for example, "42%" and keeps 42 in Tag; with null
				// both the text and Tag go back to the plain status.
				status.Text = progress.HasValue ? progress + "%" : GetString_FromNodeState(node.Status);
				status.Tag = progress;
			}

			Reload_NodeList();
		}

		private void ProcessStart()
		{
			if (!Set_NextTarget())
			{
				return;
			}

			_commandMgr.SendCommand_Announce(_socket, _targetNode);

			// The handler is attached before Connect, so a completion raised during Connect still
			// arrives.
			_tcpMgr = new TCPMgr(_targetNode, _wrapper);
			_tcpMgr.CompleteEvent += _tcpMgr_CompleteEvent;
			_tcpMgr.Connect();
		}

		private bool Set_NextTarget()
		{
			// With three nodes, the calls take indexes 0, 1 and 2 and leave _processCnt at 3; the
			// fourth call finishes the run instead of picking a node.
			if (_processCnt >= _nodeInfoList.Count)
			{
				Complete();
				return false;
			}

			_targetNode = _nodeInfoList[_processCnt++];
			return true;
		}

		private void Complete()
		{
			if (IsHandleCreated)
			{
				this.Invoke((MethodInvoker)delegate
				{
					MessageLabel.Text = Properties.Resources.Dialog_Firmware_Exit;
					Button_Close.Enabled = true;
				});
			}
		}

		void _commandMgr_UpdateEvent(object sender, StatusUpdateEvent e)
		{
			Update_NodeStatus(e.Node, null);
		}

		void _commandMgr_Firmup_ProgressEvent(object sender, FirmupProgressEvent e)
		{
			Update_NodeStatus(_targetNode, e.Value);
		}

		void _tcpMgr_CompleteEvent(object sender, TCPConnect_Complete e)
		{
			Update_NodeStatus(_targetNode, null);

			// A failed connection skips to the next node with no firmware sent; BeginInvoke defers
			// both branches to the UI thread until after this handler returns.
			if (e.Status == Process_Status.Complete)
			{
				this.BeginInvoke((Action)delegate
				{
					_commandMgr.SendCommand_Firmup(_targetNode, _tcpMgr.Socket, _filePath);
				});
			}
			else
			{
				this.BeginInvoke((Action)delegate
				{
					ProcessStart();
				});
			}
		}

		void _commandMgr_Firmup_CompleteEvent(object sender, EventArgs e)
		{
			Update_NodeStatus(_targetNode, null);

			// The connection is closed before moving on, because ProcessStart replaces _tcpMgr
			// with a new one for the next node.
			_tcpMgr.Disconnect();

			this.BeginInvoke((Action)delegate
			{
				ProcessStart();
			});
		}
	}
}
