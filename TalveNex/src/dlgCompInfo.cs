/*
 * Shows the 15 low bits of CompInfo.CompressionInfo as a checked list; each item's text is
 * CompInfo.ToString for that bit alone, without its trailing semicolons. LoadData checks item i
 * when bit i is set, and checks nothing for null. OK builds a new CompInfo from the checked items,
 * so bits 15 and up never reach objRet.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalveNex
{
	/// <summary>
	/// Edits the compression options of a CompInfo: one check box per option bit, named as
	/// CompInfo names it. OK leaves the checked bits in objRet.
	/// </summary>
	public class dlgCompInfo : System.Windows.Forms.Form
	{
		const int BitCount = 15;
		private System.Windows.Forms.CheckedListBox lstOptions;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		public CompInfo objRet = null;

		public dlgCompInfo()
		{
			InitializeComponent();
			for (int i = 0; i < BitCount; i++)
			{
				CompInfo c = new CompInfo();
				c.CompressionInfo = 1 << i;
				lstOptions.Items.Add(c.ToString().TrimEnd(';'));
			}
		}

		private void InitializeComponent()
		{
			this.lstOptions = new System.Windows.Forms.CheckedListBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lstOptions.CheckOnClick = true;
			this.lstOptions.Location = new System.Drawing.Point(8, 8);
			this.lstOptions.Size = new System.Drawing.Size(400, 244);
			this.btOK.Location = new System.Drawing.Point(248, 260);
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(333, 260);
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.Text = "Cancel";
			this.AcceptButton = this.btOK;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(416, 292);
			this.Controls.Add(this.lstOptions);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgCompInfo";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Compression options";
			this.ResumeLayout(false);
		}

		public void LoadData(CompInfo data)
		{
			for (int i = 0; i < BitCount; i++)
				lstOptions.SetItemChecked(i, data != null && (data.CompressionInfo & (1 << i)) != 0);
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			objRet = new CompInfo();
			for (int i = 0; i < BitCount; i++)
			{
				if (lstOptions.GetItemChecked(i))
					objRet.CompressionInfo |= 1 << i;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
