using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The event list of the property window: one row per event of the performer (the items are
	/// its IEvent objects), with the event name and the name of the task it runs. Double-click
	/// (or Enter) asks the host to pick a task; Delete removes the task.
	/// </summary>
	public class clsEventWnd : ListBox
	{
		public IPerformer objPerformer = null;

		private const int nNameWidth = 100;
		private Pen penLine = new Pen(Color.LightGray, 1);
		private SolidBrush brushSel = new SolidBrush(Color.DarkBlue);

		public clsEventWnd()
		{
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.IntegralHeight = false;
			this.BackColor = Color.WhiteSmoke;
		}

		public void setPerformer(IPerformer p)
		{
			objPerformer = p;
			LoadItems();
		}

		public void RemovePerformer()
		{
			Items.Clear();
			objPerformer = null;
		}

		/// <summary>
		/// Lists the performer's events again (their number may have changed), keeping the
		/// selected row where possible.
		/// </summary>
		public void LoadItems()
		{
			int nSel = SelectedIndex;
			BeginUpdate();
			try
			{
				Items.Clear();
				if (objPerformer != null)
				{
					int n = objPerformer.getEventCount();
					for (int i = 0; i < n; i++)
					{
						IEvent ie = objPerformer.getEventByIndex(i);
						if (ie != null)
							Items.Add(ie);
					}
				}
			}
			catch (Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
			finally
			{
				EndUpdate();
			}
			if (nSel >= 0 && nSel < Items.Count)
				SelectedIndex = nSel;
			Invalidate();
		}

		private IEvent SelectedEvent
		{
			get
			{
				if (SelectedIndex >= 0 && SelectedIndex < Items.Count)
					return Items[SelectedIndex] as IEvent;
				return null;
			}
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (e.Index < 0 || e.Index >= Items.Count || objPerformer == null)
				return;
			try
			{
				IEvent ie = Items[e.Index] as IEvent;
				if (ie == null)
					return;
				Graphics g = e.Graphics;
				Rectangle rc = e.Bounds;
				int w = Math.Max(2, Math.Min(nNameWidth, rc.Width - 2));
				Rectangle rcName = new Rectangle(rc.X, rc.Y, w, rc.Height);
				Rectangle rcTask = new Rectangle(rc.X + w, rc.Y, rc.Width - w, rc.Height);
				bool bSel = (e.State & DrawItemState.Selected) != 0;
				g.FillRectangle(bSel ? (Brush)brushSel : Brushes.White, rcName);
				g.FillRectangle(Brushes.White, rcTask);
				string sName = objPerformer.getEventNameByID(ie.ID);
				using (Font f = new Font(Font, ie.hasHandler() ? FontStyle.Bold : FontStyle.Regular))
				{
					g.DrawString(sName, f, bSel ? Brushes.White : Brushes.Black, new RectangleF(rcName.X + 1, rcName.Y + 1, rcName.Width - 2, rcName.Height - 2));
				}
				if (ie.hasHandler())
					g.DrawString(TaskName(ie), Font, Brushes.Black, new RectangleF(rcTask.X + 2, rcTask.Y + 1, rcTask.Width - 3, rcTask.Height - 2));
				g.DrawRectangle(penLine, rcName.X, rcName.Y, rcName.Width, rcName.Height - 1);
				g.DrawRectangle(penLine, rcTask.X, rcTask.Y, rcTask.Width - 1, rcTask.Height - 1);
			}
			catch (Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
		}

		/// <summary>
		/// The task's name; an unnamed task shows its ID.
		/// </summary>
		private static string TaskName(IEvent ie)
		{
			string s = ie.handlerName();
			if (string.IsNullOrEmpty(s))
			{
				clsTask t = ie.getBaseEvent().getTask();
				if (t != null)
					s = "#" + t.nTaskID.ToString();
			}
			return s;
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			SelectTask();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Enter)
				SelectTask();
			else if (e.KeyCode == Keys.Delete)
				RemoveTask();
		}

		/// <summary>
		/// The host assigns a task to the selected event through clsEPDesignTools.OnSelectHandler.
		/// </summary>
		public void SelectTask()
		{
			IEvent ie = SelectedEvent;
			if (ie == null || objPerformer == null || clsEPDesignTools.OnSelectHandler == null)
				return;
			try
			{
				if (clsEPDesignTools.OnSelectHandler(objPerformer, ie))
					TaskChanged(ie);
			}
			catch (Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
		}

		/// <summary>
		/// The host may veto or do the removal through clsEPDesignTools.OnDeleteHandler.
		/// </summary>
		public void RemoveTask()
		{
			IEvent ie = SelectedEvent;
			if (ie == null || objPerformer == null || !ie.hasHandler())
				return;
			try
			{
				if (clsEPDesignTools.OnDeleteHandler != null && !clsEPDesignTools.OnDeleteHandler(objPerformer, ie))
					return;
				ie.ClearHandler();
				TaskChanged(ie);
			}
			catch (Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
		}

		/// <summary>
		/// For a multi-selection the task of the merged event is given to the same-named event of
		/// every member.
		/// </summary>
		private void TaskChanged(IEvent ie)
		{
			clsPerformerCollect pc = objPerformer as clsPerformerCollect;
			if (pc != null)
			{
				clsTask t = ie.getBaseEvent().getTask();
				for (int i = 0; i < pc.Count; i++)
				{
					int id = pc.findEventID(i, ie.ID);
					IEvent me = (id < 0) ? null : pc[i].getEventByID(id);
					if (me != null)
					{
						me.getBaseEvent().setTask(t);
						pc[i].Changed = true;
					}
				}
			}
			else
				objPerformer.Changed = true;
			Invalidate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				penLine.Dispose();
				brushSel.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
