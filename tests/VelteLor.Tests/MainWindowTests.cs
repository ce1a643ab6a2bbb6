/*
 * Runs the main window of the program through the shared fixture. Menus, toolbar buttons and
 * dialogs are clicked by field name, and private members are reached by reflection through Invoke,
 * ProgramFixture.Get and Steps.Field. Most tests cover whole jobs against the three simulated
 * access points: search, views, sorting, CSV export, web page, options, window state, version,
 * exit and the reload question. Tests that change stored settings, environment variables or device
 * data put them back in finally through TestSettings, ResetDevices or ReloadAll. The Rule_ tests
 * build their own NodeListView or MainForm inside app.Do and check one rule each, and the last
 * test writes a log file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using VelteLor.Dialogs;
using VelteLor.MainFormItem;
using VelteLor.Settings;
using VelteLor.Utilities;
using Xunit;
using static VelteLor.Tests.Steps;

namespace VelteLor.Tests
{
    /// <summary>
    /// The main window's jobs, each driven through the window's own menus, buttons and dialogs
    /// against the stand-in's access points (ap-root 127.0.0.2, ap-bridge1 127.0.0.3, ap-bridge2
    /// 127.0.0.4).
    /// </summary>
    [Collection("program")]
    public class MainWindowTests
    {
        /// <summary>
        /// The fixture shared by the "program" collection; app.Main is the window that all the job
        /// tests drive.
        /// </summary>
        private readonly ProgramFixture app;
        public MainWindowTests(ProgramFixture app) { this.app = app; }

        /// <summary>
        /// Its length, 3, is the count of online nodes that ReloadAll waits for.
        /// </summary>
        private static readonly string[] AllHosts = { "ap-root", "ap-bridge1", "ap-bridge2" };

        // ---- helpers ---------------------------------------------------------------------

        private NodeListView ListView => app.Call(() => (NodeListView)ProgramFixture.Get(app.Main, "_nodeListView"));
        /// <summary>
        /// Read through app.Call like every other control read in this class.
        /// </summary>
        private TreeView TreeView => app.Call(() => (TreeView)ProgramFixture.Get(app.Main, "_topologyTreeView"));

        /// <summary>The list view's rows as the user sees them, column by column.</summary>
        private string[][] Rows() => app.Call(() =>
            ((NodeListView)ProgramFixture.Get(app.Main, "_nodeListView")).ItemList
                .Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray());

        /// <summary>
        /// Reads a status-strip label's text by its field name, for example "Status_Count".
        /// </summary>
        private string Status(string label) => app.Call(() => Field<ToolStripStatusLabel>(app.Main, label).Text);

        /// <summary>
        /// Runs an action on the UI thread without waiting for it (it may open a modal dialog);
        /// Wait() on the result rethrows what it threw.
        /// </summary>
        private Pending Begin(Action action)
        {
            var pending = new Pending();
            // BeginInvoke queues the action and returns at once, so the test thread stays free to
            // fill in or answer a modal dialog that the action opens.
            app.Main.BeginInvoke((Action)(() =>
            {
                // Done is set in finally, so Wait returns even when the action throws, and the
                // stored Error is rethrown there.
                try { action(); }
                catch (Exception e) { pending.Error = e; }
                finally { pending.Done.Set(); }
            }));
            return pending;
        }

        /// <summary>
        /// Connects a queued UI action to the test thread: the action sets Done when it ends and
        /// leaves any exception in Error.
        /// </summary>
        private sealed class Pending
        {
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
            /// <summary>
            /// Written before Done is set, so Wait sees it once Done is signalled.
            /// </summary>
            public Exception Error;
            public void Wait(int seconds = 60)
            {
                // The default of 60 becomes a 60000 ms wait; an action that has not ended by then
                // fails with a TimeoutException.
                if (!Done.Wait(seconds * 1000)) throw new TimeoutException("the UI action did not end in " + seconds + " s");
                if (Error != null) throw new Exception("the UI action failed", Error);
            }
        }

        /// <summary>
        /// True only when a form of that type is open and visible; a hidden instance does not
        /// count.
        /// </summary>
        private bool FormOpen<TForm>() where TForm : Form => app.Call(() => Application.OpenForms.OfType<TForm>().Any(f => f.Visible));

        /// <summary>
        /// Puts every simulated device back to its first state and reloads until all three are
        /// listed online. The fixture's two-second search is shorter than the program allows (5 s
        /// at least), and a reply handled late is then, rarely, missed; another reload finds it.
        /// </summary>
        private void ReloadAll()
        {
            app.ResetDevices();
            // Counts the nodes whose status is anything but Offline and compares that count with
            // the three hosts.
            ReloadUntil(() => app.Nodes.Count(n => n.Status != NodeStatus.Offline) == AllHosts.Length);
        }

        /// <summary>File &gt; Reload, again (three times at most) until the condition holds.</summary>
        private void ReloadUntil(Func<bool> condition)
        {
            // At most three reloads are made, stopping at the first one after which the condition
            // holds.
            for (int i = 0; i < 3; i++)
            {
                app.Reload();
                if (app.Call(condition)) return;
            }
            // The condition is checked once more after the loop, and a failure message lists each
            // node's host name and status.
            Assert.True(app.Call(condition), "after three reloads: " + string.Join(", ", app.Call(() => app.Nodes.Select(n => n.HostName + " " + n.Status).ToArray())));
        }

        /// <summary>Another MainForm on the UI thread, as a new start of the program would make.</summary>
        private MainForm OpenSecondWindow()
        {
            // The form is created and shown inside app.Call, which returns the new window to the
            // test.
            return app.Call(() =>
            {
                var form = new MainForm();
                form.Show();
                return form;
            });
        }

        private void CloseWindow(MainForm form)
        {
            // Closes only a form that is not disposed yet, so calling this after the window has
            // closed itself does nothing.
            app.Do(() => { if (!form.IsDisposed) form.Close(); });
            // Waits up to 30 s for the form to be disposed or hidden.
            app.WaitUntil(() => form.IsDisposed || !form.Visible, 30);
        }

        /// <summary>File &gt; Reload on a window other than the fixture's.</summary>
        private void Reload(MainForm form)
        {
            // The reload opens the search dialog; this waits for it to open and then for it to be
            // disposed, which marks the end of the search.
            app.Click(form, "Submenu_Reload");
            app.WaitDisposed(app.WaitForm<Dialog_SearchNode>());
        }

        /// <summary>Selects tree nodes by host name with the mouse, Ctrl held for more than one.</summary>
        private void SelectInTopology(params string[] hostNames)
        {
            app.Do(() =>
            {
                // Switches to the topology view first, because the selection is then read from the
                // tree; the two null arguments fill the handler's sender and event parameters.
                Invoke(app.Main, "Switch_TopologyView", null, null);
                TreeView tree = (TreeView)ProgramFixture.Get(app.Main, "_topologyTreeView");
                List<TreeNode> all = AllTreeNodes(tree.Nodes).ToList();
                bool first = true;
                foreach (string host in hostNames)
                {
                    // Tree texts have the form "host [mac]", so matching host plus " [" keeps a
                    // host name that is the start of a longer one from matching it.
                    TreeNode node = all.First(n => n.Text.StartsWith(host + " ["));
                    // Ctrl is pressed before every node after the first, so that each click adds
                    // to the selection instead of replacing it.
                    if (!first) Invoke(tree, "OnKeyDown", new KeyEventArgs(Keys.ControlKey | Keys.Control));
                    Invoke(tree, "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
                    first = false;
                }
                // Ctrl is released at the end even when only one node was clicked.
                Invoke(tree, "OnKeyUp", new KeyEventArgs(Keys.ControlKey));
            });
        }

        /// <summary>
        /// Walks the tree depth first, giving each node before its children.
        /// </summary>
        private static IEnumerable<TreeNode> AllTreeNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode c in AllTreeNodes(n.Nodes)) yield return c;
            }
        }

        /// <summary>Calls a method declared on the object's type or one of its base types.</summary>
        private static object Invoke(object owner, string method, params object[] args)
        {
            // Walks from the object's own type up through its base types with DeclaredOnly,
            // because GetMethod with NonPublic does not return private methods declared on a base
            // type.
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (m != null)
                {
                    try { return m.Invoke(owner, args); }
                    catch (TargetInvocationException e) { throw e.InnerException; }
                }
            }
            // Reached only when no type in the chain declares a method with that name.
            throw new MissingMethodException(owner.GetType().Name, method);
        }

        /// <summary>
        /// Joins the node's fields in the CSV column order, with no quoting; the CSV tests build
        /// their expected lines with it.
        /// </summary>
        private static string Line(NodeInfo n) => string.Join(",", n.HostName, n.MACAddr, n.IPAddr, n.CountryCode, n.DipSW, n.ParentMACAddr, n.HopCount, n.WDSGroup);

        // ---- search / reload -------------------------------------------------------------

        [Fact]
        public void Reload_ListsTheAccessPointsInBothViews()
        {
            // The shared window must still be open before the test reloads it.
            Assert.True(app.Call(() => app.Main.Visible));
            app.Reload();

            NodeInfo root = app.Node("ap-root"), bridge = app.Node("ap-bridge1");
            Assert.Equal("02:00:00:00:00:01", root.MACAddr.ToString());
            Assert.Equal("127.0.0.2", root.IPAddr.ToString());
            Assert.Equal(DeviceMode.AP, root.Mode);
            Assert.Equal(DeviceMode.Bridge, bridge.Mode);
            Assert.Equal(1, bridge.HopCount);
            Assert.Equal(root.MACAddr, bridge.ParentMACAddr);

            // The topology view shows the bridges under the root AP.
            TreeNodeCollection tree = app.Call(() => ((TreeView)ProgramFixture.Get(app.Main, "_topologyTreeView")).Nodes);
            // Single fails unless the tree has exactly one top-level node, the root AP.
            TreeNode top = app.Call(() => tree.Cast<TreeNode>().Single());
            Assert.Contains("ap-root", app.Call(() => top.Text));
            Assert.Contains("ap-bridge1", app.Call(() => top.Nodes[0].Text));
        }

        [Fact]
        public void Reload_ListsEachNodesFields_SilentNodesGoOffline_StatusBarCountsAndShowsTheSelection()
        {
            // The second ReloadAll comes just over a second after `before` is taken, so its reload
            // time must fall after it.
            ReloadAll();
            DateTime before = DateTime.Now;
            Thread.Sleep(1100);
            ReloadAll();

            // Every field of every node, in the list view's columns.
            string[][] rows = Rows().OrderBy(r => r[2]).ToArray();
            // The number column counts the rows as they are shown: 1, 2, 3.
            Assert.Equal(new[] { "1", "2", "3" }, Rows().Select(r => r[0]).ToArray());
            // Skip(1) drops the row number, so each expectation starts at the host name.
            Assert.Equal(new[] { "ap-root", "02:00:00:00:00:01", "127.0.0.2", "1.0.0.0", "AP", "0", "0 0 0 1" }, rows[0].Skip(1).ToArray());
            Assert.Equal(new[] { "ap-bridge1", "02:00:00:00:00:02", "127.0.0.3", "1.0.0.0", "Bridge", "1", "0 0 0 0" }, rows[1].Skip(1).ToArray());
            Assert.Equal(new[] { "ap-bridge2", "02:00:00:00:00:03", "127.0.0.4", "1.0.1.0", "Bridge", "2", "0 0 0 0" }, rows[2].Skip(1).ToArray());
            NodeInfo bridge2 = app.Node("ap-bridge2");
            Assert.Equal("JP", bridge2.CountryCode);
            Assert.Equal("Z", bridge2.WDSGroup);
            Assert.Equal("02:00:00:00:00:02", bridge2.ParentMACAddr.ToString());
            Assert.Equal(NodeStatus.None, bridge2.Status);

            // Status bar: the count of nodes, no selection, and the time of the reload.
            Assert.Equal("Nodes: 3", Status("Status_Count"));
            Assert.Equal("", Status("Status_MACAddr"));
            Assert.Equal("", Status("Status_IPAddr"));
            DateTime reloaded = app.Call(() => Field<DateTime>(app.Main, "_updateTime"));
            Assert.True(reloaded > before);
            // The label is "Reloaded: " followed by the stored reload time in its default text
            // form.
            Assert.Equal("Reloaded: " + reloaded, Status("Status_Datetime"));

            // One selected: its MAC and IP; two: only the count.
            app.Select("ap-bridge1");
            Assert.Equal("Selected: 1", Status("Status_Count"));
            Assert.Equal("02:00:00:00:00:02", Status("Status_MACAddr"));
            Assert.Equal("127.0.0.3", Status("Status_IPAddr"));
            // The labels are wide enough for what they show.
            foreach (string label in new[] { "Status_MACAddr", "Status_IPAddr", "Status_Datetime" })
            {
                // Each label must be at least as wide as its text measured in its own font, so
                // nothing is cut off.
                app.Do(() =>
                {
                    ToolStripStatusLabel l = Field<ToolStripStatusLabel>(app.Main, label);
                    Assert.True(TextRenderer.MeasureText(l.Text, l.Font).Width <= l.Width, label + " cuts \"" + l.Text + "\"");
                });
            }
            // With two rows selected the count switches to the selection and both address labels
            // are cleared.
            app.Select("ap-bridge1", "ap-root");
            Assert.Equal("Selected: 2", Status("Status_Count"));
            Assert.Equal("", Status("Status_MACAddr"));
            Assert.Equal("", Status("Status_IPAddr"));

            // ap-bridge2 stops answering: the next reload keeps it, offline.
            string devices = Path.Combine(Path.GetTempPath(), "landerex-devices-" + Guid.NewGuid().ToString("N") + ".txt");
            string original = Environment.GetEnvironmentVariable("LANDEREX_DEVICES");
            // Uses the list named by LANDEREX_DEVICES when that variable is set, and otherwise the
            // file beside the program's assembly.
            string source = original ?? Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "landerex-devices.txt");
            string text = File.ReadAllText(source);
            // Finds bridge2's MAC line with an ordinal search; LastIndexOf then searches back from
            // there to the "device" word that starts its entry, and only the text before that is
            // kept.
            int cut = text.IndexOf("mac 02:00:00:00:00:03", StringComparison.Ordinal);
            File.WriteAllText(devices, text.Substring(0, text.LastIndexOf("device", cut, StringComparison.Ordinal)));
            try
            {
                // The fixture then starts the devices from the trimmed list, in which ap-bridge2
                // no longer answers.
                Environment.SetEnvironmentVariable("LANDEREX_DEVICES", devices);
                app.ResetDevices();
                ReloadUntil(() => app.Nodes.Count(n => n.Status != NodeStatus.Offline) == 2);

                NodeInfo gone = app.Node("ap-bridge2");
                Assert.Equal(NodeStatus.Offline, gone.Status);
                Assert.Equal("02:00:00:00:00:03", gone.MACAddr.ToString());
                // An offline node keeps its MAC, but its IP is shown as 0.0.0.0.
                Assert.Equal("0.0.0.0", gone.IPAddr.ToString());
                string[] row = Rows().Single(r => r[1] == "ap-bridge2");
                // The offline row keeps its host name and MAC, has a hop count of 0, and leaves
                // the version, mode and DIP switch empty.
                Assert.Equal(new[] { "ap-bridge2", "02:00:00:00:00:03", "0.0.0.0", "", "", "0", "" }, row.Skip(1).ToArray());
                Assert.Equal(3, Rows().Length);
                // The topology shows it at the top level, beside the root AP, with the offline icon.
                TreeNode offline = app.Call(() => TreeView.Nodes.Cast<TreeNode>().Single(n => n.Text.StartsWith("ap-bridge2")));
                // Image index 3 is the offline icon; 627 then shows two top-level nodes, the root
                // AP and the offline bridge.
                Assert.Equal(3, app.Call(() => offline.ImageIndex));
                Assert.Equal(2, app.Call(() => TreeView.Nodes.Count));
                // Only the online nodes are counted, and an offline row selected enables nothing.
                Assert.Equal("Nodes: 2", Status("Status_Count"));
                app.Select("ap-bridge2");
                Assert.Equal("Nodes: 2", Status("Status_Count"));
                // Selecting only an offline row leaves Config disabled, and the count stays at the
                // two online nodes.
                Assert.False(app.Enabled(app.Main, "Button_Config"));
            }
            finally
            {
                // Setting the variable back to null removes it again when it was not set before
                // the test.
                Environment.SetEnvironmentVariable("LANDEREX_DEVICES", original);
                File.Delete(devices);
                ReloadAll();
            }
            Assert.Equal(NodeStatus.None, app.Node("ap-bridge2").Status);
            Assert.Equal("Nodes: 3", Status("Status_Count"));
        }

        // ---- views and selection ---------------------------------------------------------

        [Fact]
        public void Views_SwitchBetweenListAndTopology_SelectionEnablesTheCommands()
        {
            ReloadAll();
            // The view panel holds exactly one child, either the list view or the tree.
            Panel panel = app.Call(() => Field<Panel>(app.Main, "ListViewPanel"));

            // View > List view and the toolbar button show the list; View > Topology the tree.
            app.Click(app.Main, "Submenu_ListView");
            // Waits until the list view is the panel's only child.
            app.WaitUntil(() => panel.Controls.Count == 1 && panel.Controls[0] is NodeListView);
            Assert.True(app.Call(() => Field<ToolStripMenuItem>(app.Main, "Submenu_ListView").Checked));
            Assert.False(app.Call(() => Field<ToolStripMenuItem>(app.Main, "Submenu_Topology").Checked));
            app.Click(app.Main, "Button_Topology");
            // Checks that the shown control is a TreeView and not a ListView, so a list-based view
            // cannot pass as the tree.
            app.WaitUntil(() => panel.Controls.Count == 1 && panel.Controls[0] is TreeView && !(panel.Controls[0] is ListView));
            Assert.True(app.Call(() => Field<ToolStripMenuItem>(app.Main, "Submenu_Topology").Checked));
            Assert.Equal(ViewerState.TopologyView, app.Call(() => Field<ViewerState>(app.Main, "_viewerState")));
            app.Click(app.Main, "Button_ListView");
            app.WaitUntil(() => panel.Controls[0] is NodeListView);
            app.Click(app.Main, "Submenu_Topology");
            app.WaitUntil(() => !(panel.Controls[0] is NodeListView));

            // These commands are enabled for any selection of one or more nodes; the three
            // web-page commands in the next array only for exactly one node.
            string[] nodeCommands = { "Button_Config", "Button_WDS", "Button_Firmware", "Button_Initialize", "Button_Restart",
                "Context_Config", "Context_RebuildWDS", "Context_FWUpdate", "Context_FactoryDefault", "Context_Restart", "Menu_Settings" };
            string[] oneNodeCommands = { "Button_Webpage", "Submenu_Webpage", "Context_Webpage" };

            // "many" is the expected state of every node command and "one" that of every web-page
            // command; each assert names the command it checked.
            void Expect(bool many, bool one)
            {
                foreach (string c in nodeCommands) Assert.True(app.Enabled(app.Main, c) == many, c);
                foreach (string c in oneNodeCommands) Assert.True(app.Enabled(app.Main, c) == one, c);
            }

            // Nothing selected after a switch: every node command is off.
            Expect(false, false);

            // In the topology view: one node, then a second with Ctrl.
            SelectInTopology("ap-bridge1");
            Expect(true, true);
            // Get_SelectedNodes is private and is reached through Invoke.
            Assert.Equal(new[] { "ap-bridge1" }, app.Call(() => ((NodeInfo[])Invoke(app.Main, "Get_SelectedNodes")).Select(n => n.HostName).ToArray()));
            Assert.Equal("02:00:00:00:00:02", Status("Status_MACAddr"));
            SelectInTopology("ap-bridge1", "ap-bridge2");
            Expect(true, false);
            Assert.Equal("Selected: 2", Status("Status_Count"));

            // Switching drops the selection.
            app.Click(app.Main, "Button_ListView");
            app.WaitUntil(() => panel.Controls[0] is NodeListView);
            Expect(false, false);
            Assert.Equal("Nodes: 3", Status("Status_Count"));

            // In the list view: one row, several rows, none.
            app.Select("ap-root");
            Expect(true, true);
            app.Select("ap-root", "ap-bridge2");
            Expect(true, false);
            // The host names are sorted ordinally before comparing, because the order of the
            // selection is not under test.
            Assert.Equal(new[] { "ap-bridge2", "ap-root" }, app.Call(() => ((NodeInfo[])Invoke(app.Main, "Get_SelectedNodes")).Select(n => n.HostName).OrderBy(h => h, StringComparer.Ordinal).ToArray()));
            // Clearing the selection directly on the list view disables the node commands again.
            app.Do(() => ListView.SelectedIndices.Clear());
            Expect(false, false);
            // The CSV export needs a node list, not a selection.
            Assert.True(app.Enabled(app.Main, "outputToCSVToolStripMenuItem"));
            Assert.True(app.Enabled(app.Main, "Context_OutputToCSV"));
        }

        // ---- sorting ---------------------------------------------------------------------

        [Fact]
        public void ColumnHeader_SortsTheList_AndSetsTheHeaderMarkerThroughTheUser32StandIn()
        {
            ReloadAll();
            // Select is called with no host names before the headers are clicked.
            app.Select();
            NodeListView view = ListView;
            Assert.True(app.Call(() => view.IsHandleCreated));
            // SetSortMarker only sends its messages on a created handle and an OS major version of 5 or more.
            Assert.True(Environment.OSVersion.Version.Major >= 5);

            // A click on the host name header: ascending, then descending; numbers follow the rows.
            app.Do(() => Invoke(view, "OnColumnClick", new ColumnClickEventArgs((int)CW_No.CW_HostName)));
            Assert.Equal(new[] { "ap-bridge1", "ap-bridge2", "ap-root" }, Rows().Select(r => r[1]).ToArray());
            Assert.Equal(new[] { "1", "2", "3" }, Rows().Select(r => r[0]).ToArray());
            app.Do(() => Invoke(view, "OnColumnClick", new ColumnClickEventArgs((int)CW_No.CW_HostName)));
            Assert.Equal(new[] { "ap-root", "ap-bridge2", "ap-bridge1" }, Rows().Select(r => r[1]).ToArray());
            Assert.Equal(new[] { "1", "2", "3" }, Rows().Select(r => r[0]).ToArray());

            // The rows drawn by the control follow the sorted list.
            Assert.Equal("ap-root", app.Call(() => view.Items[0].SubItems[1].Text));

            // The number column does not sort.
            app.Do(() => Invoke(view, "OnColumnClick", new ColumnClickEventArgs((int)CW_No.CW_No)));
            Assert.Equal(new[] { "ap-root", "ap-bridge2", "ap-bridge1" }, Rows().Select(r => r[1]).ToArray());

            // By IP address: ascending.
            app.Do(() => Invoke(view, "OnColumnClick", new ColumnClickEventArgs((int)CW_No.CW_IPAddr)));
            Assert.Equal(new[] { "127.0.0.2", "127.0.0.3", "127.0.0.4" }, Rows().Select(r => r[3]).ToArray());

            // The header marker went through SendMessage/SendMessageW of the stand-in library,
            // loaded through the dllmap of VelteLor.exe.config.
            app.Do(() => view.SetSortMarker((int)CW_No.CW_MACAddr));
            // /proc/self/maps lists the shared libraries mapped into this process, so the
            // library's name appears there only once it has been loaded.
            Assert.Contains("libuser32stub.so", File.ReadAllText("/proc/self/maps"));
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "VelteLor.exe.config")));

            // Selecting by the sorted rows still finds the right nodes.
            app.Do(() => { view.SelectedIndices.Clear(); view.Items[0].Selected = true; });
            Assert.Equal("127.0.0.2", Status("Status_IPAddr"));
        }

        // ---- CSV export ------------------------------------------------------------------

        /// <summary>
        /// Fills Mono's save dialog (a managed form) with the file name and presses its Save button.
        /// </summary>
        private void SaveAs(string path)
        {
            // Waits for the open form whose type is named DialogForm.
            Form dialog = app.WaitOpenForm("DialogForm");
            app.Do(() =>
            {
                List<Control> controls = AllControls(dialog).ToList();
                // The file-name box is the editable drop-down whose type is exactly ComboBox, not
                // a subclass of it.
                ComboBox name = controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                name.Text = path;
                // The Save button is found by its text with the '&' mnemonic marker removed.
                Button save = controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "Save");
                save.PerformClick();
            });
        }

        /// <summary>
        /// Gives every control below the parent, depth first, each one before its children.
        /// </summary>
        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in AllControls(c)) yield return d;
            }
        }

        [Fact]
        public void OutputToCsv_WritesTheHeaderAndOneLinePerNodeInListOrder()
        {
            ReloadAll();
            app.Select();
            // Show the list sorted by host name, descending.
            NodeListView view = ListView;
            // The shared view may already be sorted, so one click may give either order; a second
            // click is made only when ap-root is not first.
            app.Do(() => Invoke(view, "OnColumnClick", new ColumnClickEventArgs((int)CW_No.CW_HostName)));
            if (Rows()[0][1] != "ap-root") app.Do(() => Invoke(view, "OnColumnClick", new ColumnClickEventArgs((int)CW_No.CW_HostName)));
            string[] order = Rows().Select(r => r[1]).ToArray();
            Assert.Equal(new[] { "ap-root", "ap-bridge2", "ap-bridge1" }, order);

            // A unique file name under the temp folder; finally deletes it whatever happens.
            string file = Path.Combine(Path.GetTempPath(), "nodes-" + Guid.NewGuid().ToString("N") + ".csv");
            try
            {
                app.Click(app.Main, "outputToCSVToolStripMenuItem");
                SaveAs(file);
                // Waits up to 30 s until the file exists and no save dialog is still visible.
                app.WaitUntil(() => File.Exists(file) && !Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "DialogForm" && f.Visible), 30);
                Thread.Sleep(200);
                string[] lines = File.ReadAllLines(file, Encoding.UTF8);
                Assert.Equal(Properties.Resources.CSVHeader, lines[0]);
                // Also pins the header resource's exact text.
                Assert.Equal("Host name,MAC address,IP address,Country code,DIP switch,Parent MAC address,Hop count,WDS group", lines[0]);
                // There is one line per row, in the order the list shows, each built the same way
                // as Line.
                Assert.Equal(order.Select(h => Line(app.Node(h))).ToArray(), lines.Skip(1).ToArray());
                // lines[3] is the third data line, ap-bridge1, which comes last in descending
                // order.
                Assert.Equal("ap-bridge1,02:00:00:00:00:02,127.0.0.3,JP,0 0 0 0,02:00:00:00:00:01,1,Z", lines[3]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        // ---- web page --------------------------------------------------------------------

        [Fact]
        public void WebPage_HandsTheNodesUrlToTheDesktop()
        {
            ReloadAll();
            // A private folder holds a shell script named xdg-open that appends its first argument
            // to opened.txt; chmod makes the script executable.
            string dir = Path.Combine(Path.GetTempPath(), "xdg-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string record = Path.Combine(dir, "opened.txt");
            string script = Path.Combine(dir, "xdg-open");
            File.WriteAllText(script, "#!/bin/sh\nprintf '%s\\n' \"$1\" >> '" + record + "'\n");
            Process.Start("chmod", "+x " + script).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            try
            {
                // The folder goes first on PATH, so a program looked up by that name runs the
                // script instead.
                Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
                app.Select("ap-bridge1");
                Assert.True(app.Enabled(app.Main, "Button_Webpage"));
                app.Click(app.Main, "Button_Webpage");
                // Waits up to 30 s for the script to record an argument.
                app.WaitUntil(() => File.Exists(record) && File.ReadAllText(record).Length > 0, 30);
                // The address is the node's IP followed by the Web_StringType resource; the next
                // assert pins that resource's value as well.
                Assert.Equal("http://127.0.0.3/" + Properties.Resources.Web_StringType + "/", File.ReadAllLines(record).Single());
                Assert.Equal("http://127.0.0.3/en/", File.ReadAllLines(record).Single());

                // The same from the Settings menu, for another node.
                app.Select("ap-root");
                app.Click(app.Main, "Submenu_Webpage");
                // The second command appends a second line, for ap-root.
                app.WaitUntil(() => File.ReadAllLines(record).Length == 2, 30);
                Assert.Equal("http://127.0.0.2/en/", File.ReadAllLines(record)[1]);
            }
            finally
            {
                // PATH is restored before the folder is deleted.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(dir, true);
            }
        }

        // ---- options ---------------------------------------------------------------------

        [Fact]
        public void Option_SearchTimeoutReloadAndPassword_AreSavedReadBackAndUsed()
        {
            // The dialog's time-out box takes 5 to 60 s.
            app.WriteSettings(s => s.Timeout = 5);
            try
            {
                ReloadAll();
                app.Click(app.Main, "Submenu_Option");
                Dialog_Option d = app.WaitForm<Dialog_Option>();
                // Reads a dialog control by field name, as in Steps.Field.
                T Control<T>(string name) => Field<T>(d, name);

                // The stored options are shown.
                app.Do(() =>
                {
                    Assert.True(Control<CheckBox>("Check_BroadCast").Checked);
                    Assert.False(Control<CheckBox>("Check_SearchAddress").Checked);
                    Assert.Equal(5m, Control<NumericUpDown>("Numeric_Timeout").Value);
                    Assert.True(Control<CheckBox>("Check_Confirm").Checked);          // no question after a command
                    Assert.True(Control<RadioButton>("Radio_ReloadDisable").Checked); // and no reload
                    Assert.True(Control<CheckBox>("Check_UsingDefaultPassword").Checked);
                    Assert.Equal(ProgramFixture.Password, Control<TextBox>("Text_DefaultPassword").Text);
                    // Apply stays disabled until something has changed.
                    Assert.False(Control<Button>("Button_Apply").Enabled);
                });

                // Neither broadcast nor an address list: refused with a message, nothing saved.
                app.Do(() => { Control<CheckBox>("Check_BroadCast").Checked = false; });
                app.Click(d, "Button_Apply");
                Form message = app.WaitMessageBox();
                // The message box's text is read from its private msgbox_text field.
                Assert.Equal(Properties.Resources.Msg_DeviceSearch_CheckError, app.Call(() => (string)ProgramFixture.Get(message, "msgbox_text")));
                app.Do(() => message.Close());
                app.WaitClosed(message);
                // The stored settings still have broadcast on, so nothing was saved.
                Assert.True(RegistryManager.Load_AppSettings().UseBroadcast);

                // Search only 127.0.0.3 for 6 s (on the Search page), ask after each command, and a
                // new default password (on the General page).
                app.Do(() =>
                {
                    Control<TabControl>("OptionTab").SelectedIndex = 1;
                    Control<CheckBox>("Check_SearchAddress").Checked = true;
                    Control<TextBox>("Text_IP1").Text = "127";
                    Control<TextBox>("Text_IP2").Text = "0";
                    Control<TextBox>("Text_IP3").Text = "0";
                    Control<TextBox>("Text_IP4").Text = "3";
                    // Add is enabled once all four boxes hold a valid address; after adding, the
                    // list holds the address and the boxes are cleared.
                    Assert.True(Control<Button>("Button_Add").Enabled);
                    Control<Button>("Button_Add").PerformClick();
                    Assert.Equal(new[] { "127.0.0.3" }, Control<ListView>("List_Address").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
                    Assert.Equal("", Control<TextBox>("Text_IP1").Text);
                    // A broadcast address cannot be added.
                    Control<TextBox>("Text_IP1").Text = "255"; Control<TextBox>("Text_IP2").Text = "255";
                    Control<TextBox>("Text_IP3").Text = "255"; Control<TextBox>("Text_IP4").Text = "255";
                    Assert.False(Control<Button>("Button_Add").Enabled);
                    Control<NumericUpDown>("Numeric_Timeout").Value = 6;
                    Control<TabControl>("OptionTab").SelectedIndex = 0;
                    Assert.Equal(0, Control<TabControl>("OptionTab").SelectedIndex);
                    // Unticking Check_Confirm turns the question after a command on, so the stored
                    // ReloadConfirm becomes true below.
                    Control<CheckBox>("Check_Confirm").Checked = false;
                    Control<RadioButton>("Radio_ReloadEnable").Checked = true;
                    Control<TextBox>("Text_DefaultPassword").Text = "other1";
                    // After these changes Apply is enabled.
                    Assert.True(Control<Button>("Button_Apply").Enabled);
                });
                app.Click(d, "Button_OK");
                // The window reads the options again after the dialog returns.
                app.WaitDisposed(d);

                AppSettings saved = RegistryManager.Load_AppSettings();
                Assert.False(saved.UseBroadcast);
                Assert.True(saved.SearchAddress);
                Assert.Equal(new uint[] { 0x7F000003 }, saved.IPAddressList);
                Assert.Equal(6, saved.Timeout);
                Assert.True(saved.ReloadConfirm);
                Assert.True(saved.AutoReload);
                // UseDefaultPassword is unchanged, and DefaultPassword holds the new text.
                Assert.True(saved.UseDefaultPassword);
                Assert.Equal("other1", saved.DefaultPassword);
                // The window took them over at once.
                AppSettings used = app.Call(() => Field<AppSettings>(app.Main, "_mySettings"));
                Assert.Equal(6, used.Timeout);
                Assert.False(used.UseBroadcast);
                Assert.Equal("other1", used.DefaultPassword);

                // Opened again, the dialog reads them back; Cancel keeps them.
                app.Click(app.Main, "Button_Option");
                d = app.WaitForm<Dialog_Option>();
                app.Do(() =>
                {
                    Assert.False(Control<CheckBox>("Check_BroadCast").Checked);
                    Assert.True(Control<CheckBox>("Check_SearchAddress").Checked);
                    Assert.Equal(new[] { "127.0.0.3" }, Control<ListView>("List_Address").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
                    Assert.Equal(6m, Control<NumericUpDown>("Numeric_Timeout").Value);
                    Assert.False(Control<CheckBox>("Check_Confirm").Checked);
                    Assert.True(Control<RadioButton>("Radio_ReloadEnable").Checked);
                    Assert.Equal("other1", Control<TextBox>("Text_DefaultPassword").Text);
                    // Changed to 30 and then cancelled, so the stored value must stay at 6.
                    Control<NumericUpDown>("Numeric_Timeout").Value = 30;
                });
                app.Click(d, "Button_Cancel");
                app.WaitClosed(d);
                Assert.Equal(6, RegistryManager.Load_AppSettings().Timeout);

                // A search by the address list finds only that device; the others are kept offline.
                var watch = Stopwatch.StartNew();
                app.Reload();
                Assert.True(watch.Elapsed.TotalSeconds >= 6, "the search lasted " + watch.Elapsed);
                Assert.Equal(new[] { "ap-bridge1" }, app.Call(() => app.Nodes.Where(n => n.Status != NodeStatus.Offline).Select(n => n.HostName).ToArray()));
                Assert.Equal("Nodes: 1", Status("Status_Count"));
            }
            finally
            {
                // TestSettings puts the fixture's options back before the devices are reloaded.
                app.TestSettings();
                ReloadAll();
            }
        }

        // ---- window state ----------------------------------------------------------------

        [Fact]
        public void WindowPositionSizeAndColumnWidths_AreKeptBetweenRuns()
        {
            MainForm second = OpenSecondWindow();
            try
            {
                // Column widths are followed from the first reload on.
                Reload(second);
                app.Do(() =>
                {
                    second.Location = new System.Drawing.Point(123, 77);
                    second.Size = new System.Drawing.Size(900, 650);
                    NodeListView list = Field<NodeListView>(second, "_nodeListView");
                    list.Columns[(int)CW_No.CW_HostName].Width = 150;
                    list.Columns[(int)CW_No.CW_IPAddr].Width = 111;
                });
            }
            finally
            {
                CloseWindow(second);
            }

            // The window was closed above, and the stored position, size and widths now hold what
            // was set on it.
            WindowSettings stored = RegistryManager.Load_WindowSettings();
            Assert.Equal(new System.Drawing.Point(123, 77), stored.WindowLocation);
            Assert.Equal(new System.Drawing.Size(900, 650), stored.WindowSize);
            Assert.Equal(150, stored.CW_HostName);
            Assert.Equal(111, stored.CW_IPAddr);

            // A new window reads the stored settings when it is created.
            MainForm third = OpenSecondWindow();
            try
            {
                app.Do(() =>
                {
                    Assert.Equal(new System.Drawing.Point(123, 77), third.Location);
                    Assert.Equal(new System.Drawing.Size(900, 650), third.Size);
                    NodeListView list = Field<NodeListView>(third, "_nodeListView");
                    Assert.Equal(150, list.Columns[(int)CW_No.CW_HostName].Width);
                    Assert.Equal(111, list.Columns[(int)CW_No.CW_IPAddr].Width);
                    // An untouched column gets its stored width.
                    Assert.Equal(stored.CW_MACAddr, list.Columns[(int)CW_No.CW_MACAddr].Width);
                    // The view's CW_HostName property holds the same width as the column.
                    Assert.Equal(150, list.CW_HostName);
                });
            }
            finally
            {
                CloseWindow(third);
            }
        }

        // ---- version and exit ------------------------------------------------------------

        [Fact]
        public void Version_ShowsTheToolNameAndVersion_OkCloses()
        {
            app.Click(app.Main, "Submenu_Version");
            Dialog_VersionInfo d = app.WaitForm<Dialog_VersionInfo>();
            Version version = typeof(MainForm).Assembly.GetName().Version;
            app.Do(() =>
            {
                Assert.Equal(Properties.Resources.VersionInfo_Title, d.Text);
                Assert.Equal("AP-415AN Setup Tool", Field<Label>(d, "Label_ToolName").Text);
                Assert.Equal("Version " + version.ToString(3), Field<Label>(d, "Label_Version").Text);
                Assert.True(Field<Label>(d, "Label_ToolName").Visible);
            });
            // The Version menu item's text comes from its resource.
            Assert.Equal(Properties.Resources.MainForm_VersionInfo_Garlatix, app.Call(() => Field<ToolStripMenuItem>(app.Main, "Submenu_Version").Text));
            app.Click(d, "Button_OK");
            app.WaitClosed(d);
            // The main window stays open after the dialog closes.
            Assert.True(app.Call(() => app.Main.Visible));
        }

        [Fact]
        public void Exit_ClosesTheWindow()
        {
            MainForm second = OpenSecondWindow();
            try
            {
                Assert.True(app.Call(() => second.Visible));
                // Exit on the second window disposes only that window; the main window must still
                // be visible afterwards.
                app.Click(second, "Submenu_Exit");
                app.WaitUntil(() => second.IsDisposed, 30);
            }
            finally
            {
                // After Exit the form is already disposed, so CloseWindow does nothing here unless
                // the test failed first.
                CloseWindow(second);
            }
            Assert.True(app.Call(() => app.Main.Visible));
        }

        // ---- the reload question ---------------------------------------------------------

        private DateTime Reloaded(MainForm form) => app.Call(() => Field<DateTime>(form, "_updateTime"));

        /// <summary>Runs OpenDialog_AutoReload as a command's end does and answers the question.</summary>
        private Pending AskAndAnswer(string button, bool neverAgain)
        {
            // Queued with Begin because the question dialog is modal and would otherwise hold the
            // test thread.
            Pending done = Begin(() => Invoke(app.Main, "OpenDialog_AutoReload"));
            Dialog_ReloadCheck d = app.WaitForm<Dialog_ReloadCheck>();
            // Sets the "never confirm" box before answering, so the answer is stored when it is
            // ticked.
            app.Do(() => Field<CheckBox>(d, "Check_NeverConfirm").Checked = neverAgain);
            app.Click(d, button);
            app.WaitClosed(d);
            return done;
        }

        /// <summary>Waits for the reload's search dialog to open and close; false if none opens.</summary>
        private bool SearchRuns(int seconds = 3)
        {
            // Polls every 50 ms until the deadline, and returns true only after a search dialog
            // has opened and then been disposed.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                Dialog_SearchNode search = app.Call(() => Application.OpenForms.OfType<Dialog_SearchNode>().FirstOrDefault());
                if (search != null)
                {
                    app.WaitDisposed(search);
                    return true;
                }
                Thread.Sleep(50);
            }
            return false;
        }

        [Fact]
        public void ReloadQuestion_YesReloads_NoDoesNot()
        {
            // The question is asked after a command, and no reload happens without one.
            app.WriteSettings(s => { s.ReloadConfirm = true; s.AutoReload = false; });
            try
            {
                app.Reload();
                DateTime first = Reloaded(app.Main);
                // The pause of just over a second puts the next reload time clearly after `first`.
                Thread.Sleep(1100);

                // Yes starts a search, and the reload time moves on.
                Pending done = AskAndAnswer("Button_Yes", false);
                Assert.True(SearchRuns());
                done.Wait();
                Assert.True(Reloaded(app.Main) > first);

                DateTime second = Reloaded(app.Main);
                // No leaves the reload time unchanged, and no search opens within 2 s.
                done = AskAndAnswer("Button_No", false);
                done.Wait();
                Assert.False(SearchRuns(2));
                Assert.Equal(second, Reloaded(app.Main));

                // Without "do not ask again" the question stays on.
                AppSettings stored = RegistryManager.Load_AppSettings();
                Assert.True(stored.ReloadConfirm);
                Assert.False(stored.AutoReload);
            }
            finally
            {
                app.TestSettings();
            }
        }

        [Fact]
        public void ReloadQuestion_DoNotAskAgain_StoresTheAnswer_ForThisAndTheNextStart()
        {
            try
            {
                // "Do not ask again" with No: no question and no reload from now on.
                app.WriteSettings(s => { s.ReloadConfirm = true; s.AutoReload = true; });
                app.Reload();
                DateTime before = Reloaded(app.Main);
                // No with "never confirm" ticked stores the question as off and automatic reload
                // as off, both in the registry and in the window's own settings.
                AskAndAnswer("Button_No", true).Wait();
                Assert.False(SearchRuns(2));
                AppSettings stored = RegistryManager.Load_AppSettings();
                Assert.False(stored.ReloadConfirm);
                Assert.False(stored.AutoReload);
                Assert.False(app.Call(() => Field<AppSettings>(app.Main, "_mySettings").ReloadConfirm));
                // Without the question, OpenDialog_AutoReload neither asks nor reloads, so the
                // reload time stays at `before`.
                Pending done = Begin(() => Invoke(app.Main, "OpenDialog_AutoReload"));
                done.Wait();
                Assert.False(FormOpen<Dialog_ReloadCheck>());
                Assert.False(SearchRuns(1));
                Assert.Equal(before, Reloaded(app.Main));

                MainForm restarted = OpenSecondWindow();
                try
                {
                    // Run synchronously with app.Do, since no dialog is expected; the new window
                    // was never reloaded, so its time stays at default(DateTime).
                    app.Do(() => Invoke(restarted, "OpenDialog_AutoReload"));
                    Assert.False(FormOpen<Dialog_ReloadCheck>());
                    Assert.Equal(default(DateTime), Reloaded(restarted));
                }
                finally { CloseWindow(restarted); }

                // "Do not ask again" with Yes: reload now, and from then on without a question.
                app.WriteSettings(s => { s.ReloadConfirm = true; s.AutoReload = false; });
                before = Reloaded(app.Main);
                Thread.Sleep(1100);
                // Yes with "never confirm" ticked reloads now and stores automatic reload as on.
                done = AskAndAnswer("Button_Yes", true);
                Assert.True(SearchRuns());
                done.Wait();
                Assert.True(Reloaded(app.Main) > before);
                stored = RegistryManager.Load_AppSettings();
                Assert.False(stored.ReloadConfirm);
                Assert.True(stored.AutoReload);

                restarted = OpenSecondWindow();
                try
                {
                    // A new window now reloads without asking and fills its own node list.
                    done = Begin(() => Invoke(restarted, "OpenDialog_AutoReload"));
                    Assert.True(SearchRuns());
                    done.Wait();
                    Assert.False(FormOpen<Dialog_ReloadCheck>());
                    Assert.NotEqual(default(DateTime), Reloaded(restarted));
                    Assert.NotEmpty(app.Call(() => ((List<NodeInfo>)ProgramFixture.Get(restarted, "_nodeInfoList")).ToArray()));
                }
                finally { CloseWindow(restarted); }
            }
            finally
            {
                // TestSettings restores the fixture's options even when an assert failed.
                app.TestSettings();
            }
        }

        // ---- the rules these jobs rest on ------------------------------------------------

        private static NodeInfo NewNode(string host, string mac, string ip, int hop = 1, DeviceMode mode = DeviceMode.Bridge, NodeStatus status = NodeStatus.None)
        {
            // Builds an online Bridge node with fixed version, DIP switch, country code, WDS group
            // and parent MAC; the arguments set the host, MAC, IP, hop count, mode and status.
            return new NodeInfo
            {
                HostName = host, MACAddr = new MacAddress(mac), IPAddr = IPAddressV4.Parse(ip), HopCount = hop, Mode = mode,
                Version = "1.0.0.0", DipSW = "0 0 0 0", CountryCode = "JP", WDSGroup = "Z", Status = status,
                ParentMACAddr = new MacAddress("02:00:00:00:00:01"),
            };
        }

        /// <summary>
        /// The same row texts as Rows, read from a view that a test built itself.
        /// </summary>
        private static string[][] RowsOf(NodeListView view) =>
            view.ItemList.Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray();

        [Fact]
        public void Rule_ListRows_NumberedInOrder_OfflineRowsHaveNoMode_SortIsByTextAndKeepsNumbers()
        {
            app.Do(() =>
            {
                // A NodeListView of its own, not placed on any form, so the shared window is left
                // alone.
                using (var view = new NodeListView())
                {
                    // A header click before the first reload sorts nothing.
                    Invoke(view, "OnColumnClick", new ColumnClickEventArgs((int)CW_No.CW_HostName));
                    // ItemList stays null until the first Reload.
                    Assert.Null(view.ItemList);

                    var nodes = new List<NodeInfo>
                    {
                        NewNode("b", "02:00:00:00:00:0A", "127.0.0.10", hop: 9),
                        NewNode("a", "02:00:00:00:00:0B", "127.0.0.9", hop: 10, mode: DeviceMode.AP),
                        NewNode("c", "02:00:00:00:00:0C", "0.0.0.0", hop: 0, status: NodeStatus.Offline),
                    };
                    // The list is virtual: VirtualListSize equals the node count, 3.
                    view.Reload(nodes);
                    Assert.Equal(3, view.VirtualListSize);
                    string[][] rows = RowsOf(view);
                    // The first row is numbered 1 and shows the nodes' fields in column order.
                    Assert.Equal(new[] { "1", "b", "02:00:00:00:00:0A", "127.0.0.10", "1.0.0.0", "Bridge", "9", "0 0 0 0" }, rows[0]);
                    Assert.Equal("AP", rows[1][5]);
                    // The offline node's mode column is empty, while the AP row shows "AP".
                    Assert.Equal("", rows[2][5]);

                    // Sorting compares the texts: hop "10" comes before "9", "127.0.0.10" before "127.0.0.9".
                    Invoke(view, "ColumnSort", (int)CW_No.CW_HopCount);
                    // Ascending by text gives "0" < "10" < "9"; the second sort reverses this, and
                    // both times the rows are renumbered 1 to 3.
                    Assert.Equal(new[] { "0", "10", "9" }, RowsOf(view).Select(r => r[6]).ToArray());
                    Assert.Equal(new[] { "1", "2", "3" }, RowsOf(view).Select(r => r[0]).ToArray());
                    Invoke(view, "ColumnSort", (int)CW_No.CW_HopCount);
                    Assert.Equal(new[] { "9", "10", "0" }, RowsOf(view).Select(r => r[6]).ToArray());
                    Assert.Equal(new[] { "1", "2", "3" }, RowsOf(view).Select(r => r[0]).ToArray());

                    // An empty list sorts to nothing and does not fail.
                    view.Reload(new List<NodeInfo>());
                    Invoke(view, "ColumnSort", (int)CW_No.CW_HostName);
                    Assert.Empty(view.ItemList);
                }
            });
        }

        [Fact]
        public void Rule_RowIcon_DrawnInTheFirstColumnOnly_CentredInTheRow()
        {
            app.Do(() =>
            {
                using (var view = new NodeListView())
                using (var images = new ImageList { ImageSize = new System.Drawing.Size(16, 16) })
                using (var icon = new System.Drawing.Bitmap(16, 16))
                using (var canvas = new System.Drawing.Bitmap(200, 20))
                {
                    // A solid red 16 × 16 icon, so its drawn pixels can be found by colour alone.
                    using (var g = System.Drawing.Graphics.FromImage(icon)) g.Clear(System.Drawing.Color.Red);
                    images.Images.Add(icon);
                    view.SmallImageList = images;
                    var item = new ListViewItem(new[] { "1", "ap-root" }) { ImageIndex = 0 };
                    using (var g = System.Drawing.Graphics.FromImage(canvas))
                    {
                        g.Clear(System.Drawing.Color.White);
                        for (int column = 0; column < 2; column++)
                        {
                            // Column c is drawn into a 100-pixel cell starting at x = c × 100, 20
                            // pixels high.
                            var bounds = new System.Drawing.Rectangle(column * 100, 0, 100, 20);
                            Invoke(view, "OnDrawSubItem", new DrawListViewSubItemEventArgs(g, bounds, item, item.SubItems[column], 0, column,
                                view.Columns[column], ListViewItemStates.Default));
                        }
                    }
                    // Counts a pixel as red when red is above 200 and green and blue are below 60.
                    bool Red(int x, int y) { var c = canvas.GetPixel(x, y); return c.R > 200 && c.G < 60 && c.B < 60; }
                    // A 16-pixel icon in a 20-pixel row: rows 2 to 17.
                    Assert.True(Red(8, 2) && Red(8, 17));
                    Assert.False(Red(8, 1) || Red(8, 18));
                    // No red is drawn in the second column's first 20 pixels at mid-height.
                    Assert.DoesNotContain(Enumerable.Range(100, 20), x => Red(x, 10));
                }
            });
        }

        [Fact]
        public void Rule_ColumnWidths_StoredNegativeMeansDefault_ResizesAreKeptFromTheFirstReloadOn()
        {
            app.Do(() =>
            {
                using (var view = new NodeListView { Width = 1000 })
                {
                    // A stored width of −1 stands for the default width of that column.
                    var stored = new WindowSettings { CW_HostName = 200, CW_IPAddr = -1 };
                    view.Set_ColumnWidthFromSettings(stored);
                    Assert.Equal(200, view.Columns[(int)CW_No.CW_HostName].Width);
                    // The view's CW_ properties follow the applied column widths.
                    Assert.Equal(200, view.CW_HostName);
                    Assert.Equal(150, view.Columns[(int)CW_No.CW_IPAddr].Width);  // 15 % of the list's width
                    // The number column was not stored, so it gets 4 % of 1000, which is 40.
                    Assert.Equal(40, view.CW_No);                                    // 4 %

                    // Before the first reload a resize is not followed; after it, it is.
                    view.Columns[(int)CW_No.CW_MACAddr].Width = 99;
                    // Before the first Reload a resize to 99 is not followed, and the property
                    // stays at its earlier 200.
                    Assert.Equal(200, view.CW_MACAddr);
                    view.Reload(new List<NodeInfo>());
                    view.Columns[(int)CW_No.CW_MACAddr].Width = 98;
                    Assert.Equal(98, view.CW_MACAddr);
                }
            });
        }

        [Fact]
        public void Rule_StatusBar_CountsOnlineNodes_TimeOnlyAfterAReload_CsvOnlyWithNodes()
        {
            app.Do(() =>
            {
                // A MainForm that is never shown; only its fields and private methods are used.
                using (var form = new MainForm())
                {
                    ToolStripStatusLabel StatusLabel(string name) => Field<ToolStripStatusLabel>(form, name);
                    // A new window: nothing to count, no reload time, no CSV export.
                    Assert.Equal("", StatusLabel("Status_Count").Text);
                    Assert.Equal("", StatusLabel("Status_Datetime").Text);
                    Assert.False(Field<ToolStripMenuItem>(form, "outputToCSVToolStripMenuItem").Enabled);
                    Assert.False(Field<ToolStripMenuItem>(form, "Context_OutputToCSV").Enabled);

                    // _nodeInfoList is filled directly with two online nodes and one offline node,
                    // and no reload is run.
                    var nodes = Field<List<NodeInfo>>(form, "_nodeInfoList");
                    nodes.Add(NewNode("a", "02:00:00:00:00:0A", "127.0.0.10"));
                    nodes.Add(NewNode("b", "02:00:00:00:00:0B", "127.0.0.11"));
                    nodes.Add(NewNode("c", "02:00:00:00:00:0C", "0.0.0.0", status: NodeStatus.Offline));
                    Invoke(form, "ReloadStatusBar", new object[] { new NodeInfo[0] });
                    // With nothing selected, the count uses the StatusBar_NodeCount format with
                    // the 2 online nodes.
                    Assert.Equal(string.Format(Properties.Resources.StatusBar_NodeCount, 2), StatusLabel("Status_Count").Text);
                    // _updateTime still holds its default, so no reload time is shown.
                    Assert.Equal("", StatusLabel("Status_Datetime").Text);

                    var time = new DateTime(2024, 1, 2, 3, 4, 5);
                    // _updateTime is private, so it is set through reflection.
                    typeof(MainForm).GetField("_updateTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, time);
                    Invoke(form, "ReloadStatusBar", new object[] { new NodeInfo[0] });
                    Assert.Equal(string.Format(Properties.Resources.StatusBar_ReloadTime, time.ToString()), StatusLabel("Status_Datetime").Text);

                    // With every node offline there is nothing to count.
                    foreach (NodeInfo n in nodes) n.Status = NodeStatus.Offline;
                    Invoke(form, "ReloadStatusBar", new object[] { new NodeInfo[0] });
                    // Once every node is offline the count label is empty.
                    Assert.Equal("", StatusLabel("Status_Count").Text);

                    // CSV export is enabled because the list holds nodes, even though all three
                    // are offline now.
                    Invoke(form, "Set_CSVMenuStatus");
                    Assert.True(Field<ToolStripMenuItem>(form, "outputToCSVToolStripMenuItem").Enabled);
                }
            });
        }

        [Fact]
        public void Rule_TopologySelection_ReadsTheMacInBrackets_SkipsPlaceholdersAndOfflineNodes()
        {
            app.Do(() =>
            {
                using (var form = new MainForm())
                {
                    var nodes = Field<List<NodeInfo>>(form, "_nodeInfoList");
                    nodes.Add(NewNode("a", "02:00:00:00:00:0A", "127.0.0.10"));
                    nodes.Add(NewNode("b", "02:00:00:00:00:0B", "127.0.0.11"));
                    nodes.Add(NewNode("c", "02:00:00:00:00:0C", "0.0.0.0", status: NodeStatus.Offline));
                    TreeView tree = Field<TreeView>(form, "_topologyTreeView");
                    // Nodes with Tag set are the ones the selection reads; the untagged "f" is not
                    // read.
                    var placeholder = new TreeNode { Tag = true };                                      // a missing parent
                    placeholder.Nodes.Add(new TreeNode("b [02:00:00:00:00:0B]") { Tag = true });
                    tree.Nodes.Add(new TreeNode("a [02:00:00:00:00:0A]") { Tag = true });
                    tree.Nodes.Add(new TreeNode("c [02:00:00:00:00:0C]") { Tag = true });             // offline
                    tree.Nodes.Add(new TreeNode("d [02:00:00:00:00:0D]") { Tag = true });             // not in the list
                    tree.Nodes.Add(new TreeNode("e [not a mac]") { Tag = true });
                    tree.Nodes.Add(new TreeNode("f [02:00:00:00:00:0B]"));                            // not selected
                    tree.Nodes.Add(placeholder);

                    // Trace: a is tagged and online; b is found under the placeholder; c is
                    // offline; d's MAC is not in the list; e's brackets hold no MAC; f has no Tag.
                    // So only a and b are returned.
                    var selected = (NodeInfo[])Invoke(form, "GetSelectedNode_FromTopology");
                    Assert.Equal(new[] { "a", "b" }, selected.Select(n => n.HostName).OrderBy(h => h).ToArray());
                }
            });
        }

        [Fact]
        public void Rule_Topology_BuiltForTheWindow_IsFullyExpanded_AndCannotCollapse()
        {
            ReloadAll();
            // Switches the shared window to the topology view, which builds the tree from its node
            // list.
            app.Do(() => Invoke(app.Main, "Switch_TopologyView", null, null));
            TreeView tree = TreeView;
            app.Do(() =>
            {
                TreeNode root = tree.Nodes.Cast<TreeNode>().Single();
                TreeNode bridge1 = root.Nodes.Cast<TreeNode>().Single();
                TreeNode bridge2 = bridge1.Nodes.Cast<TreeNode>().Single();
                Assert.Equal("ap-root [02:00:00:00:00:01]", root.Text);
                Assert.Equal("ap-bridge1 [02:00:00:00:00:02]", bridge1.Text);
                Assert.Equal("ap-bridge2 [02:00:00:00:00:03]", bridge2.Text);
                Assert.Equal(0, root.ImageIndex);     // AP
                Assert.Equal(2, bridge1.ImageIndex);  // Bridge
                Assert.True(root.IsExpanded);
                Assert.True(bridge1.IsExpanded);
                // A Collapse call leaves the root expanded.
                root.Collapse();
                Assert.True(root.IsExpanded);
                // No built node carries a Tag, the marker that GetSelectedNode_FromTopology reads.
                Assert.Empty(AllTreeNodes(tree.Nodes).Where(n => n.Tag != null));
            });
        }

        [Fact]
        public void Rule_CsvLines_FollowTheRows_SkipUnreadableAndUnknownMacs_OneLinePerMac_CancelWritesNothing()
        {
            // Two nodes share the MAC ending 0A; only the first of them, "a", appears in the
            // expected output.
            var nodes = new List<NodeInfo>
            {
                NewNode("a", "02:00:00:00:00:0A", "127.0.0.10"),
                NewNode("a-again", "02:00:00:00:00:0A", "127.0.0.12"),
                NewNode("b", "02:00:00:00:00:0B", "127.0.0.11", hop: 2),
            };
            // A row with its MAC in the third column, index 2, which is where the export reads it.
            ListViewItem Row(string mac) => new ListViewItem(new[] { "", "", mac });
            // Trace: 0B gives b's line, "not a mac" is skipped, 0D matches no node, and 0A gives
            // a's line. So the file holds the header, b and a.
            var rows = new List<ListViewItem> { Row("02:00:00:00:00:0B"), Row("not a mac"), Row("02:00:00:00:00:0D"), Row("02:00:00:00:00:0A") };

            string file = Path.Combine(Path.GetTempPath(), "rule-" + Guid.NewGuid().ToString("N") + ".csv");
            try
            {
                bool written = false;
                // Write opens a modal save dialog, so it runs through Begin while the test fills
                // in the dialog.
                Pending done = Begin(() => written = CSVManager.Write(nodes, rows));
                Form dialog = app.WaitOpenForm("DialogForm");
                // The suggested name is the time of the export.
                string suggested = app.Call(() => AllControls(dialog).OfType<ComboBox>().Select(c => c.Text).FirstOrDefault(t => System.Text.RegularExpressions.Regex.IsMatch(t ?? "", @"^\d{8}_\d{6}")));
                Assert.NotNull(suggested);
                SaveAs(file);
                done.Wait();
                Assert.True(written);
                Assert.Equal(new[] { Properties.Resources.CSVHeader, Line(nodes[2]), Line(nodes[0]) }, File.ReadAllLines(file));

                // Cancel: nothing is written.
                File.Delete(file);
                done = Begin(() => written = CSVManager.Write(nodes, rows));
                dialog = app.WaitOpenForm("DialogForm");
                // Cancel makes Write return false without creating the file.
                app.Do(() => AllControls(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "Cancel").PerformClick());
                done.Wait();
                Assert.False(written);
                Assert.False(File.Exists(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        // ---- log writer ------------------------------------------------------------------

        [Fact]
        public void LogWriter_WritesItsLogBesideTheEntryAssembly()
        {
            // The log folder is "data" beside the entry assembly; `existed` records whether it was
            // there already, so that only a folder this test made is removed.
            string folder = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "data");
            string log = Path.Combine(folder, "log.txt");
            bool existed = Directory.Exists(folder);
            try
            {
                var writer = new LormeTor.LogWriter();
                writer.WriteLog("first line");
                // WriteLog adds a newline after its text and Write_Log writes its text as given,
                // so "first line" becomes "first line\n" and "二行目\n" stays as it is.
                LormeTor.LogWriter.Write_Log(writer, "二行目\n");
                // ExitStream ends the writer before the file is read.
                writer.ExitStream();
                // LogWriter joins its path with backslashes, which MONO_IOMAP=all (set by the README's
                // test command and by .ci/run) maps to folders under Mono.
                Assert.True(File.Exists(log), log + " is missing; is MONO_IOMAP=all set?");
                // The file is read back as Shift_JIS, the encoding the log is written in.
                Assert.Equal("first line\n二行目\n", File.ReadAllText(log, Encoding.GetEncoding("shift_jis")));

                // Each writer starts a new log.
                writer = new LormeTor.LogWriter();
                writer.WriteLog("again");
                writer.ExitStream();
                Assert.Equal("again\n", File.ReadAllText(log, Encoding.GetEncoding("shift_jis")));
            }
            finally
            {
                // Deletes the log, and the folder only when this test created it.
                if (File.Exists(log)) File.Delete(log);
                if (!existed && Directory.Exists(folder)) Directory.Delete(folder);
            }
        }
    }
}
