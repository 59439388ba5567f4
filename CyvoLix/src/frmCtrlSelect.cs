using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The selection marks of a performer in the designer: a child window of the performer's
	/// container, just behind the performer and a margin larger, so that its frame and four corner
	/// handles show around it. The current selection has filled handles. Dragging a handle resizes
	/// all selected performers of the container; frmbox is the outline that follows a move or resize.
	/// </summary>
	public class frmCtrlSelect : Form
	{
		/// <summary>
		/// Size of a handle, and the margin around the performer.
		/// </summary>
		public const int HANDLE = 6;
		private const int MINSIZE = 4;

		public clsControlDesigner ctrlDesigner = null;
		public FRMbox frmbox = null;
		/// <summary>
		/// This selection's handler of the resize steps of the handle being dragged.
		/// </summary>
		public SizeBox HandlerSize = null;
		/// <summary>
		/// Raised for each step of a resize by one of this selection's handles.
		/// </summary>
		public event SizeBox OnSizeBox;

		private EPSIZINGTYPE sizing = EPSIZINGTYPE.NONE;
		private Point ptLast;
		private Control parentAtStart = null;
		private static Pen penFrame = null;

		public frmCtrlSelect(clsControlDesigner designer)
		{
			ctrlDesigner = designer;
			TopLevel = false;
			FormBorderStyle = FormBorderStyle.None;
			ControlBox = false;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			Text = "";
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			if (penFrame == null)
			{
				penFrame = new Pen(Color.Gray, 1);
				penFrame.DashStyle = DashStyle.Dot;
			}
			frmbox = new FRMbox();
			frmbox.StartPosition = FormStartPosition.Manual;
			frmbox.Owner = this;
			frmbox.OnFinish += new MoveSizeFinish(OnCtrlMoveSizeFinish);
			frmbox.onCancelMove = new EventHandler(onCancelMove);
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && frmbox != null)
			{
				if (!frmbox.IsDisposed)
					frmbox.Dispose();
				frmbox = null;
			}
			base.Dispose(disposing);
		}
		private Control ctrl
		{
			get { return ctrlDesigner == null ? null : ctrlDesigner.ctrl; }
		}
		/// <summary>
		/// Puts the marks around the performer, behind it in its container, and shows them.
		/// </summary>
		public void Place()
		{
			Control c = ctrl;
			if (c == null || c.Parent == null)
				return;
			Control p = c.Parent;
			if (Parent != p)
				Parent = p;
			BackColor = p.BackColor;
			Rectangle r = c.Bounds;
			r.Inflate(HANDLE, HANDLE);
			if (Bounds != r)
				Bounds = r;
			bool bShown = !Visible;
			if (bShown)
				Show();
			// A window just shown may lie in front whatever the order of the list says, so the
			// order is then set anew: first to the front, then to just behind the performer.
			int i = p.Controls.GetChildIndex(c, false);
			int j = p.Controls.GetChildIndex(this, false);
			if (i >= 0 && j >= 0 && (bShown || j != i + 1))
			{
				p.Controls.SetChildIndex(this, 0);
				p.Controls.SetChildIndex(this, p.Controls.GetChildIndex(c, false));
			}
			Invalidate();
		}
		private Rectangle handleRect(EPSIZINGTYPE tp)
		{
			switch (tp)
			{
				case EPSIZINGTYPE.UPLEFT:
					return new Rectangle(0, 0, HANDLE, HANDLE);
				case EPSIZINGTYPE.UPRIGHT:
					return new Rectangle(Width - HANDLE, 0, HANDLE, HANDLE);
				case EPSIZINGTYPE.LOWRIGHT:
					return new Rectangle(Width - HANDLE, Height - HANDLE, HANDLE, HANDLE);
				case EPSIZINGTYPE.LOWLEFT:
					return new Rectangle(0, Height - HANDLE, HANDLE, HANDLE);
			}
			return Rectangle.Empty;
		}
		private EPSIZINGTYPE hitTest(Point pt)
		{
			EPSIZINGTYPE[] tps = new EPSIZINGTYPE[] { EPSIZINGTYPE.UPLEFT, EPSIZINGTYPE.UPRIGHT, EPSIZINGTYPE.LOWRIGHT, EPSIZINGTYPE.LOWLEFT };
			foreach (EPSIZINGTYPE tp in tps)
			{
				if (handleRect(tp).Contains(pt))
					return tp;
			}
			return EPSIZINGTYPE.NONE;
		}
		/// <summary>
		/// The marks hand the focus on to their performer, whose keys the designer handles.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Control c = ctrl;
			if (c != null && c.CanFocus)
				c.Focus();
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.DrawRectangle(penFrame, HANDLE / 2, HANDLE / 2, Width - HANDLE - 1, Height - HANDLE - 1);
			bool bCurrent = ctrlDesigner != null && ctrlDesigner.SelectedCurrent;
			EPSIZINGTYPE[] tps = new EPSIZINGTYPE[] { EPSIZINGTYPE.UPLEFT, EPSIZINGTYPE.UPRIGHT, EPSIZINGTYPE.LOWRIGHT, EPSIZINGTYPE.LOWLEFT };
			foreach (EPSIZINGTYPE tp in tps)
			{
				Rectangle r = handleRect(tp);
				g.FillRectangle(bCurrent ? Brushes.Black : Brushes.White, r);
				g.DrawRectangle(Pens.Black, r.X, r.Y, r.Width - 1, r.Height - 1);
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left || ctrlDesigner == null)
				return;
			EPSIZINGTYPE tp = hitTest(e.Location);
			clsEPDesigner container = ctrlDesigner.ParentDesigner;
			if (tp == EPSIZINGTYPE.NONE || container == null || ctrl == null)
				return;
			EPForm page = ctrlDesigner.OwnerPage;
			if (page != null && clsEPDesignTools.BeforePageChange != null)
				clsEPDesignTools.BeforePageChange(page);
			// The performer whose handle is dragged is the current one; the others follow it.
			container.clearSelectedCurrent();
			ctrlDesigner.SetSelectCurrent();
			sizing = tp;
			ptLast = Control.MousePosition;
			container.setupReSizing(tp, this);
			Capture = true;
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (sizing != EPSIZINGTYPE.NONE)
			{
				Point p = Control.MousePosition;
				int dx = p.X - ptLast.X;
				int dy = p.Y - ptLast.Y;
				ptLast = p;
				if ((dx != 0 || dy != 0) && OnSizeBox != null)
					OnSizeBox(this, new EventArgsReSizing(dx, dy));
				return;
			}
			switch (hitTest(e.Location))
			{
				case EPSIZINGTYPE.UPLEFT:
				case EPSIZINGTYPE.LOWRIGHT:
					Cursor = Cursors.SizeNWSE;
					break;
				case EPSIZINGTYPE.UPRIGHT:
				case EPSIZINGTYPE.LOWLEFT:
					Cursor = Cursors.SizeNESW;
					break;
				default:
					Cursor = Cursors.Default;
					break;
			}
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (sizing == EPSIZINGTYPE.NONE)
				return;
			sizing = EPSIZINGTYPE.NONE;
			Capture = false;
			OnCtrlReSizeFinish(this, new EventArgsSizing(frmbox.Left, frmbox.Top, frmbox.Width, frmbox.Height, enumMoveType.Activator, false));
		}
		/// <summary>
		/// Shows the outline over the performer to start a move or resize; x and y are where the
		/// mouse holds the outline, in its own coordinates.
		/// </summary>
		public void startBox(int x, int y)
		{
			Control c = ctrl;
			if (c == null || c.Parent == null || frmbox == null)
				return;
			parentAtStart = c.Parent;
			Rectangle r = c.Parent.RectangleToScreen(c.Bounds);
			frmbox.bCancelMove = false;
			frmbox.setInitPos(x, y);
			// Shown first and then placed, since a window manager may place a window anew as it is
			// shown; moved twice, since bounds equal to the last ones set would not be sent again.
			frmbox.Show();
			frmbox.Bounds = new Rectangle(r.X + 1, r.Y, r.Width, r.Height);
			frmbox.Bounds = r;
			frmbox.Refresh();
		}
		private void sizeBox(int dl, int dt, int dw, int dh)
		{
			if (frmbox == null || !frmbox.Visible)
				return;
			Rectangle r = frmbox.Bounds;
			int w = r.Width + dw;
			int h = r.Height + dh;
			// A box dragged below the least size stops there, keeping its opposite edge.
			if (w < MINSIZE)
			{
				if (dl != 0)
					dl = r.Width - MINSIZE;
				w = MINSIZE;
			}
			if (h < MINSIZE)
			{
				if (dt != 0)
					dt = r.Height - MINSIZE;
				h = MINSIZE;
			}
			frmbox.Bounds = new Rectangle(r.X + dl, r.Y + dt, w, h);
			frmbox.Refresh();
		}
		public void sizeLT(object sender, EventArgsReSizing e)
		{
			sizeBox(e.DX, e.DY, -e.DX, -e.DY);
		}
		public void sizeRT(object sender, EventArgsReSizing e)
		{
			sizeBox(0, e.DY, e.DX, -e.DY);
		}
		public void sizeRB(object sender, EventArgsReSizing e)
		{
			sizeBox(0, 0, e.DX, e.DY);
		}
		public void sizeLB(object sender, EventArgsReSizing e)
		{
			sizeBox(e.DX, 0, -e.DX, e.DY);
		}
		/// <summary>
		/// Registers the windows of the selected performer with the container item it lies in, so
		/// that pointing at them while moving means that container.
		/// </summary>
		public void SaveHandles(clsContainerItem ci)
		{
			if (ci == null)
				return;
			if (IsHandleCreated)
				ci.AddSubWindow(Handle.ToInt32());
			if (ctrl != null)
				saveHandles(ci, ctrl);
		}
		private static void saveHandles(clsContainerItem ci, Control c)
		{
			if (c.IsHandleCreated)
				ci.AddSubWindow(c.Handle.ToInt32());
			ICoveredControl cov = c as ICoveredControl;
			if (cov != null)
			{
				Form f = cov.GetCover();
				if (f != null && f.IsHandleCreated)
					ci.AddSubWindow(f.Handle.ToInt32());
			}
			IEPDesign ds = c as IEPDesign;
			if (ds != null && ds.desiner != null && ds.desiner.IsHandleCreated)
				ci.AddSubWindow(ds.desiner.Handle.ToInt32());
			for (int i = 0; i < c.Controls.Count; i++)
				saveHandles(ci, c.Controls[i]);
		}
		private void onCancelMove(object sender, EventArgs e)
		{
			CancelBox();
			clsEPDesigner container = ctrlDesigner == null ? null : ctrlDesigner.ParentDesigner;
			if (container != null)
			{
				container.clearMove(frmbox);
				container.FinishMove(enumMoveType.ResetFollower);
			}
		}
		/// <summary>
		/// Drops a move or resize under way: the outline goes without changing the performer.
		/// </summary>
		public void CancelBox()
		{
			sizing = EPSIZINGTYPE.NONE;
			if (Capture)
				Capture = false;
			if (frmbox != null && !frmbox.IsDisposed)
			{
				frmbox.bCancelMove = true;
				frmbox.Capture = false;
				frmbox.Hide();
			}
		}
		/// <summary>
		/// The end of a move: the performer takes the outline's position (Activator, Follower) or
		/// stays (ResetActivator, ResetFollower). The one dragged then finishes the others of its
		/// container.
		/// </summary>
		public void OnCtrlMoveSizeFinish(object sender, EventArgsSizing e)
		{
			if (frmbox != null && !frmbox.IsDisposed)
				frmbox.Hide();
			if (ctrlDesigner == null)
				return;
			Control c = ctrl;
			bool bActivator = e.MoveType == enumMoveType.Activator || e.MoveType == enumMoveType.ResetActivator;
			bool bApply = e.MoveType == enumMoveType.Activator || e.MoveType == enumMoveType.Follower;
			if (bApply && c != null && c.Parent != null)
			{
				Point p = c.Parent.PointToClient(new Point(e.X, e.Y));
				ctrlDesigner.ApplyBounds(p.X, p.Y, c.Width, c.Height, true);
				IEPDesign ds = c as IEPDesign;
				if (ds != null)
				{
					if (e.ContainerChanged || c.Parent != parentAtStart)
						ds.OnChangeContainer();
					ds.OnMoveSize();
				}
			}
			if (bActivator)
			{
				clsEPDesigner container = ctrlDesigner.ParentDesigner;
				if (container != null)
				{
					container.clearMove(frmbox);
					container.FinishMove(bApply ? enumMoveType.Follower : enumMoveType.ResetFollower);
					if (bApply)
					{
						IEPUIDesigner ui = container.performer as IEPUIDesigner;
						if (ui != null)
							ui.OnMoved(ctrlDesigner.performer);
						IEPUIDesigner uc = ctrlDesigner.performer as IEPUIDesigner;
						if (uc != null)
							uc.OnMoved(null);
					}
				}
				if (bApply)
					ctrlDesigner.AfterChange();
			}
			if (ctrlDesigner.Selected)
				ctrlDesigner.ShowSelection();
		}
		/// <summary>
		/// The end of a resize: the performer takes the outline's bounds. The one whose handle was
		/// dragged (Activator) then finishes the others of its container.
		/// </summary>
		public void OnCtrlReSizeFinish(object sender, EventArgsSizing e)
		{
			if (frmbox != null && !frmbox.IsDisposed)
				frmbox.Hide();
			if (ctrlDesigner == null)
				return;
			Control c = ctrl;
			bool bApply = e.MoveType == enumMoveType.Activator || e.MoveType == enumMoveType.Follower;
			if (bApply && c != null && c.Parent != null)
			{
				Point p = c.Parent.PointToClient(new Point(e.X, e.Y));
				ctrlDesigner.ApplyBounds(p.X, p.Y, e.Width, e.Height, false);
				IEPDesign ds = c as IEPDesign;
				if (ds != null)
					ds.OnMoveSize();
			}
			if (e.MoveType == enumMoveType.Activator || e.MoveType == enumMoveType.ResetActivator)
			{
				clsEPDesigner container = ctrlDesigner.ParentDesigner;
				if (container != null)
				{
					container.clearReSizing(this);
					container.FinishSizing(bApply ? enumMoveType.Follower : enumMoveType.ResetFollower);
					if (bApply)
					{
						IEPUIDesigner ui = container.performer as IEPUIDesigner;
						if (ui != null)
							ui.OnResized(ctrlDesigner.performer);
						IEPUIDesigner uc = ctrlDesigner.performer as IEPUIDesigner;
						if (uc != null)
							uc.OnResized(null);
					}
				}
				if (bApply)
					ctrlDesigner.AfterChange();
			}
			if (ctrlDesigner.Selected)
				ctrlDesigner.ShowSelection();
		}
	}
}
