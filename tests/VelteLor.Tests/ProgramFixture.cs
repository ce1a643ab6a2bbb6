using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using VelteLor.Settings;
using Xunit;

namespace VelteLor.Tests
{
    [CollectionDefinition("program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture> { }

    /// <summary>
    /// Runs the program's main window on a UI thread of its own, as Program.Main does, against the
    /// stand-in's access points, and drives it through its own menus and buttons. The stored
    /// settings are put back as they were at the end.
    /// </summary>
    public sealed class ProgramFixture : IDisposable
    {
        public const string Password = "password";
        private const string Key = @"SOFTWARE\GARLATIX\AP-415AN Setup Tool";
        private readonly byte[] _machineSettings, _userSettings;
        private readonly Thread _ui;

        public MainForm Main { get; private set; }

        public ProgramFixture()
        {
            _machineSettings = ReadKey(Registry.LocalMachine);
            _userSettings = ReadKey(Registry.CurrentUser);
            Registry.CurrentUser.DeleteSubKeyTree(Key, false);
            Registry.LocalMachine.DeleteSubKeyTree(Key, false);
            TestSettings();

            var shown = new ManualResetEventSlim();
            _ui = new Thread(() =>
            {
                Main = new MainForm();
                Main.Shown += (s, e) => shown.Set();
                Application.Run(Main);
            });
            _ui.SetApartmentState(ApartmentState.STA);
            _ui.IsBackground = true;
            _ui.Start();
            if (!shown.Wait(30000)) throw new TimeoutException("the main window did not open");
        }

        public void Dispose()
        {
            if (Main != null && !Main.IsDisposed) Main.BeginInvoke((Action)(() => Main.Close()));
            _ui.Join(10000);
            RestoreKey(Registry.LocalMachine, _machineSettings);
            RestoreKey(Registry.CurrentUser, _userSettings);
        }

        private static byte[] ReadKey(RegistryKey root)
        {
            using (var key = root.OpenSubKey(Key)) return key?.GetValue("Settings") as byte[];
        }

        private static void RestoreKey(RegistryKey root, byte[] value)
        {
            root.DeleteSubKeyTree(Key, false);
            if (value != null) using (var key = root.CreateSubKey(Key)) key.SetValue("Settings", value);
        }

        /// <summary>
        /// The options the tests start from: a two-second search by broadcast, the stand-in's root
        /// password as the default password, and no reload question or automatic reload.
        /// </summary>
        public void TestSettings() => WriteSettings(s =>
        {
            s.Timeout = 2; s.UseDefaultPassword = true; s.DefaultPassword = Password;
            s.ReloadConfirm = false; s.AutoReload = false;
            s.UseBroadcast = true; s.SearchAddress = false; s.IPAddressList = null;
        });

        /// <summary>Changes the stored options and has the main window read them again.</summary>
        public void WriteSettings(Action<AppSettings> change)
        {
            AppSettings settings = RegistryManager.Load_AppSettings() ?? new AppSettings();
            change(settings);
            RegistryManager.Write_AppSettings(settings);
            if (Main != null) Do(() => Invoke(Main, "Reload_Settings"));
        }

        /// <summary>
        /// Puts the simulated access points back in their initial state: the stand-in reads its
        /// device file again whenever the library is initialised.
        /// </summary>
        public void ResetDevices()
        {
            IntPtr hostId = System.Runtime.InteropServices.Marshal.AllocHGlobal(6);
            System.Runtime.InteropServices.Marshal.Copy(new byte[6], 0, hostId, 6);
            typeof(Garlatix.Landerex.LanderexWrapper)
                .GetMethod("LanderexInitialize", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { hostId, IntPtr.Zero, 32808u, 32809u });
            System.Runtime.InteropServices.Marshal.FreeHGlobal(hostId);
        }

        public T Call<T>(Func<T> f) => (T)Main.Invoke(f);
        public void Do(Action a) => Main.Invoke(a);

        public static object Get(object owner, string field)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return f.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, field);
        }

        public static object Invoke(object owner, string method, params object[] args)
        {
            return owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
        }

        /// <summary>Clicks a button or menu item without waiting, since it may open a modal dialog.</summary>
        public void Click(object owner, string name)
        {
            object item = Get(owner, name);
            Main.BeginInvoke((Action)(() =>
            {
                if (item is ToolStripItem menu) menu.PerformClick();
                else ((Button)item).PerformClick();
            }));
        }

        public bool Enabled(object owner, string name) => Call(() =>
        {
            object item = Get(owner, name);
            return item is ToolStripItem menu ? menu.Enabled : ((Control)item).Enabled;
        });

        public T WaitFor<T>(Func<T> probe, int seconds = 60) where T : class
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                T value = Call(probe);
                if (value != null) return value;
                Thread.Sleep(100);
            }
            throw new TimeoutException("waited " + seconds + " s");
        }

        public void WaitUntil(Func<bool> condition, int seconds = 60) => WaitFor(() => condition() ? "" : null, seconds);

        public TForm WaitForm<TForm>(int seconds = 60) where TForm : Form =>
            WaitFor(() => Application.OpenForms.OfType<TForm>().FirstOrDefault(f => f.Visible), seconds);

        public void WaitClosed(Form form, int seconds = 60) => WaitUntil(() => form.IsDisposed || !form.Visible, seconds);

        /// <summary>
        /// Waits until the main window has taken a dialog's result, such as a search's: it disposes
        /// the dialog only after that, while the hidden dialog may still be pumping its messages.
        /// </summary>
        public void WaitDisposed(Form dialog) => WaitUntil(() => dialog.IsDisposed);

        public List<NodeInfo> Nodes => (List<NodeInfo>)Get(Main, "_nodeInfoList");

        public NodeInfo Node(string hostName) => Call(() => Nodes.First(n => n.HostName == hostName));

        /// <summary>File &gt; Reload: the search dialog runs and closes by itself.</summary>
        public void Reload()
        {
            Click(Main, "Submenu_Reload");
            Form search = WaitForm<Dialogs.Dialog_SearchNode>();
            WaitDisposed(search);
        }

        /// <summary>Shows the list view and selects exactly the rows of the given host names.</summary>
        public void Select(params string[] hostNames)
        {
            Do(() =>
            {
                var view = (MainFormItem.NodeListView)Get(Main, "_nodeListView");
                view.SelectedIndices.Clear();
                Invoke(Main, "Switch_ListView", null, null);
                for (int i = 0; i < Nodes.Count; i++)
                {
                    if (hostNames.Contains(Nodes[i].HostName)) view.Items[i].Selected = true;
                }
            });
        }
    }
}
