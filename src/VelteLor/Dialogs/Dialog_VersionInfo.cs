/*
 * Shows the tool name, the logo and the running assembly's version, and closes on OK.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace VelteLor.Dialogs
{
	/// <summary>
	/// バージョン情報ダイアログ
	/// </summary>
	public partial class Dialog_VersionInfo : Form
	{
		public Dialog_VersionInfo()
		{
			InitializeComponent();
			Text = Properties.Resources.VersionInfo_Title;
			Label_ToolName.Text = Properties.Resources.ToolName;
			Label_Version.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
			Picture_Logo.Image = Properties.Resources.logo_garlatix;
		}

		private void Button_OK_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
