/*
 * Keeps two groups of tool settings in the Windows registry: AppSettings and WindowSettings are
 * plain classes with public read/write properties, and RegistryManager XML-serializes each into a
 * byte array stored as the value "Settings". Application settings go under HKEY_LOCAL_MACHINE and
 * window settings under HKEY_CURRENT_USER, using the same key path, so the two values do not
 * overwrite each other. The write methods show any failure in a message box, and the load methods
 * return null when nothing can be read.
 */
using System;
using Microsoft.Win32;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;

namespace VelteLor.Settings
{
    /// <summary>
    /// XmlSerializer works from the public read/write properties and the public parameterless
    /// constructor; renaming a property changes the stored XML element name.
    /// </summary>
    [Serializable]
    public class AppSettings
    {
        #region field
        private bool _reloadConfirm;
        private bool _autoReload;
        private bool _useBroadcast;
        private bool _searchAddress;
        private bool _useDefaultPass;
        /// <summary>
        /// Left null by the constructor until a list is assigned or loaded.
        /// </summary>
        private uint[] _ipAddressList;
        private string _defaultPassword;
        private int _timeout = 5;  // 初期値5sec
        #endregion
        #region Constructeur
        /// <summary>
        /// XmlSerializer runs this constructor before applying stored values, so any property
        /// missing from older stored XML keeps these defaults.
        /// </summary>
        public AppSettings()
        {
            _reloadConfirm = true;
            _autoReload = true;
            _useDefaultPass = false;
            _defaultPassword = String.Empty;
            _useBroadcast = true;
            _searchAddress = false;
            _timeout = 5;               // 初期値5sec
        }
        #endregion

        #region Public property

        /// <summary>
        /// 再起動確認フラグ
        /// </summary>
        public bool ReloadConfirm
        {
            get { return _reloadConfirm; }
            set { _reloadConfirm = value; }
        }

        /// <summary>
        /// 自動再起動フラグ
        /// </summary>
        public bool AutoReload
        {
            get { return _autoReload; }
            set { _autoReload = value; }
        }

        /// <summary>
        /// ブロードキャスト使用フラグ(False=Unicast)
        /// </summary>
        public bool UseBroadcast
        {
            get { return _useBroadcast; }
            set { _useBroadcast = value; }
        }

        /// <summary>
        /// アドレス検索モード(Specified IP Address Search Pattern)
        /// </summary>
        public bool SearchAddress
        {
            get { return _searchAddress; }
            set { _searchAddress = value; }
        }

        /// <summary>
        /// デフォルトパスワード使用フラグ
        /// </summary>
        public bool UseDefaultPassword
        {
            get { return _useDefaultPass; }
            set { _useDefaultPass = value; }
        }

        /// <summary>
        /// 指定検索アドレスリスト
        /// </summary>
        public uint[] IPAddressList
        {
            get { return _ipAddressList; }
            set { _ipAddressList = value; }
        }

        /// <summary>
        /// タイムアウト値
        /// </summary>
        public int Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        /// <summary>
        /// デフォルトパスワード
        /// </summary>
        public string DefaultPassword
        {
            get { return _defaultPassword; }
            set { _defaultPassword = value; }
        }
        #endregion
    }

    class RegistryManager
    {
        private const string KEYNAME = @"SOFTWARE\GARLATIX\AP-415AN Setup Tool";

        /// <summary>
        /// Input containing a DTD raises an XmlException, and no external resources are resolved;
        /// the load methods catch the exception and return null.
        /// </summary>
        private static XmlReaderSettings CreateReaderSettings()
        {
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.DtdProcessing = DtdProcessing.Prohibit;
            readerSettings.XmlResolver = null;
            return readerSettings;
        }

        /// <summary>
        /// アプリケーション設定をレジストリに保存
        /// </summary>
        /// <param name="settings"></param>
        public static void Write_AppSettings(AppSettings settings)
        {
            MemoryStream ms = null;
            RegistryKey reg = null;

            try
            {
                ms = new MemoryStream();

                XmlSerializer serializer = new XmlSerializer(typeof(AppSettings));

                serializer.Serialize(ms, settings);

                // CreateSubKey opens the key or creates it; writing under LocalMachine can be
                // denied for an ordinary user, and that exception ends up in the message box.
                reg = Registry.LocalMachine.CreateSubKey(KEYNAME);

                //値を書き込む
                reg.SetValue("Settings", ms.ToArray());
                // Closing here and again in finally is harmless, since closing an already closed
                // stream or key does nothing; finally covers the paths where an exception skips
                // these lines.
                ms.Close();
                // Close
                reg.Close();
            }
            catch(Exception ex)
            {
                // Errors are shown to the user and not rethrown, so callers cannot tell whether
                // the write succeeded.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (ms != null)
                    ms.Close();
                if (reg != null)
                    reg.Close();
            }
        }


        /// <summary>
        /// アプリケーション設定をレジストリから復元する
        /// </summary>
        /// <returns></returns>
        public static AppSettings Load_AppSettings()
        {
            MemoryStream ms = null;
            RegistryKey reg = null;
                
            AppSettings settings = null;

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AppSettings));

                //レジストリキーを開く
                reg = Registry.LocalMachine.OpenSubKey(KEYNAME, false);

                // If the key does not exist, OpenSubKey returns null and this call throws
                // NullReferenceException; a stored value that is not a byte array makes the cast
                // throw. The empty catch turns both into a null result.
                byte[] value = (byte[])reg.GetValue("Settings");

                if (value == null) {
                    // Returning inside try still runs finally, so the registry key is closed on
                    // this path too.
                    return null ;
                }

                ms = new MemoryStream(value, false);

                // The reader is disposed at the end of the block; a malformed document throws from
                // Deserialize and leaves settings null.
                using (XmlReader reader = XmlReader.Create(ms, CreateReaderSettings()))
                {
                    settings = (AppSettings)serializer.Deserialize(reader);
                }
                ms.Close();

                // Close
                reg.Close();
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (ms != null)
                    ms.Close();
                if (reg != null)
                    reg.Close();
            }

            // Null on any failure or missing value; callers get null rather than an exception and
            // must supply their own defaults.
            return settings;
        }

        public static void Write_WindowSettings(WindowSettings settings)
        {
            MemoryStream ms = null;
            RegistryKey reg = null;

            try
            {
                ms = new MemoryStream();

                XmlSerializer serializer = new XmlSerializer(typeof(WindowSettings));

                serializer.Serialize(ms, settings);

                // Same key path as the application settings, but under CurrentUser, so each
                // Windows user keeps separate window settings.
                reg = Registry.CurrentUser.CreateSubKey(KEYNAME);

                //値を書き込む
                reg.SetValue("Settings", ms.ToArray());
                ms.Close();
                // Close
                reg.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (ms != null)
                    ms.Close();
                if (reg != null)
                    reg.Close();
            }
        }


        public static WindowSettings Load_WindowSettings()
        {
            MemoryStream ms = null;
            RegistryKey reg = null;

            WindowSettings settings = null;

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(WindowSettings));

                //レジストリキーを開く
                reg = Registry.CurrentUser.OpenSubKey(KEYNAME, false);

                // Same failure handling as Load_AppSettings: a missing key or non-binary value
                // leads through the empty catch to a null result.
                byte[] value = (byte[])reg.GetValue("Settings");

                if (value == null)
                {
                    return null;
                }

                ms = new MemoryStream(value, false);
        

                using (XmlReader reader = XmlReader.Create(ms, CreateReaderSettings()))
                {
                    settings = (WindowSettings)serializer.Deserialize(reader);
                }
                ms.Close();

                // Close
                reg.Close();
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (ms != null)
                    ms.Close();
                if (reg != null)
                    reg.Close();
            }

            return settings;
        }

    }

    [Serializable]
    public class WindowSettings
    {
        /// <summary>
        /// System.Drawing Point and Size are written by XmlSerializer through their public X/Y and
        /// Width/Height properties.
        /// </summary>
        private Point _windowLocation;
        private Size _windowSize;
        private int _cwNo;	//"No"列位置
        private int _cwHostName;	//"ホスト名"列位置
        private int _cwMACAddr;		//"MAC Address"列位置
        private int _cwIPAddr;		//"IP Address"列位置
        private int _cwVersion;		//"バージョン"列位置
        private int _cwMode;		//"動作モード"列位置
        private int _cwHopCount;	//"HOP数"列位置
        private int _cwDIPSwitch;	//"DIPスイッチ"列位置


        public WindowSettings()
        {
            _windowLocation = new Point ();
            // Defaults: location (0,0) and a 720 by 480 window.
            _windowSize = new Size(720, 480);
            // Every column position starts at -1 and keeps it until assigned or loaded from stored
            // XML.
            _cwNo       = -1;
            _cwHostName = -1;
            _cwMACAddr  = -1;
            _cwIPAddr   = -1;
            _cwVersion  = -1;
            _cwMode     = -1;
            _cwHopCount = -1;
            _cwDIPSwitch= -1;
        }
        
public Point WindowLocation
        {
            get { return _windowLocation; }
            set { _windowLocation = value; }
        }

        public Size WindowSize
        {
            get { return _windowSize; }
            set { _windowSize = value; }
        }

        public int CW_No
        {
            get { return _cwNo; }
            set { _cwNo = value; }
        }

        public int CW_HostName
        {
            get { return _cwHostName; }
            set { _cwHostName = value; }
        }

        public int CW_MACAddr
        {
            get { return _cwMACAddr; }
            set { _cwMACAddr = value; }
        }

        public int CW_IPAddr
        {
            get { return _cwIPAddr; }
            set { _cwIPAddr = value; }
        }
        public int CW_Version
        {
            get { return _cwVersion; }
            set { _cwVersion = value; }
        }

        public int CW_Mode
        {
            get { return _cwMode; }
            set { _cwMode = value; }
        }

        public int CW_HopCount
        {
            get { return _cwHopCount; }
            set { _cwHopCount = value; }
        }

        public int CW_DIPSW
        {
            get { return _cwDIPSwitch; }
            set { _cwDIPSwitch = value; }
        }
    }

}
