/*
 * Runs the configuration dialogs end to end through the shared program fixture. A selection of one
 * or two nodes plus the Config menu opens the get dialog and then the single- or multi-node config
 * dialog, whose controls are read and written by their field names. The one-node test checks every
 * shown value, feeds in values the dialog must refuse, sends a change and then reopens the dialog
 * after a reload to see that the change was kept. The multi-node test sends one ticked item to
 * both nodes and reads the merged view back. Each test resets the devices in finally so that the
 * settings it sent do not reach the next test that uses the same devices.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using VelteLor.Dialogs;
using Xunit;
using Res = VelteLor.Properties.Resources;

namespace VelteLor.Tests
{
    /// <summary>Get and set the configuration of one node and of several nodes.</summary>
    [Collection("program")]
    public class ConfigTests
    {
        /// <summary>
        /// The fixture shared by the "program" collection; every control read, click and wait in
        /// this class goes through it.
        /// </summary>
        private readonly ProgramFixture app;
        public ConfigTests(ProgramFixture app) { this.app = app; }

        /// <summary>
        /// Finds a dialog's control by its field name through Steps.Field, so each name below must
        /// match the dialog's field name exactly, case included.
        /// </summary>
        private T Control<T>(Form dialog, string name) where T : Control => Steps.Field<T>(dialog, name);
        private string Text(Form dialog, string name) => app.Call(() => Control<Control>(dialog, name).Text);
        /// <summary>
        /// Returns the NumericUpDown value as a decimal, so integer expectations such as 60 or -65
        /// are compared as decimals.
        /// </summary>
        private decimal Number(Form dialog, string name) => app.Call(() => Control<NumericUpDown>(dialog, name).Value);
        private string Address(Form dialog, string prefix) =>
            string.Join(".", Enumerable.Range(1, 4).Select(i => Text(dialog, prefix + i)));

        private void SetAddress(Form dialog, string prefix, string address)
        {
            // The address needs at least four dot-separated parts, because parts[0] to parts[3]
            // are all read; anything after the fourth part is ignored.
            string[] parts = address.Split('.');
            for (int i = 0; i < 4; i++) app.SetText(dialog, prefix + (i + 1), parts[i]);
        }

        /// <summary>
        /// Selects a page of the named tab control by its zero-based index.
        /// </summary>
        private void Tab(Form dialog, string tabControl, int index) =>
            app.Do(() => Control<TabControl>(dialog, tabControl).SelectedIndex = index);

        /// <summary>Settings &gt; Config with the given nodes selected: the get dialog runs, then the config dialog opens.</summary>
        private TForm OpenConfig<TForm>(params string[] hosts) where TForm : Form
        {
            // The selection is made first, because the Config menu works on whichever nodes are
            // selected when it is clicked.
            app.Select(hosts);
            app.Click(app.Main, "Submenu_Config");
            // The get dialog gets up to 10 s and the config dialog that follows gets up to 20 s.
            app.WaitForm<Dialog_GetConfig>(10);
            return app.WaitForm<TForm>(20);
        }

        /// <summary>OK on the config dialog must be refused with the given message; the dialog stays open.</summary>
        private void Refused(Form dialog, string message)
        {
            // Refusal means three things: OK raises a message box, the message box carries exactly
            // this text (checked by app.Answer), and the dialog is still visible afterwards.
            Steps.Press(dialog, "Button_OK");
            app.Answer(message);
            Assert.True(app.Call(() => dialog.Visible));
        }

        [Fact]
        public void OneNode_ShowsTheDevicesValues_RefusesBadOnes_SetsAChange_AndTheNewAddressAfterRestart()
        {
            // Starts from a freshly reloaded list, so that ap-bridge1 holds its first settings.
            app.ReloadAll();
            try
            {
                var config = OpenConfig<Dialog_Config>("ap-bridge1");

                // Every tab shows the device's values.
                Assert.Equal("ap-bridge1", Text(config, "Text_HostName"));
                Assert.Equal(ProgramFixture.Password, Text(config, "Text_ToolPass"));
                Assert.Equal(60, Number(config, "Numeric_LEDTimeout"));
                Assert.Equal(1, app.Call(() => Control<ComboBox>(config, "Combo_DHCP").SelectedIndex));
                Assert.Equal("127.0.0.3", Address(config, "Text_IP_"));
                Assert.Equal("255.0.0.0", Address(config, "Text_Subnet_"));
                Assert.Equal("127.0.0.1", Address(config, "Text_Gateway_"));
                Assert.Equal("11", Text(config, "Combo_Channel"));
                Assert.Equal("AP-415AN", Text(config, "Text_SSID"));
                Assert.Equal("PreSharedKey", Text(config, "Text_EncryptionKey"));
                Assert.Equal(60, Number(config, "Numeric_UpdateInterval"));
                Assert.Equal(1, app.Call(() => Control<ComboBox>(config, "Combo_NetworkAuth").SelectedIndex));
                Assert.Equal("Z", Text(config, "Combo_GroupID"));
                Assert.Equal(3, Number(config, "Numeric_HopCnt"));
                Assert.Equal(-65, Number(config, "Numeric_Threshold"));
                Assert.Equal(54322, Number(config, "Numeric_FilterStart"));
                Assert.Equal(54325, Number(config, "Numeric_FilterEnd"));

                // Values the dialog checks are refused with their message.
                Tab(config, "TabControl", 1);
                // The all-ones broadcast address must be refused with its own message rather than
                // with the general value error.
                SetAddress(config, "Text_IP_", "255.255.255.255");
                Refused(config, Res.Msg_BroadCastErr);
                // A valid new address is left in place while the next checks run, so the final OK
                // sends it together with the wireless changes.
                SetAddress(config, "Text_IP_", "127.0.0.9");
                Tab(config, "TabControl", 2);
                app.SetText(config, "Text_SSID", "");
                Refused(config, Res.Msg_ConfigValueErr);
                app.SetText(config, "Text_SSID", "changed");
                // The five-character key "short" is refused, and the fifteen-character key set
                // next is accepted.
                app.SetText(config, "Text_EncryptionKey", "short");
                Refused(config, Res.Msg_ConfigValueErr);
                app.SetText(config, "Text_EncryptionKey", "NewPreSharedKey");

                // The change is sent; the device restarts at its new address.
                Steps.Press(config, "Button_OK");
                var set = app.WaitForm<Dialog_SetConfig>(10);
                app.WaitClosed(set, 30);
                Assert.True(app.Call(Steps.NoMessageBox));

                // After the set, a new search must find ap-bridge1 at the address sent above.
                app.ReloadAll();
                Assert.Equal("127.0.0.9", app.Node("ap-bridge1").IPAddr.ToString());
                // This time by a double-click on the row.
                app.Select("ap-bridge1");
                var list = Steps.Field<Control>(app.Main, "_nodeListView");
                // The double-click is queued with BeginInvoke so that the test thread is not held
                // while the handler opens its dialog; the event arguments are a left button, two
                // clicks, the point (10, 10) and no wheel delta.
                app.Main.BeginInvoke((Action)(() => ProgramFixture.Invoke(list, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0))));
                config = app.WaitForm<Dialog_Config>(20);
                Assert.Equal("changed", Text(config, "Text_SSID"));
                Assert.Equal("NewPreSharedKey", Text(config, "Text_EncryptionKey"));
                Assert.Equal("127.0.0.9", Address(config, "Text_IP_"));
                // Cancel closes the dialog without sending anything.
                Steps.Press(config, "Button_Cancel");
                app.WaitClosed(config);
            }
            finally
            {
                // Runs even after a failed assert, so the devices are back at their first settings
                // for the next test.
                app.ResetDevices();
                app.ReloadAll();
            }
        }

        [Fact]
        public void SeveralNodes_OnlyTheTickedItemsAreSentToEveryNode_EachNodesStatus()
        {
            app.ReloadAll();
            try
            {
                // With two nodes selected the multi-node form opens; its SSID already shows the
                // value that both devices hold.
                var config = OpenConfig<Dialog_Config_Multi>("ap-bridge1", "ap-bridge2");
                Assert.Equal("AP-415AN", Text(config, "Text_SSID"));
                app.Do(() =>
                {
                    // Only the items whose check box is ticked are sent. The LED time-out is
                    // changed but its box is left unticked, so the devices must keep their own
                    // value.
                    Control<CheckBox>(config, "CB_SSID").Checked = true;
                    Control<TextBox>(config, "Text_SSID").Text = "multi";
                    Control<NumericUpDown>(config, "Numeric_LEDTimeout").Value = 30;   // not ticked
                });
                Steps.Press(config, "Button_OK");
                var set = app.WaitForm<Dialog_SetConfig_Multi>(10);
                // Presses Run on the set dialog and returns each node's final status text, keyed
                // by host name.
                var rows = app.Run(set, "Button_Run", 30);
                Assert.Equal(Res.NodeState_Complete, rows["ap-bridge1"]);
                Assert.Equal(Res.NodeState_Complete, rows["ap-bridge2"]);
                Steps.Press(set, "Button_Close");
                app.WaitClosed(set);

                // The merged view shows a value only where both nodes hold the same one. (The
                // devices restarted after the set; the search waits until they are back.)
                app.ReloadAll();
                config = OpenConfig<Dialog_Config_Multi>("ap-bridge1", "ap-bridge2");
                Assert.Equal("multi", Text(config, "Text_SSID"));
                // The LED time-out is still 60 on both nodes, which shows that the unticked change
                // was not sent.
                Assert.Equal(60, Number(config, "Numeric_LEDTimeout"));
                Steps.Press(config, "Button_Cancel");
                app.WaitClosed(config);
            }
            finally
            {
                // Puts both devices back, because the SSID sent above stays on them otherwise.
                app.ResetDevices();
            }
        }
    }
}
