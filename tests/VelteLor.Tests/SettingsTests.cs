/*
 * Tests the registry-backed settings loader and writer by calling its public static methods
 * through reflection and checking what comes back. Each test puts a "Settings" value under the
 * same key in LocalMachine or CurrentUser, either through the writer or as raw bytes through
 * Store, and then reads it back with the loader. Two Saved snapshots are taken when xUnit builds
 * the class for a test and are replayed in Dispose, so every fact starts from, and leaves behind,
 * the registry state it found.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Text;
using Microsoft.Win32;
using VelteLor.Settings;
using Xunit;

namespace VelteLor.Tests
{
    /// <summary>
    /// AppSettings (LocalMachine) and WindowSettings (CurrentUser) through RegistryManager.
    /// The stored values are saved first and put back afterwards.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        const string Key = @"SOFTWARE\GARLATIX\AP-415AN Setup Tool";
        /// <summary>
        /// The type is found by its full name in the assembly that defines AppSettings, so it need
        /// not be public; if no type has that name, GetType returns null and every Call fails.
        /// </summary>
        static readonly Type Manager = typeof(AppSettings).Assembly.GetType("VelteLor.Settings.RegistryManager");

        /// <summary>
        /// Field initializers run when the test instance is built, before the test body writes
        /// anything, so each snapshot holds the state from before the test.
        /// </summary>
        readonly Saved _machine = new Saved(Registry.LocalMachine);
        readonly Saved _user = new Saved(Registry.CurrentUser);

        public void Dispose()
        {
            _machine.Restore();
            _user.Restore();
        }

        /// <summary>The "Settings" value of one hive as it was before the test.</summary>
        sealed class Saved
        {
            readonly RegistryKey _hive;
            /// <summary>
            /// This is kept apart from _keyExisted so that Restore can remove everything a test
            /// created, up to and including the parent key.
            /// </summary>
            readonly bool _parentExisted;
            readonly bool _keyExisted;
            readonly object _value;

            public Saved(RegistryKey hive)
            {
                _hive = hive;
                using (var parent = hive.OpenSubKey(@"SOFTWARE\GARLATIX"))
                {
                    _parentExisted = parent != null;
                }
                using (var key = hive.OpenSubKey(Key))
                {
                    _keyExisted = key != null;
                    _value = key?.GetValue("Settings");
                }
            }

            public void Restore()
            {
                // The parent was absent, so the whole tree the test created is deleted; false
                // means no exception is thrown if that tree is already gone.
                if (!_parentExisted)
                {
                    _hive.DeleteSubKeyTree(@"SOFTWARE\GARLATIX", false);
                    return;
                }
                // The parent existed but the key did not, so only the key and its subkeys are
                // removed.
                if (!_keyExisted)
                {
                    _hive.DeleteSubKeyTree(Key, false);
                    return;
                }
                // The key existed, so the old value is written back, or the value is removed if
                // there was none before.
                using (var key = _hive.CreateSubKey(Key))
                {
                    if (_value == null)
                    {
                        key.DeleteValue("Settings", false);
                    }
                    else
                    {
                        key.SetValue("Settings", _value);
                    }
                }
            }
        }

        static object Call(string method, params object[] args)
        {
            // Invoke with a null target calls the static method, and any exception that method
            // throws arrives wrapped in a TargetInvocationException.
            return Manager.GetMethod(method, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
        }

        /// <summary>
        /// Writes raw data under Key in the given hive and creates the key if needed; null removes
        /// the value, with no error if it is already missing, so the next load finds no value.
        /// </summary>
        static void Store(RegistryKey hive, object value)
        {
            using (var key = hive.CreateSubKey(Key))
            {
                if (value == null)
                {
                    key.DeleteValue("Settings", false);
                }
                else
                {
                    key.SetValue("Settings", value);
                }
            }
        }

        [Fact]
        public void AppSettings_RoundTrip()
        {
            // Each flag is set opposite to the default that the defaults test expects
            // (ReloadConfirm, AutoReload and UseBroadcast default to true, SearchAddress to
            // false), so a pass shows that the written value came back rather than a default.
            var written = new AppSettings
            {
                ReloadConfirm = false,
                AutoReload = false,
                UseBroadcast = false,
                SearchAddress = true,
                UseDefaultPassword = true,
                IPAddressList = new uint[] { 0x7F000002, 0xC0A80001 },
                Timeout = 12,
                DefaultPassword = "pass123",
            };
            Call("Write_AppSettings", written);
            var read = (AppSettings)Call("Load_AppSettings");

            Assert.False(read.ReloadConfirm);
            Assert.False(read.AutoReload);
            Assert.False(read.UseBroadcast);
            Assert.True(read.SearchAddress);
            Assert.True(read.UseDefaultPassword);
            Assert.Equal(new uint[] { 0x7F000002, 0xC0A80001 }, read.IPAddressList);
            Assert.Equal(12, read.Timeout);
            Assert.Equal("pass123", read.DefaultPassword);
        }

        [Fact]
        public void WindowSettings_RoundTrip()
        {
            var written = new WindowSettings
            {
                WindowLocation = new Point(15, 25),
                WindowSize = new Size(800, 600),
                CW_No = 31, CW_HostName = 95, CW_MACAddr = 159, CW_IPAddr = 119,
                CW_Version = 99, CW_Mode = 70, CW_HopCount = 60, CW_DIPSW = 80,
            };
            Call("Write_WindowSettings", written);
            var read = (WindowSettings)Call("Load_WindowSettings");

            Assert.Equal(new Point(15, 25), read.WindowLocation);
            Assert.Equal(new Size(800, 600), read.WindowSize);
            // Comparing the eight column widths as two arrays in this order checks them all with
            // one assertion.
            Assert.Equal(new[] { 31, 95, 159, 119, 99, 70, 60, 80 },
                new[] { read.CW_No, read.CW_HostName, read.CW_MACAddr, read.CW_IPAddr, read.CW_Version, read.CW_Mode, read.CW_HopCount, read.CW_DIPSW });
        }

        [Fact]
        public void Load_MissingOrUnreadableValue_GivesNull()
        {
            Store(Registry.LocalMachine, null);
            Store(Registry.CurrentUser, null);
            Assert.Null(Call("Load_AppSettings"));
            Assert.Null(Call("Load_WindowSettings"));

            // Bytes that are not XML, and well-formed XML whose root names the other settings
            // type, must both make the loader return null.
            Store(Registry.LocalMachine, Encoding.UTF8.GetBytes("not xml"));
            Store(Registry.CurrentUser, Encoding.UTF8.GetBytes("<AppSettings />"));
            Assert.Null(Call("Load_AppSettings"));
            Assert.Null(Call("Load_WindowSettings"));

            // A DTD is refused.
            Store(Registry.LocalMachine, Encoding.UTF8.GetBytes(
                "<?xml version=\"1.0\"?><!DOCTYPE AppSettings [<!ENTITY t \"9\">]><AppSettings><Timeout>&t;</Timeout></AppSettings>"));
            // Had the entity been expanded, Timeout would read as 9; the loader must reject the
            // whole document and return null.
            Assert.Null(Call("Load_AppSettings"));
        }

        [Fact]
        public void Load_ElementsMissingFromStoredXml_KeepTheirDefaults()
        {
            // Only Timeout is stored, so every other field must keep the value its constructor
            // gives it, and the asserts below pin those defaults.
            Store(Registry.LocalMachine, Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><AppSettings><Timeout>9</Timeout></AppSettings>"));
            var read = (AppSettings)Call("Load_AppSettings");
            Assert.Equal(9, read.Timeout);
            Assert.True(read.UseBroadcast);
            Assert.True(read.ReloadConfirm);
            Assert.True(read.AutoReload);
            Assert.False(read.SearchAddress);
            Assert.Null(read.IPAddressList);

            // Only CW_No is stored, so CW_HostName should keep its default of -1 and WindowSize
            // its default of 720 by 480.
            Store(Registry.CurrentUser, Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><WindowSettings><CW_No>40</CW_No></WindowSettings>"));
            var window = (WindowSettings)Call("Load_WindowSettings");
            Assert.Equal(40, window.CW_No);
            Assert.Equal(-1, window.CW_HostName);
            Assert.Equal(new Size(720, 480), window.WindowSize);
        }
    }
}
