using System;
using System.Drawing;
using System.Windows.Forms;

namespace DralaRex
{
	/// <summary>
	/// Picks the printer to monitor from the printers of this computer (or a typed name). On OK the
	/// choice is saved in the settings and handed back in objRet.
	/// </summary>
	public class dlgPrinterName : Form
	{
		public PrinterName objRet = null;
		ComboBox cbPrinter;
		Button btOK;
		Button btCancel;

		public dlgPrinterName()
		{
			Label lbl = new Label();
			lbl.Text = "Printer:";
			lbl.Location = new Point(12, 14);
			lbl.Size = new Size(60, 20);
			cbPrinter = new ComboBox();
			cbPrinter.Location = new Point(72, 12);
			cbPrinter.Size = new Size(240, 21);
			cbPrinter.Items.AddRange(new PRNADMINLib.PrintMasterClass().Printers);
			btOK = new Button();
			btOK.Text = "OK";
			btOK.Location = new Point(156, 48);
			btOK.Click += new EventHandler(btOK_Click);
			btCancel = new Button();
			btCancel.Text = "Cancel";
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.Location = new Point(237, 48);
			Controls.AddRange(new Control[] { lbl, cbPrinter, btOK, btCancel });
			AcceptButton = btOK;
			CancelButton = btCancel;
			ClientSize = new Size(324, 82);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Select printer";
		}

		public void LoadData(PrinterName p)
		{
			objRet = (PrinterName)p.Clone();
			cbPrinter.Text = objRet.sPrinterName;
		}

		private void btOK_Click(object sender, EventArgs e)
		{
			objRet.sPrinterName = cbPrinter.Text.Trim();
			objRet.SaveSettings();
			DialogResult = DialogResult.OK;
		}
	}
}
