/*
 * Drives a firmware upload to one node and reports its progress and outcome. The constructor marks
 * the node Running and subscribes to both socket events, and Start sends the file path through the
 * wrapper. Progress notifications refresh UpdateTime and, after throttling, raise ProgressUpdate.
 * A TCP timeout fails the run, and the final Control response sets Complete or Failed on both the
 * run and the node. Close detaches the handlers.
 */
using System;
using System.Windows.Forms;

using Garlatix.Landerex;
using static Garlatix.Landerex.LanderexDefines;
using VelteLor.Utilities;

namespace VelteLor
{
    namespace Command
    {
        public class FirmwareUpdate
        {
            private NodeInfo _targetNode;
            private LanderexWrapper _wrapper;
            private LanderexSocket _socket;

            private String _filePath;
            /// <summary>
            /// Set to the time of every Progress notification, whatever its command, so it shows
            /// when the update last reported activity.
            /// </summary>
            private DateTime _updateTime;
            /// <summary>
            /// Last progress value that was reported. It is zero until the first report, which is
            /// what lets the first nonzero value through the throttle.
            /// </summary>
            float _progress;
            private Process_Status _status;

            public Process_Status Status { get { return _status; } }
            public DateTime UpdateTime { get { return _updateTime; } }
            public event EventHandler<FirmupProgressEvent> ProgressUpdate;

            public FirmwareUpdate(LanderexWrapper wrapper, LanderexSocket socket, NodeInfo info, String filepath)
            {
                _targetNode = info;
                _targetNode.Status = NodeStatus.Running;
                _wrapper = wrapper;
                _socket = socket;
                _socket.Notificated += _socket_Notificated;
                _socket.Received += _socket_Received;
                _filePath = filepath;
            }
            public void Close()
            {
                _socket.Notificated -= _socket_Notificated;
                _socket.Received -= _socket_Received;
            }
            public void Start()
            {
                _status = Process_Status.Running;
                _wrapper.FirmwareUpdate(_socket, _targetNode.IPAddr.Address,
                    _filePath,CommandOption.None);
            }
            void _socket_Notificated(object sender, LanderexLibraryEventArgs args)
            {
                LanderexEventData data = args.EventData;
                switch (args.EventCode)
                {
                    case EventCode.Progress:
                        _updateTime = DateTime.Now;
                        if (data.Command == LanderexDefines.Command.Control)
                        {
                            // Throttles reports. The first nonzero value and 100 always pass; in
                            // between, only a rise of at least 20 is reported. Example: after 5 is
                            // reported, 12 is dropped and 25 is reported.
                            if (_progress > 0)
                            {
                                if (data.Progress - _progress < 20 && data.Progress < 100) return;
                            }
                            _progress = data.Progress;
                            // The float is truncated for the event, so 25.7 is reported as 25
                            // while 25.7 is kept for the next throttle comparison.
                            Update((int)data.Progress);
                        }

                        break;
                    case EventCode.TcpConnected:
                        Console.WriteLine("Firmup : Connected TO {0} Error {1}", data.IpAddress, data.ErrorCode);
                        break;
                    case EventCode.TcpDisconnected:
                        Console.WriteLine("Firmup : Disonnected from {0} Error {1}", data.IpAddress, data.ErrorCode);
                        break;
                    case EventCode.TcpTimeout:
                        Console.WriteLine("Firmup : Timeout with {0} Error {1}", data.IpAddress, data.ErrorCode);
                        // The node is marked Timeout here so that a failing Control reply arriving
                        // afterwards does not replace that status.
                        _targetNode.Status = NodeStatus.Timeout;
                        _status = Process_Status.Failed;
                        break;
                }
            }
            void _socket_Received(object sender, LanderexReceiveEventArgs args)
            {

                LanderexResponseData response = args.Response;
                if (args.Command == LanderexDefines.Command.Control)
                {

                    if (!VelteLor.Dialogs.BaseDialog.Check_MACAddress(response, _targetNode))
                        return;

                    LanderexControlResponse data = response.ControlResponse;
                
                    if (data.ResponseCode == ResponseErrorCode.Success)
                    {
                        _targetNode.Status = NodeStatus.Complete;
                        _status = Process_Status.Complete;
                    }
                    else
                    {
                        // A Timeout node status set by the notification handler is kept, and any
                        // other status is replaced with the one mapped from the response code. A
                        // Success reply, by contrast, overwrites Timeout with Complete.
                        if(_targetNode.Status != NodeStatus.Timeout)
                            _targetNode.Status = VelteLor.Dialogs.BaseDialog.GetStatus_FromResponsecode(data.ResponseCode);
                        _status = Process_Status.Failed;
                    }
                }
            }
            void Update(int value)
            {
                // Handlers run synchronously on the thread that raised the socket notification,
                // and nothing is raised when no one is subscribed.
                if (ProgressUpdate != null)
                {
                    ProgressUpdate(this, new FirmupProgressEvent(value));
                }
            }
        }
        /// <summary>
        /// Carries the truncated progress value passed to ProgressUpdate.
        /// </summary>
        public class FirmupProgressEvent : EventArgs
        {
            private int _value;
            public FirmupProgressEvent(int value)
            {
                _value = value;
            }
            public int Value { get { return _value; } }
        }
    }
}
