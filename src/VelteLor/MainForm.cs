/*
 * Main window of a tool that finds network nodes and runs actions on the ones the user selects. It
 * keeps one discovered node list, _nodeInfoList, and shows it either as a flat list or as a
 * topology tree, one at a time inside a single panel; _viewerState records which view is showing
 * and decides where selections are read from. Selection changes set which menu items, toolbar
 * buttons and context items are enabled and what the status bar shows. Most actions open a modal
 * dialog over the wrapper and socket created at load, may then rescan, and re-read options from
 * the registry. Window bounds and list column widths are restored on load and saved on close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Garlatix.Landerex;

using VelteLor.Command;
using VelteLor.Dialogs;
using VelteLor.MainFormItem;
using VelteLor.Settings;
using VelteLor.Utilities;

namespace VelteLor
{
	public class MainForm : Form
	{
        /// <summary>
        /// Which of the two views is in the panel. Only Switch_ListView and Switch_TopologyView set
        /// it; it decides where the selection is read from and which view a reload redraws.
        /// </summary>
        private ViewerState _viewerState;

        private NodeListView _nodeListView;
        private TopologyTreeView _topologyTreeView;
        /// <summary>
        /// Nodes found by the last search, shared with the search dialog and the CSV writer. Both
        /// selection readers match MAC addresses against it. It starts empty, so all counts are
        /// zero before the first reload.
        /// </summary>
        private List<NodeInfo> _nodeInfoList;
        /// <summary>
        /// Options loaded from the registry. Reload_Settings replaces the whole object, and only
        /// when the registry read succeeds.
        /// </summary>
        private AppSettings _mySettings;

        /// <summary>
        /// Created in MainForm_Load and handed, together with the socket below, to almost every
        /// dialog; the socket is closed in MainForm_FormClosing.
        /// </summary>
        private LanderexWrapper _wrapper;
        private LanderexSocket _socket;

        /// <summary>
        /// Time of the last reload. The default DateTime value means no reload has happened yet,
        /// and ReloadStatusBar leaves the time label blank while it still holds that value.
        /// </summary>
        private DateTime _updateTime;

        private IContainer components;
        private ToolStripMenuItem Menu_File;
        private ToolStripMenuItem Submenu_Reload;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem outputToCSVToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem Submenu_Exit;
        private ToolStripMenuItem Menu_Settings;
        private ToolStripMenuItem Submenu_Webpage;
        private ToolStripMenuItem Submenu_Config;
        private ToolStripMenuItem Submenu_RebuildWDS;
        private ToolStripMenuItem Submenu_FWUpdate;
        private ToolStripMenuItem Submenu_FactoryDefault;
        private ToolStripMenuItem Submenu_Restart;
        private ToolStripMenuItem Menu_Tool;
        private ToolStripMenuItem Submenu_Option;
        private ToolStripMenuItem Menu_Help;
        private ToolStripMenuItem Submenu_Version;
        private MenuStrip MenuBar;
        private ToolStripStatusLabel Status_Count;
        private ToolStripStatusLabel Status_MACAddr;
        private ToolStripStatusLabel Status_IPAddr;
        private ToolStripStatusLabel Status_Datetime;
        private StatusStrip StatusBar;
        private ToolStripMenuItem Context_Reload;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem Context_Webpage;
        private ToolStripMenuItem Context_Config;
        private ToolStripMenuItem Context_RebuildWDS;
        private ToolStripMenuItem Context_FWUpdate;
        private ToolStripMenuItem Context_FactoryDefault;
        private ToolStripMenuItem Context_Restart;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem Context_OutputToCSV;
        private ContextMenuStrip Contextmenu;
        private ToolStrip ToolBar;
        private ToolStripButton Button_Reload;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton Button_Topology;
        private ToolStripButton Button_ListView;
        private ToolStripButton Button_Webpage;
        private ToolStripButton Button_Config;
        private ToolStripButton Button_WDS;
        private ToolStripButton Button_Firmware;
        private ToolStripButton Button_Initialize;
        private ToolStripButton Button_Restart;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton Button_Option;
        private Panel ListViewPanel;
        /// <summary>
        /// Both image lists hold the same four named images; imageList1 is the one handed to the
        /// tree view.
        /// </summary>
        private ImageList ImageList;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem Submenu_Topology;
        private ToolStripMenuItem Submenu_ListView;
        private ImageList imageList1;

        /// <summary>
        /// The off color equals the toolbar background set in InitializeComponent, so only the
        /// active view button stands out in the darker on color.
        /// </summary>
        private Color BUTTON_OFF_BGCOLOR = Color.FromArgb(46, 75, 122);
        private Color BUTTON_ON_BGCOLOR = Color.FromArgb(0, 37, 86);


        public MainForm()
        {
            _updateTime = new DateTime();
            _nodeInfoList = new List<NodeInfo>();

            // for Render Background...
            ToolStripManager.Renderer = new OwnerDraw_ToolStripRenderer() { RoundedEdges = false };

            // The global renderer is set before any strip exists. InitializeComponent must run
            // before Init_MainForm, which uses the menus, buttons, panel and image list it
            // creates.
            InitializeComponent();

            Init_MainForm();

            // for without Language File...
            Submenu_Version.Text = Properties.Resources.MainForm_VersionInfo_Garlatix;
        }

        private void Init_MainForm()
        {
            // for load Assembly Info... 
            AssemblyTitleAttribute formTitle = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(
                Assembly.GetExecutingAssembly(),
                typeof(AssemblyTitleAttribute));
            // The window title comes from the assembly title attribute, not from the resources.
            this.Text = formTitle.Title;

            // load Tool Option
            _mySettings = RegistryManager.Load_AppSettings();
            // On a first run no options are stored, so defaults are written back at once and later
            // loads find them.
            if (_mySettings == null)
            {
                _mySettings = new AppSettings();
                RegistryManager.Write_AppSettings(_mySettings);
            }

            // NodeListView Init...
            _nodeListView = new NodeListView();
            _nodeListView.Font = this.Font;

            // Both views share one context menu, so its items act on whichever view is showing.
            _nodeListView.ContextMenuStrip = Contextmenu;
            _nodeListView.SelectedIndexChanged += _nodeListView_SelectedIndexChanged;
            _nodeListView.MouseDoubleClick += _nodeListView_MouseDoubleClick;

            // The list view is switched in first and the topology view second, so the form opens
            // on the topology view. Switch_ListView touches no tree-view member, which matters
            // because _topologyTreeView is still null at this point.
            Switch_ListView(null, null);

            // TopologyTreeView Init...
            _topologyTreeView = new TopologyTreeView();
            _topologyTreeView.Font = this.Font;

            _topologyTreeView.ImageList = imageList1;
            _topologyTreeView.ContextMenuStrip = Contextmenu;
            _topologyTreeView.NodeSelectedChanged += _topologyTreeView_NodeSelectedChanged;
            _topologyTreeView.NodeMouseDoubleClick += _topologyTreeView_NodeMouseDoubleClick;

            Switch_TopologyView(null, null);
        }

        private void _topologyTreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A double-click acts like the Config command. OpenDialog_Config reads the selection
            // itself, so the event arguments are not passed on.
            OpenDialog_Config(null, null);
        }

        private void _nodeListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            OpenDialog_Config(null, null);
        }

        private void _topologyTreeView_NodeSelectedChanged(object sender, EventArgs e)
        {
            // A selection change recomputes the enabled commands from the number of live selected
            // nodes, then redraws the status bar. Offline nodes are dropped by the reader, so a
            // selection of only offline nodes counts as none.
            NodeInfo[] nodeInfoList = GetSelectedNode_FromTopology();

            FormControl_StatusUpdate(nodeInfoList.Count());

            ReloadStatusBar(nodeInfoList);
        }

        private void _nodeListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same steps as the tree handler, reading the list view's selection instead.
            NodeInfo[] nodeInfoList = GetSelectedNode_FromList();

            FormControl_StatusUpdate(nodeInfoList.Count());

            ReloadStatusBar(nodeInfoList);
        }

        /// <summary>
        /// Maps the selected count to a control state: 0 disables every node action, 1 enables them
        /// all, and 2 or more enables all but the web page, which can open only one node.
        /// </summary>
        private void FormControl_StatusUpdate(int cnt)
        {
            if (cnt == 0)
            {
                // ** Non Selected **
                SetControl_None();
            }
            else if (cnt == 1)
            {
                // ** Single Selected **
                SetControl_Single();
            }
            else
            {
                // ** Multi Selected **
                SetControl_Multi();
            }
        }

        /// <summary>
        /// Rebuilds all four status labels. With no online nodes, count, MAC and IP stay blank.
        /// Otherwise the count label shows the online total, or the selected count once anything is
        /// selected. MAC and IP appear only for exactly one selection; for example, 5 online and 1
        /// selected gives the selected-count text plus that node's addresses.
        /// </summary>
        private void ReloadStatusBar(NodeInfo[] nodeInfoList)
        {
            string cnt_item = "";
            string mac_item = "";
            string ip_item = "";
            string time_item = "";

            int onlineNode_Cnt = Get_OnlineNodeCount();
            if (onlineNode_Cnt != 0)
            {
                int selectedNode_Cnt = Get_SelectedNodes().Count();
                if (selectedNode_Cnt == 0)
                {
                    cnt_item = string.Format(Properties.Resources.StatusBar_NodeCount, onlineNode_Cnt);
                }
                else
                {
                    cnt_item = string.Format(Properties.Resources.StatusBar_SelectedNodeCount, selectedNode_Cnt);
                }

                if (selectedNode_Cnt == 1)
                {
                    // Index 0 is read only when exactly one node is selected.
                    mac_item = nodeInfoList[0].MACAddr.ToString();
                    ip_item = nodeInfoList[0].IPAddr.ToString();
                }
            }

            // for reload time log...
            if (new DateTime().CompareTo(_updateTime) != 0)	// Compare for Non Init.
            {
                // The time is formatted by DateTime.ToString, so its format follows the current
                // culture.
                time_item = string.Format(Properties.Resources.StatusBar_ReloadTime, _updateTime.ToString());
            }

            // Every label is written on each call, so values from an earlier selection never
            // linger.
            Status_Count.Text    = cnt_item;
            Status_MACAddr.Text  = mac_item;
            Status_IPAddr.Text   = ip_item;
            Status_Datetime.Text = time_item;
        }

        /// <summary>
        /// Counts nodes whose status is anything other than Offline; a null or empty list gives 0.
        /// </summary>
        private int Get_OnlineNodeCount()
        {
            if (_nodeInfoList == null || _nodeInfoList.Count <= 0)
            {
                return 0;
            }

            var list = from n in _nodeInfoList where n.Status != NodeStatus.Offline select n;
            return list.Count();
        }

        /// <summary>
        /// Shows the tree view: it sets the checked menu item and the button images and colors,
        /// puts the tree alone in the panel, rebuilds it with Reload and clears its selection, so
        /// the status bar starts with nothing selected.
        /// </summary>
        private void Switch_TopologyView(object sender, EventArgs e)
        {
            Submenu_Topology.Checked = true;
            Submenu_ListView.Checked = false;

            Button_Topology.Image     = Properties.Resources._02_on;
            Button_Topology.BackColor = BUTTON_ON_BGCOLOR;
            Button_ListView.Image     = Properties.Resources._03_off;
            Button_ListView.BackColor = BUTTON_OFF_BGCOLOR;

            _viewerState = ViewerState.TopologyView;

            // Clearing the panel first keeps exactly one view in it. The removed view is kept in
            // its field and added back on the next switch.
            ListViewPanel.Controls.Clear();
            ListViewPanel.Controls.Add(_topologyTreeView);
            _topologyTreeView.Dock = DockStyle.Fill;

            // The tree is rebuilt on every switch, including the switch that follows each reload.
            _topologyTreeView.Reload();
            _topologyTreeView.SelectedNodes_Clear();
            _topologyTreeView.Refresh();
            ReloadStatusBar(GetSelectedNode_FromTopology());
        }

        private void Switch_ListView(object sender, EventArgs e)
        {
            Submenu_ListView.Checked = true;
            Submenu_Topology.Checked = false;

            Button_Topology.Image     = Properties.Resources._02_off;
            Button_Topology.BackColor = BUTTON_OFF_BGCOLOR;
            Button_ListView.Image     = Properties.Resources._03_on;
            Button_ListView.BackColor = BUTTON_ON_BGCOLOR;

            _viewerState = ViewerState.ListView;

            ListViewPanel.Controls.Clear();
            ListViewPanel.Controls.Add(_nodeListView);
            _nodeListView.Dock = DockStyle.Fill;

            _nodeListView.SelectedIndices.Clear();
            // Calling the handler directly pushes the now-empty selection through
            // FormControl_StatusUpdate, so the node commands are disabled whether or not clearing
            // raised the event.
            _nodeListView_SelectedIndexChanged(null, null);
            _nodeListView.Refresh();
            ReloadStatusBar(GetSelectedNode_FromList());
        }

        /// <summary>
        /// Rescans the network. Dialog_SearchNode gets the shared node list, the tree nodes and the
        /// settings. Whatever the dialog's result, the reload time is stamped, the list view is
        /// reloaded, and the current view is switched to again, which rebuilds it and clears the
        /// selection. CSV output is then enabled only if nodes exist.
        /// </summary>
        private void ReloadListView(object sender, EventArgs e)
        {
            using (Dialog_SearchNode dialog = new Dialog_SearchNode(
                _wrapper, 
                _socket, 
                _nodeInfoList, 
                _topologyTreeView.Nodes, 
                _mySettings))
            {
                // ShowDialog blocks until the search dialog closes, so the steps below run only
                // after it ends.
                dialog.ShowDialog();

                // Set Status Bar...
                _updateTime = DateTime.Now;

                // Draw ListView for NodeInfoList...
                _nodeListView.Reload(_nodeInfoList);
                if (_viewerState == ViewerState.ListView)
                {
                    Switch_ListView(null, null);
                }
                else
                {
                    // TopologyTreeViewは毎回ゼロからの作成が必要...
                    Switch_TopologyView(null, null);
                }

                Set_CSVMenuStatus();
            }
        }

        /// <summary>
        /// With no selection every node action is disabled, including the whole Settings menu.
        /// Changing Enabled fires the buttons' EnabledChanged handlers, which swap in the gray
        /// icons.
        /// </summary>
        private void SetControl_None()
        {
            // Menu...
            Menu_Settings.Enabled = false;
            Submenu_Webpage.Enabled = false;

            // Tool Bar...
            Button_Webpage.Enabled = false;
            Button_Config.Enabled = false;
            Button_WDS.Enabled = false;
            Button_Firmware.Enabled = false;
            Button_Initialize.Enabled = false;
            Button_Restart.Enabled = false;

            // Context Menu...
            Context_Webpage.Enabled = false;
            Context_Config.Enabled = false;
            Context_RebuildWDS.Enabled = false;
            Context_FWUpdate.Enabled = false;
            Context_FactoryDefault.Enabled = false;
            Context_Restart.Enabled = false;
        }

        /// <summary>
        /// A single selection enables every node action.
        /// </summary>
        private void SetControl_Single()
        {
            // Menu...
            Menu_Settings.Enabled = true;
            Submenu_Webpage.Enabled = true;


            // Tool Bar...
            Button_Webpage.Enabled = true;
            Button_Config.Enabled = true;
            Button_WDS.Enabled = true;
            Button_Firmware.Enabled = true;
            Button_Initialize.Enabled = true;
            Button_Restart.Enabled = true;

            // Context Menu...
            Context_Webpage.Enabled = true;
            Context_Config.Enabled = true;
            Context_RebuildWDS.Enabled = true;
            Context_FWUpdate.Enabled = true;
            Context_FactoryDefault.Enabled = true;
            Context_Restart.Enabled = true;
        }

        /// <summary>
        /// Several selections enable everything except the web page actions, because
        /// Button_Webpage_Click opens only the first node's page.
        /// </summary>
        private void SetControl_Multi()
        {
            // Menu...
            Menu_Settings.Enabled = true;
            Submenu_Webpage.Enabled = false;

            // Tool Bar...
            Button_Webpage.Enabled = false;
            Button_Config.Enabled = true;
            Button_WDS.Enabled = true;
            Button_Firmware.Enabled = true;
            Button_Initialize.Enabled = true;
            Button_Restart.Enabled = true;

            // Context Menu...
            Context_Webpage.Enabled = false;
            Context_Config.Enabled = true;
            Context_RebuildWDS.Enabled = true;
            Context_FWUpdate.Enabled = true;
            Context_FactoryDefault.Enabled = true;
            Context_Restart.Enabled = true;
        }

        /// <summary>
        /// CSV output is allowed only when the last search found at least one node.
        /// </summary>
        private void Set_CSVMenuStatus()
        {
            bool enabled = false;

            if (_nodeInfoList != null && _nodeInfoList.Count > 0)
            {
                enabled = true;
            }

            // Main
            outputToCSVToolStripMenuItem.Enabled = enabled;

            // Context
            Context_OutputToCSV.Enabled = enabled;
        }

        /// <summary>
        /// Opens the built-in web page of the selected node, or does nothing when no node is
        /// selected. Only the first node is used, which is why the multi-select state disables this
        /// command.
        /// </summary>
        private void Button_Webpage_Click(object sender, EventArgs e)
        {
            // World Wide Web Service...
            NodeInfo[] nodeInfoList = Get_SelectedNodes();
            if (nodeInfoList == null || nodeInfoList.Count() <= 0)
            {
                return;
            }

            // The URL is built from the node's dotted address and a resource string, with a
            // trailing slash, e.g. http://127.0.0.2/en/.
            string url = string.Format(
                @"http://{0}/{1}/",
                nodeInfoList[0].IPAddr.ToString(),
                Properties.Resources.Web_StringType);
            OpenUrl(url);
        }

        /// <summary>
        /// Hands a URL to the desktop, which opens the default browser. On Windows Process.Start
        /// with a URL goes to the shell. Mono (6.8) finds xdg-open for a URL but then fails with
        /// "Cannot find the specified file", so there the URL goes to xdg-open directly.
        /// </summary>
        private static void OpenUrl(string url)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                // The URL is quoted so that xdg-open receives it as one argument, and
                // UseShellExecute is off so the program is started directly. The using block
                // disposes the Process object without waiting for it to exit.
                var startInfo = new System.Diagnostics.ProcessStartInfo("xdg-open", "\"" + url + "\"")
                {
                    UseShellExecute = false,
                };
                using (System.Diagnostics.Process.Start(startInfo)) { }
                return;
            }

            System.Diagnostics.Process.Start(url);
        }

        /// <summary>
        /// Reads the selection from the current view and stops if it is empty. Dialog_GetConfig
        /// fetches current values and limits: a cancel returns quietly, while missing values or any
        /// empty channel list shows an error and returns. One node then goes through Dialog_Config
        /// and Dialog_SetConfig, several go through the multi variants, and an applied change can
        /// lead to a rescan. Early returns skip the final Reload_Settings.
        /// </summary>
        private void OpenDialog_Config(object sender, EventArgs e)
        {
            NodeInfo[] nodeInfoList = null;

            if (_viewerState == ViewerState.ListView)
            {
                nodeInfoList = GetSelectedNode_FromList();
            }
            else
            {
                nodeInfoList = GetSelectedNode_FromTopology();
            }

            if (nodeInfoList == null || nodeInfoList.Count() <= 0)
            {
                return;
            }

            NodeConfig_Status configStatus = null;
            NodeConfig_Range configRange = null;

            // Get Config...
            using (Dialog_GetConfig dialog = new Dialog_GetConfig(_wrapper, nodeInfoList))
            {
                dialog.ShowDialog();
                if (dialog.Status == Process_Status.Canceled)
                {
                    return;
                }

                configStatus = dialog.ConfigStatus;
                configRange = dialog.ConfigRange;

                // チャンネルリストチェック
                if (configStatus == null || configRange == null || !Check_LoadChannelList(configRange))//取得失敗
                {
                    MessageBox.Show(
                        Properties.Resources.Msg_GetConfig_Error,
                        "AP-415AN Setup Tool",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return;
                }
            }

            if (nodeInfoList.Count() == 1)
            {
                NodeInfo myNode = nodeInfoList[0];
                using (Dialog_Config dialog = new Dialog_Config(_wrapper, _socket, myNode, configStatus, configRange))
                {
                    // Set Config...
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        LanderexSetRequest setRequest = dialog.SetRequest;
                        // A null request ends the command here, which skips both the apply dialog
                        // and Reload_Settings.
                        if (setRequest == null)
                        {
                            return;
                        }

                        using (Dialog_SetConfig dialog2 = new Dialog_SetConfig(_wrapper, _socket, myNode, setRequest))
                        {
                            dialog2.ShowDialog();
                            // On the single-node path the rescan offer follows the apply dialog
                            // unconditionally; the multi path below checks Processed first.
                            OpenDialog_AutoReload();
                        }
                    }
                }
            }
            else
            {
                // 複数選択時...
                using (Dialog_Config_Multi dialog = new Dialog_Config_Multi(nodeInfoList, _wrapper, configStatus, configRange))
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        LanderexSetRequest setRequest = dialog.SetRequest;
                        if (setRequest == null)
                        {
                            return;
                        }

                        using (Dialog_SetConfig_Multi dialog2 = new Dialog_SetConfig_Multi(_wrapper, _socket, nodeInfoList, setRequest))
                        {
                            dialog2.ShowDialog();
                            if (dialog2.Processed)
                            {
                                OpenDialog_AutoReload();
                            }
                        }
                    }
                }
            }

            // Tool起動中に変更された Option設定を反映...
            Reload_Settings();
        }

        /// <summary>
        /// True only if all four channel lists exist and are non-empty; a single empty list, such
        /// as W56 with 0 entries, fails the whole fetch.
        /// </summary>
        private bool Check_LoadChannelList(NodeConfig_Range range)
        {
            if (range.ChannelList_24 == null || range.ChannelList_24.Count() <= 0 ||
                range.ChannelList_5 == null || range.ChannelList_5.Count() <= 0 ||
                range.ChannelList_W53 == null || range.ChannelList_W53.Count() <= 0 ||
                range.ChannelList_W56 == null || range.ChannelList_W56.Count() <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Firmware update, factory default and restart follow the same pattern: pass the selected
        /// nodes as a new list, offer a rescan only if the dialog reports Processed, then re-read
        /// settings.
        /// </summary>
        private void OpenDialog_WDS(object sender, EventArgs e)
        {
            using (Dialog_RebuildWDS dialog = new Dialog_RebuildWDS(
                _wrapper,
                _socket,
                Get_SelectedNodes().ToList()))
            {
                dialog.ShowDialog();
                if (dialog.Processed)
                {
                    OpenDialog_AutoReload();
                }
            }

            // Tool起動中に変更された Option設定を反映...
            Reload_Settings();
        }

        private void OpenDialog_FirmwareUp(object sender, EventArgs e)
        {
            using (Dialog_FirmwareUpdate dialog = new Dialog_FirmwareUpdate(
                _wrapper,
                _socket,
                Get_SelectedNodes().ToList()))
            {
                dialog.ShowDialog();
                if (dialog.Processed)
                {
                    OpenDialog_AutoReload();
                }
            }

            // Tool起動中に変更された Option設定を反映...
            Reload_Settings();
        }

        private void OpenDialog_Initialize(object sender, EventArgs e)
        {
            using (Dialog_FactoryDefault dialog = new Dialog_FactoryDefault(
                _wrapper,
                _socket,
                Get_SelectedNodes().ToList()))
            {
                dialog.ShowDialog();
                if (dialog.Processed)
                {
                    OpenDialog_AutoReload();
                }
            }

            // Tool起動中に変更された Option設定を反映...
            Reload_Settings();
        }

        private void OpenDialog_Restart(object sender, EventArgs e)
        {
            using (Dialog_Restart dialog = new Dialog_Restart(
                _wrapper,
                _socket,
                Get_SelectedNodes().ToList()))
            {
                dialog.ShowDialog();
                if (dialog.Processed)
                {
                    OpenDialog_AutoReload();
                }
            }

            // Tool起動中に変更された Option設定を反映...
            Reload_Settings();
        }

        /// <summary>
        /// Settings are re-read after the option dialog closes, whatever its result, so options
        /// saved to the registry take effect without a restart.
        /// </summary>
        private void OpenDialog_Option(object sender, EventArgs e)
        {
            using (Dialog_Option dialog = new Dialog_Option())
            {
                dialog.ShowDialog();

                Reload_Settings();
            }
        }

        private void OpenDialog_Version(object sender, EventArgs e)
        {
            using (Dialog_VersionInfo dialog = new Dialog_VersionInfo())
            {
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Decides whether to rescan after a change. When ReloadConfirm is off, AutoReload alone
        /// decides and no prompt appears. When it is on, a prompt appears each time and Yes
        /// triggers the rescan.
        /// </summary>
        private void OpenDialog_AutoReload()
        {
            if (!_mySettings.ReloadConfirm)
            {
                if (_mySettings.AutoReload)
                {
                    ReloadListView(null, null);
                }
                return;
            }

            // 毎回確認ダイアログを追加するケース...
            using (Dialog_ReloadCheck dialog = new Dialog_ReloadCheck())
            {
                if (dialog.ShowDialog() == DialogResult.Yes)
                {
                    ReloadListView(null, null);
                }

                // Tool起動中に変更された NeverReloadConfirmation設定を反映...
                Reload_Settings();
            }
        }

        /// <summary>
        /// Keeps the current settings if the registry read returns null, so _mySettings never
        /// becomes null after Init_MainForm.
        /// </summary>
        private void Reload_Settings()
        {
            var setting = RegistryManager.Load_AppSettings();
            if (setting != null)
            {
                _mySettings = setting;
            }
        }

        /// <summary>
        /// Passes the node list together with the list view's item list to the CSV writer.
        /// </summary>
        private void OpenDialog_CSV(object sender, EventArgs e)
        {
            CSVManager.Write(_nodeInfoList, _nodeListView.ItemList);
        }

        private void Submenu_Exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The selection source follows _viewerState. Both readers return an empty array, never
        /// null, when nothing usable is selected.
        /// </summary>
        private NodeInfo[] Get_SelectedNodes()
        {
            if (_viewerState == ViewerState.ListView)
            {
                return GetSelectedNode_FromList();
            } 
            else
            {
                return GetSelectedNode_FromTopology();
            }
        }

        /// <summary>
        /// Maps each selected row to a node by parsing its MAC address column and taking the first
        /// online node with an equal MAC. Rows whose text fails to parse, or whose node is offline
        /// or missing, are skipped, so the result can be shorter than the selection.
        /// </summary>
        private NodeInfo[] GetSelectedNode_FromList()
        {
            // for get Selected ListView ... and return list<NodeInfo>()
            List<NodeInfo> list = new List<NodeInfo>();

            int cnt = _nodeListView.SelectedIndices.Count;
            for (int i = 0; i < cnt; ++i)
            {
                int index = _nodeListView.SelectedIndices[i];

                ListViewItem item = _nodeListView.Items[index];
                string strMacAddress = item.SubItems[(int)CW_No.CW_MACAddr].Text;

                MacAddress macAddr = null;
                if (MacAddress.TryParse(strMacAddress, out macAddr))
                {
                    var q = from n in _nodeInfoList where macAddr.Equals(n.MACAddr) && n.Status != NodeStatus.Offline select n;
                    if (q.Any())
                    {
                        list.Add(q.First());
                    }
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Works like the list reader but takes the MAC from the tree node's text, which is
        /// expected to end in a bracketed address.
        /// </summary>
        private NodeInfo[] GetSelectedNode_FromTopology()
        {
            // for get Selected TopologyTreeView ... and return list<NodeInfo>()

            List<NodeInfo> list = new List<NodeInfo>();

            TreeNode[] nodes = _topologyTreeView.SelectedNodes;
            foreach (TreeNode node in nodes)
            {
                // MACAddr...
                int startPost = node.Text.IndexOf('[') + 1;
                if (startPost == 0)
                {
                    continue;	// UnKnown...
                }

                // Takes everything after '[' except the last character, which is assumed to be
                // ']'. For text of length 24 with '[' at index 5, startPost is 6 and 24 - 6 - 1 =
                // 17 characters are taken.
                string strMacAddress = node.Text.Substring(startPost, node.Text.Length - startPost - 1);

                MacAddress macAddr = null;
                if (MacAddress.TryParse(strMacAddress, out macAddr))
                {
                    var q = from n in _nodeInfoList where macAddr.Equals(n.MACAddr) && n.Status != NodeStatus.Offline select n;
                    if (q.Any())
                    {
                        list.Add(q.First());
                    }
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// These buttons show only an image, so each one swaps between its normal and gray icon
        /// when its enabled state changes.
        /// </summary>
        private void Button_Webpage_EnabledChanged(object sender, EventArgs e)
        {
            if (!Button_Webpage.Enabled)
            {
                Button_Webpage.Image = Properties.Resources._04_grayout;
            }
            else
            {
                Button_Webpage.Image = Properties.Resources._04_off;
            }
        }

        private void Button_Config_EnabledChanged(object sender, EventArgs e)
        {
            if (!Button_Config.Enabled)
            {
                Button_Config.Image = Properties.Resources._05_grayout;
            }
            else
            {
                Button_Config.Image = Properties.Resources._05_off;
            }
        }

        private void Button_WDS_EnabledChanged(object sender, EventArgs e)
        {
            if (!Button_WDS.Enabled)
            {
                Button_WDS.Image = Properties.Resources._06_grayout;
            }
            else
            {
                Button_WDS.Image = Properties.Resources._06_off;
            }
        }

        private void Button_Firmware_EnabledChanged(object sender, EventArgs e)
        {
            if (!Button_Firmware.Enabled)
            {
                Button_Firmware.Image = Properties.Resources._07_grayout;
            }
            else
            {
                Button_Firmware.Image = Properties.Resources._07_off;
            }
        }

        private void Button_Initialize_EnabledChanged(object sender, EventArgs e)
        {
            if (!Button_Initialize.Enabled)
            {
                Button_Initialize.Image = Properties.Resources._08_grayout;
            }
            else
            {
                Button_Initialize.Image = Properties.Resources._08_off;
            }
        }

        private void Button_Restart_EnabledChanged(object sender, EventArgs e)
        {
            if (!Button_Restart.Enabled)
            {
                Button_Restart.Image = Properties.Resources._09_grayout;
            }
            else
            {
                Button_Restart.Image = Properties.Resources._09_off;
            }
        }


        /// <summary>
        /// Window bounds are restored before the node library is opened. A null wrapper instance or
        /// a failed socket closes the form straight away.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // for Window
            Load_WindowState();

            // for LanderexWrapper
            _wrapper = LanderexWrapper.InstanceEx;
            if (_wrapper == null)
            {
                Close();
                return;
            }

            // This call comes before CreateSocket, so the socket is created from the already
            // configured wrapper.
            _wrapper.SetVid(32771);
            _socket = _wrapper.CreateSocket(false);
            if (_socket == null)
            {
                Close();
            }
        }

        /// <summary>
        /// Saves the window state first. The socket is closed only if both wrapper and socket
        /// exist, which is not the case when MainForm_Load closed the form early.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Save_WindowState();

            if (_wrapper != null && _socket != null)
            {
                _wrapper.CloseSocket(_socket);
            }
        }

        /// <summary>
        /// A stored location of (0, 0) is treated as unset and ignored, leaving the default start
        /// position; the stored size is always applied. When no settings are stored, defaults are
        /// written so Save_WindowState finds a record to update on close.
        /// </summary>
        private void Load_WindowState()
        {
            WindowSettings winSetting = RegistryManager.Load_WindowSettings();
            if (winSetting != null)
            {
                // Set WindowLocation...
                if (winSetting.WindowLocation != new Point())
                {
                    this.Location = winSetting.WindowLocation;
                }

                // Set WindowSize...
                this.Size = winSetting.WindowSize;

                // ListViewコントロールの幅設定...
                _nodeListView.Set_ColumnWidthFromSettings(winSetting);
            }
            else
            {
                winSetting = new WindowSettings();
                RegistryManager.Write_WindowSettings(winSetting);

                // デフォルト カラム幅の設定...
                _nodeListView.SetColumnWidth();
            }
        }

        /// <summary>
        /// Updates the stored record only if one can be loaded; Load_WindowState writes one on
        /// first run. Column widths are taken from the list view's current values.
        /// </summary>
        private void Save_WindowState()
        {
            WindowSettings winSetting = RegistryManager.Load_WindowSettings();
            if (winSetting != null)
            {
                // A minimized or maximized window keeps its normal bounds, so the next start
                // opens it on-screen at its normal size.
                Rectangle bounds = (this.WindowState == FormWindowState.Normal) ? this.Bounds : this.RestoreBounds;
                winSetting.WindowLocation   = bounds.Location;
                winSetting.WindowSize       = bounds.Size;

                winSetting.CW_No            = _nodeListView.CW_No;
                winSetting.CW_HostName      = _nodeListView.CW_HostName;
                winSetting.CW_MACAddr       = _nodeListView.CW_MACAddr;
                winSetting.CW_IPAddr        = _nodeListView.CW_IPAddr;
                winSetting.CW_Version       = _nodeListView.CW_Version;
                winSetting.CW_Mode          = _nodeListView.CW_Mode;
                winSetting.CW_HopCount      = _nodeListView.CW_HopCount;
                winSetting.CW_DIPSW         = _nodeListView.CW_DIPSW;

                RegistryManager.Write_WindowSettings(winSetting);
            }
        }

        /// <summary>
        /// Disposes the components created with the components container, which are the context
        /// menu and the image lists.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and wires every menu, toolbar button, status label and context item while layout
        /// is suspended, then resumes layout at the end. Most text, sizes and positions come from
        /// the form's resource file through ApplyResources, so they can differ per culture. Each
        /// command has one handler shared by its menu item, context item and toolbar button;
        /// reload, for example, is wired in three places. Status_Count springs to fill the status
        /// bar's spare width.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            Menu_File = new ToolStripMenuItem();
            Submenu_Reload = new ToolStripMenuItem();
            toolStripSeparator4 = new ToolStripSeparator();
            outputToCSVToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator5 = new ToolStripSeparator();
            Submenu_Exit = new ToolStripMenuItem();
            Menu_Settings = new ToolStripMenuItem();
            Submenu_Webpage = new ToolStripMenuItem();
            Submenu_Config = new ToolStripMenuItem();
            Submenu_RebuildWDS = new ToolStripMenuItem();
            Submenu_FWUpdate = new ToolStripMenuItem();
            Submenu_FactoryDefault = new ToolStripMenuItem();
            Submenu_Restart = new ToolStripMenuItem();
            Menu_Tool = new ToolStripMenuItem();
            Submenu_Option = new ToolStripMenuItem();
            Menu_Help = new ToolStripMenuItem();
            Submenu_Version = new ToolStripMenuItem();
            MenuBar = new MenuStrip();
            viewToolStripMenuItem = new ToolStripMenuItem();
            Submenu_Topology = new ToolStripMenuItem();
            Submenu_ListView = new ToolStripMenuItem();
            Status_Count = new ToolStripStatusLabel();
            Status_MACAddr = new ToolStripStatusLabel();
            Status_IPAddr = new ToolStripStatusLabel();
            Status_Datetime = new ToolStripStatusLabel();
            StatusBar = new StatusStrip();
            Context_Reload = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            Context_Webpage = new ToolStripMenuItem();
            Context_Config = new ToolStripMenuItem();
            Context_RebuildWDS = new ToolStripMenuItem();
            Context_FWUpdate = new ToolStripMenuItem();
            Context_FactoryDefault = new ToolStripMenuItem();
            Context_Restart = new ToolStripMenuItem();
            toolStripSeparator6 = new ToolStripSeparator();
            Context_OutputToCSV = new ToolStripMenuItem();
            Contextmenu = new ContextMenuStrip(components);
            ToolBar = new ToolStrip();
            Button_Reload = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            Button_Topology = new ToolStripButton();
            Button_ListView = new ToolStripButton();
            Button_Webpage = new ToolStripButton();
            Button_Config = new ToolStripButton();
            Button_WDS = new ToolStripButton();
            Button_Firmware = new ToolStripButton();
            Button_Initialize = new ToolStripButton();
            Button_Restart = new ToolStripButton();
            toolStripSeparator3 = new ToolStripSeparator();
            Button_Option = new ToolStripButton();
            ListViewPanel = new Panel();
            ImageList = new ImageList(components);
            imageList1 = new ImageList(components);
            MenuBar.SuspendLayout();
            StatusBar.SuspendLayout();
            Contextmenu.SuspendLayout();
            ToolBar.SuspendLayout();
            this.SuspendLayout();

            // Menu_File
            resources.ApplyResources(Menu_File, "Menu_File");
            Menu_File.DropDownItems.AddRange(new ToolStripItem[] {
                Submenu_Reload,
                toolStripSeparator4,
                outputToCSVToolStripMenuItem,
                toolStripSeparator5,
                Submenu_Exit});
            Menu_File.Name = "Menu_File";

            // Submenu_Reload
            resources.ApplyResources(Submenu_Reload, "Submenu_Reload");
            Submenu_Reload.Name = "Submenu_Reload";
            Submenu_Reload.Click += ReloadListView;

            // toolStripSeparator4
            resources.ApplyResources(toolStripSeparator4, "toolStripSeparator4");
            toolStripSeparator4.Name = "toolStripSeparator4";

            // outputToCSVToolStripMenuItem
            resources.ApplyResources(outputToCSVToolStripMenuItem, "outputToCSVToolStripMenuItem");
            outputToCSVToolStripMenuItem.Name = "outputToCSVToolStripMenuItem";
            outputToCSVToolStripMenuItem.Click += OpenDialog_CSV;

            // toolStripSeparator5
            resources.ApplyResources(toolStripSeparator5, "toolStripSeparator5");
            toolStripSeparator5.Name = "toolStripSeparator5";

            // Submenu_Exit
            resources.ApplyResources(Submenu_Exit, "Submenu_Exit");
            Submenu_Exit.Name = "Submenu_Exit";
            Submenu_Exit.Click += Submenu_Exit_Click;

            // Menu_Settings
            resources.ApplyResources(Menu_Settings, "Menu_Settings");
            Menu_Settings.DropDownItems.AddRange(new ToolStripItem[] {
                Submenu_Webpage,
                Submenu_Config,
                Submenu_RebuildWDS,
                Submenu_FWUpdate,
                Submenu_FactoryDefault,
                Submenu_Restart});
            Menu_Settings.Name = "Menu_Settings";

            // Submenu_Webpage
            resources.ApplyResources(Submenu_Webpage, "Submenu_Webpage");
            Submenu_Webpage.Name = "Submenu_Webpage";
            Submenu_Webpage.Click += Button_Webpage_Click;

            // Submenu_Config
            resources.ApplyResources(Submenu_Config, "Submenu_Config");
            Submenu_Config.Name = "Submenu_Config";
            Submenu_Config.Click += OpenDialog_Config;

            // Submenu_RebuildWDS
            resources.ApplyResources(Submenu_RebuildWDS, "Submenu_RebuildWDS");
            Submenu_RebuildWDS.Name = "Submenu_RebuildWDS";
            Submenu_RebuildWDS.Click += OpenDialog_WDS;

            // Submenu_FWUpdate
            resources.ApplyResources(Submenu_FWUpdate, "Submenu_FWUpdate");
            Submenu_FWUpdate.Name = "Submenu_FWUpdate";
            Submenu_FWUpdate.Click += OpenDialog_FirmwareUp;

            // Submenu_FactoryDefault
            resources.ApplyResources(Submenu_FactoryDefault, "Submenu_FactoryDefault");
            Submenu_FactoryDefault.Name = "Submenu_FactoryDefault";
            Submenu_FactoryDefault.Click += OpenDialog_Initialize;

            // Submenu_Restart
            resources.ApplyResources(Submenu_Restart, "Submenu_Restart");
            Submenu_Restart.Name = "Submenu_Restart";
            Submenu_Restart.Click += OpenDialog_Restart;

            // Menu_Tool
            resources.ApplyResources(Menu_Tool, "Menu_Tool");
            Menu_Tool.DropDownItems.AddRange(new ToolStripItem[] {
                Submenu_Option});
            Menu_Tool.Name = "Menu_Tool";

            // Submenu_Option
            resources.ApplyResources(Submenu_Option, "Submenu_Option");
            Submenu_Option.Name = "Submenu_Option";
            Submenu_Option.Click += OpenDialog_Option;

            // Menu_Help
            resources.ApplyResources(Menu_Help, "Menu_Help");
            Menu_Help.DropDownItems.AddRange(new ToolStripItem[] {
                Submenu_Version});
            Menu_Help.Name = "Menu_Help";

            // Submenu_Version
            resources.ApplyResources(Submenu_Version, "Submenu_Version");
            Submenu_Version.Name = "Submenu_Version";
            Submenu_Version.Click += OpenDialog_Version;

            // MenuBar
            resources.ApplyResources(MenuBar, "MenuBar");
            MenuBar.Items.AddRange(new ToolStripItem[] {
                Menu_File,
                viewToolStripMenuItem,
                Menu_Settings,
                Menu_Tool,
                Menu_Help});
            MenuBar.Name = "MenuBar";

            // viewToolStripMenuItem
            resources.ApplyResources(viewToolStripMenuItem, "viewToolStripMenuItem");
            viewToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                Submenu_Topology,
                Submenu_ListView});
            viewToolStripMenuItem.Name = "viewToolStripMenuItem";

            // Submenu_Topology
            resources.ApplyResources(Submenu_Topology, "Submenu_Topology");
            Submenu_Topology.Name = "Submenu_Topology";
            Submenu_Topology.Click += Switch_TopologyView;

            // Submenu_ListView
            resources.ApplyResources(Submenu_ListView, "Submenu_ListView");
            Submenu_ListView.Name = "Submenu_ListView";
            Submenu_ListView.Click += Switch_ListView;

            // Status_Count
            resources.ApplyResources(Status_Count, "Status_Count");
            Status_Count.Name = "Status_Count";
            Status_Count.Spring = true;

            // Status_MACAddr
            resources.ApplyResources(Status_MACAddr, "Status_MACAddr");
            Status_MACAddr.BorderSides = ToolStripStatusLabelBorderSides.Left;
            Status_MACAddr.Name = "Status_MACAddr";

            // Status_IPAddr
            resources.ApplyResources(Status_IPAddr, "Status_IPAddr");
            Status_IPAddr.BorderSides = ToolStripStatusLabelBorderSides.Left;
            Status_IPAddr.Name = "Status_IPAddr";

            // Status_Datetime
            resources.ApplyResources(Status_Datetime, "Status_Datetime");
            Status_Datetime.BorderSides = ToolStripStatusLabelBorderSides.Left;
            Status_Datetime.Name = "Status_Datetime";

            // StatusBar
            resources.ApplyResources(StatusBar, "StatusBar");
            StatusBar.Items.AddRange(new ToolStripItem[] {
                Status_Count,
                Status_MACAddr,
                Status_IPAddr,
                Status_Datetime});
            StatusBar.Name = "StatusBar";

            // Context_Reload
            resources.ApplyResources(Context_Reload, "Context_Reload");
            Context_Reload.Name = "Context_Reload";
            Context_Reload.Click += ReloadListView;

            // toolStripSeparator1
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            toolStripSeparator1.Name = "toolStripSeparator1";

            // Context_Webpage
            resources.ApplyResources(Context_Webpage, "Context_Webpage");
            Context_Webpage.Name = "Context_Webpage";
            Context_Webpage.Click += Button_Webpage_Click;

            // Context_Config
            resources.ApplyResources(Context_Config, "Context_Config");
            Context_Config.Name = "Context_Config";
            Context_Config.Click += OpenDialog_Config;

            // Context_RebuildWDS
            resources.ApplyResources(Context_RebuildWDS, "Context_RebuildWDS");
            Context_RebuildWDS.Name = "Context_RebuildWDS";
            Context_RebuildWDS.Click += OpenDialog_WDS;

            // Context_FWUpdate
            resources.ApplyResources(Context_FWUpdate, "Context_FWUpdate");
            Context_FWUpdate.Name = "Context_FWUpdate";
            Context_FWUpdate.Click += OpenDialog_FirmwareUp;

            // Context_FactoryDefault
            resources.ApplyResources(Context_FactoryDefault, "Context_FactoryDefault");
            Context_FactoryDefault.Name = "Context_FactoryDefault";
            Context_FactoryDefault.Click += OpenDialog_Initialize;

            // Context_Restart
            resources.ApplyResources(Context_Restart, "Context_Restart");
            Context_Restart.Name = "Context_Restart";
            Context_Restart.Click += OpenDialog_Restart;

            // toolStripSeparator6
            resources.ApplyResources(toolStripSeparator6, "toolStripSeparator6");
            toolStripSeparator6.Name = "toolStripSeparator6";

            // Context_OutputToCSV
            resources.ApplyResources(Context_OutputToCSV, "Context_OutputToCSV");
            Context_OutputToCSV.Name = "Context_OutputToCSV";
            Context_OutputToCSV.Click += OpenDialog_CSV;

            // Contextmenu
            resources.ApplyResources(Contextmenu, "Contextmenu");
            Contextmenu.Items.AddRange(new ToolStripItem[] {
                Context_Reload,
                toolStripSeparator1,
                Context_Webpage,
                Context_Config,
                Context_RebuildWDS,
                Context_FWUpdate,
                Context_FactoryDefault,
                Context_Restart,
                toolStripSeparator6,
                Context_OutputToCSV});
            Contextmenu.Name = "ContextMenu";

            // ToolBar
            resources.ApplyResources(ToolBar, "ToolBar");
            ToolBar.BackColor = Color.FromArgb(46, 75, 122);
            ToolBar.GripStyle = ToolStripGripStyle.Hidden;
            ToolBar.Items.AddRange(new ToolStripItem[] {
                Button_Reload,
                toolStripSeparator2,
                Button_Topology,
                Button_ListView,
                Button_Webpage,
                Button_Config,
                Button_WDS,
                Button_Firmware,
                Button_Initialize,
                Button_Restart,
                toolStripSeparator3,
                Button_Option});
            ToolBar.Name = "ToolBar";

            // Button_Reload
            resources.ApplyResources(Button_Reload, "Button_Reload");
            Button_Reload.DisplayStyle = ToolStripItemDisplayStyle.Image;
            Button_Reload.Image = Properties.Resources._01_off;
            Button_Reload.Name = "Button_Reload";
            Button_Reload.Click += ReloadListView;

            // toolStripSeparator2
            resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
            toolStripSeparator2.Name = "toolStripSeparator2";

            // Button_Topology
            resources.ApplyResources(Button_Topology, "Button_Topology");
            Button_Topology.DisplayStyle = ToolStripItemDisplayStyle.Image;
            Button_Topology.Image = Properties.Resources._02_off;
            Button_Topology.Name = "Button_Topology";
            Button_Topology.Click += Switch_TopologyView;

            // Button_ListView
            resources.ApplyResources(Button_ListView, "Button_ListView");
            Button_ListView.DisplayStyle = ToolStripItemDisplayStyle.Image;
            Button_ListView.Image = Properties.Resources._03_off;
            Button_ListView.Name = "Button_ListView";
            Button_ListView.Click += Switch_ListView;

            // Button_Webpage
            resources.ApplyResources(Button_Webpage, "Button_Webpage");
            Button_Webpage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            Button_Webpage.Image = Properties.Resources._04_off;
            Button_Webpage.Name = "Button_Webpage";
            Button_Webpage.Click += Button_Webpage_Click;
            Button_Webpage.EnabledChanged += Button_Webpage_EnabledChanged;

            // Button_Config
            resources.ApplyResources(Button_Config, "Button_Config");
            Button_Config.DisplayStyle = ToolStripItemDisplayStyle.Image;
            Button_Config.Image = Properties.Resources._05_off;
            Button_Config.Name = "Button_Config";
            Button_Config.Click += OpenDialog_Config;
            Button_Config.EnabledChanged += Button_Config_EnabledChanged;

            // Button_WDS
            resources.ApplyResources(Button_WDS, "Button_WDS");
            Button_WDS.DisplayStyle = ToolStripItemDisplayStyle.Image;
            Button_WDS.Image = Properties.Resources._06_off;
            Button_WDS.Name = "Button_WDS";
            Button_WDS.Click += OpenDialog_WDS;
            Button_WDS.EnabledChanged += Button_WDS_EnabledChanged;

            // Button_Firmware
            resources.ApplyResources(Button_Firmware, "Button_Firmware");
            Button_Firmware.DisplayStyle = ToolStripItemDisplayStyle.Image;
            Button_Firmware.Image = Properties.Resources._07_off;
            Button_Firmware.Name = "Button_Firmware";
            Button_Firmware.Click += OpenDialog_FirmwareUp;
            Button_Firmware.EnabledChanged += Button_Firmware_EnabledChanged;

            // Button_Initialize
            resources.ApplyResources(Button_Initialize, "Button_Initialize");
            Button_Initialize.DisplayStyle = ToolStripItemDisplayStyle.Image;
            Button_Initialize.Image = Properties.Resources._08_off;
            Button_Initialize.Name = "Button_Initialize";
            Button_Initialize.Click += OpenDialog_Initialize;
            Button_Initialize.EnabledChanged += Button_Initialize_EnabledChanged;

            // Button_Restart
            resources.ApplyResources(Button_Restart, "Button_Restart");
            Button_Restart.DisplayStyle = ToolStripItemDisplayStyle.Image;
            Button_Restart.Image = Properties.Resources._09_off;
            Button_Restart.Name = "Button_Restart";
            Button_Restart.Click += OpenDialog_Restart;
            Button_Restart.EnabledChanged += Button_Restart_EnabledChanged;

            // toolStripSeparator3
            resources.ApplyResources(toolStripSeparator3, "toolStripSeparator3");
            toolStripSeparator3.Name = "toolStripSeparator3";

            // Button_Option
            resources.ApplyResources(Button_Option, "Button_Option");
            Button_Option.DisplayStyle = ToolStripItemDisplayStyle.Image;
            Button_Option.Image = Properties.Resources._10_off;
            Button_Option.Name = "Button_Option";
            Button_Option.Click += OpenDialog_Option;

            // ListViewPanel
            resources.ApplyResources(ListViewPanel, "ListViewPanel");
            ListViewPanel.BorderStyle = BorderStyle.FixedSingle;
            ListViewPanel.Name = "ListViewPanel";

            // ImageList
            ImageList.ImageStream = (ImageListStreamer)resources.GetObject("ImageList.ImageStream");
            ImageList.TransparentColor = Color.Transparent;
            ImageList.Images.SetKeyName(0, "ap.png");
            ImageList.Images.SetKeyName(1, "ap_off_32x32.png");
            ImageList.Images.SetKeyName(2, "rp_32x32.png");
            ImageList.Images.SetKeyName(3, "rp_off_32x32.png");

            // imageList1
            imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = Color.Transparent;
            imageList1.Images.SetKeyName(0, "ap.png");
            imageList1.Images.SetKeyName(1, "ap_off_32x32.png");
            imageList1.Images.SetKeyName(2, "rp_32x32.png");
            imageList1.Images.SetKeyName(3, "rp_off_32x32.png");

            // MainForm
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(ListViewPanel);
            this.Controls.Add(ToolBar);
            this.Controls.Add(StatusBar);
            this.Controls.Add(MenuBar);
            this.Name = "MainForm";
            this.FormClosing += MainForm_FormClosing;
            this.Load += MainForm_Load;
            MenuBar.ResumeLayout(false);
            MenuBar.PerformLayout();
            StatusBar.ResumeLayout(false);
            StatusBar.PerformLayout();
            Contextmenu.ResumeLayout(false);
            ToolBar.ResumeLayout(false);
            ToolBar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
