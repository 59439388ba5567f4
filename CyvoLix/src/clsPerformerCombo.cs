using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The performer picker of the property window: each item is an IPerformer, drawn with its
	/// icon, instance name and type name. A performer that is shown but not listed (the extra
	/// performer) is drawn in the edit area while nothing is selected.
	/// </summary>
	public class clsPerformerCombo : ComboBox
	{
		private IPerformer extra = null;
		private Brush brushType = new SolidBrush(Color.Gray);

		public clsPerformerCombo()
		{
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		public IPerformer ExtraPerformer
		{
			get { return extra; }
			set
			{
				extra = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Adds p unless it is listed already; with bSelect it becomes the selected item.
		/// </summary>
		public void addPerformer(IPerformer p, bool bSelect)
		{
			if (p == null)
				return;
			int n = Items.IndexOf(p);
			if (n < 0)
				n = Items.Add(p);
			if (bSelect)
			{
				extra = null;
				SelectedIndex = n;
			}
		}

		public void removeAllPerformers()
		{
			extra = null;
			Items.Clear();
		}

		/// <summary>
		/// Selects p when it is listed and returns true; returns false when it is not.
		/// </summary>
		public bool CheckShowPerformer(IPerformer p)
		{
			int n = (p == null) ? -1 : Items.IndexOf(p);
			if (n < 0)
				return false;
			extra = null;
			if (SelectedIndex != n)
				SelectedIndex = n;
			else
				Invalidate();
			return true;
		}

		/// <summary>
		/// The name shown for a performer; a multi-selection shows its members' names.
		/// </summary>
		public static string PerformerText(IPerformer p, out string sType)
		{
			sType = "";
			if (p == null)
				return "";
			clsPerformerCollect pc = p as clsPerformerCollect;
			if (pc != null)
			{
				string s = "";
				for (int i = 0; i < pc.Count; i++)
					if (pc[i] != null)
						s += (s.Length > 0 ? ", " : "") + pc[i].InstanceName;
				return s;
			}
			sType = p.StaticTypeName;
			return p.InstanceName;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			IPerformer p = null;
			if (e.Index >= 0 && e.Index < Items.Count)
				p = Items[e.Index] as IPerformer;
			else if (e.Index < 0)
				p = extra;
			e.DrawBackground();
			if (p == null)
				return;
			try
			{
				Rectangle rc = e.Bounds;
				int h = rc.Height - 2;
				Image img = (p is clsPerformerCollect) ? null : p.ImageIcon;
				if (img != null && h > 0)
					e.Graphics.DrawImage(img, new Rectangle(rc.X + 1, rc.Y + 1, h, h));
				int x = rc.X + h + 4;
				string sType;
				string sName = PerformerText(p, out sType);
				bool bSel = (e.State & DrawItemState.Selected) != 0;
				Brush bText = bSel ? SystemBrushes.HighlightText : SystemBrushes.WindowText;
				Font f = this.Font;
				using (Font fb = new Font(f, FontStyle.Bold))
				{
					e.Graphics.DrawString(sName, fb, bText, x, rc.Y);
					x += (int)e.Graphics.MeasureString(sName, fb).Width + 4;
				}
				if (sType.Length > 0 && x < rc.Right)
					e.Graphics.DrawString(sType, f, bSel ? bText : brushType, x, rc.Y);
			}
			catch (Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
			e.DrawFocusRectangle();
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			if (SelectedIndex >= 0)
				extra = null;
			base.OnSelectedIndexChanged(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				brushType.Dispose();
			base.Dispose(disposing);
		}
	}
}
