/*
 * Opens a TCP connection to one node and reports the result through CompleteEvent. Connect
 * replaces any socket already held, creates a new one, attaches handlers and starts the connect. A
 * failure to create or start is reported at once, inside Connect, while success or timeout arrives
 * later through _socket_Notificated. Socket hands the socket to callers, and Disconnect shuts it
 * down and closes it.
 */
using System;
using System.Windows.Forms;
using Garlatix.Landerex;
using static Garlatix.Landerex.LanderexDefines;


namespace VelteLor
{
    namespace Command
    {
        public class TCPMgr
        {
            private NodeInfo _targetNode;
            private LanderexWrapper _wrapper;
            private LanderexSocket _socket;

            public LanderexSocket Socket { get { return _socket; } }
            /// <summary>
            /// The finalizer only detaches this object's handlers from a socket still held; it does
            /// not close the socket.
            /// </summary>
            ~TCPMgr()
            {
                if (_socket != null)
                {
                    _socket.Notificated -= _socket_Notificated;
                    _socket.Received -= _socket_Received;
                }
            }
            public TCPMgr(NodeInfo node, LanderexWrapper wrapper)
            {
                _targetNode = node;
                _wrapper = wrapper;
            }
            public void Connect()
            {
                Console.WriteLine("TCP Connect Start");
                Create_TCPSocket();
            }
            public void Disconnect()
            {
                // A second call does nothing, since the field is cleared after the socket is shut
                // down and closed.
                if (_socket != null)
                {
                    _wrapper.ShutdownSocket(_socket, true, true);
                    _wrapper.CloseSocket(_socket);
                    _socket = null;
                }
            }
            void Create_TCPSocket()
            {
                // An existing socket is closed before a new one is made, so calling Connect again
                // starts over with a fresh socket.
                if (_socket != null)
                {
                    _wrapper.CloseSocket(_socket);
                    _socket = null;
                }
                _socket = _wrapper.CreateSocket(true);
                if (_socket == null)
                {
                    Console.WriteLine("TCP Fail");
                    // CompleteEvent fires synchronously inside Connect here and below, so a caller
                    // must subscribe before calling Connect to see these failures.
                    Complete(Process_Status.Failed);
                    return;
                }
                _socket.Notificated += _socket_Notificated;
                _socket.Received += _socket_Received;
                Console.WriteLine("TCP Connect {0}", _targetNode.IPAddr.Address);
                if (!_wrapper.ConnectSocket(_socket, _targetNode.IPAddr.Address))
                {
                    Console.WriteLine("TCP Fail");
                    Complete(Process_Status.Failed);
                }
            }
            void _socket_Received(object sender, LanderexReceiveEventArgs args)
            {
                Console.WriteLine("TCP Received");
            }
            void _socket_Notificated(object sender, LanderexLibraryEventArgs args)
            {
                switch (args.EventCode)
                {
                    case EventCode.TcpConnected:
                        Console.WriteLine("TCP connected");
                        // Only this notification reports success. A disconnect is logged but
                        // raises no event, so a dropped connection is not reported here.
                        Complete(Process_Status.Complete);
                        break;
                    case EventCode.TcpDisconnected:
                        Console.WriteLine("TCP disconnected");
                        break;
                    case EventCode.TcpTimeout:
                        Console.WriteLine("TCP timeout");
                        // A timeout also marks the node ConnectionFail, while the other failure
                        // paths leave the node status unchanged.
                        _targetNode.Status = NodeStatus.ConnectionFail;
                        Complete(Process_Status.Failed);
                        break;
                }

            }
            public event EventHandler<TCPConnect_Complete> CompleteEvent;
            void Complete(Process_Status status)
            {
                if (CompleteEvent != null)
                {
                    CompleteEvent(this, new TCPConnect_Complete(status));
                }
            }
        }


        public class TCPConnect_Complete : EventArgs
        {
            private Process_Status _status;

            public TCPConnect_Complete(Process_Status status)
            {
                _status = status;
            }
            public Process_Status Status { get { return _status; } }
        }
    }
}
