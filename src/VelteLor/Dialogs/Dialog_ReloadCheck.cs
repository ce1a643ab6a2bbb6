using System;
using System.Windows.Forms;
using VelteLor.Settings;

namespace VelteLor.Dialogs
{
	/// <summary>
	/// Asks whether to reload the node list after a command. "Do not ask again" stores the answer
	/// as the automatic choice.
	/// </summary>
	public partial class Dialog_ReloadCheck : Form
	{
		public Dialog_ReloadCheck()
		{
			InitializeComponent();
		}

		private void Button_Yes_Click(object sender, EventArgs e)
		{
			Answer(DialogResult.Yes);
		}

		private void Button_No_Click(object sender, EventArgs e)
		{
			Answer(DialogResult.No);
		}

		private void Answer(DialogResult result)
		{
			if (Check_NeverConfirm.Checked)
			{
				AppSettings settings = RegistryManager.Load_AppSettings() ?? new AppSettings();
				settings.ReloadConfirm = false;
				settings.AutoReload = (result == DialogResult.Yes);
				RegistryManager.Write_AppSettings(settings);
			}
			DialogResult = result;
			Close();
		}
	}
}
