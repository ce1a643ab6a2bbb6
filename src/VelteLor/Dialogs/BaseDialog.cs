/*
 * Base form for dialogs that act on a list of network nodes. The main constructor takes a wrapper,
 * a socket and a node list shared with the caller, resets every node's status, sorts the list and
 * asks each node to turn its LED on. Closing the dialog turns the LEDs off and resets the statuses
 * again. Static helpers compare a response's host ID with a node's MAC address and map response
 * codes to node statuses, and an instance helper maps statuses to display strings.
 */
using Microsoft.Win32;
using Garlatix.Landerex;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using static Garlatix.Landerex.LanderexDefines;

namespace VelteLor.Dialogs
{
    public class BaseDialog : Form
    {
        /// <summary>
        /// Backs the read-only Processed property.
        /// </summary>
        protected bool _processed;
        /// <summary>
        /// This is the caller's own list, not a copy, so the reset and sort done here change the
        /// caller's node order and statuses.
        /// </summary>
        protected List<NodeInfo> _nodeInfoList;

        protected LanderexWrapper _wrapper;
        protected LanderexSocket _socket;

        private IContainer components;

        /// <summary>
        /// 全ノード完了したか
        /// </summary>
        public bool Processed { get => _processed; }

        /// <summary>
        /// ダイアログ初期化
        /// </summary>
        /// <param name="wrapper">Wrapperインスタンス</param>
        /// <param name="socket">Socket情報</param>
        /// <param name="nodeInfoList">Nodeinfo情報(前処理で取得した情報を設定する)</param>
        public BaseDialog(LanderexWrapper wrapper, LanderexSocket socket, List<NodeInfo> nodeInfoList)
        {
            InitializeComponent();

            // These fields must be set before Init_NodeList and Send_LED_ON run, because both read
            // the list and the LED requests need the wrapper and socket.
            _wrapper = wrapper;
            _socket = socket;
            _nodeInfoList = nodeInfoList;

            //ダイアログ表示する時にノードの情報をリセット
            Init_NodeList();

            //ダイアログ開いたらLEDON要求を送る
            Send_LED_ON();
        }

        /// <summary>
        /// ダイアログ初期化
        /// </summary>
        public BaseDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ノードリストの初期化
        /// </summary>
        private void Init_NodeList()
        {
            //ステータスリセット
            foreach (NodeInfo node in _nodeInfoList)
            {
                // After the reset, the list is sorted in place with infoB minus infoA, which gives
                // descending order: hop counts 1, 3, 2 become 3, 2, 1.
                node.Status = NodeStatus.None;
            }

            //個別設定する際には、中継段数の一番大きいやつから処理を開始する。
            _nodeInfoList.Sort((NodeInfo infoA, NodeInfo infoB) => infoB.HopCount - infoA.HopCount);
        }


        /// <summary>
        /// ハードウェア情報からMacアドレスを取得する
        /// </summary>
        /// <param name="resData"></param>
        /// <param name="targetNode"></param>
        /// <returns></returns>
        public static bool Check_MACAddress(LanderexResponseData resData, NodeInfo targetNode)
        {
            // Each HostId byte is written as two uppercase hex digits joined by colons, so bytes
            // 0x00, 0x1A, 0x2B give "00:1A:2B", which MacAddress.TryParse then reads.
            string macString = string.Join(":", resData.HostId.Select((byte id) =>
            {
                return id.ToString("X2");
            }).ToArray());
            Utilities.MacAddress macAdd = null;
            if (Utilities.MacAddress.TryParse(macString, out macAdd) == false)
            {
                // A string that cannot be parsed counts as no match.
                return false;
            }

            return targetNode.MACAddr.Equals(macAdd);
        }


        /// <summary>
        /// 各装置のLEDをONにする。
        /// </summary>
        private void Send_LED_ON()
        {
            // Requests are sent one node at a time in the sorted order, largest hop count first.
            foreach (NodeInfo node in _nodeInfoList)
            {
                //リクエストを送る（レスポンス待ち）
                _wrapper.BelvoviaLedControl(_socket, node.IPAddr.Address, true, CommandOption.None);
            }
        }

        /// <summary>
        /// 各装置のLEDをOFFにする。
        /// </summary>
        private void Send_LED_OFF()
        {
            // Runs from OnClosing, so every node that was lit when the dialog opened is sent an
            // off request.
            foreach (NodeInfo node in _nodeInfoList)
            {
                //リクエストを送る（レスポンス待ち）
                _wrapper.BelvoviaLedControl(_socket, node.IPAddr.Address, false, CommandOption.None);
            }
        }

        #region Overrides


        protected override void OnLoad(EventArgs e)
        {
            //リソースデザイナに登録したフォントがうまく反映されない問題の回避
            Font = new Font("メイリオ", 9.0f);

            // The font is set before base.OnLoad, so Load event handlers already see it.
            base.OnLoad(e);
        }


        /// <summary>
        /// ダイアログ終了時処理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
        {
            //LEDOFF
            Send_LED_OFF();
            // The shared list goes back to the caller with every status set to None.
            foreach (NodeInfo node in _nodeInfoList)
            {
                node.Status = NodeStatus.None;
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// レスポンスコードからステータス値への変換
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static NodeStatus GetStatus_FromResponsecode(ResponseErrorCode code)
        {
            // Only three response codes have their own status; any other code, including ones
            // added later to the enum, becomes Fail.
            switch (code)
            {
                case ResponseErrorCode.Success:
                    return NodeStatus.Complete;

                case ResponseErrorCode.DeviceBusy:
                    return NodeStatus.DeviceBusy;

                case ResponseErrorCode.InternalError:
                    return NodeStatus.InternalErr;

                default:
                    return NodeStatus.Fail;
            }
        }


        /// <summary>
        /// システムの状態からテキストへ変換
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public string GetString_FromNodeState(NodeStatus status)
        {
            // ConnectionFail and Timeout share the response-error text, and any status not listed
            // here shows the generic failure text.
            switch (status)
            {
                case NodeStatus.None:
                case NodeStatus.AuthComplete: //認証成功してから要求失敗の流れで認証ステータス表示だと変になるので、AuthCompleteは未実行に

                    return Properties.Resources.NodeState_None;

                case NodeStatus.Running:
                    return Properties.Resources.NodeState_Running;

                case NodeStatus.Canceled:
                    return Properties.Resources.NodeState_Canceled;

                case NodeStatus.Complete:
                    return Properties.Resources.NodeState_Complete;

                case NodeStatus.AuthFail:
                    return Properties.Resources.NodeState_AuthFail;

                case NodeStatus.ConnectionFail:
                case NodeStatus.Timeout:
                    return Properties.Resources.NodeState_ResponseErr;

                default:
                    return Properties.Resources.NodeState_Fail;
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not during
            // finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fixed 484×512 client area with no control box or minimize and maximize buttons, centered
        /// on the parent form.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(484, 512);
            this.ControlBox = false;
            this.Font = new Font("メイリオ", 9F, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Margin = new Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BaseDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "BaseDialog";
            this.ResumeLayout(false);
        }
    }
}
