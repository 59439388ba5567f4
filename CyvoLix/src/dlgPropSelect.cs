/*
 * Shows a list of strings and reports which one was picked. LoadData sets the title and items and
 * preselects an index if it lies in range. OK or a double-click copies the list's selection into
 * nRet and closes with OK only when a row is selected. Cancel closes through the button's
 * DialogResult without touching nRet.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Picks one item of a list (a page, a variable ...) for a property value.
	/// </summary>
	public class dlgPropSelect : Form
	{
		private ListBox lst;
		private Button btOK;
		private Button btCancel;
		/// <summary>
		/// Stays -1 until an OK click, and an OK click with nothing selected also writes -1.
		/// </summary>
		public int nRet = -1;

		public dlgPropSelect()
		{
			lst = new ListBox();
			btOK = new Button();
			btCancel = new Button();
			SuspendLayout();
			// Off, so the list keeps its exact size and stretches with its anchors instead of
			// snapping to whole rows.
			lst.IntegralHeight = false;
			lst.Location = new Point(8, 8);
			lst.Size = new Size(264, 200);
			lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			lst.DoubleClick += new EventHandler(lst_DoubleClick);
			btOK.Text = "OK";
			btOK.Location = new Point(116, 216);
			btOK.Size = new Size(75, 23);
			btOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btOK.Click += new EventHandler(btOK_Click);
			btCancel.Text = "Cancel";
			// The Cancel button closes the dialog by itself, while OK has no DialogResult so that
			// its handler can refuse.
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.Location = new Point(197, 216);
			btCancel.Size = new Size(75, 23);
			btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			AcceptButton = btOK;
			CancelButton = btCancel;
			ClientSize = new Size(280, 247);
			Controls.Add(lst);
			Controls.Add(btOK);
			Controls.Add(btCancel);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}
		public void LoadData(string title, string[] items, int selected)
		{
			Text = title;
			lst.Items.Clear();
			lst.Items.AddRange(items);
			// An index out of range, such as -1 or 3 with three items, leaves the list without a
			// selection.
			if (selected >= 0 && selected < items.Length)
				lst.SelectedIndex = selected;
		}
		private void btOK_Click(object sender, EventArgs e)
		{
			nRet = lst.SelectedIndex;
			// With no row selected the dialog stays open.
			if (nRet < 0)
				return;
			DialogResult = DialogResult.OK;
		}
		private void lst_DoubleClick(object sender, EventArgs e)
		{
			// Takes the same route as OK, so a double-click while nothing is selected does
			// nothing.
			btOK_Click(sender, e);
		}
	}
}
