namespace VelteLor.Dialogs
{
    partial class Dialog_Config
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dialog_Config));
            this.Text_Gateway_4 = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.Text_Gateway_3 = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.Text_Gateway_2 = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.Text_Gateway_1 = new System.Windows.Forms.TextBox();
            this.Text_Subnet_4 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.Text_Subnet_3 = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.Combo_DFSChannelW53 = new System.Windows.Forms.ComboBox();
            this.Combo_NetworkAuth = new System.Windows.Forms.ComboBox();
            this.Combo_EncryptionMethod = new System.Windows.Forms.ComboBox();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.Text_Subnet_2 = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.Text_Subnet_1 = new System.Windows.Forms.TextBox();
            this.Text_IP_4 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.Text_IP_3 = new System.Windows.Forms.TextBox();
            this.Page_AccessControl = new System.Windows.Forms.TabPage();
            this.Numeric_FilterEnd = new VelteLor.Dialogs.DialogItems.ORNumericUpDown();
            this.Numeric_FilterStart = new VelteLor.Dialogs.DialogItems.ORNumericUpDown();
            this.label31 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.Text_IP_2 = new System.Windows.Forms.TextBox();
            this.Text_IP_1 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.Page_WDS = new System.Windows.Forms.TabPage();
            this.Numeric_Threshold = new VelteLor.Dialogs.DialogItems.ORNumericUpDown();
            this.Numeric_HopCnt = new VelteLor.Dialogs.DialogItems.ORNumericUpDown();
            this.Combo_GroupID = new System.Windows.Forms.ComboBox();
            this.label30 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.TabControl = new System.Windows.Forms.TabControl();
            this.Page_General = new System.Windows.Forms.TabPage();
            this.Text_ToolPass = new VelteLor.Dialogs.DialogItems.ORTextBox();
            this.Text_HostName = new VelteLor.Dialogs.DialogItems.ORTextBox();
            this.Numeric_LEDTimeout = new VelteLor.Dialogs.DialogItems.ORNumericUpDown();
            this.label33 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.Page_TCPIP = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.Combo_DHCP = new System.Windows.Forms.ComboBox();
            this.Page_Wireless = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.Text_SSID = new System.Windows.Forms.TextBox();
            this.Text_EncryptionKey = new VelteLor.Dialogs.DialogItems.ORTextBox();
            this.Numeric_UpdateInterval = new VelteLor.Dialogs.DialogItems.ORNumericUpDown();
            this.Combo_DFSChannelW56 = new System.Windows.Forms.ComboBox();
            this.label36 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.Combo_WirelessMode = new System.Windows.Forms.ComboBox();
            this.Combo_ChannelBand = new System.Windows.Forms.ComboBox();
            this.Combo_Channel = new System.Windows.Forms.ComboBox();
            this.Combo_ExChannel = new System.Windows.Forms.ComboBox();
            this.Combo_Stealth = new System.Windows.Forms.ComboBox();
            this.Button_OK = new System.Windows.Forms.Button();
            this.Button_Cancel = new System.Windows.Forms.Button();
            this.Page_AccessControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_FilterEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_FilterStart)).BeginInit();
            this.Page_WDS.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_Threshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_HopCnt)).BeginInit();
            this.TabControl.SuspendLayout();
            this.Page_General.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_LEDTimeout)).BeginInit();
            this.Page_TCPIP.SuspendLayout();
            this.Page_Wireless.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_UpdateInterval)).BeginInit();
            this.SuspendLayout();
            // 
            // Text_Gateway_4
            // 
            resources.ApplyResources(this.Text_Gateway_4, "Text_Gateway_4");
            this.Text_Gateway_4.Name = "Text_Gateway_4";
            this.Text_Gateway_4.TextChanged += new System.EventHandler(this.TextBox_DefaultGateway_TextChanged);
            this.Text_Gateway_4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // Text_Gateway_3
            // 
            resources.ApplyResources(this.Text_Gateway_3, "Text_Gateway_3");
            this.Text_Gateway_3.Name = "Text_Gateway_3";
            this.Text_Gateway_3.TextChanged += new System.EventHandler(this.TextBox_DefaultGateway_TextChanged);
            this.Text_Gateway_3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // Text_Gateway_2
            // 
            resources.ApplyResources(this.Text_Gateway_2, "Text_Gateway_2");
            this.Text_Gateway_2.Name = "Text_Gateway_2";
            this.Text_Gateway_2.TextChanged += new System.EventHandler(this.TextBox_DefaultGateway_TextChanged);
            this.Text_Gateway_2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // Text_Gateway_1
            // 
            resources.ApplyResources(this.Text_Gateway_1, "Text_Gateway_1");
            this.Text_Gateway_1.Name = "Text_Gateway_1";
            this.Text_Gateway_1.TextChanged += new System.EventHandler(this.TextBox_DefaultGateway_TextChanged);
            this.Text_Gateway_1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // Text_Subnet_4
            // 
            resources.ApplyResources(this.Text_Subnet_4, "Text_Subnet_4");
            this.Text_Subnet_4.Name = "Text_Subnet_4";
            this.Text_Subnet_4.TextChanged += new System.EventHandler(this.TextBox_Subnetmask_TextChanged);
            this.Text_Subnet_4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // Text_Subnet_3
            // 
            resources.ApplyResources(this.Text_Subnet_3, "Text_Subnet_3");
            this.Text_Subnet_3.Name = "Text_Subnet_3";
            this.Text_Subnet_3.TextChanged += new System.EventHandler(this.TextBox_Subnetmask_TextChanged);
            this.Text_Subnet_3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // Combo_DFSChannelW53
            // 
            this.Combo_DFSChannelW53.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Combo_DFSChannelW53.FormattingEnabled = true;
            resources.ApplyResources(this.Combo_DFSChannelW53, "Combo_DFSChannelW53");
            this.Combo_DFSChannelW53.Name = "Combo_DFSChannelW53";
            // 
            // Combo_NetworkAuth
            // 
            this.Combo_NetworkAuth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Combo_NetworkAuth.FormattingEnabled = true;
            this.Combo_NetworkAuth.Items.AddRange(new object[] {
            resources.GetString("Combo_NetworkAuth.Items"),
            resources.GetString("Combo_NetworkAuth.Items1")});
            resources.ApplyResources(this.Combo_NetworkAuth, "Combo_NetworkAuth");
            this.Combo_NetworkAuth.Name = "Combo_NetworkAuth";
            this.Combo_NetworkAuth.SelectedIndexChanged += new System.EventHandler(this.Combo_NetworkAuth_SelectedIndexChanged);
            // 
            // Combo_EncryptionMethod
            // 
            this.Combo_EncryptionMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Combo_EncryptionMethod.FormattingEnabled = true;
            this.Combo_EncryptionMethod.Items.AddRange(new object[] {
            resources.GetString("Combo_EncryptionMethod.Items")});
            resources.ApplyResources(this.Combo_EncryptionMethod, "Combo_EncryptionMethod");
            this.Combo_EncryptionMethod.Name = "Combo_EncryptionMethod";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // Text_Subnet_2
            // 
            resources.ApplyResources(this.Text_Subnet_2, "Text_Subnet_2");
            this.Text_Subnet_2.Name = "Text_Subnet_2";
            this.Text_Subnet_2.TextChanged += new System.EventHandler(this.TextBox_Subnetmask_TextChanged);
            this.Text_Subnet_2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // Text_Subnet_1
            // 
            resources.ApplyResources(this.Text_Subnet_1, "Text_Subnet_1");
            this.Text_Subnet_1.Name = "Text_Subnet_1";
            this.Text_Subnet_1.TextChanged += new System.EventHandler(this.TextBox_Subnetmask_TextChanged);
            this.Text_Subnet_1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // Text_IP_4
            // 
            resources.ApplyResources(this.Text_IP_4, "Text_IP_4");
            this.Text_IP_4.Name = "Text_IP_4";
            this.Text_IP_4.TextChanged += new System.EventHandler(this.TextBox_IPAddress_TextChanged);
            this.Text_IP_4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // Text_IP_3
            // 
            resources.ApplyResources(this.Text_IP_3, "Text_IP_3");
            this.Text_IP_3.Name = "Text_IP_3";
            this.Text_IP_3.TextChanged += new System.EventHandler(this.TextBox_IPAddress_TextChanged);
            this.Text_IP_3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // Page_AccessControl
            // 
            this.Page_AccessControl.Controls.Add(this.Numeric_FilterEnd);
            this.Page_AccessControl.Controls.Add(this.Numeric_FilterStart);
            this.Page_AccessControl.Controls.Add(this.label31);
            this.Page_AccessControl.Controls.Add(this.label32);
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
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // Text_IP_2
            // 
            resources.ApplyResources(this.Text_IP_2, "Text_IP_2");
            this.Text_IP_2.Name = "Text_IP_2";
            this.Text_IP_2.TextChanged += new System.EventHandler(this.TextBox_IPAddress_TextChanged);
            this.Text_IP_2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // Text_IP_1
            // 
            resources.ApplyResources(this.Text_IP_1, "Text_IP_1");
            this.Text_IP_1.Name = "Text_IP_1";
            this.Text_IP_1.TextChanged += new System.EventHandler(this.TextBox_IPAddress_TextChanged);
            this.Text_IP_1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.Name = "label35";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // Page_WDS
            // 
            this.Page_WDS.Controls.Add(this.Numeric_Threshold);
            this.Page_WDS.Controls.Add(this.Numeric_HopCnt);
            this.Page_WDS.Controls.Add(this.Combo_GroupID);
            this.Page_WDS.Controls.Add(this.label35);
            this.Page_WDS.Controls.Add(this.label30);
            this.Page_WDS.Controls.Add(this.label29);
            this.Page_WDS.Controls.Add(this.label28);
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
            resources.ApplyResources(this.Combo_GroupID, "Combo_GroupID");
            this.Combo_GroupID.Name = "Combo_GroupID";
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // TabControl
            // 
            resources.ApplyResources(this.TabControl, "TabControl");
            this.TabControl.Controls.Add(this.Page_General);
            this.TabControl.Controls.Add(this.Page_TCPIP);
            this.TabControl.Controls.Add(this.Page_Wireless);
            this.TabControl.Controls.Add(this.Page_WDS);
            this.TabControl.Controls.Add(this.Page_AccessControl);
            this.TabControl.Name = "TabControl";
            this.TabControl.SelectedIndex = 0;
            this.TabControl.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.TabControl_Deselecting);
            // 
            // Page_General
            // 
            this.Page_General.Controls.Add(this.Text_ToolPass);
            this.Page_General.Controls.Add(this.Text_HostName);
            this.Page_General.Controls.Add(this.Numeric_LEDTimeout);
            this.Page_General.Controls.Add(this.label33);
            this.Page_General.Controls.Add(this.label4);
            this.Page_General.Controls.Add(this.label3);
            this.Page_General.Controls.Add(this.label1);
            resources.ApplyResources(this.Page_General, "Page_General");
            this.Page_General.Name = "Page_General";
            this.Page_General.UseVisualStyleBackColor = true;
            // 
            // Text_ToolPass
            // 
            resources.ApplyResources(this.Text_ToolPass, "Text_ToolPass");
            this.Text_ToolPass.Name = "Text_ToolPass";
            this.Text_ToolPass.TextChanged += new System.EventHandler(this.Text_ToolPass_TextChanged);
            // 
            // Text_HostName
            // 
            resources.ApplyResources(this.Text_HostName, "Text_HostName");
            this.Text_HostName.Name = "Text_HostName";
            this.Text_HostName.TextChanged += new System.EventHandler(this.Text_HostName_TextChanged);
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
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Page_TCPIP
            // 
            this.Page_TCPIP.Controls.Add(this.label2);
            this.Page_TCPIP.Controls.Add(this.Combo_DHCP);
            this.Page_TCPIP.Controls.Add(this.Text_Gateway_4);
            this.Page_TCPIP.Controls.Add(this.label14);
            this.Page_TCPIP.Controls.Add(this.Text_Gateway_3);
            this.Page_TCPIP.Controls.Add(this.label15);
            this.Page_TCPIP.Controls.Add(this.Text_Gateway_2);
            this.Page_TCPIP.Controls.Add(this.label16);
            this.Page_TCPIP.Controls.Add(this.Text_Gateway_1);
            this.Page_TCPIP.Controls.Add(this.Text_Subnet_4);
            this.Page_TCPIP.Controls.Add(this.label11);
            this.Page_TCPIP.Controls.Add(this.Text_Subnet_3);
            this.Page_TCPIP.Controls.Add(this.label12);
            this.Page_TCPIP.Controls.Add(this.Text_Subnet_2);
            this.Page_TCPIP.Controls.Add(this.label13);
            this.Page_TCPIP.Controls.Add(this.Text_Subnet_1);
            this.Page_TCPIP.Controls.Add(this.Text_IP_4);
            this.Page_TCPIP.Controls.Add(this.label10);
            this.Page_TCPIP.Controls.Add(this.Text_IP_3);
            this.Page_TCPIP.Controls.Add(this.label9);
            this.Page_TCPIP.Controls.Add(this.Text_IP_2);
            this.Page_TCPIP.Controls.Add(this.label8);
            this.Page_TCPIP.Controls.Add(this.Text_IP_1);
            this.Page_TCPIP.Controls.Add(this.label7);
            this.Page_TCPIP.Controls.Add(this.label6);
            this.Page_TCPIP.Controls.Add(this.label5);
            resources.ApplyResources(this.Page_TCPIP, "Page_TCPIP");
            this.Page_TCPIP.Name = "Page_TCPIP";
            this.Page_TCPIP.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Combo_DHCP
            // 
            this.Combo_DHCP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Combo_DHCP.FormattingEnabled = true;
            this.Combo_DHCP.Items.AddRange(new object[] {
            resources.GetString("Combo_DHCP.Items"),
            resources.GetString("Combo_DHCP.Items1")});
            resources.ApplyResources(this.Combo_DHCP, "Combo_DHCP");
            this.Combo_DHCP.Name = "Combo_DHCP";
            this.Combo_DHCP.SelectedIndexChanged += new System.EventHandler(this.Combo_DHCP_SelectedIndexChanged);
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
            this.panel1.Controls.Add(this.Combo_DFSChannelW56);
            this.panel1.Controls.Add(this.label36);
            this.panel1.Controls.Add(this.label34);
            this.panel1.Controls.Add(this.label18);
            this.panel1.Controls.Add(this.label17);
            this.panel1.Controls.Add(this.Combo_WirelessMode);
            this.panel1.Controls.Add(this.Combo_ChannelBand);
            this.panel1.Controls.Add(this.Combo_Channel);
            this.panel1.Controls.Add(this.Combo_ExChannel);
            this.panel1.Controls.Add(this.Combo_Stealth);
            this.panel1.Controls.Add(this.label26);
            this.panel1.Controls.Add(this.label27);
            this.panel1.Controls.Add(this.label25);
            this.panel1.Controls.Add(this.label24);
            this.panel1.Controls.Add(this.Combo_DFSChannelW53);
            this.panel1.Controls.Add(this.Combo_NetworkAuth);
            this.panel1.Controls.Add(this.Combo_EncryptionMethod);
            this.panel1.Controls.Add(this.label23);
            this.panel1.Controls.Add(this.label22);
            this.panel1.Controls.Add(this.label21);
            this.panel1.Controls.Add(this.label20);
            this.panel1.Controls.Add(this.label19);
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
            // Combo_DFSChannelW56
            // 
            this.Combo_DFSChannelW56.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Combo_DFSChannelW56.FormattingEnabled = true;
            resources.ApplyResources(this.Combo_DFSChannelW56, "Combo_DFSChannelW56");
            this.Combo_DFSChannelW56.Name = "Combo_DFSChannelW56";
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.Name = "label36";
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // Combo_WirelessMode
            // 
            this.Combo_WirelessMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Combo_WirelessMode.FormattingEnabled = true;
            this.Combo_WirelessMode.Items.AddRange(new object[] {
            resources.GetString("Combo_WirelessMode.Items"),
            resources.GetString("Combo_WirelessMode.Items1"),
            resources.GetString("Combo_WirelessMode.Items2"),
            resources.GetString("Combo_WirelessMode.Items3"),
            resources.GetString("Combo_WirelessMode.Items4")});
            resources.ApplyResources(this.Combo_WirelessMode, "Combo_WirelessMode");
            this.Combo_WirelessMode.Name = "Combo_WirelessMode";
            this.Combo_WirelessMode.SelectedIndexChanged += new System.EventHandler(this.Combo_WirelessMode_SelectedIndexChanged);
            // 
            // Combo_ChannelBand
            // 
            this.Combo_ChannelBand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Combo_ChannelBand.FormattingEnabled = true;
            this.Combo_ChannelBand.Items.AddRange(new object[] {
            resources.GetString("Combo_ChannelBand.Items"),
            resources.GetString("Combo_ChannelBand.Items1")});
            resources.ApplyResources(this.Combo_ChannelBand, "Combo_ChannelBand");
            this.Combo_ChannelBand.Name = "Combo_ChannelBand";
            this.Combo_ChannelBand.SelectedIndexChanged += new System.EventHandler(this.Combo_ChannelBand_SelectedIndexChanged);
            // 
            // Combo_Channel
            // 
            this.Combo_Channel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Combo_Channel.FormattingEnabled = true;
            resources.ApplyResources(this.Combo_Channel, "Combo_Channel");
            this.Combo_Channel.Name = "Combo_Channel";
            this.Combo_Channel.SelectedIndexChanged += new System.EventHandler(this.Combo_Channel_SelectedIndexChanged);
            // 
            // Combo_ExChannel
            // 
            this.Combo_ExChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Combo_ExChannel.FormattingEnabled = true;
            this.Combo_ExChannel.Items.AddRange(new object[] {
            resources.GetString("Combo_ExChannel.Items"),
            resources.GetString("Combo_ExChannel.Items1")});
            resources.ApplyResources(this.Combo_ExChannel, "Combo_ExChannel");
            this.Combo_ExChannel.Name = "Combo_ExChannel";
            // 
            // Combo_Stealth
            // 
            this.Combo_Stealth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Combo_Stealth.FormattingEnabled = true;
            this.Combo_Stealth.Items.AddRange(new object[] {
            resources.GetString("Combo_Stealth.Items"),
            resources.GetString("Combo_Stealth.Items1")});
            resources.ApplyResources(this.Combo_Stealth, "Combo_Stealth");
            this.Combo_Stealth.Name = "Combo_Stealth";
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
            // Dialog_Config
            // 
            this.AcceptButton = this.Button_OK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Button_Cancel;
            this.Controls.Add(this.Button_OK);
            this.Controls.Add(this.Button_Cancel);
            this.Controls.Add(this.TabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Dialog_Config";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.Dialog_Config_Load);
            this.Page_AccessControl.ResumeLayout(false);
            this.Page_AccessControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_FilterEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_FilterStart)).EndInit();
            this.Page_WDS.ResumeLayout(false);
            this.Page_WDS.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_Threshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_HopCnt)).EndInit();
            this.TabControl.ResumeLayout(false);
            this.Page_General.ResumeLayout(false);
            this.Page_General.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_LEDTimeout)).EndInit();
            this.Page_TCPIP.ResumeLayout(false);
            this.Page_TCPIP.PerformLayout();
            this.Page_Wireless.ResumeLayout(false);
            this.Page_Wireless.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Numeric_UpdateInterval)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox Text_Gateway_4;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox Text_Gateway_3;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox Text_Gateway_2;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox Text_Gateway_1;
        private System.Windows.Forms.TextBox Text_Subnet_4;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox Text_Subnet_3;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.ComboBox Combo_DFSChannelW53;
        private System.Windows.Forms.ComboBox Combo_NetworkAuth;
        private System.Windows.Forms.ComboBox Combo_EncryptionMethod;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox Text_Subnet_2;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox Text_Subnet_1;
        private System.Windows.Forms.TextBox Text_IP_4;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox Text_IP_3;
        private System.Windows.Forms.TabPage Page_AccessControl;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox Text_IP_2;
        private System.Windows.Forms.TextBox Text_IP_1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TabPage Page_WDS;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TabControl TabControl;
        private System.Windows.Forms.TabPage Page_General;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage Page_TCPIP;
        private System.Windows.Forms.TabPage Page_Wireless;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.ComboBox Combo_WirelessMode;
        private System.Windows.Forms.ComboBox Combo_ChannelBand;
        private System.Windows.Forms.ComboBox Combo_Channel;
        private System.Windows.Forms.ComboBox Combo_ExChannel;
        private System.Windows.Forms.ComboBox Combo_Stealth;
        private System.Windows.Forms.Button Button_OK;
        private System.Windows.Forms.Button Button_Cancel;
        private System.Windows.Forms.ComboBox Combo_GroupID;
        private System.Windows.Forms.ComboBox Combo_DFSChannelW56;
        private System.Windows.Forms.Label label36;
        private VelteLor.Dialogs.DialogItems.ORNumericUpDown Numeric_LEDTimeout;
        private VelteLor.Dialogs.DialogItems.ORNumericUpDown Numeric_UpdateInterval;
        private VelteLor.Dialogs.DialogItems.ORNumericUpDown Numeric_HopCnt;
        private VelteLor.Dialogs.DialogItems.ORNumericUpDown Numeric_Threshold;
        private VelteLor.Dialogs.DialogItems.ORNumericUpDown Numeric_FilterStart;
        private VelteLor.Dialogs.DialogItems.ORNumericUpDown Numeric_FilterEnd;
        private VelteLor.Dialogs.DialogItems.ORTextBox Text_ToolPass;
        private VelteLor.Dialogs.DialogItems.ORTextBox Text_HostName;
        private VelteLor.Dialogs.DialogItems.ORTextBox Text_EncryptionKey;
        private System.Windows.Forms.TextBox Text_SSID;
        private System.Windows.Forms.ComboBox Combo_DHCP;
        private System.Windows.Forms.Label label2;
    }
}
