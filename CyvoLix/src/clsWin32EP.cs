using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Window look-ups of the designer, done on the program's own forms.
	/// </summary>
	public class clsWin32EP
	{
		/// <summary>
		/// The handle of the innermost visible window of this program at a screen point, or 0.
		/// The outline boxes that follow the mouse in a move or a rubber-band selection are looked
		/// through, as the window beneath them is wanted; the windows inside a performer that is
		/// not a container count as the performer's own.
		/// </summary>
		public static int WindowFromPoint(Point pt)
		{
			Form top = null;
			int topRank = -1;
			FormCollection forms = Application.OpenForms;
			for (int i = 0; i < forms.Count; i++)
			{
				Form f = forms[i];
				if (f == null || f.IsDisposed || !f.Visible || !f.TopLevel || f.WindowState == FormWindowState.Minimized)
					continue;
				if (f is FRMbox || f is FRMSizing)
					continue;
				if (!f.Bounds.Contains(pt))
					continue;
				// Top-most forms lie above the others, owned forms above their owners, and the
				// active form above the rest; between equals the later opened one wins.
				int depth = 0;
				for (Form o = f.Owner; o != null && depth < 20; o = o.Owner)
					depth++;
				int rank = (f.TopMost ? 1000000 : 0) + depth * 10000 + (f == Form.ActiveForm ? 5000 : 0) + i;
				if (rank > topRank)
				{
					topRank = rank;
					top = f;
				}
			}
			if (top == null)
				return 0;
			return childAt(top, pt).Handle.ToInt32();
		}
		private static Control childAt(Control c, Point pt)
		{
			// A performer that holds no performers is one window to the designer, whatever
			// windows it is made of.
			if (c is IPerformer && !(c is EPForm))
			{
				IEPUIDesigner d = c as IEPUIDesigner;
				if (d == null || !d.IsContainer)
					return c;
			}
			// Controls[0] is the top of the z-order.
			for (int i = 0; i < c.Controls.Count; i++)
			{
				Control ch = c.Controls[i];
				if (!ch.Visible || ch is FRMbox || ch is FRMSizing)
					continue;
				if (c.RectangleToScreen(ch.Bounds).Contains(pt))
					return childAt(ch, pt);
			}
			return c;
		}
	}
}
