/*
 * Lists the toolbox's registered assemblies on the left and, for the selected one, its performer
 * types on the right. Removing asks the host's CheckAssemblyUsed hook first; when it names uses,
 * they replace the type list and nothing is removed, otherwise the user confirms and the assembly
 * is dropped from the shared clsTypes, after which both lists are rebuilt from it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Removes an assembly of performer types from the toolbox. The assembly's types are listed;
	/// an assembly whose types the project still uses (clsTypes.CheckAssemblyUsed) is not removed,
	/// and the uses are listed instead.
	/// </summary>
	public class dlgDelType : Form
	{
		private ListBox lstAssemblies;
		private ListBox lstTypes;
		private Label lblTypes;
		private Button btDelete;
		private Button btClose;
		/// <summary>
		/// The shared registry the lists mirror; removals made here change it for every other user
		/// of it.
		/// </summary>
		private clsTypes objTypes;
		/// <summary>
		/// True once an assembly was removed, so the caller reloads the toolbox.
		/// </summary>
		public bool bChanged = false;

		public dlgDelType(clsTypes types)
		{
			objTypes = types;
			Text = "Remove performer types";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(420, 300);

			Label l = new Label();
			l.Text = "Assemblies";
			l.SetBounds(8, 8, 200, 16);
			lstAssemblies = new ListBox();
			lstAssemblies.SetBounds(8, 26, 200, 230);
			lstAssemblies.SelectedIndexChanged += new EventHandler(lstAssemblies_SelectedIndexChanged);
			lblTypes = new Label();
			lblTypes.Text = "Performer types";
			lblTypes.SetBounds(212, 8, 200, 16);
			lstTypes = new ListBox();
			lstTypes.SetBounds(212, 26, 200, 230);
			btDelete = new Button();
			btDelete.Text = "Remove";
			btDelete.SetBounds(236, 266, 84, 26);
			btDelete.Click += new EventHandler(btDelete_Click);
			btClose = new Button();
			btClose.Text = "Close";
			btClose.SetBounds(328, 266, 84, 26);
			btClose.DialogResult = DialogResult.Cancel;
			CancelButton = btClose;
			Controls.AddRange(new Control[] { l, lstAssemblies, lblTypes, lstTypes, btDelete, btClose });
			LoadAssemblies();
		}
		private void LoadAssemblies()
		{
			lstAssemblies.Items.Clear();
			lstTypes.Items.Clear();
			// List position i holds objTypes[i], the registry's own order, which btDelete_Click
			// relies on to pass the selected index straight to RemoveAssembly.
			if (objTypes != null)
			{
				for (int i = 0; i < objTypes.Count; i++)
					lstAssemblies.Items.Add(objTypes[i]);
			}
			if (lstAssemblies.Items.Count > 0)
				lstAssemblies.SelectedIndex = 0;
			btDelete.Enabled = lstAssemblies.Items.Count > 0;
		}
		private void lstAssemblies_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Restores the caption that a refused removal replaced with "Still used by".
			lblTypes.Text = "Performer types";
			lstTypes.Items.Clear();
			clsTypeAssembly a = lstAssemblies.SelectedItem as clsTypeAssembly;
			if (a != null)
				lstTypes.Items.AddRange(a.Types);
			// The core's own performers always stay in the toolbox.
			btDelete.Enabled = a != null && a.LoadedAssembly != typeof(clsTypes).Assembly;
		}
		private void btDelete_Click(object sender, EventArgs e)
		{
			int n = lstAssemblies.SelectedIndex;
			clsTypeAssembly a = lstAssemblies.SelectedItem as clsTypeAssembly;
			if (a == null)
				return;
			string[] used = null;
			if (clsTypes.CheckAssemblyUsed != null)
				used = clsTypes.CheckAssemblyUsed(a, this);
			if (used != null && used.Length > 0)
			{
				lblTypes.Text = "Still used by";
				lstTypes.Items.Clear();
				lstTypes.Items.AddRange(used);
				return;
			}
			if (MessageBox.Show(this, "Remove " + a.ToString() + " from the toolbox?", Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
				return;
			// RemoveAssembly renumbers the later assemblies' types, then reloading selects the
			// first entry again.
			objTypes.RemoveAssembly(n);
			bChanged = true;
			LoadAssemblies();
		}
	}
}
