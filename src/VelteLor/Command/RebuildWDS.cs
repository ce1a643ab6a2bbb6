/*
 * Sends one rebuild control command to a single node and tracks its outcome. Start marks the
 * operation Running and issues the request over the shared socket, and the Received handler later
 * sets Complete or Failed from the matching Control response. Close detaches the handler from the
 * socket.
 */
using System;
using Garlatix.Landerex;
using VelteLor.Dialogs;

namespace VelteLor.Command
{
	public class RebuildWDS
	{
		private NodeInfo _targetNode;
		private LanderexWrapper _wrapper;
		private LanderexSocket _socket;
		private Process_Status _status;

		public RebuildWDS(LanderexWrapper wrapper, LanderexSocket socket, NodeInfo info)
		{
			_targetNode = info;
			_wrapper = wrapper;
			_socket = socket;
			// Subscribing at construction ensures that a reply sent after Start is seen; Close
			// removes this same handler.
			_socket.Received += new LanderexReceiveEventHandler(_socket_Received);
		}

		public void Close()
		{
			_socket.Received -= new LanderexReceiveEventHandler(_socket_Received);
		}

		public Process_Status Status
		{
			get { return _status; }
		}

		public void Start()
		{
			Console.WriteLine("WDS Start");
			this._status = Process_Status.Running;
			_wrapper.BelvoviaWDSRebuild(_socket, _targetNode.IPAddr.Address, LanderexDefines.IfIndexHAL, LanderexDefines.CommandOption.None);
		}

		void _socket_Received(object sender, LanderexReceiveEventArgs args)
		{
			LanderexResponseData data = args.Response;
			// The socket can carry other traffic, so anything that is not a Control reply from
			// this node's MAC is ignored.
			if (args.Command != LanderexDefines.Command.Control)
				return;

			if (!BaseDialog.Check_MACAddress(data, _targetNode))
				return;
			
			LanderexControlResponse res = data.ControlResponse;
			Console.WriteLine("WDS ResponseCode {0} TagsCnt {1}", res.ResponseCode, res.Size);
			if (res.ResponseCode == LanderexDefines.ResponseErrorCode.Success)
			{
				Console.WriteLine("WDS success");
				_status = Process_Status.Complete;
			}
			else
			{
				Console.WriteLine("WDS fail");
				_status = Process_Status.Failed;
			}
		}
	}
}
