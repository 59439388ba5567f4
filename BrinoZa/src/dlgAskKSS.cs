using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrinoZa
{
	/// <summary>
	/// Asked when no input came for the wait time: OK starts the screen saver, Cancel keeps the
	/// pages. Nobody may be there to answer, so the question answers OK itself when its count
	/// runs out; a mouse move closes it with Cancel (frmMouseWatcher).
	/// </summary>
	public class dlgAskKSS : Form
	{
		private Label lblAsk;
		private Button btOK;
		private Button btCancel;
		private Timer timer1;
		private int nLeft = 10;

		public dlgAskKSS()
		{
			lblAsk = new Label();
			btOK = new Button();
			btCancel = new Button();
			timer1 = new Timer();
			SuspendLayout();
			lblAsk.Location = new Point(12, 12);
			lblAsk.Size = new Size(296, 40);
			btOK.Text = "Start";
			btOK.DialogResult = DialogResult.OK;
			btOK.Location = new Point(152, 60);
			btOK.Size = new Size(75, 23);
			btCancel.Text = "Cancel";
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.Location = new Point(233, 60);
			btCancel.Size = new Size(75, 23);
			timer1.Interval = 1000;
			timer1.Tick += new EventHandler(timer1_Tick);
			AcceptButton = btOK;
			CancelButton = btCancel;
			ClientSize = new Size(320, 92);
			Controls.Add(lblAsk);
			Controls.Add(btOK);
			Controls.Add(btCancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			TopMost = true;
			Text = "Screen saver";
			ResumeLayout(false);
			showLeft();
		}
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			timer1.Start();
		}
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			timer1.Stop();
			base.OnFormClosed(e);
		}
		private void showLeft()
		{
			lblAsk.Text = "No activity for a while. The screen saver starts in " + nLeft.ToString() + " seconds.";
		}
		private void timer1_Tick(object sender, EventArgs e)
		{
			nLeft--;
			showLeft();
			if (nLeft <= 0)
			{
				timer1.Stop();
				DialogResult = DialogResult.OK;
			}
		}
	}
}
