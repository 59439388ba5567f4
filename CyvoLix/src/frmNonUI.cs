using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The window of a page's performers that have no user interface (its Children), which the
	/// page itself cannot show. Picking one selects it in the page designer and shows it in the
	/// property window; the Delete key deletes it. Closing the window only hides it, unless
	/// bClosing is set.
	/// </summary>
	public class frmNonUI : Form
	{
		public bool bClosing = false;
		private ListView lstPerformers;
		private ImageList imgs;
		private clsEPFormDesigner designer = null;
		private bool bLoading = false;

		public frmNonUI()
		{
			Text = "Performers";
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Size = new Size(260, 140);
			imgs = new ImageList();
			imgs.ImageSize = new Size(16, 16);
			imgs.ColorDepth = ColorDepth.Depth32Bit;
			lstPerformers = new ListView();
			lstPerformers.Dock = DockStyle.Fill;
			lstPerformers.View = View.List;
			lstPerformers.SmallImageList = imgs;
			lstPerformers.MultiSelect = false;
			lstPerformers.HideSelection = false;
			lstPerformers.SelectedIndexChanged += new EventHandler(lstPerformers_SelectedIndexChanged);
			lstPerformers.KeyUp += new KeyEventHandler(lstPerformers_KeyUp);
			lstPerformers.MouseUp += new MouseEventHandler(lstPerformers_MouseUp);
			Controls.Add(lstPerformers);
		}
		private EPForm page
		{
			get { return designer == null ? null : designer.frmOwner; }
		}
		/// <summary>
		/// Makes this the window of the page of a designer, placed by the page's right side.
		/// </summary>
		public void CheckSetPage(clsEPFormDesigner d)
		{
			designer = d;
			EPForm f = page;
			if (f != null)
			{
				if (f.TopLevel && Owner != f)
					Owner = f;
				Location = new Point(f.Right - Width, f.Bottom);
			}
			ReSetPage();
		}
		/// <summary>
		/// Lists the page's non-UI performers again and marks the one the designer has selected.
		/// </summary>
		public void ReSetPage()
		{
			bLoading = true;
			try
			{
				lstPerformers.BeginUpdate();
				lstPerformers.Items.Clear();
				imgs.Images.Clear();
				imgs.Images.Add(new Bitmap(16, 16));
				EPForm f = page;
				if (f != null)
				{
					Text = ((Iepid)f).InstanceName + " - performers";
					IPerformer[] ps = f.Children;
					if (ps != null)
					{
						for (int i = 0; i < ps.Length; i++)
						{
							int img = 0;
							Image ico = null;
							try
							{
								ico = ps[i].ImageIcon;
							}
							catch
							{
							}
							if (ico != null)
							{
								imgs.Images.Add(ico);
								img = imgs.Images.Count - 1;
							}
							ListViewItem item = new ListViewItem(ps[i].InstanceName, img);
							item.Tag = ps[i];
							lstPerformers.Items.Add(item);
						}
					}
					if (designer.nSelectedNonUIChild >= 0 && designer.nSelectedNonUIChild < lstPerformers.Items.Count)
						lstPerformers.Items[designer.nSelectedNonUIChild].Selected = true;
				}
				lstPerformers.EndUpdate();
			}
			finally
			{
				bLoading = false;
			}
		}
		public void ClearSelection()
		{
			bLoading = true;
			try
			{
				lstPerformers.SelectedItems.Clear();
			}
			finally
			{
				bLoading = false;
			}
		}
		/// <summary>
		/// Marks a performer picked elsewhere (the property window) as the selected one, without
		/// showing it again.
		/// </summary>
		public void SetSelection(IPerformer p)
		{
			bLoading = true;
			try
			{
				lstPerformers.SelectedItems.Clear();
				for (int i = 0; i < lstPerformers.Items.Count; i++)
				{
					if (lstPerformers.Items[i].Tag == p)
					{
						lstPerformers.Items[i].Selected = true;
						if (designer != null)
							designer.nSelectedNonUIChild = i;
						break;
					}
				}
			}
			finally
			{
				bLoading = false;
			}
		}
		/// <summary>
		/// A performer's name changed in the property window: the names are shown again.
		/// </summary>
		public void OnPerformerChange(object sender, EventArgs e)
		{
			if (IsDisposed)
				return;
			foreach (ListViewItem item in lstPerformers.Items)
			{
				IPerformer p = item.Tag as IPerformer;
				if (p != null && item.Text != p.InstanceName)
					item.Text = p.InstanceName;
			}
		}
		private IPerformer selectedPerformer
		{
			get { return lstPerformers.SelectedItems.Count == 0 ? null : lstPerformers.SelectedItems[0].Tag as IPerformer; }
		}
		private void lstPerformers_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (bLoading || designer == null || lstPerformers.SelectedIndices.Count == 0)
				return;
			clsAppGlobals.frmActive = page;
			designer.clearControlSelection();
			designer.clearSelectedCurrent();
			designer.nSelectedNonUIChild = lstPerformers.SelectedIndices[0];
			designer.OnSelectionChange();
		}
		private void deleteSelected()
		{
			IPerformer p = selectedPerformer;
			if (p == null || designer == null)
				return;
			IDesignKeyControl dk = p as IDesignKeyControl;
			if (dk != null && !dk.AllowDelete)
				return;
			designer.DeleteNonUIComponent(p);
			designer.nSelectedNonUIChild = -1;
			ReSetPage();
			designer.OnSelectionChange();
		}
		private void lstPerformers_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
				deleteSelected();
			else if (e.KeyCode == Keys.F4 && selectedPerformer != null)
			{
				clsEPDesignTools.setPropertyWindow(page, true);
				clsEPDesignTools.showPropertyWindow();
				designer.OnSelectionChange();
			}
		}
		private void lstPerformers_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right || designer == null || designer.ForLibrary)
				return;
			ListViewItem item = lstPerformers.GetItemAt(e.X, e.Y);
			if (item == null)
				return;
			item.Selected = true;
			IPerformer p = item.Tag as IPerformer;
			IUIText[] txt = null;
			IUIResource r = p as IUIResource;
			if (r != null)
				txt = r.GetUITexts();
			ContextMenu menu = clsAppGlobals.CreateComponentMenu(null, txt, p, page);
			menu.Show(lstPerformers, new Point(e.X, e.Y));
		}
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Closed by the user, the window only hides; the designer closes it for good.
			if (!bClosing && e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
			base.OnFormClosing(e);
		}
	}
}
