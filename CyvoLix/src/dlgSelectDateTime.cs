using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Picks a date and a time of day. LoadData gives the starting value; after OK, dRet holds
	/// the picked one.
	/// </summary>
	public class dlgSelectDateTime : Form
	{
		DateTimePicker dtDate;
		DateTimePicker dtTime;
		Button btOK;
		Button btCancel;
		public DateTime dRet = DateTime.Now;

		public dlgSelectDateTime()
		{
			dtDate = new DateTimePicker();
			dtDate.Format = DateTimePickerFormat.Long;
			dtDate.Location = new Point(12, 14);
			dtDate.Size = new Size(220, 20);
			dtTime = new DateTimePicker();
			dtTime.Format = DateTimePickerFormat.Time;
			dtTime.ShowUpDown = true;
			dtTime.Location = new Point(12, 44);
			dtTime.Size = new Size(220, 20);
			btOK = new Button();
			btOK.Text = "OK";
			btOK.Location = new Point(76, 80);
			btOK.Click += new EventHandler(btOK_Click);
			btCancel = new Button();
			btCancel.Text = "Cancel";
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.Location = new Point(157, 80);
			Controls.AddRange(new Control[] { dtDate, dtTime, btOK, btCancel });
			AcceptButton = btOK;
			CancelButton = btCancel;
			ClientSize = new Size(244, 114);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Select date and time";
		}

		/// <summary>
		/// A value the pickers cannot show (such as an unset date) starts them at now.
		/// </summary>
		public void LoadData(DateTime dt)
		{
			if (dt < dtDate.MinDate || dt > dtDate.MaxDate)
				dt = DateTime.Now;
			dRet = dt;
			dtDate.Value = dt;
			dtTime.Value = dt;
		}

		private void btOK_Click(object sender, EventArgs e)
		{
			dRet = dtDate.Value.Date + dtTime.Value.TimeOfDay;
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
