/*
 * Edits the reader settings of a GemPlusCard. LoadData reloads the card's settings and fills the
 * controls from card.objConfig. OK validates the baud rate and money value, writes all four fields
 * back into objConfig and calls SaveSettings. LoadData must run first, because OK uses the card
 * that LoadData stored.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WelriRia
{
	/// <summary>
	/// The card reader settings: its serial port, baud rate and interrupt, and the money a full
	/// card is worth. On OK they are saved in the settings of this computer.
	/// </summary>
	public class dlgSmartCard : Form
	{
		GemPlusCard card;
		NumericUpDown numPort = new NumericUpDown();
		ComboBox cbBaud = new ComboBox();
		NumericUpDown numIRQ = new NumericUpDown();
		TextBox txtRate = new TextBox();
		Label lblCollected = new Label();

		public dlgSmartCard()
		{
			string[] names = { "COM port:", "Baud rate:", "IRQ:", "Money of a full card:" };
			// edits[i] pairs with names[i]. Each row sits 28 pixels below the previous one, with
			// the label at x 12 and its editor at x 150.
			Control[] edits = { numPort, cbBaud, numIRQ, txtRate };
			for (int i = 0; i < names.Length; i++)
			{
				Label lbl = new Label();
				lbl.Text = names[i];
				lbl.Location = new Point(12, 14 + i * 28);
				lbl.Size = new Size(130, 20);
				edits[i].Location = new Point(150, 12 + i * 28);
				edits[i].Size = new Size(120, 20);
				Controls.Add(lbl);
				Controls.Add(edits[i]);
			}
			numPort.Minimum = 1;
			numPort.Maximum = 4;
			cbBaud.Items.AddRange(new object[] { "9600", "19200", "38400" });
			numIRQ.Maximum = 15;
			lblCollected.Location = new Point(12, 126);
			lblCollected.Size = new Size(260, 20);
			Button btOK = new Button();
			btOK.Text = "OK";
			btOK.Location = new Point(114, 156);
			btOK.Click += new EventHandler(btOK_Click);
			Button btCancel = new Button();
			btCancel.Text = "Cancel";
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.Location = new Point(195, 156);
			Controls.AddRange(new Control[] { lblCollected, btOK, btCancel });
			AcceptButton = btOK;
			CancelButton = btCancel;
			ClientSize = new Size(284, 190);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Smart card reader";
		}

		public void LoadData(GemPlusCard c)
		{
			card = c;
			card.ReloadSettings();
			// A NumericUpDown throws when given a value outside Minimum..Maximum, so stored values
			// are clamped first. For example, a stored port 7 shows as 4 and is saved as 4 on OK;
			// IRQ is clamped to 0–15 the same way.
			numPort.Value = Math.Max(1, Math.Min(4, (int)card.objConfig.ComPort));
			cbBaud.Text = card.objConfig.BaudRate.ToString();
			numIRQ.Value = Math.Max(0, Math.Min(15, (int)card.objConfig.IRQ));
			txtRate.Text = card.objConfig.dollarRate.ToString();
			// Display only: the collected money is shown with at most two decimals, so 12.5 shows
			// as "12.5", and it is never written back.
			lblCollected.Text = "Money collected: " + card.objConfig.MoneyCollected.ToString("0.##");
		}

		private void btOK_Click(object sender, EventArgs e)
		{
			int baud;
			double rate;
			// The conditions are checked left to right and stop at the first failure. A baud of
			// "abc" or 600, or a money value of "0", "-1" or text, shows the message and leaves
			// the dialog open with nothing saved. The baud box accepts typed text, so any rate of
			// 1200 or more passes, not only the three listed.
			if (!int.TryParse(cbBaud.Text, out baud) || baud < 1200 || !double.TryParse(txtRate.Text, out rate) || rate <= 0)
			{
				MessageBox.Show(this, "Give a baud rate of at least 1200 and a money value above 0.", Text);
				return;
			}
			card.objConfig.ComPort = (short)numPort.Value;
			card.objConfig.BaudRate = baud;
			card.objConfig.IRQ = (short)numIRQ.Value;
			card.objConfig.dollarRate = rate;
			card.SaveSettings();
			DialogResult = DialogResult.OK;
		}
	}
}
