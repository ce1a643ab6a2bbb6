/*
 * Sends a factory-default command to one node and records the result from the node's Control
 * response. The constructor subscribes to Received, and Start sends the command and sets Running.
 * _socket_Received then moves Status to Complete or Failed, and Close unsubscribes. No timeout is
 * watched here, so without a matching response Status stays Running, and the node's own status is
 * never changed.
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
        public class FactoryDefault
        {
            private NodeInfo _targetNode;
            private LanderexWrapper _wrapper;
            private LanderexSocket _socket;

            private Process_Status _status;

            public FactoryDefault(LanderexWrapper wrapper, LanderexSocket socket, NodeInfo info)
            {
                _targetNode = info;
                _wrapper = wrapper;
                _socket = socket;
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
                Console.WriteLine("Default Start");
                _wrapper.DefaultCommand(_socket, _targetNode.IPAddr.Address, CommandOption.None);
            }

            void _socket_Received(object sender, LanderexReceiveEventArgs args)
            {
                LanderexResponseData response = args.Response;
                // Reboot and FirmwareUpdate also answer to Control responses, so any of them
                // attached to the same socket at once would each take a Control reply that passes
                // the MAC check.
                if (args.Command == LanderexDefines.Command.Control)
                {
                    if (!VelteLor.Dialogs.BaseDialog.Check_MACAddress(response, _targetNode))
                        return;
                    LanderexControlResponse data = response.ControlResponse;
                    Console.WriteLine("Default ResponseCode {0} TagsCnt {1}", data.ResponseCode, data.Size);
                    if (data.ResponseCode == ResponseErrorCode.Success)
                    {
                        Console.WriteLine("Default success");
                        _status = Process_Status.Complete;
                    }
                    else
                    {
                        Console.WriteLine("Default fail");
                        _status = Process_Status.Failed;
                    }
                }
            }
        }
    }

}
