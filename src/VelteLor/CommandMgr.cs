/*
 * Runs device commands on lists of nodes and reports through events: announce, authentication, WDS
 * rebuild, factory reset, reboot, configuration read and write, and firmware update. Each public
 * SendCommand_ method stores its arguments in fields for that command kind and queues a
 * thread-pool worker. The worker announces each node, starts a command object, then polls its
 * Status every 100 ms against a 5000 ms counted budget, setting the node's status and raising
 * UpdateEvent along the way. A successful factory reset, configuration write or firmware update
 * ends with a reboot, and the last two authenticate first. Password prompts and error boxes go
 * through the form given to Set_parent, while every completion event is raised on the worker
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using Garlatix.Landerex;

using VelteLor.Command;
using VelteLor.Settings;
using VelteLor.Dialogs;

namespace VelteLor
{
    /// <summary>
    /// Keeps one set of argument fields per command kind. The workers read these fields while they
    /// run, so start a command kind again only after its completion event has fired.
    /// </summary>
    public class CommandMgr
    {
        /// <summary>
        /// Budget for one attempt. It is counted by adding POLLING_INTERVAL per poll, not by clock,
        /// so 5000 allows 50 polls and the real wait is somewhat longer.
        /// </summary>
        private const int COMMAND_TIMEOUT = 5000;   // [ms]
        /// <summary>
        /// Sleep between status polls and between repeated announce sends.
        /// </summary>
        private const int POLLING_INTERVAL = 100;   // [ms]
        /// <summary>
        /// Announce sends per node, and retries after the first attempt in the WDS, factory default
        /// and non-TCP reboot workers, so a command is started up to four times.
        /// </summary>
        private const int RETRY_COUNT = 3;          // [-]

        /// <summary>
        /// Handed to every command object this class creates.
        /// </summary>
        private LanderexWrapper _wrapper;
        /// <summary>
        /// Null until Set_parent; the dialog and message-box code calls Invoke and BeginInvoke on
        /// it.
        /// </summary>
        private Form _parent;
        /// <summary>
        /// Written by the dialog handler on the UI thread and read by Get_NewPassword once the
        /// dialog flag clears.
        /// </summary>
        private string _password;
        /// <summary>
        /// Set only by the batch SendCommand_Auth. When true, the auth worker stops counting toward
        /// its own timeout.
        /// </summary>
        private bool _isTcp;

        public CommandMgr(LanderexWrapper wrapper)
        {
            _wrapper = wrapper;
        }
        /// <summary>
        /// Call this before any authentication, because password dialogs and error boxes are
        /// marshalled through this form.
        /// </summary>
        public void Set_parent(Form parent)
        {
            _parent = parent;
        }
        
        #region General Command Process
        /// <summary>
        /// Sends the announce three times, 100 ms apart, to the node's address with a 60-second
        /// time setting and no options. It blocks the caller for about 300 ms, and every per-node
        /// worker calls it before starting its command.
        /// </summary>
        public void SendCommand_Announce(LanderexSocket socket, NodeInfo node)
        {
            Garlatix.Landerex.LanderexDefines.TimeSet given_time = new LanderexDefines.TimeSet(60, Garlatix.Landerex.LanderexDefines.TimeUnit.Seconds);
            for (int i = 0; i < RETRY_COUNT; i++)
            {
                Console.WriteLine("mgr announce");
                _wrapper.AnnounceCommand(socket, node.IPAddr.Address, given_time, LanderexDefines.CommandOption.None);
                Thread.Sleep(POLLING_INTERVAL);
            }
        }
        #endregion

        #region Auth Command
            private NodeInfo[] _targetList_Auth;
            private LanderexSocket _socket_Auth;
            /// <summary>
            /// When false, the batch stops at the first node that does not reach AuthComplete, and
            /// timeouts show a message box. It is also passed to each Authentication. The
            /// single-node auth run by SetConfig and Firmup reads whatever value the last batch
            /// call left, which is false if there was none.
            /// </summary>
            private bool _ignoreFail_Auth;
            /// <summary>
            /// True from the moment a dialog is queued until its CompleteEvent handler runs;
            /// Get_NewPassword waits on it.
            /// </summary>
            private bool _runningPasswordDlg = false;
            /// <summary>
            /// Set by the dialog handler; read only after _runningPasswordDlg turns false.
            /// </summary>
            private bool _authCanceled = false;

            /// <summary>
            /// Queues the batch and returns at once. Results arrive through each node's Status and
            /// through Auth_CompleteEvent.
            /// </summary>
            public void SendCommand_Auth(NodeInfo[] nodeList, LanderexSocket socket, bool ignoreFail, bool isTcp)
            {
                _targetList_Auth = nodeList;
                _socket_Auth = socket;
                _ignoreFail_Auth = ignoreFail;
                _isTcp = isTcp;
                ThreadPool.QueueUserWorkItem(new WaitCallback(SendCommand_Auth));
            }
            /// <summary>
            /// Worker: authenticates the nodes in order. With ignoreFail false, a node left in any
            /// status other than AuthComplete (canceled, timed out) ends the loop and later nodes
            /// are not touched. Auth_CompleteEvent is raised in every case, even for an empty list.
            /// </summary>
            private void SendCommand_Auth(object stateInfo)
            {
                foreach (NodeInfo node in _targetList_Auth)
                {
                    SendCommand_Auth(node, _socket_Auth, _isTcp);

                    if (_ignoreFail_Auth == false)
                    {
                        if (node.Status != NodeStatus.AuthComplete)
                        {
                            break;
                        }
                    }
                }

                Auth_Complete();
            }
            /// <summary>
            /// Authenticates one node and blocks until done. The password comes from the stored
            /// default when that option is on, otherwise from the dialog. On Failed the user is
            /// prompted again and the same Authentication object restarts, with no limit on
            /// attempts. Must run off the UI thread, since it waits on dialogs and on Invoke.
            /// </summary>
            private void SendCommand_Auth(NodeInfo node, LanderexSocket socket, bool isTcp)
            {
                // Get password
                string pass = "";

                SendCommand_Announce(socket, node);

                // Short-circuit: the dialog appears only when no default password is enabled.
                // Canceling it marks the node Canceled before any command object exists, so
                // nothing needs closing.
                if ((Get_Setting_DefaultPass(ref pass) == false) && (Get_NewPassword(node, ref pass) == false))
                {
                    node.Status = NodeStatus.Canceled;
                    return;
                }

                // One object per node, reused for every password attempt in the loop below.
                Authentication authComm = new Authentication(_wrapper, socket, node, _ignoreFail_Auth);

                while (true)
                {
                    // Reset on each attempt, so every new password gets a full 5000 ms.
                    int timeCheck = 0;
                    bool restart = false;

                    // Set password
                    authComm.Set_Password(pass);

                    // Execute command
                    authComm.Start();

                    // Set timeout
                    while (true)
                    {
                        // A Failed status is taken as a wrong password, so the user is asked again
                        // for every failure with no retry limit. The messages are shown on the UI
                        // thread, as the password dialog is; this worker waits until they close.
                        if (authComm.Status == Process_Status.Failed)
                        {
                            _parent.Invoke(new Action(() => MessageBox.Show(Properties.Resources.Msg_Password_Invalid, "AP-415AN Setup Tool", MessageBoxButtons.OK, MessageBoxIcon.Error)));
                            // A new password breaks out with restart set and starts the same
                            // object again. On cancel the node is marked Canceled and closed here,
                            // because the return skips the Close at the end.
                            if (Get_NewPassword(node, ref pass))
                            {
                                restart = true;
                                break;
                            }
                            else
                            {
                                node.Status = NodeStatus.Canceled;
                                authComm.Close();
                                return;
                            }
                        }
                        // On Complete the node's status is not set here; the callers look for
                        // AuthComplete afterwards.
                        if (authComm.Status == Process_Status.Complete)
                            break;
                        else if (timeCheck >= COMMAND_TIMEOUT || authComm.Status == Process_Status.Timeout)
                        {
                            // Ends the attempt either when 50 counted polls are reached or when
                            // the command itself reports Timeout, and marks the node Timeout.
                            Console.WriteLine("Manager : Auth Timeout");
                            if (_ignoreFail_Auth == false)
                            {
                                _parent.Invoke(new Action(() => MessageBox.Show(Properties.Resources.Msg_Password_Timeout, "AP-415AN Setup Tool", MessageBoxButtons.OK, MessageBoxIcon.Error)));
                            }
                            node.Status = NodeStatus.Timeout;
                            break;
                        }
                        else
                        {
                            Thread.Sleep(POLLING_INTERVAL);
                            // Over TCP the counter never grows, so only Complete, Failed or the
                            // command's own Timeout status ends the wait. Example without TCP: 50
                            // polls of 100 ms reach 5000 and the attempt times out.
                            if (isTcp == false)
                            {
                                timeCheck += POLLING_INTERVAL;
                            }
                        }
                    }
                    // Only a fresh password from the failure branch repeats the attempt; Complete
                    // and timeout both fall through to the final break.
                    if (restart)
                        continue;
                    break;
                }

                // Reached after Complete or a timeout. The cancel-after-failure path has already
                // closed the object itself.
                authComm.Close();
            }

            /// <summary>
            /// Loads the settings from the registry on every call. If the settings are null or the
            /// option is off, it returns false and leaves pass unchanged.
            /// </summary>
            private bool Get_Setting_DefaultPass(ref string pass)
            {
                AppSettings settings = RegistryManager.Load_AppSettings();
                if (settings != null && settings.UseDefaultPassword == true)
                {
                    pass = settings.DefaultPassword;
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Blocks the calling worker, polling every 100 ms until the dialog handler clears
            /// _runningPasswordDlg. On cancel it returns false and leaves pass unchanged; otherwise
            /// it copies the entered password. Called on the UI thread it would never return,
            /// because the queued dialog could not run while that thread sleeps.
            /// </summary>
            private bool Get_NewPassword(NodeInfo info, ref string pass)
            {
                bool flag = false;
                Show_PasswordDialog(info);
                while (true)
                {   // wait until dialog close
                    if (_runningPasswordDlg == false)
                    {
                        if (_authCanceled == true)
                        {
                            flag = false;
                        }
                        else
                        {
                            pass = _password;
                            flag = true;
                        }
                        break;
                    }
                    Thread.Sleep(POLLING_INTERVAL);
                }
                return flag;
            }
            /// <summary>
            /// The flag is set before the dialog is queued, so the wait loop cannot read a stale
            /// false. BeginInvoke shows the dialog modally on the UI thread and disposes it when
            /// ShowDialog returns.
            /// </summary>
            private void Show_PasswordDialog(NodeInfo info)
            {
                _runningPasswordDlg = true;
                Dialog_Password dlg = new Dialog_Password(info);
                // A new dialog is created for each prompt, so the handler is attached once to each
                // instance.
                dlg.CompleteEvent += new EventHandler<SetPasswordEvent>(dlg_CompleteEvent);
                _parent.BeginInvoke(new Action(delegate()
                {
                    dlg.ShowDialog(_parent);
                    dlg.Dispose();
                }));
            }

            private void dlg_CompleteEvent(object sender, SetPasswordEvent e)
            {
                // The canceled flag and password are written here on the UI thread, before the
                // flag that lets the waiting worker read them.
                _authCanceled = e.Canceled;
                _password = e.Password;
                _runningPasswordDlg = false;
            }
        #endregion
        #region Complete_Auth
            /// <summary>
            /// Raised on the worker thread once per batch; UI handlers must marshal to their own
            /// thread.
            /// </summary>
            public event EventHandler<EventArgs> Auth_CompleteEvent;
            private void Auth_Complete()
            {
                Console.WriteLine("Manager : Auth Complete");

                EventHandler<EventArgs> handler = Auth_CompleteEvent;
                if (handler != null)
                {
                    handler(this, new EventArgs());
                }
            }
        #endregion

        #region Rebuild_WDS Command
            private NodeInfo[] _targetList_WDS;
            private LanderexSocket _socket_WDS;

            public void SendCommand_RebuildWDS(NodeInfo[] nodeList, LanderexSocket socket)
            {
                _targetList_WDS = nodeList;
                _socket_WDS = socket;
                ThreadPool.QueueUserWorkItem(new WaitCallback(SendCommand_RebuildWDS));
            }
            /// <summary>
            /// Worker: runs RebuildWDS on each node. Failures and timeouts share up to three
            /// retries, 3 s apart. Every node is processed whatever happened to earlier ones, and
            /// RebuildWDS_CompleteEvent fires after the last node, even for an empty list.
            /// </summary>
            private void SendCommand_RebuildWDS(object stateInfo)
            {
                foreach (NodeInfo node in _targetList_WDS)
                {
                    node.Status = NodeStatus.Running;

                    // Anounce command
                    SendCommand_Announce(_socket_WDS, node);

                    StatusUpdate(node);

                    Console.WriteLine("Manager : WDS {0}", node.IPAddr);

                    // Per node and shared by both retry paths. Trace: failures at counts 0, 1 and
                    // 2 retry, leaving the counter at 1, 2 and 3. The fourth failure sees 3, which
                    // is not below 3, so the node is marked Fail after four starts.
                    int retryCount = 0;
                    // One command object per node, started again on each retry.
                    RebuildWDS rebuildwds = new RebuildWDS(_wrapper, _socket_WDS, node);

                    while (true)
                    {  
                        // Reset per attempt, so each retry gets its own 5000 ms.
                        int timeCheck = 0;
                        bool retry = false;

                        // Execute command
                        rebuildwds.Start();

                        // Set timeout
                        StatusUpdate(node);
                        while (true)
                        {
                            if (rebuildwds.Status == Process_Status.Failed)
                            {
                                if(retryCount++ < RETRY_COUNT)
                                {
                                    Console.WriteLine("Manager : WDS Retry({0}/{1})", retryCount, RETRY_COUNT);
                                    Thread.Sleep(3000);
                                    retry = true;
                                    break;
                                }
                                node.Status = NodeStatus.Fail;
                                break;
                            }
                            else if (rebuildwds.Status == Process_Status.Complete)
                            {
                                node.Status = NodeStatus.Complete;
                                break;
                            }

                            // Checked after the status, so a command that finishes on the 50th
                            // poll still counts as Complete.
                            if (timeCheck >= COMMAND_TIMEOUT)
                            {
                                if (retryCount++ < RETRY_COUNT)
                                {
                                    Console.WriteLine("Manager : WDS Retry({0}/{1})", retryCount, RETRY_COUNT);
                                    Thread.Sleep(3000);
                                    retry = true;
                                    break;
                                }
                                Console.WriteLine("Manager : WDS Timeout");
                                node.Status = NodeStatus.Timeout;
                                break;
                            }

                            Thread.Sleep(POLLING_INTERVAL);
                            timeCheck += POLLING_INTERVAL;
                        }
                        if (retry)
                            continue;
                        break;
                    }

                    // Reports the final status (Complete, Fail or Timeout) before the command
                    // object is closed.
                    StatusUpdate(node);
                    rebuildwds.Close();
                }
                RebuildWDS_Complete();
            }
            #region Complete_RebuildWDS
                public event EventHandler<EventArgs> RebuildWDS_CompleteEvent;
                private void RebuildWDS_Complete()
                {
                    Console.WriteLine("Manager : WDS Complete");

                    EventHandler<EventArgs> handler = RebuildWDS_CompleteEvent;
                    if (handler != null)
                    {
                        handler(this, new EventArgs());
                    }
                }
            #endregion
        #endregion

        #region FactoryDefault Command
            private NodeInfo[] _targetList_Default;
            private LanderexSocket _socket_Default;

            public void SendCommand_FactoryDefault(NodeInfo[] nodeList, LanderexSocket socket)
            {
                _targetList_Default = nodeList;
                _socket_Default = socket;
                ThreadPool.QueueUserWorkItem(new WaitCallback(SendCommand_FactoryDefault));
            }
            /// <summary>
            /// Worker with the same retry and timeout scheme as the WDS rebuild. A node that
            /// completes is then rebooted in the same worker, so its final status and the last
            /// UpdateEvent reflect the reboot rather than the reset.
            /// </summary>
            private void SendCommand_FactoryDefault(object stateInfo)
            {
                foreach (NodeInfo node in _targetList_Default)
                {
                    node.Status = NodeStatus.Running;

                    // Anounce command
                    SendCommand_Announce(_socket_Default, node);

                    StatusUpdate(node);

                    Console.WriteLine("Manager : Default {0}", node.IPAddr);

                    int retryCount = 0;
                    FactoryDefault fd = new FactoryDefault(_wrapper, _socket_Default, node);

                    while (true)
                    {
                        int timeCheck = 0;
                        bool retry = false;

                        // Execute command
                        fd.Start();

                        // Set timeout
                        StatusUpdate(node);
                        while (true)
                        {
                            if (fd.Status == Process_Status.Failed)
                            {
                                if (retryCount++ < RETRY_COUNT)
                                {
                                    Console.WriteLine("Manager : Default Retry({0}/{1})", retryCount, RETRY_COUNT);
                                    Thread.Sleep(3000);
                                    retry = true;
                                    break;
                                }
                                node.Status = NodeStatus.Fail;
                                break;
                            }
                            else if (fd.Status == Process_Status.Complete)
                            {
                                node.Status = NodeStatus.Complete;
                                break;
                            }

                            if (timeCheck >= COMMAND_TIMEOUT)
                            {
                                if (retryCount++ < RETRY_COUNT)
                                {
                                    Console.WriteLine("Manager : Default Retry({0}/{1})", retryCount, RETRY_COUNT);
                                    Thread.Sleep(3000);
                                    retry = true;
                                    break;
                                }
                                Console.WriteLine("Manager : Default Timeout");
                                node.Status = NodeStatus.Timeout;
                                break;
                            }

                            Thread.Sleep(POLLING_INTERVAL);
                            timeCheck += POLLING_INTERVAL;
                        }
                        if (retry)
                            continue;
                        break;
                    }
                    // Runs the reboot with usingTCP false, so it gets its own retries and timeout.
                    // It also raises Reboot_CompleteEvent for this node before
                    // FactoryDefault_CompleteEvent fires for the batch.
                    if (node.Status == NodeStatus.Complete)
                    {
                        SendCommand_Reboot(node, _socket_Default, false);
                    }

                    StatusUpdate(node);
                    fd.Close();
                }
                FactoryDefault_Complete();
            }
            #region Complete_FactoryDefault
                public event EventHandler<EventArgs> FactoryDefault_CompleteEvent;
                private void FactoryDefault_Complete()
                {
                    Console.WriteLine("Manager : Default Complete");

                    EventHandler<EventArgs> handler = FactoryDefault_CompleteEvent;
                    if (handler != null)
                    {
                        handler(this, new EventArgs());
                    }
                }
            #endregion
        #endregion

        #region Reboot Command
            private NodeInfo[] _targetList_Reboot;
            private LanderexSocket _socket_Reboot;

            /// <summary>
            /// There is no batch-level completion event; Reboot_CompleteEvent fires once per node
            /// from the per-node method.
            /// </summary>
            public void SendCommand_Reboot(NodeInfo[] nodeList, LanderexSocket socket)
            {
                _targetList_Reboot = nodeList;
                _socket_Reboot = socket;
                ThreadPool.QueueUserWorkItem(new WaitCallback(SendCommand_Reboot));
            }
            private void SendCommand_Reboot(object stateInfo)
            {
                foreach (NodeInfo node in _targetList_Reboot)
                {
                    SendCommand_Reboot(node, _socket_Reboot, false);
                }
            }
            /// <summary>
            /// Reboots one node and blocks. With usingTCP true there is no retry and no timeout:
            /// the wait lasts until the command reports Failed or Complete. Otherwise failures and
            /// timeouts share three retries, as in the WDS worker.
            /// </summary>
            private void SendCommand_Reboot(NodeInfo node, LanderexSocket socket, bool usingTCP)
            {
                node.Status = NodeStatus.Running;

                // Anounce command
                SendCommand_Announce(socket, node);

                StatusUpdate(node);

                Console.WriteLine("Manager : Reboot {0}", node.IPAddr);

                int retryCount = 0;
                Reboot rb = new Reboot(_wrapper, socket, node);

                while (true)
                {
                    int timeCheck = 0;
                    bool retry = false;

                    // Execute command
                    rb.Start();

                    // Set timeout
                    StatusUpdate(node);
                    while (true)
                    {
                        if (rb.Status == Process_Status.Failed)
                        {
                            // retryCount++ runs before !usingTCP is tested. Over TCP the counter
                            // still grows, but the first failure is final.
                            if (retryCount++ < RETRY_COUNT && !usingTCP)
                            {
                                Console.WriteLine("Manager : Reboot Retry({0}/{1})", retryCount, RETRY_COUNT);
                                Thread.Sleep(3000);
                                retry = true;
                                break;
                            }
                            node.Status = NodeStatus.Fail;
                            break;
                        }
                        else if (rb.Status == Process_Status.Complete)
                        {
                            node.Status = NodeStatus.Complete;
                            break;
                        }

                        // The whole timeout block is skipped over TCP.
                        if (!usingTCP)
                        {
                            if (timeCheck >= COMMAND_TIMEOUT)
                            {
                                if (retryCount++ < RETRY_COUNT)
                                {
                                    Console.WriteLine("Manager : Reboot Retry({0}/{1})", retryCount, RETRY_COUNT);
                                    Thread.Sleep(3000);
                                    retry = true;
                                    break;
                                }
                                Console.WriteLine("Manager : Reboot Timeout");
                                node.Status = NodeStatus.Timeout;
                                break;
                            }
                            // The counter grows before the sleep. After 50 polls without a result
                            // it reaches 5000, and the next check times out.
                            timeCheck += POLLING_INTERVAL;
                        }
                        Thread.Sleep(POLLING_INTERVAL);
                    }
                    if (retry)
                        continue;
                    break;
                }

                StatusUpdate(node);
                // Raised before Close, so handlers run while the command object is still open.
                Reboot_Complete();

                rb.Close();
            }
            #region Complete_Reboot
                public event EventHandler<EventArgs> Reboot_CompleteEvent;
                private void Reboot_Complete()
                {
                    Console.WriteLine("Manager : Reboot complete");

                    EventHandler<EventArgs> handler = Reboot_CompleteEvent;
                    if (handler != null)
                    {
                        handler(this, new EventArgs());
                    }
                }
            #endregion
        #endregion

        #region GetConfig Command
            private NodeInfo[] _targetList_Get;
            private LanderexSocket _socket_Get;
            private LanderexGetRequest _getRequest;

            public void SendCommand_GetConfig(NodeInfo[] nodeList, LanderexSocket socket, LanderexGetRequest request)
            {
                _targetList_Get = nodeList;
                _socket_Get = socket;
                _getRequest = request;
                ThreadPool.QueueUserWorkItem(new WaitCallback(SendCommand_GetConfig));
            }
            /// <summary>
            /// Worker: reads configuration from each node without authentication or retry. Only
            /// nodes whose command reaches Complete add entries, so the two lists stay aligned with
            /// each other but not with the node list. The event fires in every case, with empty
            /// lists when nothing succeeded.
            /// </summary>
            private void SendCommand_GetConfig(object stateInfo)
            {
                List<NodeConfig_Status> statusList = new List<NodeConfig_Status>();
                List<NodeConfig_Range> rangeList = new List<NodeConfig_Range>();

                foreach (NodeInfo node in _targetList_Get)
                {
                    SendCommand_Announce(_socket_Get, node);

                    Console.WriteLine("Manager : GetConfig {0}", node.IPAddr);

                    int timeCheck = 0;
                    Get_Settings get = new Get_Settings(_wrapper, _socket_Get, node, _getRequest);
                    get.Start();
                    while (true)
                    {
                        // Only Running keeps polling. Failed or any other status leaves the loop
                        // without adding an entry and without changing node.Status; only the
                        // timeout sets Timeout.
                        if(get.Status == Process_Status.Running)
                        {
                            if (timeCheck >= COMMAND_TIMEOUT)
                            {
                                node.Status = NodeStatus.Timeout;
                                break;
                            }
                            Thread.Sleep(POLLING_INTERVAL);
                            timeCheck += POLLING_INTERVAL;
                        }
                        else if(get.Status == Process_Status.Complete)
                        {
                            // Both lists are added together here, which keeps their indices
                            // matched.
                            statusList.Add(get.ConfigStatus);
                            rangeList.Add(get.ConfigRange);
                            break;
                        }
                        else break;
                    }

                    get.Close();
                }

                GetCommand_Complete(statusList, rangeList);
            }
            #region Complete_GetConfig
                public event EventHandler<GetCommand_Config> GetCommand_CompleteEvent;
                private void GetCommand_Complete(List<NodeConfig_Status> statusList, List<NodeConfig_Range> rangeList)
                {
                    Console.WriteLine("mgr auth complete");
                    EventHandler<GetCommand_Config> handler = GetCommand_CompleteEvent;
                    if (handler != null)
                    {
                        handler(this, new GetCommand_Config(statusList, rangeList));
                    }
                }
            #endregion
        #endregion

        #region SetConfig Command
            private NodeInfo _target_Set;
            private LanderexSocket _socket_Set;
            private LanderexSetRequest _setRequest;

            public void SendCommand_SetConfig(NodeInfo node, LanderexSocket socket, LanderexSetRequest request)
            {
                _target_Set = node;
                _socket_Set = socket;
                _setRequest = request;
                ThreadPool.QueueUserWorkItem(new WaitCallback(SendCommand_SetConfig));
            }
            /// <summary>
            /// Worker for one node: authenticates, writes the request, then reboots if the node
            /// ends Complete. Authentication runs with isTcp true, so it has no counted timeout and
            /// waits for the command's own result. A node left in any status but AuthComplete
            /// raises SetCommand_CompleteEvent and stops there.
            /// </summary>
            private void SendCommand_SetConfig(object stateInfo)
            {
                _target_Set.Status = NodeStatus.Running;
                StatusUpdate(_target_Set);

                Console.WriteLine("Manager : SetConfig {0}", _target_Set.IPAddr);

                // Auth
                SendCommand_Auth(_target_Set, _socket_Set, true);
                if (_target_Set.Status != NodeStatus.AuthComplete)
                {
                    SetCommand_Complete();
                    return;
                }

                // Set config
                Set_Settings set = new Set_Settings(_wrapper, _socket_Set, _target_Set, _setRequest);
                set.Start();

                StatusUpdate(_target_Set);
                int timeCheck = 0;
                // The timeout measures inactivity: the counter resets whenever the command's
                // UpdateTime changes. A long write that keeps reporting never times out, while 50
                // polls with no change (5000 ms) mark Timeout. Starting from Now means any
                // UpdateTime different from it counts as a change.
                DateTime preUpdateTime = DateTime.Now;
                while (true)
                {
                    // Any status other than Running ends the wait without setting the node's
                    // status here. The reboot below therefore depends on the status the node
                    // already holds.
                    if (set.Status != Process_Status.Running)
                        break;

                    if(preUpdateTime != set.UpdateTime)
                    {
                        preUpdateTime = set.UpdateTime;
                        timeCheck = 0;
                    }
                    else
                    {
                        timeCheck += POLLING_INTERVAL;
                        if (timeCheck >= COMMAND_TIMEOUT)
                        {
                            _target_Set.Status = NodeStatus.Timeout;
                            break;
                        }
                    }
                    Thread.Sleep(POLLING_INTERVAL);
                }
                // Reboot over TCP, with no retry or timeout. It raises Reboot_CompleteEvent before
                // SetCommand_CompleteEvent. A Timeout set above skips it.
                if (_target_Set.Status == NodeStatus.Complete)
                    SendCommand_Reboot(_target_Set, _socket_Set, true);

                SetCommand_Complete();

                set.Close();
            }
            #region Complete_SetConfig
                public event EventHandler<EventArgs> SetCommand_CompleteEvent;
                private void SetCommand_Complete()
                {
                    Console.WriteLine("Manager : SetConfig Complete");

                    EventHandler<EventArgs> handler = SetCommand_CompleteEvent;
                    if (handler != null)
                    {
                        handler(this, new EventArgs());
                    }
                }
            #endregion
        #endregion

        #region Firmup Command
            private NodeInfo _target_FW;
            private LanderexSocket _socket_FW;
            private string _filePath_FW;

            public void SendCommand_Firmup(NodeInfo node, LanderexSocket socket, string filePath)
            {
                _target_FW = node;
                _socket_FW = socket;
                _filePath_FW = filePath;
                ThreadPool.QueueUserWorkItem(new WaitCallback(SendCommand_Firmup));
            }
            /// <summary>
            /// Same flow as SetConfig, using a firmware file: authenticate, run the update under an
            /// inactivity timeout, then a TCP reboot when the node ends Complete.
            /// Firmup_CompleteEvent fires on every path, including failed authentication.
            /// </summary>
            private void SendCommand_Firmup(object stateInfo)
            {
                _target_FW.Status = NodeStatus.Running;
                StatusUpdate(_target_FW);

                Console.WriteLine("Manager : Firmup {0}", _target_FW.IPAddr);

                // Auth
                SendCommand_Auth(_target_FW, _socket_FW, true);
                if (_target_FW.Status != NodeStatus.AuthComplete)
                {
                    Firmup_Complete();
                    return;
                }

                // Firmup
                FirmwareUpdate fw = new FirmwareUpdate(_wrapper, _socket_FW, _target_FW, _filePath_FW);
                // Subscribed before Start so that reports raised during Start are forwarded too.
                fw.ProgressUpdate += new EventHandler<FirmupProgressEvent>(fw_ProgressUpdate);
                fw.Start();

                StatusUpdate(_target_FW);
                int timeCheck = 0;
                DateTime preUpdateTime = DateTime.Now;
                while (true)
                {
                    if (fw.Status != Process_Status.Running)
                        break;

                    // A changed UpdateTime counts as progress and gives another full 5000 ms; 50
                    // unchanged polls mark Timeout.
                    if (preUpdateTime != fw.UpdateTime)
                    {
                        preUpdateTime = fw.UpdateTime;
                        timeCheck = 0;
                    }
                    else
                    {
                        timeCheck += POLLING_INTERVAL;
                        if (timeCheck >= COMMAND_TIMEOUT)
                        {
                            _target_FW.Status = NodeStatus.Timeout;
                            break;
                        }
                    }
                    Thread.Sleep(POLLING_INTERVAL);
                }
                // A node marked Timeout above is not rebooted; the TCP reboot waits for a result
                // and does not time out.
                if (_target_FW.Status == NodeStatus.Complete)
                    SendCommand_Reboot(_target_FW, _socket_FW, true);

                Firmup_Complete();
                fw.Close();
            }
            /// <summary>
            /// Forwards only the value; Firmup_Progress wraps it in a new event object.
            /// </summary>
            private void fw_ProgressUpdate(object sender, FirmupProgressEvent e)
            {
                Firmup_Progress(e.Value);
            }

            #region Progress_Firmup
                public event EventHandler<FirmupProgressEvent> Firmup_ProgressEvent;
                /// <summary>
                /// Builds a new event from the value with this manager as sender, so subscribers
                /// never see the command object.
                /// </summary>
                private void Firmup_Progress(int value)
                {
                    Console.WriteLine("Manager : Firmup Progress {0}", value);

                    EventHandler<FirmupProgressEvent> handler = Firmup_ProgressEvent;
                    if (handler != null)
                    {
                        handler(this, new FirmupProgressEvent(value));
                    }
                }
            #endregion
            #region Complete_Firmup
                public event EventHandler<EventArgs> Firmup_CompleteEvent;
                /// <summary>
                /// Raised before fw.Close, and also on the early return after failed
                /// authentication, when no update was started.
                /// </summary>
                private void Firmup_Complete()
                {
                    Console.WriteLine("Manager : Firmup Complete");

                    EventHandler<EventArgs> handler = Firmup_CompleteEvent;
                    if (handler != null)
                    {
                        handler(this, new EventArgs());
                    }
                }
            #endregion
        #endregion

        #region Update_Status
            public event EventHandler<StatusUpdateEvent> UpdateEvent;
            /// <summary>
            /// Raised from the workers with the live NodeInfo. A handler that reads it later may
            /// see a newer status than the one it had when the event was raised.
            /// </summary>
            private void StatusUpdate(NodeInfo node)
            {
                EventHandler<StatusUpdateEvent> handler = UpdateEvent;
                if (handler != null)
                {
                    handler(this, new StatusUpdateEvent(node));
                }
            }
        #endregion
    }

    /// <summary>
    /// Event data carrying one Process_Status, fixed when constructed.
    /// </summary>
    public class ProcessCompleteEvent : EventArgs
    {
        private Process_Status _status;

        public ProcessCompleteEvent(Process_Status status)
        {
            _status = status;
        }
        public Process_Status Status
        {
            get { return _status; }
        }
    }
    /// <summary>
    /// Holds a reference to the node, not a copy of its fields, so Node shows the node's current
    /// state.
    /// </summary>
    public class StatusUpdateEvent : EventArgs
    {
        private NodeInfo _node;

        public StatusUpdateEvent(NodeInfo node)
        {
            _node = node;
        }
        public NodeInfo Node
        {
            get { return _node; }
        }
    }
}
