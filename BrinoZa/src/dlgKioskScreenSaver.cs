/*
 * Builds a grid of 7 day columns by 48 half-hour rows, plus controls for the wait time and the
 * default page. LoadData must be called before the dialog is shown: it puts a clone into objRet
 * and fills the controls from it. OK then writes every cell and both numbers back into objRet.
 * objRet is set by LoadData even when the user cancels, so callers must check DialogResult and not
 * whether objRet is null.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using CyvoLix;

namespace BrinoZa
{
	/// <summary>
	/// Edits a screen saver schedule: the page ID of each half hour of each week day (a column per
	/// day from Sunday, a row per half hour; empty is the default page), the default page and the
	/// wait time. Page... puts a chosen page into the selected cells. On OK, objRet holds the
	/// edited copy; the schedule given to LoadData is left as it was.
	/// </summary>
	public class dlgKioskScreenSaver : Form
	{
		private DataGridView grid;
		private Label lblWait;
		private NumericUpDown nudWait;
		private Label lblDefault;
		private NumericUpDown nudDefault;
		private Button btPage;
		private Button btOK;
		private Button btCancel;
		/// <summary>
		/// Null until LoadData runs. If LoadData was never called, OK creates a new
		/// KioskScreenSaver here instead.
		/// </summary>
		public KioskScreenSaver objRet = null;

		public dlgKioskScreenSaver()
		{
			grid = new DataGridView();
			lblWait = new Label();
			nudWait = new NumericUpDown();
			lblDefault = new Label();
			nudDefault = new NumericUpDown();
			btPage = new Button();
			btOK = new Button();
			btCancel = new Button();
			SuspendLayout();
			lblWait.Text = "Wait (minutes):";
			lblWait.Location = new Point(8, 11);
			lblWait.Size = new Size(90, 20);
			nudWait.Location = new Point(100, 8);
			nudWait.Size = new Size(60, 20);
			// Loaded wait times outside 1 to 1440 are clamped into this range in LoadData.
			nudWait.Minimum = 1;
			nudWait.Maximum = 1440;
			lblDefault.Text = "Default page:";
			lblDefault.Location = new Point(176, 11);
			lblDefault.Size = new Size(80, 20);
			nudDefault.Location = new Point(258, 8);
			nudDefault.Size = new Size(80, 20);
			nudDefault.Maximum = int.MaxValue;
			btPage.Text = "Page...";
			btPage.Location = new Point(352, 6);
			btPage.Size = new Size(75, 23);
			btPage.Click += new EventHandler(btPage_Click);
			grid.Location = new Point(8, 36);
			grid.Size = new Size(584, 380);
			grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			grid.AllowUserToResizeRows = false;
			grid.RowHeadersWidth = 64;
			// Column i takes day name i, and this array starts at Sunday, which matches the day
			// index used by GetPageID and SetPageID.
			string[] days = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
			for (int i = 0; i < 7; i++)
			{
				int c = grid.Columns.Add("d" + i.ToString(), days[i]);
				grid.Columns[c].Width = 70;
				grid.Columns[c].SortMode = DataGridViewColumnSortMode.NotSortable;
			}
			grid.Rows.Add(48);
			for (int j = 0; j < 48; j++)
				grid.Rows[j].HeaderCell.Value = (j / 2).ToString("00") + (j % 2 == 0 ? ":00" : ":30");
			btOK.Text = "OK";
			btOK.Location = new Point(436, 424);
			btOK.Size = new Size(75, 23);
			btOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btOK.Click += new EventHandler(btOK_Click);
			btCancel.Text = "Cancel";
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.Location = new Point(517, 424);
			btCancel.Size = new Size(75, 23);
			btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			CancelButton = btCancel;
			ClientSize = new Size(600, 455);
			Controls.Add(lblWait);
			Controls.Add(nudWait);
			Controls.Add(lblDefault);
			Controls.Add(nudDefault);
			Controls.Add(btPage);
			Controls.Add(grid);
			Controls.Add(btOK);
			Controls.Add(btCancel);
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Screen saver schedule";
			ResumeLayout(false);
		}
		public void LoadData(KioskScreenSaver obj)
		{
			objRet = (KioskScreenSaver)obj.Clone();
			// Clamped so the NumericUpDown does not reject the value: a stored 0 shows as 1, and
			// 5000 shows as 1440.
			nudWait.Value = Math.Max(nudWait.Minimum, Math.Min(nudWait.Maximum, objRet.WaitTime));
			// Negative IDs show as 0, because the control's minimum is 0.
			nudDefault.Value = Math.Max(0, objRet.DefaultPageID);
			for (int i = 0; i < 7; i++)
			{
				for (int j = 0; j < 48; j++)
				{
					int id = objRet.GetPageID(i, j);
					// Page ID 0 is shown as an empty cell, so empty means the default page.
					grid[i, j].Value = id == 0 ? "" : id.ToString();
				}
			}
		}
		/// <summary>
		/// The selected cells get the page picked as a page property is picked.
		/// </summary>
		private void btPage_Click(object sender, EventArgs e)
		{
			clsPropPageDesc page = new clsPropPageDesc();
			page.bTemplate = false;
			object v = null;
			if (!page.showSelectionDialog(this, ref v))
				return;
			// The picked page is read from objProperty after the selection dialog is confirmed. A
			// pick of ID 0 clears the selected cells.
			int id = ((clsPropPage)page.objProperty).PageID;
			foreach (DataGridViewCell c in grid.SelectedCells)
				c.Value = id == 0 ? "" : id.ToString();
		}
		private void btOK_Click(object sender, EventArgs e)
		{
			// Commits a cell still being edited, so its typed text is read below and not lost.
			grid.EndEdit();
			if (objRet == null)
				objRet = new KioskScreenSaver();
			objRet.WaitTime = (int)nudWait.Value;
			objRet.DefaultPageID = (int)nudDefault.Value;
			for (int i = 0; i < 7; i++)
			{
				for (int j = 0; j < 48; j++)
				{
					int id;
					// TryParse leaves id at 0 for empty or non-numeric text, so such cells are
					// saved as 0, the default page.
					int.TryParse(Convert.ToString(grid[i, j].Value), out id);
					objRet.SetPageID(i, j, id);
				}
			}
			DialogResult = DialogResult.OK;
		}
	}
}
