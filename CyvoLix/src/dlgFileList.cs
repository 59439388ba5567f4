/*
 * Lets the user edit a list of file paths in a resizable dialog. LoadData fills the list from a
 * clsFileList and an optional folder; Add appends picked files, keeping only those directly in
 * that folder when one is set; Remove drops the selected entries; OK copies the entries, in list
 * order, into a new clsFileList in objRet.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Edits a list of files: Add picks files (only from the given folder when one is given),
	/// Remove drops the selected ones.
	/// </summary>
	public class dlgFileList : Form
	{
		private ListBox lst;
		private Button btAdd;
		private Button btRemove;
		private Button btOK;
		private Button btCancel;
		private string sFolder = "";
		/// <summary>
		/// Stays null unless OK was pressed, so callers test it, or the dialog result, before using
		/// it.
		/// </summary>
		public clsFileList objRet = null;

		public dlgFileList()
		{
			lst = new ListBox();
			btAdd = new Button();
			btRemove = new Button();
			btOK = new Button();
			btCancel = new Button();
			SuspendLayout();
			lst.IntegralHeight = false;
			lst.SelectionMode = SelectionMode.MultiExtended;
			lst.Location = new Point(8, 8);
			lst.Size = new Size(300, 200);
			lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			btAdd.Text = "Add...";
			btAdd.Location = new Point(316, 8);
			btAdd.Size = new Size(75, 23);
			btAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btAdd.Click += new EventHandler(btAdd_Click);
			btRemove.Text = "Remove";
			btRemove.Location = new Point(316, 37);
			btRemove.Size = new Size(75, 23);
			btRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btRemove.Click += new EventHandler(btRemove_Click);
			btOK.Text = "OK";
			btOK.Location = new Point(316, 156);
			btOK.Size = new Size(75, 23);
			btOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btOK.Click += new EventHandler(btOK_Click);
			btCancel.Text = "Cancel";
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.Location = new Point(316, 185);
			btCancel.Size = new Size(75, 23);
			btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			CancelButton = btCancel;
			ClientSize = new Size(399, 216);
			Controls.Add(lst);
			Controls.Add(btAdd);
			Controls.Add(btRemove);
			Controls.Add(btOK);
			Controls.Add(btCancel);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Files";
			ResumeLayout(false);
		}
		public void LoadData(clsFileList files, string folder)
		{
			// A null folder becomes empty, which turns off the folder filter in btAdd_Click.
			sFolder = folder == null ? "" : folder;
			lst.Items.Clear();
			for (int i = 0; i < files.Count; i++)
				lst.Items.Add(clsProperty.ToString(files[i].getCoreValue()));
		}
		private void btAdd_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Multiselect = true;
			if (sFolder.Length > 0)
				dlg.InitialDirectory = sFolder;
			if (dlg.ShowDialog(this) != DialogResult.OK)
				return;
			foreach (string f in dlg.FileNames)
			{
				// Both directories are made absolute, stripped of a trailing separator and
				// compared ignoring case: with folder "C:\Data\", "c:\data\a.txt" is kept while
				// "C:\Data\Sub\b.txt" is skipped without a message.
				if (sFolder.Length > 0 && string.Compare(Path.GetFullPath(Path.GetDirectoryName(f)).TrimEnd(Path.DirectorySeparatorChar), Path.GetFullPath(sFolder).TrimEnd(Path.DirectorySeparatorChar), true) != 0)
					continue;
				lst.Items.Add(f);
			}
		}
		private void btRemove_Click(object sender, EventArgs e)
		{
			// Going from the highest selected index down keeps the lower ones valid while items
			// are removed.
			for (int i = lst.SelectedIndices.Count - 1; i >= 0; i--)
				lst.Items.RemoveAt(lst.SelectedIndices[i]);
		}
		private void btOK_Click(object sender, EventArgs e)
		{
			objRet = new clsFileList();
			foreach (string f in lst.Items)
				objRet.AddFile(f);
			// The OK button has no DialogResult of its own; setting it here closes the modal
			// dialog.
			DialogResult = DialogResult.OK;
		}
	}
}
