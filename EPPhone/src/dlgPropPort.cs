/*
 * Edits a modem's serial line and its dialing codes. LoadData must be called first: it keeps a
 * reference to the EPPortSettings and copies its fields into the controls. OK validates the
 * choices and writes them back into that same object, so the caller sees the changes directly.
 * Cancel leaves the object untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EPPhone
{
	/// <summary>
	/// The phone dialer's port settings: the serial port of the modem and its line settings, and
	/// the dialing codes of the place the modem is in. On OK they are written into the settings
	/// LoadData was given.
	/// </summary>
	public class dlgPropPort : Form
	{
		EPPortSettings settings;
		NumericUpDown numPort = new NumericUpDown();
		ComboBox cbRate = new ComboBox();
		ComboBox cbBits = new ComboBox();
		ComboBox cbParity = new ComboBox();
		ComboBox cbStop = new ComboBox();
		TextBox txtCountry = new TextBox();
		TextBox txtArea = new TextBox();
		TextBox txtInternational = new TextBox();
		TextBox txtLongDist = new TextBox();

		public dlgPropPort()
		{
			// names and edits are paired by index, so both arrays must keep the same length and
			// order; each pair takes a 28-pixel row.
			string[] names = { "COM port:", "Baud rate:", "Data bits:", "Parity:", "Stop bits:", "Country code:", "Area code:", "International prefix:", "Long distance prefix:" };
			Control[] edits = { numPort, cbRate, cbBits, cbParity, cbStop, txtCountry, txtArea, txtInternational, txtLongDist };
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
			numPort.Maximum = 32;
			// cbRate keeps the default editable style, so any rate can be typed; it is checked
			// only when OK is pressed.
			cbRate.Items.AddRange(new object[] { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" });
			cbBits.DropDownStyle = ComboBoxStyle.DropDownList;
			cbBits.Items.AddRange(new object[] { "5", "6", "7", "8" });
			cbParity.DropDownStyle = ComboBoxStyle.DropDownList;
			// The parity and stop-bit lists hold the enum values themselves, so LoadData selects
			// them directly and OK casts them back.
			cbParity.Items.AddRange(new object[] { Rs232C.DataParity.Parity_None, Rs232C.DataParity.Parity_Odd, Rs232C.DataParity.Parity_Even, Rs232C.DataParity.Parity_Mark, Rs232C.DataParity.Parity_Space });
			cbStop.DropDownStyle = ComboBoxStyle.DropDownList;
			cbStop.Items.AddRange(new object[] { Rs232C.DataStopBit.StopBit_1, Rs232C.DataStopBit.StopBit_2 });
			Button btOK = new Button();
			btOK.Text = "OK";
			btOK.Location = new Point(114, 270);
			btOK.Click += new EventHandler(btOK_Click);
			Button btCancel = new Button();
			btCancel.Text = "Cancel";
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.Location = new Point(195, 270);
			Controls.AddRange(new Control[] { btOK, btCancel });
			AcceptButton = btOK;
			CancelButton = btCancel;
			ClientSize = new Size(284, 304);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Port settings";
		}

		public void LoadData(EPPortSettings s)
		{
			settings = s;
			// NumericUpDown throws on a value outside its range, so the port is clamped to 1 to 32
			// first: 0 becomes 1 and 40 becomes 32.
			numPort.Value = Math.Max(numPort.Minimum, Math.Min(numPort.Maximum, s.port));
			cbRate.Text = s.rate.ToString();
			// Data bits are listed as strings, so the number is matched by its text. On a new
			// dialog, a count not in the list leaves the box empty, and OK then asks for one.
			cbBits.SelectedItem = s.databits.ToString();
			cbParity.SelectedItem = s.parity;
			cbStop.SelectedItem = s.stopbits;
			txtCountry.Text = s.countryCode;
			txtArea.Text = s.areaCode;
			txtInternational.Text = s.internationalCode;
			txtLongDist.Text = s.longDistCode;
		}

		private void btOK_Click(object sender, EventArgs e)
		{
			int rate;
			// Every check runs before any field is written, so a rejected OK changes nothing and
			// keeps the dialog open. A rate of 100, or an empty or non-numeric rate, is refused.
			if (!int.TryParse(cbRate.Text, out rate) || rate < 110 || cbBits.SelectedItem == null || cbParity.SelectedItem == null || cbStop.SelectedItem == null)
			{
				MessageBox.Show(this, "Give a baud rate of at least 110, the data bits, the parity and the stop bits.", Text);
				return;
			}
			settings.port = (short)numPort.Value;
			settings.rate = rate;
			settings.databits = byte.Parse((string)cbBits.SelectedItem);
			settings.parity = (Rs232C.DataParity)cbParity.SelectedItem;
			settings.stopbits = (Rs232C.DataStopBit)cbStop.SelectedItem;
			settings.countryCode = txtCountry.Text.Trim();
			settings.areaCode = txtArea.Text.Trim();
			settings.internationalCode = txtInternational.Text.Trim();
			settings.longDistCode = txtLongDist.Text.Trim();
			DialogResult = DialogResult.OK;
		}
	}
}
