/*
 * Drives a borderless progress dialog that reads settings from a set of nodes and then closes
 * itself. On load it turns on each node's power LED and sends Auth to every node through
 * CommandMgr. When authentication succeeds it sends a get-config request for a fixed tag list. The
 * get-complete callback stores the status and range results, merging status from several nodes,
 * and then closes the form. Closing turns the LEDs off and releases the one socket that every
 * command shares; callers read Status, ConfigStatus and ConfigRange afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using VelteLor.Command;
using Garlatix.Landerex;

namespace VelteLor.Dialogs
{
	/// <summary>
	/// 設定情報取得ダイアログ
	/// </summary>
	public partial class Dialog_GetConfig : Form
	{
		/// <summary>
		/// Starts as None and is only ever set to Canceled here, so failed authentication and a
		/// finished get both leave it None; callers must look at ConfigStatus to tell those apart.
		/// </summary>
		private Process_Status _status;
		/// <summary>
		/// 処理結果
		/// </summary>
		public Process_Status Status { get { return _status; } }

		private NodeInfo[] _nodeInfoList; // ノード情報リスト
		private LanderexWrapper _wrapper; // ラッパークラス
		private LanderexSocket _socket; // ソケット

		/// <summary>
		/// Assigned only in the get callback when both result lists are non-empty, so it keeps its
		/// default after a cancel, a failed auth or an empty reply.
		/// </summary>
		private NodeConfig_Status _configStatus;
		/// <summary>
		/// 比較後設定情報
		/// </summary>
		public NodeConfig_Status ConfigStatus { get { return _configStatus; } }
		/// <summary>
		/// Always taken from the first range entry, however many nodes answered.
		/// </summary>
		private NodeConfig_Range _configRange;
		public NodeConfig_Range ConfigRange { get { return _configRange; } }

		/// <summary>
		/// Replaced by every get callback; Compare_Config reads this list, so it must be set before
		/// the merge runs.
		/// </summary>
		private List<NodeConfig_Status> _statusList;
		private List<NodeConfig_Range> _rangeList;

		// コマンドマネージャ
		private CommandMgr _commandMgr;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Dialog_GetConfig(LanderexWrapper wrapper, NodeInfo[] nodeInfoList)
		{
			// Both events are hooked before the form loads, so completions of commands sent from
			// Load always reach this dialog.
			_status = Process_Status.None;
			_commandMgr = new CommandMgr(wrapper);
			_commandMgr.Auth_CompleteEvent += _commandMgr_Auth_CompleteEvent;
			_commandMgr.GetCommand_CompleteEvent += _commandMgr_GetCommand_CompleteEvent;
			_nodeInfoList = nodeInfoList;
			_wrapper = wrapper;
			// The socket is created once here and shared by the LED, Auth and get commands until
			// OnClosing releases it.
			_socket = _wrapper.CreateSocket(false); // ソケット作成
			InitializeComponent();
			MessageLabel.Text = Properties.Resources.Dialog_ConfigCheck_Get;
		}

		/// <summary>
		/// Form Load
		/// コマンド送信
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Dialog_ConfigCheck_Load(object sender, EventArgs e)
		{
			// Runs in Load, after the form exists, and before any command is sent.
			_commandMgr.Set_parent(this);	// _commandMgrにCommandModeインターフェース、及びComandStatusクラスを設定

			// LED-on commands go out to every node before Auth starts.
			Send_LED_ON();	// バスパワー充電ノード 電源LED点灯
			SendCommand_Auth();
		}

		/// <summary>
		/// 画面クローズ
		/// 電源LED消灯
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosing(CancelEventArgs e)
		{
			// Sent before base.OnClosing, so the LEDs are switched off even when the close is then
			// cancelled, while the socket is still open.
			Send_LED_OFF();	// バスパワー充電ノード 電源LED消灯
			base.OnClosing(e);
			// The socket is released once the close goes ahead.
			if (!e.Cancel) _wrapper.CloseSocket(_socket);
		}

		/// <summary>
		/// バスパワー充電ノード 電源LED点灯
		/// </summary>
		private void Send_LED_ON()
		{
			// One LED command per node, addressed by its IP; the results are not checked.
			foreach (NodeInfo list in _nodeInfoList)
			{
				_wrapper.BelvoviaLedControl(_socket, list.IPAddr.Address, true, LanderexDefines.CommandOption.None);
			}
		}

		/// <summary>
		/// バスパワー充電ノード 電源LED消灯
		/// </summary>
		private void Send_LED_OFF()
		{
			foreach (NodeInfo list in _nodeInfoList)
			{
				_wrapper.BelvoviaLedControl(_socket, list.IPAddr.Address, false, LanderexDefines.CommandOption.None);
			}
		}

		#region コマンド送信

		/// <summary>
		/// Authコマンド送信
		/// </summary>
		private void SendCommand_Auth()
		{
			// ノード情報リストに対してAuthコマンドを送信する
			_commandMgr.SendCommand_Auth(
				_nodeInfoList.ToArray(), _socket, false, false);
		}

		/// <summary>
		/// BeginInvoke queues the get on the UI thread, so it runs after the Auth callback has
		/// returned rather than inside it.
		/// </summary>
		private void SendCommand_Get()
		{
			this.BeginInvoke((Action)(() =>
			{
				_commandMgr.SendCommand_GetConfig(_nodeInfoList, _socket, Get_RequestData());
			}));
		}

		#endregion コマンド送信

		#region コマンドコールバック

		/// <summary>
		/// authcomplete発生
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void _commandMgr_Auth_CompleteEvent(object sender, EventArgs e)
		{
			// キャンセルが発生した場合、呼び出し元にキャンセル結果を返す
			var canceled = _nodeInfoList.Where(list => list.Status == NodeStatus.Canceled);
			// Cancellation is checked first: one cancelled node makes the whole result Canceled,
			// even if the others authenticated.
			if (canceled.Any())
			{
				_status = Process_Status.Canceled;
				Process_Complete();
				return;
			}

			// 認証完了でないノードが存在する場合は、終了する
			var failed = _nodeInfoList.Where(list => list.Status != NodeStatus.AuthComplete);
			// Any node left in a state other than AuthComplete ends the dialog with Status still
			// None and no config requested.
			if (failed.Any())
			{
				Process_Complete();
				return;
			}
			SendCommand_Get();		// 処理を分けて実行
		}

		/// <summary>
		/// getconfigcomplete
		/// コマンド送信完了コールバック
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void _commandMgr_GetCommand_CompleteEvent(object sender, GetCommand_Config e)
		{
			_statusList = e.StatusList;
			_rangeList = e.RangeList;

			// ノード情報が存在する場合のみ比較処理を実行
			if ((_statusList.Count > 0) && (_rangeList.Count > 0))
			{
				// A single reply is used as is. With two or more replies, Compare_Config builds a
				// merged status.
				if (_statusList.Count == 1)
				{
					_configStatus = _statusList[0];
				}
				else
				{
					Compare_Config();
				}
				_configRange = _rangeList[0];
			}
			Process_Complete();
		}

		#endregion コマンドコールバック

		/// <summary>
		/// 処理完了
		/// </summary>
		void Process_Complete()
		{
			// Close is marshalled to the UI thread with Invoke, which waits for it, and it runs
			// only if the window handle exists; otherwise the dialog stays open.
			if (IsHandleCreated)
			{
				this.Invoke((MethodInvoker)(() => Close()));
			}
		}

		/// <summary>
		/// Builds a new request on each call. System-wide tags use IfIndexSystem, while
		/// per-interface tags (HAL, VAP, wireless) use IfIndexWildcard so every interface is
		/// returned.
		/// </summary>
		private LanderexGetRequest Get_RequestData()
		{
			return new LanderexGetRequest(
				new List<LanderexTagsId>()
				{
					new LanderexTagsId(TagsId.System.Config.BaseCtx, LanderexDefines.IfIndexSystem),
					new LanderexTagsId(TagsId.System.Config.BaseCfg, LanderexDefines.IfIndexSystem),
					new LanderexTagsId(TagsId.IF.HAL.Context, LanderexDefines.IfIndexWildcard),
					new LanderexTagsId(TagsId.IF.HAL.Config, LanderexDefines.IfIndexWildcard),
					new LanderexTagsId(TagsId.IF.VAP.Context, LanderexDefines.IfIndexWildcard),
					new LanderexTagsId(TagsId.IF.VAP.Config, LanderexDefines.IfIndexWildcard),
					new LanderexTagsId(TagsId.IF.VAP.SecurityCtx, LanderexDefines.IfIndexWildcard),
					new LanderexTagsId(TagsId.IF.VAP.SecurityCfg, LanderexDefines.IfIndexWildcard),
					new LanderexTagsId(TagsId.Net.IP.Context, LanderexDefines.IfIndexSystem),
					new LanderexTagsId(TagsId.Net.IP.Config, LanderexDefines.IfIndexSystem),
					new LanderexTagsId(TagsId.Net.Service.ServerCtx, LanderexDefines.IfIndexSystem),
					new LanderexTagsId(TagsId.Net.Service.ServerCfg, LanderexDefines.IfIndexSystem),
					new LanderexTagsId(TagsId.OEM.Belvovia.SystemCtx, LanderexDefines.IfIndexSystem),
					new LanderexTagsId(TagsId.OEM.Belvovia.SystemCfg, LanderexDefines.IfIndexSystem),
					new LanderexTagsId(TagsId.OEM.Belvovia.WirelessCtx, LanderexDefines.IfIndexWildcard),
					new LanderexTagsId(TagsId.OEM.Belvovia.WirelessCfg, LanderexDefines.IfIndexWildcard),
				});
		}

		/// <summary>
		/// 取得した設定をマージ
		/// </summary>
		private void Compare_Config()
		{
			// Each field is copied from the first reply only when every reply holds the same
			// value; otherwise it keeps the default of the new object. For example, host names
			// "A", "A", "B" leave HostName unset, while an SSID shared by all three is copied.
			NodeConfig_Status config = new NodeConfig_Status();
			NodeConfig_Status baseConfig = _statusList[0];

			// Host names use string.Compare, which is case-sensitive and culture-aware; the
			// address fields below use Equals and the rest use the != operator.
			if (!_statusList.Where(list =>
				string.Compare(list.HostName, baseConfig.HostName) != 0).Any())
			{
				config.HostName = baseConfig.HostName;
			}

			if (!_statusList.Where(list =>
				list.LEDTimeout != baseConfig.LEDTimeout).Any())
			{
				config.LEDTimeout = baseConfig.LEDTimeout;
			}

			if (!_statusList.Where(list =>
				list.IPAddress.Equals(baseConfig.IPAddress) == false).Any())
			{
				config.IPAddress = baseConfig.IPAddress;
			}

			if (!_statusList.Where(list =>
				list.SubnetMask.Equals(baseConfig.SubnetMask) == false).Any())
			{
				config.SubnetMask = baseConfig.SubnetMask;
			}

			if (!_statusList.Where(list =>
				list.DefaultGateway.Equals(baseConfig.DefaultGateway) == false).Any())
			{
				config.DefaultGateway = baseConfig.DefaultGateway;
			}

			if (!_statusList.Where(list =>
				list.WirelessMode != baseConfig.WirelessMode).Any())
			{
				config.WirelessMode = baseConfig.WirelessMode;
			}

			if (!_statusList.Where(list =>
				list.ChannelBand != baseConfig.ChannelBand).Any())
			{
				config.ChannelBand = baseConfig.ChannelBand;
			}

			if (!_statusList.Where(list =>
				list.WirelessChannel24 != baseConfig.WirelessChannel24).Any())
			{
				config.WirelessChannel24 = baseConfig.WirelessChannel24;
			}

			if (!_statusList.Where(list =>
				list.WirelessChannel5 != baseConfig.WirelessChannel5).Any())
			{
				config.WirelessChannel5 = baseConfig.WirelessChannel5;
			}

			if (!_statusList.Where(list =>
				list.ExChannel != baseConfig.ExChannel).Any())
			{
				config.ExChannel = baseConfig.ExChannel;
			}

			if (!_statusList.Where(list =>
				list.DFSChannel53 != baseConfig.DFSChannel53).Any())
			{
				config.DFSChannel53 = baseConfig.DFSChannel53;
			}

			if (!_statusList.Where(list =>
				list.DFSChannel56 != baseConfig.DFSChannel56).Any())
			{
				config.DFSChannel56 = baseConfig.DFSChannel56;
			}

			if (!_statusList.Where(list =>
				list.StealthMode != baseConfig.StealthMode).Any())
			{
				config.StealthMode = baseConfig.StealthMode;
			}

			if (!_statusList.Where(list =>
				list.SSID != baseConfig.SSID).Any())
			{
				config.SSID = baseConfig.SSID;
			}

			if (!_statusList.Where(list =>
				list.NetworkAuth != baseConfig.NetworkAuth).Any())
			{
				config.NetworkAuth = baseConfig.NetworkAuth;
			}

			if (!_statusList.Where(list =>
				list.Encryption != baseConfig.Encryption).Any())
			{
				config.Encryption = baseConfig.Encryption;
			}

			if (!_statusList.Where(list =>
				list.EncryptionKey != baseConfig.EncryptionKey).Any())
			{
				config.EncryptionKey = baseConfig.EncryptionKey;
			}

			if (!_statusList.Where(list =>
				list.GroupKeyUpdateInterval != baseConfig.GroupKeyUpdateInterval).Any())
			{
				config.GroupKeyUpdateInterval = baseConfig.GroupKeyUpdateInterval;
			}

			if (!_statusList.Where(list =>
				list.WDSGroupID != baseConfig.WDSGroupID).Any())
			{
				config.WDSGroupID = baseConfig.WDSGroupID;
			}
			if (!_statusList.Where(list =>
				list.HopCount != baseConfig.HopCount).Any())
			{
				config.HopCount = baseConfig.HopCount;
			}
			if (!_statusList.Where(list =>
				list.Threshold != baseConfig.Threshold).Any())
			{
				config.Threshold = baseConfig.Threshold;
			}
			// Start and end ports are checked separately, so the merged config can keep a common
			// start port while dropping a differing end port.
			if (!_statusList.Where(list =>
				list.FilterStartPort != baseConfig.FilterStartPort).Any())
			{
				config.FilterStartPort = baseConfig.FilterStartPort;
			}
			if (!_statusList.Where(list =>
				list.FilterEndPort != baseConfig.FilterEndPort).Any())
			{
				config.FilterEndPort = baseConfig.FilterEndPort;
			}

			// Assigned only after every field has been checked, replacing any earlier value as a
			// whole.
			_configStatus = config;
		}
	}
}
