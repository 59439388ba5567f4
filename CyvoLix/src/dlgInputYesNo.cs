using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Asks for a yes/no (true/false) value.
	/// </summary>
	public class dlgInputYesNo : Form
	{
		Label lblPrompt;
		RadioButton rbYes;
		RadioButton rbNo;
		Button btOK;
		Button btCancel;

		public dlgInputYesNo()
		{
			lblPrompt = new Label();
			lblPrompt.Location = new Point(12, 10);
			lblPrompt.Size = new Size(220, 20);
			rbYes = new RadioButton();
			rbYes.Text = "Yes (True)";
			rbYes.Location = new Point(24, 36);
			rbYes.Size = new Size(200, 20);
			rbNo = new RadioButton();
			rbNo.Text = "No (False)";
			rbNo.Location = new Point(24, 60);
			rbNo.Size = new Size(200, 20);
			btOK = new Button();
			btOK.Text = "OK";
			btOK.DialogResult = DialogResult.OK;
			btOK.Location = new Point(76, 94);
			btCancel = new Button();
			btCancel.Text = "Cancel";
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.Location = new Point(157, 94);
			Controls.AddRange(new Control[] { lblPrompt, rbYes, rbNo, btOK, btCancel });
			AcceptButton = btOK;
			CancelButton = btCancel;
			ClientSize = new Size(244, 128);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Yes or No";
		}

		/// <summary>
		/// Shows the dialog over owner with prompt, starting at b. Returns true, with b set to the
		/// answer, when the user presses OK.
		/// </summary>
		public bool Start(Form owner, string prompt, ref bool b)
		{
			lblPrompt.Text = prompt;
			rbYes.Checked = b;
			rbNo.Checked = !b;
			if (ShowDialog(owner) != DialogResult.OK)
				return false;
			b = rbYes.Checked;
			return true;
		}
	}
}
