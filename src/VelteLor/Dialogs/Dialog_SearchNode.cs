/*
 * Runs a timed search for devices on the network and builds a tree of nodes from their replies.
 * The constructor attaches to the caller's socket and builds the list of target addresses. On
 * load, and then on each one-second timer tick, the dialog sends commands to every target. Replies
 * arrive through the socket's Received event. They are parsed into NodeInfo objects and kept, one
 * per MAC address, in a temporary list guarded by a lock. When the progress bar reaches the
 * configured timeout, that list is merged into the caller's node list, the caller's tree
 * collection is rebuilt from hop counts and parent MAC addresses, and the dialog closes.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Garlatix.Landerex;
using static Garlatix.Landerex.LanderexDefines;
using VelteLor.Properties;
using VelteLor.Settings;
using VelteLor.Utilities;

namespace VelteLor.Dialogs
{
	public class Dialog_SearchNode : Form
	{
		#region Member

		/// <summary>
		/// Addresses that every announce and status request is sent to. Duplicates are not removed,
		/// so an address that appears twice gets each command twice.
		/// </summary>
		private List<UInt32> _targetAddressList;

		/// <summary> LANDEREX-Library Wrapper </summary>
		private LanderexWrapper _wrapper;

		/// <summary> LANDEREX-Socket </summary>
		private LanderexSocket _socket;

		/// <summary>
		/// The caller's list. It is changed in place at the end of the search, so the caller sees
		/// the merged result.
		/// </summary>
		private List<NodeInfo> _nodeInfoList;
		/// <summary>
		/// Replies gathered during this search, at most one per MAC address. It is written by the
		/// receive handler and read by the merge, both under _lock.
		/// </summary>
		private List<NodeInfo> _tmpNodeInfoList;

		/// <summary>
		/// The caller's tree collection. It is cleared and refilled when the search ends.
		/// </summary>
		private TreeNodeCollection _nodeCollection;
		object _lock;

		private Label MessageLabel;
		private ProgressBar Progress_CountDown;
		private System.Windows.Forms.Timer Timer_Timeout;
		private IContainer components;

		/// <summary>
		/// The values are used directly as TreeNode.ImageIndex, so their order must match the
		/// images of the tree that shows these nodes.
		/// </summary>
		enum IconImage
		{
			AP = 0,
			AP_NG,
			Bridge,
			Bridge_NG
		};

		#endregion Member

		#region Initialize

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="wrapper"> LANDEREX-Library Wrapper </param>
		/// <param name="socket"> LANDEREX-Socket </param>
		/// <param name="infoList"> Node Info List </param>
		/// <param name="tnCollection"> Tree KnodeCollection </param>
		public Dialog_SearchNode( LanderexWrapper wrapper, LanderexSocket socket, List<NodeInfo> infoList, TreeNodeCollection tnCollection, VelteLor.Settings.AppSettings settings )
		{
			_wrapper = wrapper;

			_socket = socket;
			// The handler is attached before any command is sent, so no early reply is missed.
			// OnClosing detaches it.
			_socket.Received += _socket_Received;

			_nodeInfoList = infoList;
			_nodeCollection = tnCollection;
			_tmpNodeInfoList = new List<NodeInfo>();
			_lock = new object();

			InitializeComponent();

			// Targets must exist before Load, because Load sends the first announce. Timeout
			// becomes the number of progress steps.
			this.Set_TargetAddress( settings );
			Progress_CountDown.Maximum = settings.Timeout;
		}

		protected override void OnClosing( CancelEventArgs e )
		{
			// The socket is passed in by the caller. Without this line, the handler would stay
			// attached to it and go on receiving replies after the dialog has closed.
			_socket.Received -= _socket_Received;

			base.OnClosing( e );
		}

		#endregion Initialize

		#region Event

		private void Dialog_SearchNode_Load( object sender, EventArgs e )
		{
			// Only an announce is sent here. Status requests start with the first timer tick.
			Send_Announce();

			MessageLabel.Text = Resources.Dialog_NodeSearch_Searching;
			Timer_Timeout.Enabled = true;
		}

		private void Set_TargetAddress( AppSettings setting )
		{
			this._targetAddressList = new List<UInt32>();

			if( setting.UseBroadcast )
			{
				// UInt32.MaxValue is the all-ones IPv4 address 255.255.255.255. The subnet
				// broadcast address of each local IPv4 address is added after it.
				this._targetAddressList.Add( UInt32.MaxValue );
				var broadcastAddresses = Get_BrodcastAddressList();
				if( broadcastAddresses != null && broadcastAddresses.Count() > 0 )
				{
					this._targetAddressList.AddRange( broadcastAddresses );
				}
			}

			// Configured addresses are sent to only when SearchAddress is set. This works whether
			// or not broadcast is used.
			if( setting.SearchAddress && setting.IPAddressList != null )
			{
				this._targetAddressList.AddRange( setting.IPAddressList );
			}
		}

		private UInt32[] Get_BrodcastAddressList()
		{
			var addressList = new List<UInt32>();
			string hostname = Dns.GetHostName();
			NetworkInterface[] ifaceList = NetworkInterface.GetAllNetworkInterfaces();
			UnicastIPAddressInformationCollection addressInfo;

			foreach( var iface in ifaceList )
			{
				addressInfo = iface.GetIPProperties().UnicastAddresses;

				foreach( var info in addressInfo )
				{
					// Only IPv4 addresses that have a mask are used. A host with two IPv4
					// addresses yields two broadcast entries, one per subnet.
					if( info.Address.AddressFamily == AddressFamily.InterNetwork && info.IPv4Mask != null )
					{
						IPAddressV4 ipAddr = new IPAddressV4( info.Address );
						IPAddressV4 mask = new IPAddressV4( info.IPv4Mask );

						IPAddressV4 broadcastAddr = ipAddr.GetBroadcastAddress( mask );
						addressList.Add( broadcastAddr.Address );
					}
				}
			}

			return addressList.ToArray();
		}

		private void Timer_Timeout_Tick( object sender, EventArgs e )
		{
			Send_Announce();
			Send_GetStatus();

			// Step is 1. With Timeout 5, ticks one to five raise the value from 0 to 5, and the
			// sixth tick ends the search. Every tick, including the last, first sends both
			// commands to all targets.
			int curr = Progress_CountDown.Value;
			if( curr < Progress_CountDown.Maximum )
			{
				Progress_CountDown.Value = curr + Progress_CountDown.Step;
			}
			else
			{
				// Search End
				Timer_Timeout.Enabled = false;
				MessageLabel.Text = Resources.Dialog_NodeSearch_Ready;
				this.Refresh();

				// The merge must run before the tree is built, because the tree is read from the
				// merged _nodeInfoList.
				Order_NodeInfoList();
				Set_TreeNode();

				this.Close();
			}
		}

		/// <summary>
		/// ServerのAnnounce要求
		/// </summary>
		private void Send_Announce()
		{
			// ADVERT_INTERVAL_TIME
			UInt16 timeValue = 60;
			// The command goes to the shared LanderexWrapper.Instance, not the wrapper field.
			// Nothing is sent if Instance is null.
			LanderexWrapper wrapper = LanderexWrapper.Instance;
			TimeSet timeInfo = new TimeSet( timeValue, TimeUnit.Seconds );
			if( wrapper != null )
			{
				foreach( var address in _targetAddressList )
				{
					wrapper.AnnounceCommand( _socket, address, timeInfo, CommandOption.None );
				}
			}
		}

		private void Send_GetStatus()
		{
			// These are the three tags the receive handler reads. Without MrtConnectStatus, a
			// reply has no WDSGroup and is discarded.
			List<LanderexTagsId> sendTagsList = new List<LanderexTagsId>()
			{
				new LanderexTagsId( (UInt32)LanderexTag.SysInfoMac, (byte)LanderexIfid.Default ),
				new LanderexTagsId( (UInt32)LanderexTag.IfDipswBst, (byte)LanderexIfid.NeverApply ),
				new LanderexTagsId( (UInt32)LanderexTag.MrtConnectStatus, (byte)LanderexIfid.NeverApply ),
			};
			LanderexGetRequest req = new LanderexGetRequest( sendTagsList );

			TimeSet param = new TimeSet();
			LanderexWrapper wrapper = LanderexWrapper.Instance;
			if( wrapper != null )
			{
				foreach( var address in _targetAddressList )
				{
					wrapper.GetCommand( _socket, address, 0x00, param, new TimeSet(), req, CommandOption.None );
				}
			}
		}

		private void _socket_Received( object sender, LanderexReceiveEventArgs args )
{
	var response = args.Response;
	var command = args.Command;
	NodeInfo nodeInfo = null;

	switch( command )
	{
		case LanderexDefines.Command.Announce:
			// Announceでは情報取得できない？
			break;

		case LanderexDefines.Command.Get:
			var getResponse = response.GetResponse;
			nodeInfo = new NodeInfo();

			// The host id bytes become colon-separated two-digit uppercase hex, for example
			// {0x00,0x1A,0x2B} becomes "00:1A:2B". A reply whose text does not parse leaves
			// MACAddr null and is dropped.
			string hwAddrStr = string.Join( ":", response.HostId.Select( id => id.ToString( "X2" ) ).ToArray() );
			MacAddress.TryParse( hwAddrStr, out nodeInfo.MACAddr );
			if( nodeInfo.MACAddr == null )
			{
				//MACが取得できない情報は取得しない
				return;
			}
				nodeInfo.IPAddr = new IPAddressV4( response.DeviceIp );

				Console.WriteLine( hwAddrStr );
		for( int tagIndex = 0 ; tagIndex < getResponse.TagsDataList.Count ; tagIndex++ )
		{
			if( getResponse.TagsDataList[tagIndex].TagData == null )
			{
				continue;
			}
			switch( getResponse.TagsDataList[tagIndex].TagsId.TagsId )
			{
			case (uint)LanderexTag.SysInfoMac:
				var sysTagData = (LanderexTagSysInfoMac)getResponse.TagsDataList[tagIndex].TagData;
				//設定ツールが対象としている機種かどうか判定
				//※共通プロトコルとして動作している可能性があるため
				if( string.Compare( sysTagData.ProductName , "AP-415AN" ) != 0 )
				{
					// This return leaves the whole handler, so a reply from any other product name
					// is never stored.
					return;
				}
				nodeInfo.HostName = sysTagData.HostName;
				nodeInfo.CountryCode = sysTagData.CountryCode;
				var versionBytes = System.BitConverter.GetBytes( (int)sysTagData.Version.Value );
				for( int index = versionBytes.Count() - 1 ; index >= 0 ; index-- )
				{
					nodeInfo.Version += versionBytes[index];
					nodeInfo.Version += ".";
				}
				if( nodeInfo.Version.EndsWith( "." ) )
				{
					nodeInfo.Version = nodeInfo.Version.Remove( nodeInfo.Version.Length - 1, 1 );
				}
				if( string.IsNullOrEmpty( sysTagData.VersionString ) == false )
				{
					nodeInfo.Version += sysTagData.VersionString;
				}
				break;
			case (uint)LanderexTag.IfDipswBst:
				var dipswTagData = (LanderexTagIfDipswBst)getResponse.TagsDataList[tagIndex].TagData;

				int dipsw = 0;
				// Takes one byte for every started group of 8 bits, so BitCount 4 reads one byte
				// and BitCount 9 reads two. The byte values are added together.
				for( int index = 0 ; index < Math.Ceiling( (decimal)dipswTagData.BitCount.Value / 8 ) ; index++ )
				{
					dipsw += dipswTagData.BitValue[index];
				}
				string binaryStr = Convert.ToString( dipsw, 2 ).PadLeft( 4, '0' );
					// Only values up to 15 give exactly four binary digits. The last digit decides
					// the mode: "0" gives Bridge and "1" gives AP. A longer value sets DipSW to
					// "-" and leaves Mode untouched.
					if( binaryStr.Length == 4 )
					{
						int modeSW = -1;
						string modeStr = binaryStr.Substring( 3, 1 );
						if( int.TryParse( modeStr, out modeSW ) == false )
						{
							nodeInfo.Mode = DeviceMode.None;
						}
						else {
							if( modeSW == 0 )
							{
								nodeInfo.Mode = DeviceMode.Bridge;
							}
							else
							{
								nodeInfo.Mode = DeviceMode.AP;
							}
						}

					// Spaces are inserted between the digits, so "1010" becomes "1 0 1 0".
					binaryStr = binaryStr.Insert( 1, " " );
					binaryStr = binaryStr.Insert( 3, " " );
					binaryStr = binaryStr.Insert( 5, " " );
					nodeInfo.DipSW = binaryStr;
				}
				else {
					nodeInfo.DipSW = "-";
				}

				break;
			case (uint)LanderexTag.MrtConnectStatus:
					var mrtTagData = (LanderexTagMrtConnectStatus)getResponse.TagsDataList[tagIndex].TagData;
					nodeInfo.HopCount = mrtTagData.HopCount.Value;

					var parentMACAddr = string.Join( ":", mrtTagData.Parent.Select( id => id.ToString( "X2" ) ).ToArray() );
					MacAddress.TryParse( parentMACAddr, out nodeInfo.ParentMACAddr );

					nodeInfo.WDSGroup = mrtTagData.GroupId;
				break;	
			}
				}

		break;
		default:
		break;
	}

	// A reply that lacks a WDS group is never kept.
	if( nodeInfo != null
	&& string.IsNullOrEmpty( nodeInfo.WDSGroup ) == false ) //WDSGroupが取れている場合のみ
	{
		lock (_lock)
		{
			// A repeated reply from the same MAC replaces the earlier one, so the latest data wins
			// and the list keeps one entry per device.
			var sameDevInfo = _tmpNodeInfoList.Where( list => list.MACAddr.Equals(nodeInfo.MACAddr) );
			if (sameDevInfo.Any())
			{
				_tmpNodeInfoList.Remove(sameDevInfo.First());
			}
			_tmpNodeInfoList.Add(nodeInfo);
		}
	}
}

		private void Order_NodeInfoList()
		{
			// The last tick's replies may still be arriving: a reply replaces its entry by a
			// remove and an add, so the merge reads the list under the same lock.
			lock (_lock)
			{
				// This must run before the refresh. It marks nodes that are in the caller's list
				// but absent from this search as Offline, and every other node as None. The
				// refresh then swaps each seen node for its fresh object and leaves offline nodes
				// with their old data.
				Check_OfflineNode();

				Refresh_NodeInfoList();
			}
		}

		private void Set_TreeNode()
		{
			// The tree is built in this order: online roots with their descendants, then offline
			// nodes as flat top-level items, then orphaned nodes at hops 1 to 3 under placeholder
			// branches.
			_nodeCollection.Clear();

			Set_NormalNode();
			Set_OfflineNode();

			Set_ParentlessNode_Hop1();
			Set_ParentlessNode_Hop2();
			Set_ParentlessNode_Hop3();
		}

		private void Check_OfflineNode()
		{
			foreach( var node in _nodeInfoList )
			{
				var tmpList = from list in _tmpNodeInfoList where list.MACAddr.Equals( node.MACAddr ) select list;
				if( !tmpList.Any() )
				{
					node.Set_OfflineStatus();
					node.Status = NodeStatus.Offline;
				}
				else
				{
					node.Status = NodeStatus.None;
				}
			}
		}

		private void Refresh_NodeInfoList()
		{
			var newList = new List<NodeInfo>();
			foreach( var node in _tmpNodeInfoList )
			{
				var list = from search in _nodeInfoList where search.MACAddr.Equals( node.MACAddr ) select search;
				if( list.Any() )
				{
					int index = _nodeInfoList.IndexOf( list.First() );
					_nodeInfoList[index] = node;
				}
				else
				{
					newList.Add( node );
				}
			}

			// Devices seen for the first time are appended after all existing entries.
			_nodeInfoList.AddRange( newList );
		}

		private void Set_OfflineNode()
		{
			var offlineNodes = from list in _nodeInfoList where list.Status == NodeStatus.Offline select list;
			if( offlineNodes.Any() )
			{
				foreach( var tnode in offlineNodes )
				{
					TreeNode node = new TreeNode();
					node.Text = this.Get_TreeNodeText( tnode );
					// Mode None is shown with the AP_NG icon.
					if( tnode.Mode == DeviceMode.AP || tnode.Mode == DeviceMode.None )
					{
						node.ImageIndex = (int)IconImage.AP_NG;
					}
					else if( tnode.Mode == DeviceMode.Bridge )
					{
						node.ImageIndex = (int)IconImage.Bridge_NG;
					}
					this._nodeCollection.Add( node );
				}
			}
		}

		/// <summary>
		/// Hop-3 orphans that share a parent MAC go under three placeholder levels without text.
		/// This keeps them at their real depth, and no further descendants are attached.
		/// </summary>
		private void Set_ParentlessNode_Hop3()
		{
			var parentSearched = new List<NodeInfo>();
			var parentless = Search_Parentless( 3 );
			foreach( var target in parentless )
			{
				// A node already placed as a member of an earlier group is skipped, so each parent
				// MAC yields a single placeholder branch. For example, parents X, X and Y give two
				// branches.
				if( parentSearched.Contains( target ) )
				{
					continue;
				}

				var sameGroupNodes = from list in parentless where target.ParentMACAddr.Equals( list.ParentMACAddr ) select list;

				var mainNode = new TreeNode();
				mainNode.ImageIndex = (int)IconImage.AP_NG;

				var hop1Node = new TreeNode();
				hop1Node.ImageIndex = (int)IconImage.Bridge_NG;

				var hop2Node = new TreeNode();
				hop2Node.ImageIndex = (int)IconImage.Bridge_NG;

				if( sameGroupNodes.Any() )
				{
					foreach( var node in sameGroupNodes )
					{
						var hop3Node = new TreeNode();
						hop3Node.Text = this.Get_TreeNodeText( node );
						hop3Node.ImageIndex = (int)IconImage.Bridge;

						hop2Node.Nodes.Add( hop3Node );
						parentSearched.Add( node );
					}

					hop1Node.Nodes.Add( hop2Node );
					mainNode.Nodes.Add( hop1Node );

					this._nodeCollection.Add( mainNode );
				}
			}
		}

		/// <summary>
		/// Like the hop-3 case, but with two placeholder levels. Each member also receives its
		/// online hop-3 descendants.
		/// </summary>
		private void Set_ParentlessNode_Hop2()
		{
			var parentSearched = new List<NodeInfo>();
			var parentless = Search_Parentless( 2 );
			foreach( var target in parentless )
			{
				if( parentSearched.Contains( target ) )
				{
					continue;
				}

				var sameGroupNodes = from list in parentless where target.ParentMACAddr.Equals( list.ParentMACAddr ) select list;

				var mainNode = new TreeNode();
				mainNode.ImageIndex = (int)IconImage.AP_NG;

				var hop1Node = new TreeNode();
				hop1Node.ImageIndex = (int)IconImage.Bridge_NG;

				if( sameGroupNodes.Any() )
				{
					foreach( var node in sameGroupNodes )
					{
						var hop2Node = new TreeNode();
						hop2Node.Text = this.Get_TreeNodeText( node );
						hop2Node.ImageIndex = (int)IconImage.Bridge;

						// Set Hop3 Node
						this.Set_ChildTreeNodes( node, GetNodeList_FromHopCnt( 3 ), hop2Node.Nodes );

						hop1Node.Nodes.Add( hop2Node );
						parentSearched.Add( node );
					}

					mainNode.Nodes.Add( hop1Node );
					this._nodeCollection.Add( mainNode );
				}
			}
		}

		/// <summary>
		/// One placeholder level. Each member receives its online descendants from hop 2 down.
		/// </summary>
		private void Set_ParentlessNode_Hop1()
		{
			var parentSearched = new List<NodeInfo>();
			var parentless = Search_Parentless( 1 );
			foreach( var target in parentless )
			{
				if( parentSearched.Contains( target ) )
				{
					continue;
				}

				var sameGroupNodes = from list in parentless where target.ParentMACAddr.Equals( list.ParentMACAddr ) select list;

				var mainNode = new TreeNode();
				mainNode.ImageIndex = (int)IconImage.AP_NG;

				if( sameGroupNodes.Any() )
				{
					foreach( var node in sameGroupNodes )
					{
						var hop1Node = new TreeNode();
						hop1Node.Text = this.Get_TreeNodeText( node );
						hop1Node.ImageIndex = (int)IconImage.Bridge;

						// Set Hop2 Node
						this.Set_ChildTreeNodes( node, GetNodeList_FromHopCnt( 2 ), hop1Node.Nodes );

						mainNode.Nodes.Add( hop1Node );
						parentSearched.Add( node );
					}

					this._nodeCollection.Add( mainNode );
				}
			}
		}

		/// <summary>
		/// Returns nodes at hopCnt whose parent MAC matches no online node at hopCnt - 1. The
		/// children themselves are not filtered by status.
		/// </summary>
		private List<NodeInfo> Search_Parentless( int hopCnt )
		{
			var list = new List<NodeInfo>();
			var childNodes = GetNodeList_FromHopCnt( hopCnt );
			var parentNodes = GetNodeList_FromHopCnt( hopCnt - 1 );

			foreach( var child in childNodes )
			{
				var hasParent = from search in parentNodes where child.ParentMACAddr.Equals( search.MACAddr ) && search.Status != NodeStatus.Offline select search;
				if( !hasParent.Any() )
				{
					list.Add( child );
				}
			}
			return list;
		}

		private void Set_NormalNode()
		{
			this._nodeCollection.Clear();

			var rootNodes = GetNodeList_FromHopCnt( 0 );
			foreach( var rootnode in rootNodes )
			{
				if( rootnode.Status == NodeStatus.Offline )
				{
					continue;
				}

				var node = new TreeNode();
				node.Text = this.Get_TreeNodeText( rootnode );

				// A root with Mode None gets no ImageIndex set here.
				if( rootnode.Mode == DeviceMode.AP )
				{
					node.ImageIndex = (int)IconImage.AP;
				}
				else if( rootnode.Mode == DeviceMode.Bridge )
				{
					node.ImageIndex = (int)IconImage.Bridge;
				}

				Set_ChildTreeNodes( rootnode, GetNodeList_FromHopCnt( 1 ), node.Nodes );

				this._nodeCollection.Add( node );
			}
		}

		/// <summary>
		/// Recurses one hop deeper per level, using the child's HopCount + 1, so the depth is
		/// bounded by the largest hop count in the list. Every child is drawn with the Bridge icon,
		/// whatever its mode.
		/// </summary>
		private void Set_ChildTreeNodes( NodeInfo parent, NodeInfo[] childs, TreeNodeCollection nodes )
		{
			if( childs == null || childs.Count() <= 0 )
			{
				return;
			}

			foreach( var child in childs )
			{
				if( child.Status != NodeStatus.Offline && child.ParentMACAddr.Equals( parent.MACAddr ) )
				{
					var node = new TreeNode();
					node.Text = this.Get_TreeNodeText( child );
					node.ImageIndex = (int)IconImage.Bridge;

					// Set Next Hop Node
					this.Set_ChildTreeNodes( child, GetNodeList_FromHopCnt( child.HopCount + 1 ), node.Nodes );

					nodes.Add( node );
				}
			}
		}

		private NodeInfo[] GetNodeList_FromHopCnt( int hopCnt )
		{
			// Returns a snapshot array of the current list, filtered by hop count.
			return _nodeInfoList.Where( list => list.HopCount == hopCnt ).ToArray();
		}

		private string Get_TreeNodeText( NodeInfo info )
		{
			// The label has the form "HostName [MAC]". MACAddr must be set, which the receive
			// handler ensures for every stored node.
			return info.HostName + " [" + info.MACAddr.ToString() + "]";
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The timer interval of 1000 ms makes each progress step about one second. This handler is
		/// also where Load is connected.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.MessageLabel = new System.Windows.Forms.Label();
			this.Progress_CountDown = new System.Windows.Forms.ProgressBar();
			this.Timer_Timeout = new System.Windows.Forms.Timer( this.components );
			this.SuspendLayout();
			// 
			// MessageLabel
			// 
			this.MessageLabel.AutoSize = true;
			this.MessageLabel.Location = new System.Drawing.Point(12, 9);
			this.MessageLabel.Name = "MessageLabel";
			this.MessageLabel.Size = new System.Drawing.Size(42, 18);
			this.MessageLabel.TabIndex = 0;
			this.MessageLabel.Text = "label1";
			// 
			// Progress_CountDown
			// 
			this.Progress_CountDown.Location = new System.Drawing.Point(12, 30);
			this.Progress_CountDown.Name = "Progress_CountDown";
			this.Progress_CountDown.Size = new System.Drawing.Size(323, 23);
			this.Progress_CountDown.Step = 1;
			this.Progress_CountDown.TabIndex = 1;
			// 
			// Timer_Timeout
			// 
			this.Timer_Timeout.Interval = 1000;
			this.Timer_Timeout.Tick += new System.EventHandler(this.Timer_Timeout_Tick);
			// 
			// Dialog_SearchNode
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(343, 69);
			this.ControlBox = false;
			this.Controls.Add(this.Progress_CountDown);
			this.Controls.Add(this.MessageLabel);
			this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Dialog_SearchNode";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.Dialog_SearchNode_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
