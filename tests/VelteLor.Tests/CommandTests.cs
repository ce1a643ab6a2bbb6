/*
 * Drives the running program through ProgramFixture to run device commands end to end on the nodes
 * it finds: restart, WDS rebuild, factory default and firmware update. It also covers the password
 * sign-in before each command and CommandMgr's handling of a node at an address where no device
 * answers. The Steps helpers find forms by type name, read private fields by reflection, press
 * buttons or set text on the form's own thread, and poll with the fixture's wait calls. Every test
 * in the "program" collection shares one fixture, so xUnit runs them one after another. Each test
 * starts with ReloadAll and puts changed options or devices back in a finally block, so the next
 * test begins from the same state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Garlatix.Landerex;
using VelteLor.Command;
using VelteLor.Dialogs;
using VelteLor.Settings;
using VelteLor.Utilities;
using Xunit;
using Res = VelteLor.Properties.Resources;

namespace VelteLor.Tests
{
    /// <summary>Steps shared by the command and configuration tests.</summary>
    internal static class Steps
    {
        /// <summary>A form of the given type name open and visible (Mono's own dialogs are internal types).</summary>
        public static Form WaitOpenForm(this ProgramFixture app, string typeName, int seconds = 30) =>
            app.WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typeName && f.Visible), seconds);

        /// <summary>Waits for a message box (Mono's MessageBoxForm).</summary>
        public static Form WaitMessageBox(this ProgramFixture app, int seconds = 30) => app.WaitOpenForm("MessageBoxForm", seconds);

        /// <summary>
        /// GetField returns null when the field is absent, so a renamed field shows up here as a
        /// NullReferenceException.
        /// </summary>
        public static string MessageText(Form box) =>
            (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);

        /// <summary>Closes the message box that shows the given text (on the box's own thread).</summary>
        public static void Answer(this ProgramFixture app, string text)
        {
            // The text is checked before the box is closed, so an unexpected message fails the
            // test instead of being dismissed.
            Form box = app.WaitMessageBox();
            Assert.Equal(text, MessageText(box));
            // Close goes through Invoke because the box belongs to the UI thread. WaitClosed then
            // stops the next step from finding the same box again.
            box.Invoke((Action)(() => box.Close()));
            app.WaitClosed(box);
        }

        /// <summary>
        /// Reads Application.OpenForms, so callers run it through app.Call on the UI thread.
        /// </summary>
        public static bool NoMessageBox() =>
            !Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm" && f.Visible);

        public static T Field<T>(object owner, string name) => (T)ProgramFixture.Get(owner, name);

        /// <summary>
        /// File &gt; Reload until every node answers: a device restarted by an earlier test is away
        /// for a moment, and the search lists it offline (address 0) meanwhile.
        /// </summary>
        public static void ReloadAll(this ProgramFixture app)
        {
            // Stops at the first reload that lists at least one node and none at address 0. After
            // five reloads that never do, it returns without failing, and later steps meet the
            // offline node.
            for (int i = 0; i < 5; i++)
            {
                app.Reload();
                // The node list is read through app.Call on the UI thread, and an empty list
                // counts as not ready.
                if (app.Call(() => app.Nodes.Count > 0 && app.Nodes.All(n => n.IPAddr.Address != 0))) return;
            }
        }

        /// <summary>The host name and status text of each row of a command dialog's node list.</summary>
        public static Dictionary<string, string> Rows(this ProgramFixture app, Form dialog) => app.Call(() =>
            Field<List<ListViewItem>>(dialog, "_itemList").ToDictionary(i => i.Text, i => i.SubItems[2].Text));

        /// <summary>Clicks a dialog's button on the dialog's thread without waiting.</summary>
        public static void Press(Form dialog, string button)
        {
            var b = Field<Button>(dialog, button);
            // BeginInvoke returns at once. Invoke would block the test until the click handler
            // ends, and a click that opens a modal prompt such as Dialog_Password ends only when
            // that prompt closes.
            dialog.BeginInvoke((Action)(() => b.PerformClick()));
        }

        /// <summary>Runs a BaseDialog command dialog: presses its run button, waits until Close is enabled again.</summary>
        public static Dictionary<string, string> Run(this ProgramFixture app, Form dialog, string runButton, int seconds = 60)
        {
            // Close is disabled while the command runs. The first wait, within 10 s, proves the
            // run has started, so the second wait cannot pass on the button's state from before
            // the press.
            Press(dialog, runButton);
            app.WaitUntil(() => !Field<Button>(dialog, "Button_Close").Enabled, 10);
            app.WaitUntil(() => Field<Button>(dialog, "Button_Close").Enabled, seconds);
            // Restart reports completion after each node, so the last rows may still be running.
            string none = Res.NodeState_None, running = Res.NodeState_Running;
            // A row still at None or Running holds up the return until it settles or the wait runs
            // out.
            app.WaitUntil(() => app.Rows(dialog).Values.All(v => v != none && v != running), seconds);
            return app.Rows(dialog);
        }

        /// <summary>
        /// The text box is changed through app.Do, so the control is touched only on its own
        /// thread.
        /// </summary>
        public static void SetText(this ProgramFixture app, Form dialog, string box, string text) =>
            app.Do(() => Field<TextBox>(dialog, box).Text = text);
    }

    /// <summary>Device commands (restart, WDS rebuild, factory default, firmware update) and the sign-in before each.</summary>
    [Collection("program")]
    public class CommandTests
    {
        /// <summary>
        /// The fixture is handed in by xUnit and shared by the whole collection, and tests change
        /// its settings and devices, which is why each one restores them.
        /// </summary>
        private readonly ProgramFixture app;
        public CommandTests(ProgramFixture app) { this.app = app; }

        /// <summary>
        /// Turning the default password off and clearing it makes the next sign-in open
        /// Dialog_Password, and UseDefaultPassword undoes this in each test's finally block.
        /// </summary>
        private void UsePasswordDialog() => app.WriteSettings(s => { s.UseDefaultPassword = false; s.DefaultPassword = ""; });
        private void UseDefaultPassword() => app.TestSettings();

        private Dialog_Password Password(string host, string password)
        {
            // Waits up to 20 s for the prompt and checks it names the expected host before typing,
            // so a prompt for the wrong node fails here.
            var dialog = app.WaitForm<Dialog_Password>(20);
            Assert.Equal(host, app.Call(() => Steps.Field<Label>(dialog, "Label_HostName").Text));
            app.SetText(dialog, "Text_Password", password);
            Steps.Press(dialog, "Button_OK");
            // Returns only after the prompt has closed, so the caller's next WaitForm cannot pick
            // up this same dialog.
            app.WaitClosed(dialog);
            return dialog;
        }

        [Fact]
        public void SignIn_AsksForThePassword_RefusesAWrongOne_AndAsksAgain()
        {
            app.ReloadAll();
            UsePasswordDialog();
            try
            {
                app.Select("ap-root");
                app.Click(app.Main, "Submenu_Restart");
                var restart = app.WaitForm<Dialog_Restart>();
                Steps.Press(restart, "Button_Restart");

                // A wrong password is refused with Msg_Password_Invalid, and the prompt then opens
                // again for the same host.
                Password("ap-root", "wrong");
                app.Answer(Res.Msg_Password_Invalid);
                // Asked again; this time the password is kept as the default of the options.
                var again = app.WaitForm<Dialog_Password>(20);
                // Ticking the box stores the accepted password as the options' default, which the
                // registry load below confirms.
                app.Do(() => Steps.Field<CheckBox>(again, "Check_DefaultPassword").Checked = true);
                Password("ap-root", ProgramFixture.Password);
                AppSettings stored = RegistryManager.Load_AppSettings();
                Assert.True(stored.UseDefaultPassword);
                Assert.Equal(ProgramFixture.Password, stored.DefaultPassword);

                // The restart carries on after the second prompt, and Close being enabled again
                // within 30 s marks the end of the run.
                app.WaitUntil(() => Steps.Field<Button>(restart, "Button_Close").Enabled, 30);
                Assert.Equal(Res.NodeState_Complete, app.Rows(restart)["ap-root"]);
                Steps.Press(restart, "Button_Close");
                app.WaitClosed(restart);
                // The successful sign-in leaves no message box behind.
                Assert.True(app.Call(Steps.NoMessageBox));
            }
            finally { UseDefaultPassword(); }
        }

        [Fact]
        public void SignIn_Cancelled_SendsNothing()
        {
            app.ReloadAll();
            UsePasswordDialog();
            try
            {
                app.Select("ap-root");
                app.Click(app.Main, "Submenu_Restart");
                var restart = app.WaitForm<Dialog_Restart>();
                Steps.Press(restart, "Button_Restart");

                var password = app.WaitForm<Dialog_Password>(20);
                // Cancelling the prompt ends the run for this node, and its row then reads
                // Canceled.
                Steps.Press(password, "Button_Cancel");
                app.WaitClosed(password);

                app.WaitUntil(() => Steps.Field<Button>(restart, "Button_Close").Enabled, 10);
                Assert.Equal(Res.NodeState_Canceled, app.Rows(restart)["ap-root"]);
                Steps.Press(restart, "Button_Close");
                app.WaitClosed(restart);
            }
            finally { UseDefaultPassword(); }
        }

        [Fact]
        public void Restart_OnSeveralNodes_EachNodesStatus_ThenTheListReloadsByItself()
        {
            app.ReloadAll();
            // With AutoReload the program searches again by itself once the dialog closes, and the
            // finally block turns it back off for the other tests.
            app.WriteSettings(s => s.AutoReload = true);
            try
            {
                // The default password of the options is used without asking.
                app.Select("ap-root", "ap-bridge1");
                app.Click(app.Main, "Submenu_Restart");
                var restart = app.WaitForm<Dialog_Restart>();
                var rows = app.Run(restart, "Button_Restart");
                // No prompt is open after the run, which confirms the options' default password
                // was used.
                Assert.Null(app.Call(() => Application.OpenForms.OfType<Dialog_Password>().FirstOrDefault()));
                Assert.Equal(Res.NodeState_Complete, rows["ap-root"]);
                Assert.Equal(Res.NodeState_Complete, rows["ap-bridge1"]);

                Steps.Press(restart, "Button_Close");
                app.WaitClosed(restart);
                // The search dialog that opens unasked is the automatic reload, and waiting until
                // it is disposed lets it finish before the next test.
                var search = app.WaitForm<Dialog_SearchNode>(10);
                app.WaitDisposed(search);
            }
            finally { app.WriteSettings(s => s.AutoReload = false); }
        }

        [Fact]
        public void RebuildWds_OnSeveralNodes_EachNodesStatus_ThenTheReloadQuestion()
        {
            app.ReloadAll();
            // ReloadConfirm makes closing the dialog ask Dialog_ReloadCheck first, and answering
            // Yes starts a search that is awaited to its end.
            app.WriteSettings(s => s.ReloadConfirm = true);
            try
            {
                app.Select("ap-bridge1", "ap-bridge2");
                app.Click(app.Main, "Submenu_RebuildWDS");
                var wds = app.WaitForm<Dialog_RebuildWDS>();
                var rows = app.Run(wds, "Button_Run");
                Assert.Equal(Res.NodeState_Complete, rows["ap-bridge1"]);
                Assert.Equal(Res.NodeState_Complete, rows["ap-bridge2"]);
                Steps.Press(wds, "Button_Close");
                app.WaitClosed(wds);

                var question = app.WaitForm<Dialog_ReloadCheck>(10);
                Steps.Press(question, "Button_Yes");
                app.WaitClosed(question);
                app.WaitDisposed(app.WaitForm<Dialog_SearchNode>(10));
            }
            finally { app.WriteSettings(s => s.ReloadConfirm = false); }
        }

        [Fact]
        public void FactoryDefault_BringsTheDeviceBackToItsInitialConfiguration()
        {
            app.ReloadAll();
            try
            {
                // Change the device first (Settings > Config, a new SSID).
                app.Select("ap-root");
                app.Click(app.Main, "Submenu_Config");
                var config = app.WaitForm<Dialog_Config>(20);
                app.SetText(config, "Text_SSID", "changed");
                Steps.Press(config, "Button_OK");
                // OK hands the change to Dialog_SetConfig, which closes by itself when the set
                // ends, within 30 s.
                app.WaitClosed(app.WaitForm<Dialog_SetConfig>(10), 30);
                app.ReloadAll();

                app.Select("ap-root");
                app.Click(app.Main, "Submenu_FactoryDefault");
                var fd = app.WaitForm<Dialog_FactoryDefault>();
                var rows = app.Run(fd, "Button_Initialize");
                Assert.Equal(Res.NodeState_Complete, rows["ap-root"]);
                Steps.Press(fd, "Button_Close");
                app.WaitClosed(fd);

                app.ReloadAll();
                app.Select("ap-root");
                app.Click(app.Main, "Submenu_Config");
                config = app.WaitForm<Dialog_Config>(20);
                // The SSID is back to the value the device starts with; the SSID changed above
                // tells a reset device apart from an untouched one.
                Assert.Equal("AP-415AN", app.Call(() => Steps.Field<TextBox>(config, "Text_SSID").Text));
                Steps.Press(config, "Button_Cancel");
                app.WaitClosed(config);
            }
            finally { app.ResetDevices(); }
        }

        [Fact]
        public void FirmwareUpdate_RefusesAnotherModelsFile_ShowsProgress_AndTheReloadShowsTheNewVersion()
        {
            app.ReloadAll();
            try
            {
                app.Select("ap-root", "ap-bridge2");
                app.Click(app.Main, "Submenu_FWUpdate");
                var fw = app.WaitForm<Dialog_FirmwareUpdate>();
                // The status column carries the progress value (drawn as a bar) while a node updates.
                var progress = new List<int>();
                bool done = false;
                // The watcher samples each row's status Tag every 10 ms from its own thread,
                // copying the row list with ToArray first. progress is locked because the test
                // thread reads it after the join.
                var watch = new System.Threading.Thread(() =>
                {
                    while (!done)
                    {
                        foreach (var item in Steps.Field<List<ListViewItem>>(fw, "_itemList").ToArray())
                            if (item.SubItems.Count > 2 && item.SubItems[2].Tag is int value) lock (progress) progress.Add(value);
                        System.Threading.Thread.Sleep(10);
                    }
                });
                watch.Start();

                // Button_File_Click hands the file picked in its OpenFileDialog to Set_FirmwareFile.
                fw.BeginInvoke((Action)(() => ProgramFixture.Invoke(fw, "Set_FirmwareFile", FirmwareTests.WriteFirmware("AP-999XX"))));
                app.Answer(Res.Msg_InvalidFirmwareFile);
                // After the refusal Run stays disabled. The matching model's file enables it and
                // raises no box, so app.Do can wait for that call.
                Assert.False(app.Enabled(fw, "Button_Run"));
                app.Do(() => ProgramFixture.Invoke(fw, "Set_FirmwareFile", FirmwareTests.WriteFirmware("AP-415AN")));
                Assert.True(app.Enabled(fw, "Button_Run"));

                var rows = app.Run(fw, "Button_Run");
                Assert.Equal(Res.NodeState_Complete, rows["ap-root"]);
                Assert.Equal(Res.NodeState_Complete, rows["ap-bridge2"]);
                // The watcher is stopped and joined before progress is read, so no sample is added
                // during the check.
                done = true;
                watch.Join();
                // At least one sampled value above 0 shows that progress was reported during the
                // update, not only a final status.
                lock (progress) Assert.Contains(progress, v => v > 0);
                Steps.Press(fw, "Button_Close");
                app.WaitClosed(fw);

                app.ReloadAll();
                // The reload reads the versions back from the devices, and each now contains
                // 1.2.3.
                Assert.Contains("1.2.3", app.Node("ap-root").Version);
                Assert.Contains("1.2.3", app.Node("ap-bridge2").Version);
            }
            finally { app.ResetDevices(); }
        }

        // Rules of CommandMgr for a node at an address where no device answers.

        private static NodeInfo Ghost() => new NodeInfo
        {
            HostName = "ghost", MACAddr = new MacAddress("02:00:00:00:00:09"), ParentMACAddr = new MacAddress("02:00:00:00:00:01"),
            IPAddr = new IPAddressV4(0x7F000032u), HopCount = 5, CountryCode = "JP", WDSGroup = "Z",
        };

        /// <summary>
        /// Builds the dialog on the UI thread from the main form's private wrapper and socket, then
        /// shows it modally through BeginInvoke because ShowDialog blocks until it closes. The
        /// using block disposes the dialog afterwards, and the visible instance is returned once
        /// WaitForm finds it.
        /// </summary>
        private TForm Show<TForm>(Func<LanderexWrapper, LanderexSocket, TForm> create) where TForm : Form
        {
            var wrapper = Steps.Field<LanderexWrapper>(app.Main, "_wrapper");
            var socket = Steps.Field<LanderexSocket>(app.Main, "_socket");
            TForm dialog = app.Call(() => create(wrapper, socket));
            app.Main.BeginInvoke((Action)(() => { using (dialog) dialog.ShowDialog(app.Main); }));
            return app.WaitForm<TForm>(10);
        }

        [Fact]
        public void NodeWithoutDevice_SignInTimesOutSilently_AndTheOtherNodesStillRun()
        {
            // About 5 s: the UDP sign-in waits COMMAND_TIMEOUT for the missing device.
            app.ReloadAll();
            NodeInfo root = app.Node("ap-root");
            // The ghost comes first, so a hang on the missing device would also hold up ap-root's
            // restart.
            var restart = Show((w, s) => new Dialog_Restart(w, s, new List<NodeInfo> { Ghost(), root }));
            var rows = app.Run(restart, "Button_Restart", 30);
            // The ghost row reads ResponseErr while ap-root completes, and no message box appears
            // because the sign-in failure is not reported to the user.
            Assert.Equal(Res.NodeState_ResponseErr, rows["ghost"]);
            Assert.Equal(Res.NodeState_Complete, rows["ap-root"]);
            Assert.True(app.Call(Steps.NoMessageBox));
            Steps.Press(restart, "Button_Close");
            app.WaitClosed(restart);
        }

        [Fact]
        public void NodeWithoutDevice_SignInOverTcp_EndsWhenTheConnectionTimesOut()
        {
            // Over TCP the sign-in counts no time of its own; the connection's timeout ends it.
            var wrapper = Steps.Field<LanderexWrapper>(app.Main, "_wrapper");
            // Uses a socket of its own, created on the UI thread and closed in the finally block,
            // so the main form's socket is left alone.
            LanderexSocket socket = app.Call(() => wrapper.CreateSocket(true));
            try
            {
                NodeInfo ghost = Ghost();
                // CommandMgr runs without a dialog here: Set_parent gives it the main form, and
                // Auth_CompleteEvent signals the end of the sign-in.
                var mgr = new CommandMgr(wrapper);
                mgr.Set_parent(app.Main);
                var done = new System.Threading.ManualResetEventSlim();
                mgr.Auth_CompleteEvent += (s, e) => done.Set();
                mgr.SendCommand_Auth(new[] { ghost }, socket, true, true);
                // A TcpTimeout event for the ghost's address, fed to the socket by hand below.
                var timeout = new LanderexEventData(socket, LanderexDefines.EventCode.TcpTimeout, ghost.IPAddr.Address, new byte[6], LanderexDefines.Command.None, (char)0);
                // Each round raises the timeout once and waits up to 200 ms for completion. Fifty
                // rounds cap the wait at about 10 s, and the loop stops as soon as the sign-in
                // completes.
                for (int i = 0; i < 50 && !done.IsSet; i++)
                {
                    socket.OnNotificated(socket, new LanderexLibraryEventArgs(LanderexDefines.EventCode.TcpTimeout, timeout));
                    done.Wait(200);
                }
                Assert.True(done.IsSet);
                // The node ends in Timeout rather than in a response error.
                Assert.Equal(NodeStatus.Timeout, ghost.Status);
            }
            finally { app.Do(() => wrapper.CloseSocket(socket)); }
        }

        [Fact]
        public void NodeWithoutDevice_GetConfigStopsWithTheTimeoutMessage()
        {
            // About 5 s, as above; here failures are not ignored, so the user is told.
            app.ReloadAll();
            var get = Show((w, s) => new Dialog_GetConfig(w, new[] { Ghost(), app.Node("ap-root") }));
            // The timeout message must be answered, and then the dialog closes by itself within 10
            // s with no config and a status of None.
            app.Answer(Res.Msg_Password_Timeout);
            app.WaitClosed(get, 10);
            Assert.Null(get.ConfigStatus);
            Assert.Equal(Process_Status.None, get.Status);
        }

        [Fact]
        public void NodeWithoutDevice_TcpConnectionFails_AndTheNextNodeIsStillSet()
        {
            app.ReloadAll();
            try
            {
                // A request with a single block that holds only a new SSID, sent first to the
                // ghost and then to ap-bridge1.
                var request = new LanderexSetRequest(new[] { new LanderexSetData(new LanderexTagsId(0x203C01u, 48), new[] { Set_Settings.Get_ConfData_SSID("other") }) });
                NodeInfo[] nodes = { Ghost(), app.Node("ap-bridge1") };
                var set = Show((w, s) => new Dialog_SetConfig_Multi(w, s, nodes, request));
                var rows = app.Run(set, "Button_Run", 30);
                // The failed connection marks only the ghost, and ap-bridge1 is still set.
                Assert.Equal(Res.NodeState_ResponseErr, rows["ghost"]);
                Assert.Equal(Res.NodeState_Complete, rows["ap-bridge1"]);
                Steps.Press(set, "Button_Close");
                app.WaitClosed(set);
            }
            finally { app.ResetDevices(); }
        }
    }
}
