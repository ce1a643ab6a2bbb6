namespace VelteLor.Dialogs
{
    partial class Dialog_Config_Multi
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dialog_Config_Multi));
            this.Page_WDS = new System.Windows.Forms.TabPage();
            this.Numeric_Threshold = new VelteLor.Dialogs.DialogItems.ORNumericUpDown();
            this.Numeric_HopCnt = new VelteLor.Dialogs.DialogItems.ORNumericUpDown();
            this.Combo_GroupID = new System.Windows.Forms.ComboBox();
            this.label35 = new System.Windows.Forms.Label();
            this.CB_Threshold = new System.Windows.Forms.CheckBox();
            this.CB_HopCount = new System.Windows.Forms.CheckBox();
            this.CB_GroupID = new System.Windows.Forms.CheckBox();
            this.CB_GroupKeyInterval = new System.Windows.Forms.CheckBox();
            this.CB_EncryptionKey = new System.Windows.Forms.CheckBox();
            this.CB_EncryptionMethod = new System.Windows.Forms.CheckBox();
            this.CB_FilterStart = new System.Windows.Forms.CheckBox();
            this.CB_NetworkAuth = new System.Windows.Forms.CheckBox();
            this.CB_SSID = new System.Windows.Forms.CheckBox();
            this.CB_StealthMode = new System.Windows.Forms.CheckBox();
            this.CB_DFSChannel53 = new System.Windows.Forms.CheckBox();
            this.Page_AccessControl = new System.Windows.Forms.TabPage();
            this.Numeric_FilterEnd = new VelteLor.Dialogs.DialogItems.ORNumericUpDown();
            this.Numeric_FilterStart = new VelteLor.Dialogs.DialogItems.ORNumericUpDown();
            this.CB_FilterEnd = new System.Windows.Forms.CheckBox();
            this.CB_ExChannel = new System.Windows.Forms.CheckBox();
            this.CB_Channel = new System.Windows.Forms.CheckBox();
            this.CB_ChannelBand = new System.Windows.Forms.CheckBox();
            this.CB_WirelessMode = new System.Windows.Forms.CheckBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.Page_General = new System.Windows.Forms.TabPage();
            this.Numeric_LEDTimeout = new VelteLor.Dialogs.DialogItems.ORNumericUpDown();
            this.label33 = new System.Windows.Forms.Label();
            this.CB_LEDTimeout = new System.Windows.Forms.CheckBox();
            this.Page_Wireless = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.Text_SSID = new System.Windows.Forms.TextBox();
            this.Text_EncryptionKey = new VelteLor.Dialogs.DialogItems.ORTextBox();
            this.Numeric_UpdateInterval = new VelteLor.Dialogs.DialogItems.ORNumericUpDown();
            this.CB_DFSChannel56 = new System.Windows.Forms.CheckBox();
            this.Combo_DFSChannelW56 = new System.Windows.Forms.ComboBox();
            this.label34 = new System.Windows.Forms.Label();
            this.Combo_WirelessMode = new System.Windows.Forms.ComboBox();
            this.Combo_ChannelBand = new System.Windows.Forms.ComboBox();
            this.Combo_Channel = new System.Windows.Forms.ComboBox();
            this.Combo_ExChannel = new System.Windows.Forms.ComboBox();
            this.Combo_Stealth = new System.Windows.Forms.ComboBox();
            this.Combo_DFSChannelW53 = new System.Windows.Forms.ComboBox();
            this.Combo_NetworkAuth = new System.Windows.Forms.ComboBox();
            this.Combo_EncryptionMethod = new System.Windows.Forms.ComboBox();
            this.Button_OK = new System.Windows.Forms.Button();
            this.Button_Cancel = new System.Windows.Forms.Button();
            this.Page_WDS.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_Threshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_HopCnt)).BeginInit();
            this.Page_AccessControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_FilterEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_FilterStart)).BeginInit();
            this.tabControl.SuspendLayout();
            this.Page_General.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_LEDTimeout)).BeginInit();
            this.Page_Wireless.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_UpdateInterval)).BeginInit();
            this.SuspendLayout();
            // 
            // Page_WDS
            // 
            this.Page_WDS.Controls.Add(this.Numeric_Threshold);
            this.Page_WDS.Controls.Add(this.Numeric_HopCnt);
            this.Page_WDS.Controls.Add(this.Combo_GroupID);
            this.Page_WDS.Controls.Add(this.label35);
            this.Page_WDS.Controls.Add(this.CB_Threshold);
            this.Page_WDS.Controls.Add(this.CB_HopCount);
            this.Page_WDS.Controls.Add(this.CB_GroupID);
            resources.ApplyResources(this.Page_WDS, "Page_WDS");
            this.Page_WDS.Name = "Page_WDS";
            this.Page_WDS.UseVisualStyleBackColor = true;
            // 
            // Numeric_Threshold
            // 
            resources.ApplyResources(this.Numeric_Threshold, "Numeric_Threshold");
            this.Numeric_Threshold.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            -2147483648});
            this.Numeric_Threshold.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.Numeric_Threshold.Name = "Numeric_Threshold";
            this.Numeric_Threshold.Value = new decimal(new int[] {
            65,
            0,
            0,
            -2147483648});
            // 
            // Numeric_HopCnt
            // 
            resources.ApplyResources(this.Numeric_HopCnt, "Numeric_HopCnt");
            this.Numeric_HopCnt.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.Numeric_HopCnt.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Numeric_HopCnt.Name = "Numeric_HopCnt";
            this.Numeric_HopCnt.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // Combo_GroupID
            // 
            this.Combo_GroupID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.Combo_GroupID, "Combo_GroupID");
            this.Combo_GroupID.FormattingEnabled = true;
            this.Combo_GroupID.Items.AddRange(new object[] {
            resources.GetString("Combo_GroupID.Items"),
            resources.GetString("Combo_GroupID.Items1"),
            resources.GetString("Combo_GroupID.Items2"),
            resources.GetString("Combo_GroupID.Items3"),
            resources.GetString("Combo_GroupID.Items4"),
            resources.GetString("Combo_GroupID.Items5"),
            resources.GetString("Combo_GroupID.Items6"),
            resources.GetString("Combo_GroupID.Items7"),
            resources.GetString("Combo_GroupID.Items8"),
            resources.GetString("Combo_GroupID.Items9"),
            resources.GetString("Combo_GroupID.Items10"),
            resources.GetString("Combo_GroupID.Items11"),
            resources.GetString("Combo_GroupID.Items12"),
            resources.GetString("Combo_GroupID.Items13"),
            resources.GetString("Combo_GroupID.Items14"),
            resources.GetString("Combo_GroupID.Items15"),
            resources.GetString("Combo_GroupID.Items16"),
            resources.GetString("Combo_GroupID.Items17"),
            resources.GetString("Combo_GroupID.Items18"),
            resources.GetString("Combo_GroupID.Items19"),
            resources.GetString("Combo_GroupID.Items20"),
            resources.GetString("Combo_GroupID.Items21"),
            resources.GetString("Combo_GroupID.Items22"),
            resources.GetString("Combo_GroupID.Items23"),
            resources.GetString("Combo_GroupID.Items24"),
            resources.GetString("Combo_GroupID.Items25")});
            this.Combo_GroupID.Name = "Combo_GroupID";
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.Name = "label35";
            // 
            // CB_Threshold
            // 
            resources.ApplyResources(this.CB_Threshold, "CB_Threshold");
            this.CB_Threshold.Name = "CB_Threshold";
            this.CB_Threshold.UseVisualStyleBackColor = true;
            this.CB_Threshold.CheckedChanged += new System.EventHandler(this.SignalThreshold_CheckedChanged);
            // 
            // CB_HopCount
            // 
            resources.ApplyResources(this.CB_HopCount, "CB_HopCount");
            this.CB_HopCount.Name = "CB_HopCount";
            this.CB_HopCount.UseVisualStyleBackColor = true;
            this.CB_HopCount.CheckedChanged += new System.EventHandler(this.MaxHopCount_CheckedChanged);
            // 
            // CB_GroupID
            // 
            resources.ApplyResources(this.CB_GroupID, "CB_GroupID");
            this.CB_GroupID.Name = "CB_GroupID";
            this.CB_GroupID.UseVisualStyleBackColor = true;
            this.CB_GroupID.CheckedChanged += new System.EventHandler(this.GroupID_CheckedChanged);
            // 
            // CB_GroupKeyInterval
            // 
            resources.ApplyResources(this.CB_GroupKeyInterval, "CB_GroupKeyInterval");
            this.CB_GroupKeyInterval.Name = "CB_GroupKeyInterval";
            this.CB_GroupKeyInterval.UseVisualStyleBackColor = true;
            this.CB_GroupKeyInterval.CheckedChanged += new System.EventHandler(this.GroupKeyInterval_CheckedChanged);
            // 
            // CB_EncryptionKey
            // 
            resources.ApplyResources(this.CB_EncryptionKey, "CB_EncryptionKey");
            this.CB_EncryptionKey.Name = "CB_EncryptionKey";
            this.CB_EncryptionKey.UseVisualStyleBackColor = true;
            this.CB_EncryptionKey.CheckedChanged += new System.EventHandler(this.EncryptionKey_CheckedChanged);
            // 
            // CB_EncryptionMethod
            // 
            resources.ApplyResources(this.CB_EncryptionMethod, "CB_EncryptionMethod");
            this.CB_EncryptionMethod.Name = "CB_EncryptionMethod";
            this.CB_EncryptionMethod.UseVisualStyleBackColor = true;
            this.CB_EncryptionMethod.CheckedChanged += new System.EventHandler(this.EncryptionMethod_CheckedChanged);
            // 
            // CB_FilterStart
            // 
            resources.ApplyResources(this.CB_FilterStart, "CB_FilterStart");
            this.CB_FilterStart.Name = "CB_FilterStart";
            this.CB_FilterStart.UseVisualStyleBackColor = true;
            this.CB_FilterStart.CheckedChanged += new System.EventHandler(this.FilterStartPort_CheckedChanged);
            // 
            // CB_NetworkAuth
            // 
            resources.ApplyResources(this.CB_NetworkAuth, "CB_NetworkAuth");
            this.CB_NetworkAuth.Name = "CB_NetworkAuth";
            this.CB_NetworkAuth.UseVisualStyleBackColor = true;
            this.CB_NetworkAuth.CheckedChanged += new System.EventHandler(this.NetworkAuth_CheckedChanged);
            // 
            // CB_SSID
            // 
            resources.ApplyResources(this.CB_SSID, "CB_SSID");
            this.CB_SSID.Name = "CB_SSID";
            this.CB_SSID.UseVisualStyleBackColor = true;
            this.CB_SSID.CheckedChanged += new System.EventHandler(this.SSID_CheckedChanged);
            // 
            // CB_StealthMode
            // 
            resources.ApplyResources(this.CB_StealthMode, "CB_StealthMode");
            this.CB_StealthMode.Name = "CB_StealthMode";
            this.CB_StealthMode.UseVisualStyleBackColor = true;
            this.CB_StealthMode.CheckedChanged += new System.EventHandler(this.StealthMode_CheckedChanged);
            // 
            // CB_DFSChannel53
            // 
            resources.ApplyResources(this.CB_DFSChannel53, "CB_DFSChannel53");
            this.CB_DFSChannel53.Name = "CB_DFSChannel53";
            this.CB_DFSChannel53.UseVisualStyleBackColor = true;
            this.CB_DFSChannel53.CheckedChanged += new System.EventHandler(this.DFSChannel53_CheckedChanged);
            // 
            // Page_AccessControl
            // 
            this.Page_AccessControl.Controls.Add(this.Numeric_FilterEnd);
            this.Page_AccessControl.Controls.Add(this.Numeric_FilterStart);
            this.Page_AccessControl.Controls.Add(this.CB_FilterEnd);
            this.Page_AccessControl.Controls.Add(this.CB_FilterStart);
            resources.ApplyResources(this.Page_AccessControl, "Page_AccessControl");
            this.Page_AccessControl.Name = "Page_AccessControl";
            this.Page_AccessControl.UseVisualStyleBackColor = true;
            // 
            // Numeric_FilterEnd
            // 
            resources.ApplyResources(this.Numeric_FilterEnd, "Numeric_FilterEnd");
            this.Numeric_FilterEnd.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.Numeric_FilterEnd.Name = "Numeric_FilterEnd";
            this.Numeric_FilterEnd.Leave += new System.EventHandler(this.Numeric_FilterEnd_Leave);
            // 
            // Numeric_FilterStart
            // 
            resources.ApplyResources(this.Numeric_FilterStart, "Numeric_FilterStart");
            this.Numeric_FilterStart.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.Numeric_FilterStart.Name = "Numeric_FilterStart";
            this.Numeric_FilterStart.Leave += new System.EventHandler(this.Numeric_FilterStart_Leave);
            // 
            // CB_FilterEnd
            // 
            resources.ApplyResources(this.CB_FilterEnd, "CB_FilterEnd");
            this.CB_FilterEnd.Name = "CB_FilterEnd";
            this.CB_FilterEnd.UseVisualStyleBackColor = true;
            this.CB_FilterEnd.CheckedChanged += new System.EventHandler(this.FilterEndPort_CheckedChanged);
            // 
            // CB_ExChannel
            // 
            resources.ApplyResources(this.CB_ExChannel, "CB_ExChannel");
            this.CB_ExChannel.Name = "CB_ExChannel";
            this.CB_ExChannel.UseVisualStyleBackColor = true;
            this.CB_ExChannel.CheckedChanged += new System.EventHandler(this.ExtendChannel_CheckedChanged);
            // 
            // CB_Channel
            // 
            resources.ApplyResources(this.CB_Channel, "CB_Channel");
            this.CB_Channel.Name = "CB_Channel";
            this.CB_Channel.UseVisualStyleBackColor = true;
            this.CB_Channel.CheckedChanged += new System.EventHandler(this.Channel_CheckedChanged);
            // 
            // CB_ChannelBand
            // 
            resources.ApplyResources(this.CB_ChannelBand, "CB_ChannelBand");
            this.CB_ChannelBand.Name = "CB_ChannelBand";
            this.CB_ChannelBand.UseVisualStyleBackColor = true;
            this.CB_ChannelBand.CheckedChanged += new System.EventHandler(this.ChannelBand_CheckedChanged);
            // 
            // CB_WirelessMode
            // 
            resources.ApplyResources(this.CB_WirelessMode, "CB_WirelessMode");
            this.CB_WirelessMode.Name = "CB_WirelessMode";
            this.CB_WirelessMode.UseVisualStyleBackColor = true;
            this.CB_WirelessMode.CheckedChanged += new System.EventHandler(this.WirelessMode_CheckedChanged);
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.Page_General);
            this.tabControl.Controls.Add(this.Page_Wireless);
            this.tabControl.Controls.Add(this.Page_WDS);
            this.tabControl.Controls.Add(this.Page_AccessControl);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl1_Deselecting);
            // 
            // Page_General
            // 
            this.Page_General.Controls.Add(this.Numeric_LEDTimeout);
            this.Page_General.Controls.Add(this.label33);
            this.Page_General.Controls.Add(this.CB_LEDTimeout);
            resources.ApplyResources(this.Page_General, "Page_General");
            this.Page_General.Name = "Page_General";
            this.Page_General.UseVisualStyleBackColor = true;
            // 
            // Numeric_LEDTimeout
            // 
            resources.ApplyResources(this.Numeric_LEDTimeout, "Numeric_LEDTimeout");
            this.Numeric_LEDTimeout.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.Numeric_LEDTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Numeric_LEDTimeout.Name = "Numeric_LEDTimeout";
            this.Numeric_LEDTimeout.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            // 
            // CB_LEDTimeout
            // 
            resources.ApplyResources(this.CB_LEDTimeout, "CB_LEDTimeout");
            this.CB_LEDTimeout.Name = "CB_LEDTimeout";
            this.CB_LEDTimeout.UseVisualStyleBackColor = true;
            this.CB_LEDTimeout.CheckedChanged += new System.EventHandler(this.LEDTimeout_CheckedChanged);
            // 
            // Page_Wireless
            // 
            this.Page_Wireless.Controls.Add(this.panel1);
            resources.ApplyResources(this.Page_Wireless, "Page_Wireless");
            this.Page_Wireless.Name = "Page_Wireless";
            this.Page_Wireless.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.Text_SSID);
            this.panel1.Controls.Add(this.Text_EncryptionKey);
            this.panel1.Controls.Add(this.Numeric_UpdateInterval);
            this.panel1.Controls.Add(this.CB_DFSChannel56);
            this.panel1.Controls.Add(this.Combo_DFSChannelW56);
            this.panel1.Controls.Add(this.label34);
            this.panel1.Controls.Add(this.Combo_WirelessMode);
            this.panel1.Controls.Add(this.Combo_ChannelBand);
            this.panel1.Controls.Add(this.Combo_Channel);
            this.panel1.Controls.Add(this.Combo_ExChannel);
            this.panel1.Controls.Add(this.Combo_Stealth);
            this.panel1.Controls.Add(this.Combo_DFSChannelW53);
            this.panel1.Controls.Add(this.Combo_NetworkAuth);
            this.panel1.Controls.Add(this.Combo_EncryptionMethod);
            this.panel1.Controls.Add(this.CB_GroupKeyInterval);
            this.panel1.Controls.Add(this.CB_EncryptionKey);
            this.panel1.Controls.Add(this.CB_EncryptionMethod);
            this.panel1.Controls.Add(this.CB_NetworkAuth);
            this.panel1.Controls.Add(this.CB_SSID);
            this.panel1.Controls.Add(this.CB_StealthMode);
            this.panel1.Controls.Add(this.CB_DFSChannel53);
            this.panel1.Controls.Add(this.CB_ExChannel);
            this.panel1.Controls.Add(this.CB_Channel);
            this.panel1.Controls.Add(this.CB_ChannelBand);
            this.panel1.Controls.Add(this.CB_WirelessMode);
            this.panel1.Name = "panel1";
            // 
            // Text_SSID
            // 
            resources.ApplyResources(this.Text_SSID, "Text_SSID");
            this.Text_SSID.Name = "Text_SSID";
            this.Text_SSID.TextChanged += new System.EventHandler(this.Text_SSID_TextChanged);
            // 
            // Text_EncryptionKey
            // 
            resources.ApplyResources(this.Text_EncryptionKey, "Text_EncryptionKey");
            this.Text_EncryptionKey.Name = "Text_EncryptionKey";
            this.Text_EncryptionKey.TextChanged += new System.EventHandler(this.Text_EncryptionKey_TextChanged);
            // 
            // Numeric_UpdateInterval
            // 
            resources.ApplyResources(this.Numeric_UpdateInterval, "Numeric_UpdateInterval");
            this.Numeric_UpdateInterval.Maximum = new decimal(new int[] {
            1440,
            0,
            0,
            0});
            this.Numeric_UpdateInterval.Name = "Numeric_UpdateInterval";
            // 
            // CB_DFSChannel56
            // 
            resources.ApplyResources(this.CB_DFSChannel56, "CB_DFSChannel56");
            this.CB_DFSChannel56.Name = "CB_DFSChannel56";
            this.CB_DFSChannel56.UseVisualStyleBackColor = true;
            this.CB_DFSChannel56.CheckedChanged += new System.EventHandler(this.CB_DFSChannel56_CheckedChanged);
            // 
            // Combo_DFSChannelW56
            // 
            this.Combo_DFSChannelW56.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.Combo_DFSChannelW56, "Combo_DFSChannelW56");
            this.Combo_DFSChannelW56.FormattingEnabled = true;
            this.Combo_DFSChannelW56.Name = "Combo_DFSChannelW56";
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // Combo_WirelessMode
            // 
            this.Combo_WirelessMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.Combo_WirelessMode, "Combo_WirelessMode");
            this.Combo_WirelessMode.FormattingEnabled = true;
            this.Combo_WirelessMode.Items.AddRange(new object[] {
            resources.GetString("Combo_WirelessMode.Items"),
            resources.GetString("Combo_WirelessMode.Items1"),
            resources.GetString("Combo_WirelessMode.Items2"),
            resources.GetString("Combo_WirelessMode.Items3"),
            resources.GetString("Combo_WirelessMode.Items4")});
            this.Combo_WirelessMode.Name = "Combo_WirelessMode";
            this.Combo_WirelessMode.SelectedIndexChanged += new System.EventHandler(this.Combo_WirelessMode_SelectedIndexChanged);
            // 
            // Combo_ChannelBand
            // 
            this.Combo_ChannelBand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.Combo_ChannelBand, "Combo_ChannelBand");
            this.Combo_ChannelBand.FormattingEnabled = true;
            this.Combo_ChannelBand.Items.AddRange(new object[] {
            resources.GetString("Combo_ChannelBand.Items"),
            resources.GetString("Combo_ChannelBand.Items1")});
            this.Combo_ChannelBand.Name = "Combo_ChannelBand";
            this.Combo_ChannelBand.SelectedIndexChanged += new System.EventHandler(this.Combo_ChannelBand_SelectedIndexChanged);
            // 
            // Combo_Channel
            // 
            this.Combo_Channel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.Combo_Channel, "Combo_Channel");
            this.Combo_Channel.FormattingEnabled = true;
            this.Combo_Channel.Name = "Combo_Channel";
            this.Combo_Channel.SelectedIndexChanged += new System.EventHandler(this.Combo_Channel_SelectedIndexChanged);
            // 
            // Combo_ExChannel
            // 
            this.Combo_ExChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.Combo_ExChannel, "Combo_ExChannel");
            this.Combo_ExChannel.FormattingEnabled = true;
            this.Combo_ExChannel.Items.AddRange(new object[] {
            resources.GetString("Combo_ExChannel.Items"),
            resources.GetString("Combo_ExChannel.Items1")});
            this.Combo_ExChannel.Name = "Combo_ExChannel";
            // 
            // Combo_Stealth
            // 
            this.Combo_Stealth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.Combo_Stealth, "Combo_Stealth");
            this.Combo_Stealth.FormattingEnabled = true;
            this.Combo_Stealth.Items.AddRange(new object[] {
            resources.GetString("Combo_Stealth.Items"),
            resources.GetString("Combo_Stealth.Items1")});
            this.Combo_Stealth.Name = "Combo_Stealth";
            // 
            // Combo_DFSChannelW53
            // 
            this.Combo_DFSChannelW53.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.Combo_DFSChannelW53, "Combo_DFSChannelW53");
            this.Combo_DFSChannelW53.FormattingEnabled = true;
            this.Combo_DFSChannelW53.Name = "Combo_DFSChannelW53";
            // 
            // Combo_NetworkAuth
            // 
            this.Combo_NetworkAuth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.Combo_NetworkAuth, "Combo_NetworkAuth");
            this.Combo_NetworkAuth.FormattingEnabled = true;
            this.Combo_NetworkAuth.Items.AddRange(new object[] {
            resources.GetString("Combo_NetworkAuth.Items"),
            resources.GetString("Combo_NetworkAuth.Items1")});
            this.Combo_NetworkAuth.Name = "Combo_NetworkAuth";
            this.Combo_NetworkAuth.SelectedIndexChanged += new System.EventHandler(this.Combo_NetworkAuth_SelectedIndexChanged);
            // 
            // Combo_EncryptionMethod
            // 
            this.Combo_EncryptionMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.Combo_EncryptionMethod, "Combo_EncryptionMethod");
            this.Combo_EncryptionMethod.FormattingEnabled = true;
            this.Combo_EncryptionMethod.Items.AddRange(new object[] {
            resources.GetString("Combo_EncryptionMethod.Items")});
            this.Combo_EncryptionMethod.Name = "Combo_EncryptionMethod";
            // 
            // Button_OK
            // 
            resources.ApplyResources(this.Button_OK, "Button_OK");
            this.Button_OK.Name = "Button_OK";
            this.Button_OK.UseVisualStyleBackColor = true;
            this.Button_OK.Click += new System.EventHandler(this.Button_OK_Click);
            // 
            // Button_Cancel
            // 
            resources.ApplyResources(this.Button_Cancel, "Button_Cancel");
            this.Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Button_Cancel.Name = "Button_Cancel";
            this.Button_Cancel.UseVisualStyleBackColor = true;
            this.Button_Cancel.Click += new System.EventHandler(this.Button_Cancel_Click);
            // 
            // Dialog_Config_Multi
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.Button_OK);
            this.Controls.Add(this.Button_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Dialog_Config_Multi";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.Dialog_Config_Multi_Load);
            this.Page_WDS.ResumeLayout(false);
            this.Page_WDS.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_Threshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_HopCnt)).EndInit();
            this.Page_AccessControl.ResumeLayout(false);
            this.Page_AccessControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_FilterEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_FilterStart)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.Page_General.ResumeLayout(false);
            this.Page_General.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_LEDTimeout)).EndInit();
            this.Page_Wireless.ResumeLayout(false);
            this.Page_Wireless.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_UpdateInterval)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TabPage Page_WDS;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.CheckBox CB_Threshold;
        private System.Windows.Forms.CheckBox CB_HopCount;
        private System.Windows.Forms.CheckBox CB_GroupID;
        private System.Windows.Forms.CheckBox CB_GroupKeyInterval;
        private System.Windows.Forms.CheckBox CB_EncryptionKey;
        private System.Windows.Forms.CheckBox CB_EncryptionMethod;
        private System.Windows.Forms.CheckBox CB_FilterStart;
        private System.Windows.Forms.CheckBox CB_NetworkAuth;
        private System.Windows.Forms.CheckBox CB_SSID;
        private System.Windows.Forms.CheckBox CB_StealthMode;
        private System.Windows.Forms.CheckBox CB_DFSChannel53;
        private System.Windows.Forms.TabPage Page_AccessControl;
        private System.Windows.Forms.CheckBox CB_FilterEnd;
        private System.Windows.Forms.CheckBox CB_ExChannel;
        private System.Windows.Forms.CheckBox CB_Channel;
        private System.Windows.Forms.CheckBox CB_ChannelBand;
        private System.Windows.Forms.CheckBox CB_WirelessMode;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage Page_General;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.CheckBox CB_LEDTimeout;
        private System.Windows.Forms.TabPage Page_Wireless;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button Button_OK;
        private System.Windows.Forms.Button Button_Cancel;
        private System.Windows.Forms.ComboBox Combo_GroupID;
        private System.Windows.Forms.ComboBox Combo_DFSChannelW56;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.ComboBox Combo_WirelessMode;
        private System.Windows.Forms.ComboBox Combo_ChannelBand;
        private System.Windows.Forms.ComboBox Combo_Channel;
        private System.Windows.Forms.ComboBox Combo_ExChannel;
        private System.Windows.Forms.ComboBox Combo_Stealth;
        private System.Windows.Forms.ComboBox Combo_DFSChannelW53;
        private System.Windows.Forms.ComboBox Combo_NetworkAuth;
        private System.Windows.Forms.ComboBox Combo_EncryptionMethod;
        private System.Windows.Forms.CheckBox CB_DFSChannel56;
        private VelteLor.Dialogs.DialogItems.ORNumericUpDown Numeric_LEDTimeout;
        private VelteLor.Dialogs.DialogItems.ORNumericUpDown Numeric_UpdateInterval;
        private VelteLor.Dialogs.DialogItems.ORNumericUpDown Numeric_HopCnt;
        private VelteLor.Dialogs.DialogItems.ORNumericUpDown Numeric_Threshold;
        private VelteLor.Dialogs.DialogItems.ORNumericUpDown Numeric_FilterStart;
        private VelteLor.Dialogs.DialogItems.ORNumericUpDown Numeric_FilterEnd;
        private VelteLor.Dialogs.DialogItems.ORTextBox Text_EncryptionKey;
        private System.Windows.Forms.TextBox Text_SSID;
    }
}
