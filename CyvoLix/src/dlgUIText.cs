/*
 * Shows one text table as a grid of ID, default text and the current language's text, and only the
 * last column can be edited. LoadData fills one row per text index, in the table's order. OK
 * writes each row back to the language under the table's category and the same text ID, matching
 * rows to entries by position. Without a language the grid shows no texts and nothing is saved.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits the texts of one text table in the current language. An empty text means the entry
	/// shows its default text.
	/// </summary>
	public class dlgUIText : Form
	{
		DataGridView grid;
		Button btOK;
		Button btCancel;
		clsUIText objUIText;
		IUIText table;

		public dlgUIText()
		{
			grid = new DataGridView();
			grid.Dock = DockStyle.Fill;
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			grid.RowHeadersVisible = false;
			grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			grid.Columns.Add("ID", "ID");
			grid.Columns.Add("Default", "Default");
			grid.Columns.Add("Text", "Text");
			grid.Columns[0].ReadOnly = true;
			grid.Columns[0].FillWeight = 20;
			grid.Columns[1].ReadOnly = true;
			Panel bottom = new Panel();
			bottom.Dock = DockStyle.Bottom;
			bottom.Height = 36;
			btOK = new Button();
			btOK.Text = clsAppGlobals.objUIText.GetText(ep.objUIForms, 2);
			btOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			// Placed from the panel's width at creation, and the right anchor keeps this distance
			// once docking widens the panel.
			btOK.Location = new Point(bottom.Width - 170, 6);
			btOK.Click += new EventHandler(btOK_Click);
			btCancel = new Button();
			btCancel.Text = clsAppGlobals.objUIText.GetText(ep.objUIForms, 3);
			btCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btCancel.Location = new Point(bottom.Width - 85, 6);
			btCancel.DialogResult = DialogResult.Cancel;
			bottom.Controls.Add(btOK);
			bottom.Controls.Add(btCancel);
			// The filling grid goes first so that it takes only the space the bottom panel leaves.
			Controls.Add(grid);
			Controls.Add(bottom);
			AcceptButton = btOK;
			CancelButton = btCancel;
			ClientSize = new Size(520, 360);
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
		}
		public void LoadData(clsUIText uiText, IUIText ui)
		{
			objUIText = uiText;
			table = ui;
			clsLanguage lang = uiText.Language;
			// For example "Edit texts: Menus (English)", where the part in brackets is left out
			// when there is no language.
			Text = clsAppGlobals.objUIText.GetText(ep.objMenus, 18) + ": " + ui.SubsetName + (lang == null ? "" : " (" + lang.Name + ")");
			grid.Rows.Clear();
			for (ushort i = 0; i < ui.Count; i++)
			{
				string s = lang == null ? null : lang.GetText(ui.CategoryID, ui.TextID(i));
				grid.Rows.Add(ui.TextID(i).ToString(), ui.DefaultText(i), s);
			}
		}
		void btOK_Click(object sender, EventArgs e)
		{
			// Commits a cell still being edited so that its value is read below.
			grid.EndEdit();
			clsLanguage lang = objUIText == null ? null : objUIText.Language;
			if (lang != null)
			{
				// Bounded by both counts, so a table that changed size since LoadData cannot index
				// past either.
				for (ushort i = 0; i < table.Count && i < grid.Rows.Count; i++)
				{
					string s = grid.Rows[i].Cells[2].Value as string;
					// An emptied cell is stored as null, so that entry falls back to its default
					// text.
					lang.SetText(table.CategoryID, table.TextID(i), string.IsNullOrEmpty(s) ? null : s);
				}
			}
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
