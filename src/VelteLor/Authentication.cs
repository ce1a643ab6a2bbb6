/*
 * Runs one root-password authentication against a single node over a socket the caller supplies.
 * The constructor subscribes to the socket's Received and Notificated events. Set_Password must be
 * called before Start, because Send_Auth reads the stored password and otherwise sends an empty
 * one. Start marks the run Running and sends the request. The outcome arrives later through
 * _socket_Received, or a timeout arrives through _socket_Notificated, and callers see it only by
 * polling Status. Close detaches both handlers so that later traffic on the same socket is no
 * longer handled here.
 */
using System;
using System.Windows.Forms;
using Garlatix.Landerex;
using static Garlatix.Landerex.LanderexDefines;
using System.Threading;
using System.Security.Cryptography;
using VelteLor.Command;

namespace VelteLor
{
    public class Authentication
    {
        private LanderexWrapper _wrapper;
        private LanderexSocket _socket;
        private string _passWord = "";
        private NodeInfo _targetNode;
        private bool _ignoreFail;
        private Process_Status _status;

        public Authentication(LanderexWrapper wrapper, LanderexSocket socket, NodeInfo node, bool ignore)
        {
            _targetNode = node;
            _ignoreFail = ignore;
            Initialize(wrapper, socket);
        }
        public void Set_Password(string pass)
        {
            _passWord = pass;
        }

        /// <summary>
        /// Detaches the handlers. The socket stays open and is owned by the caller.
        /// </summary>
        public void Close()
        {
            _socket.Received -= _socket_Received;
            _socket.Notificated -= _socket_Notificated;
        }
        void Initialize(LanderexWrapper wrapper, LanderexSocket socket)
        {
            _wrapper = wrapper;
            _socket = socket;
            _socket.Received += _socket_Received;
            _socket.Notificated += _socket_Notificated;
        }
        public Process_Status Status { get { return _status; } }
        public void Start()
        {
            _status = Process_Status.Running;
            Send_Auth();
        }
        void Send_Auth()
        {
            Console.WriteLine("Auth Start");
            _wrapper.RootPasswordAuth(_socket, _targetNode.IPAddr.Address, true, _passWord, CommandOption.Encrypted);
        }
        void _socket_Notificated(object sender, LanderexLibraryEventArgs args)
        {
            switch (args.EventCode)
            {
                case EventCode.TcpConnected:
                    Console.WriteLine("TCP connected");
                    break;
                case EventCode.TcpDisconnected:
                    Console.WriteLine("TCP disconnected");
                    break;
                case EventCode.TcpTimeout:
                    Console.WriteLine("TCP timeout");
                    // A timeout sets Timeout rather than Failed and leaves the node status
                    // unchanged, so callers can tell the two outcomes apart.
                    _status = Process_Status.Timeout;
                    break;
            }

        }
        void _socket_Received(object sender, LanderexReceiveEventArgs args)
        {

            // Only Auth replies are handled. Replies whose MAC address does not match the target
            // node, as judged by BaseDialog.Check_MACAddress, are dropped so that another node's
            // answer cannot settle this run.
            if (args.Command == LanderexDefines.Command.Auth)
            {
                LanderexResponseData response = args.Response;

                if ( !VelteLor.Dialogs.BaseDialog.Check_MACAddress(response, _targetNode))
                    return;

                LanderexAuthResponse data = response.AuthResponse;
                Console.WriteLine("Auth Recieved {0}", data.ResponseCode);
                if (data.ResponseCode == ResponseErrorCode.Success)
                {
                    _targetNode.Status = NodeStatus.AuthComplete;
                    _status = Process_Status.Complete;
                }
                else
                {
                    // On failure the node status is mapped from the response code by BaseDialog,
                    // while this run's own status is simply Failed.
                    _targetNode.Status = VelteLor.Dialogs.BaseDialog.GetStatus_FromResponsecode(data.ResponseCode);
                    _status = Process_Status.Failed;
                }
            }
        }
    }

}
