/*
 * Lets the user edit a copy of a SourceCode. LoadData stores sc.Clone() in objRet and fills the
 * language buttons, code box, reference lines and file list from it. OK writes the controls back
 * into that same object and closes with DialogResult.OK; Cancel closes and leaves objRet as
 * LoadData left it. LoadData has to run before OK is clicked, because btOK_Click writes into
 * objRet.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyvoLix;

namespace EPUserFunction
{
	/// <summary>
	/// The editor of a user function's code: the language, the source of its class, the assemblies
	/// it references by name (one a line) and the files it references. OK hands the edited copy back
	/// in objRet; the performer compiles it.
	/// </summary>
	public class dlgCoding : Form
	{
		/// <summary>
		/// Null until LoadData runs; after that it is the object returned by Clone, and the dialog
		/// edits only that object.
		/// </summary>
		public SourceCode objRet = null;
		RadioButton rbCSharp = new RadioButton();
		RadioButton rbVB = new RadioButton();
		TextBox txtCode = new TextBox();
		TextBox txtRefs = new TextBox();
		ListBox lstFiles = new ListBox();

		public dlgCoding()
		{
			rbCSharp.Text = "C#";
			rbCSharp.Location = new Point(12, 8);
			rbCSharp.Size = new Size(60, 20);
			rbVB.Text = "VB.NET";
			rbVB.Location = new Point(80, 8);
			rbVB.Size = new Size(80, 20);
			txtCode.Multiline = true;
			txtCode.AcceptsReturn = true;
			txtCode.AcceptsTab = true;
			txtCode.ScrollBars = ScrollBars.Both;
			txtCode.WordWrap = false;
			txtCode.Font = new Font(FontFamily.GenericMonospace, 9);
			txtCode.Location = new Point(12, 32);
			txtCode.Size = new Size(560, 300);
			txtCode.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Label lblRefs = new Label();
			lblRefs.Text = "References (one a line):";
			lblRefs.Location = new Point(12, 340);
			lblRefs.Size = new Size(180, 18);
			lblRefs.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			txtRefs.Multiline = true;
			txtRefs.ScrollBars = ScrollBars.Vertical;
			txtRefs.Location = new Point(12, 360);
			txtRefs.Size = new Size(180, 80);
			txtRefs.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			Label lblFiles = new Label();
			lblFiles.Text = "Referenced files:";
			lblFiles.Location = new Point(204, 340);
			lblFiles.Size = new Size(180, 18);
			lblFiles.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			lstFiles.Location = new Point(204, 360);
			lstFiles.Size = new Size(280, 80);
			lstFiles.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Button btAdd = new Button();
			btAdd.Text = "Add...";
			btAdd.Location = new Point(492, 360);
			btAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btAdd.Click += new EventHandler(btAdd_Click);
			Button btDel = new Button();
			btDel.Text = "Remove";
			btDel.Location = new Point(492, 390);
			btDel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			// Removes only the selected entry; with nothing selected the index is -1 and the click
			// does nothing.
			btDel.Click += delegate (object sender, EventArgs e)
			{
				if (lstFiles.SelectedIndex >= 0)
					lstFiles.Items.RemoveAt(lstFiles.SelectedIndex);
			};
			Button btOK = new Button();
			btOK.Text = "OK";
			btOK.Location = new Point(411, 452);
			btOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btOK.Click += new EventHandler(btOK_Click);
			Button btCancel = new Button();
			btCancel.Text = "Cancel";
			// This DialogResult closes the dialog without any handler running, so no control value
			// reaches objRet.
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.Location = new Point(492, 452);
			btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Controls.AddRange(new Control[] { rbCSharp, rbVB, txtCode, lblRefs, txtRefs, lblFiles, lstFiles, btAdd, btDel, btOK, btCancel });
			CancelButton = btCancel;
			ClientSize = new Size(584, 486);
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "User function code";
		}

		public void LoadData(SourceCode sc)
		{
			objRet = (SourceCode)sc.Clone();
			// If lang is neither CSharp nor VB, neither button is checked. OK then stores CSharp,
			// because btOK_Click tests only rbVB.
			rbCSharp.Checked = objRet.lang == enumLang.CSharp;
			rbVB.Checked = objRet.lang == enumLang.VB;
			txtCode.Text = objRet.code;
			// A null reference list shows as an empty box.
			txtRefs.Lines = objRet.References == null ? new string[0] : objRet.References;
			// Each referenced file is read through getValue and turned into its text by
			// clsProperty.ToString before it is listed.
			for (int i = 0; i < objRet.RefFileCount; i++)
				lstFiles.Items.Add(clsProperty.ToString(objRet.ReferencedFiles[i].getValue()));
		}

		private void btAdd_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "Assemblies|*.dll|All files|*.*";
			if (dlg.ShowDialog(this) == DialogResult.OK)
				lstFiles.Items.Add(dlg.FileName);
		}

		private void btOK_Click(object sender, EventArgs e)
		{
			objRet.lang = rbVB.Checked ? enumLang.VB : enumLang.CSharp;
			objRet.code = txtCode.Text;
			System.Collections.Generic.List<string> refs = new System.Collections.Generic.List<string>();
			// Blank lines are dropped and each name is trimmed, so "  System.Xml " plus an empty
			// line gives the one reference "System.Xml". When no name is left, References becomes
			// null rather than an empty array.
			foreach (string s in txtRefs.Lines)
				if (s.Trim().Length > 0)
					refs.Add(s.Trim());
			objRet.References = refs.Count > 0 ? refs.ToArray() : null;
			// The file list is rebuilt from the list box on every OK: null when the box is empty,
			// otherwise a new clsFileList holding the files in list order.
			objRet.ReferencedFiles = null;
			if (lstFiles.Items.Count > 0)
			{
				objRet.ReferencedFiles = new clsFileList();
				foreach (object f in lstFiles.Items)
					objRet.ReferencedFiles.AddFile(f.ToString());
			}
			// btOK has no DialogResult of its own, so the copy-back above finishes before this
			// assignment closes the modal dialog.
			DialogResult = DialogResult.OK;
		}
	}
}
