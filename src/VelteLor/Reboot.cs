/*
 * Sends a reboot command to one node and records the outcome from the node's Control response. The
 * constructor marks the node Running and subscribes to Received. Start sends the command with a 0
 * argument and sets Running, and the handler sets Complete or Failed after checking the reply's
 * MAC address; Close unsubscribes. The node status is not changed again after Running, and no
 * timeout is watched, so Status stays Running without a reply.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Garlatix.Landerex;
using static Garlatix.Landerex.LanderexDefines;

namespace VelteLor
{
    namespace Command
    {
        public class Reboot
        {
            private NodeInfo _targetNode;
            private LanderexWrapper _wrapper;
            private LanderexSocket _socket;

            private Process_Status _status;

            public Reboot(LanderexWrapper wrapper, LanderexSocket socket, NodeInfo info)
            {
                _wrapper = wrapper;
                _socket = socket;
                _targetNode = info;
                _targetNode.Status = NodeStatus.Running;
                _socket.Received += _socket_Received;
            }

            public void Close()
            {
                _socket.Received -= _socket_Received;
            }
            public Process_Status Status { get { return _status; } }
            public void Start()
            {
                _status = Process_Status.Running;
                Console.WriteLine("Reboot Start");
                _wrapper.RebootCommand(_socket, _targetNode.IPAddr.Address, 0, CommandOption.None);
            }

            void _socket_Received(object sender, LanderexReceiveEventArgs args)
            {
                LanderexResponseData response = args.Response;
                // Any Control reply that passes BaseDialog.Check_MACAddress is taken as the
                // reboot's answer. FactoryDefault and FirmwareUpdate would also take that reply if
                // attached to the same socket.
                if (args.Command == LanderexDefines.Command.Control)
                {

                    if (!VelteLor.Dialogs.BaseDialog.Check_MACAddress(response, _targetNode))
                        return;
                    LanderexControlResponse data = response.ControlResponse;
                    Console.WriteLine("Reboot ResponseCode {0} TagsCnt {1}", data.ResponseCode, data.Size);
                    if (data.ResponseCode == ResponseErrorCode.Success)
                    {
                        Console.WriteLine("Reboot success");
                        _status = Process_Status.Complete;
                    }
                    else
                    {
                        Console.WriteLine("Reboot fail");
                        _status = Process_Status.Failed;
                    }
                }
            }
        }
    }

}
