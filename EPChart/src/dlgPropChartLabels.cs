/*
 * Asks for chart label levels. LoadData fills the spin boxes, and the optional calls LoadDelimiter
 * and DisableColLevl adjust them. OK copies the controls into the public fields, which a caller
 * reads after an OK result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VBDialogs
{
	/// <summary>
	/// Asks how many header rows hold column labels (nColLevels), how many leading columns hold
	/// row labels (nRowLevels) and, for a text file, the character between fields (cDelimiter).
	/// </summary>
	public class dlgPropChartLabels : Form
	{
		private Label lblCol;
		private Label lblRow;
		private Label lblDelimiter;
		private NumericUpDown numCol;
		private NumericUpDown numRow;
		private TextBox txtDelimiter;
		private Button btOK;
		private Button btCancel;
		public short nColLevels = 1;
		public short nRowLevels = 1;
		public char cDelimiter = ',';

		public dlgPropChartLabels()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lblCol = new Label();
			this.lblRow = new Label();
			this.lblDelimiter = new Label();
			this.numCol = new NumericUpDown();
			this.numRow = new NumericUpDown();
			this.txtDelimiter = new TextBox();
			this.btOK = new Button();
			this.btCancel = new Button();
			this.SuspendLayout();
			this.lblCol.Location = new Point(8, 10);
			this.lblCol.Size = new Size(170, 18);
			this.lblCol.Text = "Column label rows";
			this.numCol.Location = new Point(184, 8);
			this.numCol.Size = new Size(60, 20);
			this.numCol.Minimum = 1;
			this.numCol.Maximum = 10;
			this.lblRow.Location = new Point(8, 38);
			this.lblRow.Size = new Size(170, 18);
			this.lblRow.Text = "Row label columns";
			this.numRow.Location = new Point(184, 36);
			this.numRow.Size = new Size(60, 20);
			this.numRow.Minimum = 1;
			this.numRow.Maximum = 10;
			this.lblDelimiter.Location = new Point(8, 66);
			this.lblDelimiter.Size = new Size(170, 18);
			this.lblDelimiter.Text = "Field delimiter";
			this.lblDelimiter.Visible = false;
			this.txtDelimiter.Location = new Point(184, 64);
			this.txtDelimiter.Size = new Size(60, 20);
			this.txtDelimiter.MaxLength = 1;
			this.txtDelimiter.Visible = false;
			this.btOK.Location = new Point(88, 96);
			this.btOK.Size = new Size(75, 23);
			this.btOK.Text = "OK";
			this.btOK.Click += new EventHandler(this.btOK_Click);
			this.btCancel.DialogResult = DialogResult.Cancel;
			this.btCancel.Location = new Point(169, 96);
			this.btCancel.Size = new Size(75, 23);
			this.btCancel.Text = "Cancel";
			this.AcceptButton = this.btOK;
			this.CancelButton = this.btCancel;
			this.ClientSize = new Size(252, 128);
			this.Controls.AddRange(new Control[] { lblCol, numCol, lblRow, numRow, lblDelimiter, txtDelimiter, btOK, btCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Chart labels";
			this.ResumeLayout(false);
		}

		public void LoadData(short colLevels, short rowLevels)
		{
			// NumericUpDown throws on a value outside 1 to 10, so the inputs are clamped first: 0
			// becomes 1 and 12 becomes 10.
			numCol.Value = Math.Max(Math.Min((int)colLevels, 10), 1);
			numRow.Value = Math.Max(Math.Min((int)rowLevels, 10), 1);
		}
		/// <summary>
		/// Shows the delimiter, which only a text file has.
		/// </summary>
		public void LoadDelimiter(char c)
		{
			txtDelimiter.Text = c.ToString();
			txtDelimiter.Visible = true;
			lblDelimiter.Visible = true;
		}
		/// <summary>
		/// For sources whose column labels are their column names: one level, not to be changed.
		/// </summary>
		public void DisableColLevl()
		{
			numCol.Value = 1;
			numCol.Enabled = false;
		}

		private void btOK_Click(object sender, EventArgs e)
		{
			nColLevels = (short)numCol.Value;
			nRowLevels = (short)numRow.Value;
			// An empty delimiter box keeps the previous cDelimiter, which is ',' by default.
			if (txtDelimiter.Text.Length > 0)
				cDelimiter = txtDelimiter.Text[0];
			this.DialogResult = DialogResult.OK;
		}
	}
}
