/*
 * Pushes a batch of configuration values to one node with an encrypted Set command and follows the
 * result through two socket events. The constructor marks the node Running and hooks both
 * handlers. Start sends the prebuilt request. The Notificated handler reacts to progress,
 * disconnects and timeouts, and the Received handler settles the outcome from the Set response.
 * Both handlers write Status and the node's own Status, and Close unhooks them. The static helpers
 * build each LanderexConfigData entry of a request, turning values into byte arrays, integers or
 * NUL-terminated strings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using VelteLor.Dialogs;

using Garlatix.Landerex;

namespace VelteLor.Command
{
	public class Set_Settings
	{
		private NodeInfo _targetNode;
		private LanderexWrapper _wrapper;
		private LanderexSocket _socket;
		private LanderexSetRequest _request;
		/// <summary>
		/// Time of the last Progress event; it keeps its default value until one arrives.
		/// </summary>
		private DateTime _updateTime;
		/// <summary>
		/// Start sets this to Running, and a Set response, a disconnect or a timeout then moves it
		/// to Complete or Failed.
		/// </summary>
		private Process_Status _status;

		public Set_Settings(LanderexWrapper wrapper, LanderexSocket socket, NodeInfo info, LanderexSetRequest request)
		{
			_targetNode = info;
			// The node is flagged Running here, at construction, before Start has sent anything.
			_targetNode.Status = NodeStatus.Running;
			_wrapper = wrapper;
			_socket = socket;
			_socket.Notificated += new LanderexLibraryEventHandler(_socket_Notificated);
			_socket.Received += new LanderexReceiveEventHandler(_socket_Received);
			_request = request;
		}

		public void Close()
		{
			_socket.Notificated -= new LanderexLibraryEventHandler(_socket_Notificated);
			_socket.Received -= new LanderexReceiveEventHandler(_socket_Received);
		}

		public Process_Status Status
		{
			get { return _status; }
		}

		public DateTime UpdateTime
		{
			get { return _updateTime; }
		}

		public void Start()
		{
			_status = Process_Status.Running;

			byte[] macSender = new byte[6];
			// The node's MAC is written into a 6-byte buffer and passed with the request alongside
			// its IP address.
			_targetNode.MACAddr.ConvertToByteArray(macSender, 0);

			Console.WriteLine("Set_Settings Start {0}", macSender);

			// Uses Change mode with encryption; the outcome arrives later through the event
			// handlers, not from this call.
			_wrapper.SetCommand(_socket, _targetNode.IPAddr.Address, macSender, LanderexDefines.SetMode.Change, _request, 
				LanderexDefines.CommandOption.Encrypted);
		}

		void _socket_Notificated(object sender, LanderexLibraryEventArgs args)
		{
			LanderexEventData data = args.EventData;
			switch (args.EventCode)
			{
				case LanderexDefines.EventCode.Progress:
					Console.WriteLine("Set");
					// Each Progress event refreshes UpdateTime, so a caller can see when the
					// exchange last advanced.
					_updateTime = System.DateTime.Now;
					break;
				case LanderexDefines.EventCode.TcpDisconnected:
					Console.WriteLine("Set : Disonnected from {0} Error {1}", data.IpAddress, data.ErrorCode);
					// A disconnect after a successful Set response keeps Complete; a disconnect at
					// any earlier point counts as failure.
					if (_status != Process_Status.Complete)
					{
						_status = Process_Status.Failed;
					}
					break;
				case LanderexDefines.EventCode.TcpTimeout:
					Console.WriteLine("Set : Timeout with {0} Error {1}", data.IpAddress, data.ErrorCode);
					// A timeout fails the operation whatever its state and also marks the node,
					// which _socket_Received then keeps instead of overwriting.
					_targetNode.Status = NodeStatus.Timeout;
					_status = Process_Status.Failed; 
					break;
				default:
					break;
			}
		}

		void _socket_Received(object sender, LanderexReceiveEventArgs args)
		{
			LanderexResponseData data = args.Response;

			// Only Set replies whose MAC matches this node are handled, because the socket may
			// carry other traffic.
			if (args.Command != LanderexDefines.Command.Set)
				return;

			if (!BaseDialog.Check_MACAddress(data, _targetNode))
				return;

			LanderexSetResponse res = data.SetResponse;
			Console.WriteLine("ResponseCode {0} Tags Cnt {1}", res.ResponseCode, res.Size);
			if (res.ResponseCode == LanderexDefines.ResponseErrorCode.Success)
			{
				Console.WriteLine("Set complete");
				_targetNode.Status = NodeStatus.Complete;
				_status = Process_Status.Complete;
			}
			else
			{
				Console.WriteLine("Set fail");
				IList<LanderexSetResponseData> responses = res.TagsSetData;
				// Logs each tag's error code and then each of its failed configuration entries;
				// Size bounds the outer loop and ConfErrorCount the inner one.
				for (int i = 0; i < res.Size; i++)
				{
					Console.WriteLine("TagsId {0:X} Tags Code {1} Error Cnt {2}",responses[i].TagsId.TagsData,
						responses[i].TagsErrorCode, responses[i].ConfErrorCount);
					for (int j = 0; j < responses[i].ConfErrorCount; j++)
					{
						Console.WriteLine("Conf ID {0:X6} Error {1}", responses[i].ConfData[j].confId.ConfId,
						   responses[i].ConfData[j].errCode);
					}
				}
				// A timeout already recorded by _socket_Notificated is kept rather than replaced
				// by the status derived from the response code.
				if (_targetNode.Status != NodeStatus.Timeout)
				{
					_targetNode.Status = BaseDialog.GetStatus_FromResponsecode(res.ResponseCode);
				}

				_status = Process_Status.Failed;
			}
		}

		#region SendCommand method

		/// <summary>
		/// Each builder pairs one configuration ID at index 0 with a value. Strings get a trailing
		/// NUL through Get_StringWithNull, and some integers are sent as big-endian byte arrays.
		/// </summary>
		public static LanderexConfigData Get_ConfData_HostName(string hostName)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.System.Config.HostName, 0);
			return new LanderexConfigData(conf, Get_StringWithNull(hostName));
		}

		public static LanderexConfigData Get_ConfData_ToolPassword(string pass)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.System.Config.Password, 0);
			return new LanderexConfigData(conf, Get_StringWithNull(pass));
		}

		public static LanderexConfigData Get_ConfData_LedTimeout(int timeOut)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.OEM.Belvovia.System.LedTimeout, 0);
			return new LanderexConfigData(conf, timeOut);
		}

		public static LanderexConfigData Get_ConfData_DHCP(bool dhcpEnable)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.Net.IP.Config.DhcpClient, 0);
			// True is sent as 0 and false as 1; Get_ConfData_Stealth uses the same mapping.
			return new LanderexConfigData(conf, (dhcpEnable) ? 0 : 1);
		}

		public static LanderexConfigData Get_ConfData_IPAddr(uint ip)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.Net.IP.Config.IpAddress, 0);
			// The address goes out as four bytes, most significant first, as produced by
			// Get_ArrayFromUint.
			return new LanderexConfigData(conf, Get_ArrayFromUint(ip));
		}

		public static LanderexConfigData Get_ConfData_Netmask(uint netmask)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.Net.IP.Config.NetMask, 0);
			return new LanderexConfigData(conf, Get_ArrayFromUint(netmask));
		}

		public static LanderexConfigData Get_ConfData_Gateway(uint gateway)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.Net.IP.Config.Gateway, 0);
			return new LanderexConfigData(conf, Get_ArrayFromUint(gateway));
		}


		public static LanderexConfigData Get_ConfData_WirelessMode(int wMode)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.IF.HAL.Config.WirelessMode, 0);
			return new LanderexConfigData(conf, wMode);
		}

		public static LanderexConfigData Get_ConfData_ChannelWidth(int cWidth)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.IF.HAL.Config.ChannelWidth, 0);
			return new LanderexConfigData(conf, cWidth);
		}

		public static LanderexConfigData Get_ConfData_ExChannel(int exChannel)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.IF.HAL.Config.ExChannel, 0);
			return new LanderexConfigData(conf, exChannel);
		}

		public static LanderexConfigData Get_ConfData_Channel24(string channel)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.IF.HAL.Config.UseChannel24, 0);
			// The channel text is sent as NUL-terminated ASCII bytes rather than as a string
			// value.
			return new LanderexConfigData(conf, Get_ArrayFromString(channel));
		}

		public static LanderexConfigData Get_ConfData_Channel5(string channel)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.IF.HAL.Config.UseChannel5, 0);
			return new LanderexConfigData(conf, Get_ArrayFromString(channel));
		}

		public static LanderexConfigData Get_ConfData_DFSChannel53(string channel)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.IF.HAL.Config.DfsChannelW53, 0);
			return new LanderexConfigData(conf, Get_ArrayFromString(channel));
		}
		public static LanderexConfigData Get_ConfData_DFSChannel56(string channel)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.IF.HAL.Config.DfsChannelW56, 0);
			return new LanderexConfigData(conf, Get_ArrayFromString(channel));
		}

		public static LanderexConfigData Get_ConfData_NetworkAuth(int auth)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.IF.VAP.Config.NetworkAuth, 0);
			return new LanderexConfigData(conf, auth);
		}

		public static LanderexConfigData Get_ConfData_SSID(string ssid)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.IF.VAP.Config.SSID, 0);
			return new LanderexConfigData(conf, Get_StringWithNull(ssid));
		}

		public static LanderexConfigData Get_ConfData_Encryption(int encType)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.IF.VAP.Config.WpaEncType, 0);
			return new LanderexConfigData(conf, encType);
		}

		public static LanderexConfigData Get_ConfData_EncryptionKey(string key)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.IF.VAP.Config.WpaPsk, 0);
			return new LanderexConfigData(conf, Get_StringWithNull(key));
		}
		public static LanderexConfigData Get_ConfData_WpaInterval(int interval)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.IF.VAP.Config.WpaInterval, 0);
			// Unlike Get_ConfData_LedTimeout, which passes the int itself, this value and the hop,
			// threshold and port values are passed as 4-byte arrays.
			return new LanderexConfigData(conf, Get_ArrayFromInt(interval));
		}

		public static LanderexConfigData Get_ConfData_Stealth(bool stealth)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.IF.VAP.Security.Stealth, 0);
			return new LanderexConfigData(conf, (stealth) ? 0 : 1);
		}


		public static LanderexConfigData Get_ConfData_GroupID(string id)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.OEM.Belvovia.Wireless.WdsGroupId, 0);
			return new LanderexConfigData(conf, Get_ArrayFromString(id));
		}

		public static LanderexConfigData Get_ConfData_HopCnt(int count)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.OEM.Belvovia.Wireless.MaxHopCount, 0);
			return new LanderexConfigData(conf, Get_ArrayFromInt(count));
		}

		public static LanderexConfigData Get_ConfData_Threshold(int threshold)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.OEM.Belvovia.Wireless.RssiThreshold, 0);
			return new LanderexConfigData(conf, Get_ArrayFromInt(threshold));
		}

		public static LanderexConfigData Get_ConfData_StartPort(int port)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.OEM.Belvovia.Wireless.MCastFilStart, 0);
			return new LanderexConfigData(conf, Get_ArrayFromInt(port));
		}

		public static LanderexConfigData Get_ConfData_EndPort(int port)
		{
			LanderexConfId conf = new LanderexConfId(ConfID.OEM.Belvovia.Wireless.MCastFilEnd, 0);
			return new LanderexConfigData(conf, Get_ArrayFromInt(port));
		}

		#endregion

		#region Static method

		/// <summary>
		/// On a little-endian host BitConverter yields the least significant byte first, so
		/// reversing gives the most significant byte first: 0x0A000001 becomes 01 00 00 0A and then
		/// 0A 00 00 01.
		/// </summary>
		public static byte[] Get_ArrayFromInt(int value)
		{
			byte[] arr = BitConverter.GetBytes(value);
			Array.Reverse(arr);
			return arr;
		}

		public static byte[] Get_ArrayFromUint(uint value)
		{
			byte[] arr = BitConverter.GetBytes(value);
			Array.Reverse(arr);
			return arr;
		}

		public static byte[] Get_ArrayFromString(string str)
		{
			// A NUL is appended only if absent, so "ab" encodes as 61 62 00 and "ab\0" is encoded
			// unchanged. A null string throws here, and characters outside ASCII are encoded as
			// '?'.
			if (!str.EndsWith("\0"))
			{
				str = str + "\0";
			}
			return Encoding.ASCII.GetBytes(str);
		}

		/// <summary>
		/// Same NUL rule as Get_ArrayFromString, but the text is left for LanderexConfigData to
		/// encode. For example, "ab" becomes "ab\0" and "ab\0" is unchanged.
		/// </summary>
		public static string Get_StringWithNull(string str)
		{
			if (str.EndsWith("\0"))
			{
				return str;
			}
			return str + "\0";
		}
		#endregion
	}
}
