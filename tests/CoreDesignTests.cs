using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CyvoLix;
using EPAuthorware;
using EPChart;
using EPFlash;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// The page designer, toolbox, property window and non-UI window, driven through real X
	/// mouse and key events (XTest) on a new page of the program, in design mode.
	/// </summary>
	public class CoreDesignTests : ProgramTest
	{
		readonly EPForm page;
		readonly clsControlType chartType;

		public CoreDesignTests() : base(typeof(Chart))
		{
			// windows that earlier tests left open must not lie over the page the mouse clicks on
			foreach (Form w in new List<Form>(System.Linq.Enumerable.OfType<Form>(Application.OpenForms)))
			{
				if (w != f)
					w.Close();
			}
			chartType = Array.Find(FRMToolbox.Types.GetAllTypes(), t => t.PerformerType == typeof(Chart));
			// the program's window below, clear of the page
			f.Location = new Point(220, 500);
			page = NewPage();
			page.Bounds = new Rectangle(300, 40, 520, 420);
			clsEPDesignTools.frmProperty.Bounds = new Rectangle(860, 40, 300, 420);
			X.Pump();
		}
		public override void Dispose()
		{
			try
			{
				clsEPDesignTools.closeToolbox();
				clsEPDesignTools.closePropertyWindow();
				foreach (EPForm p in new List<EPForm>(System.Linq.Enumerable.OfType<EPForm>(Application.OpenForms)))
					p.Close();
				X.Pump();
				Assert.Equal("", Status);
			}
			finally
			{
				base.Dispose();
			}
		}
		Chart NewChart(int x, int y)
		{
			Chart b = (Chart)Put(typeof(Chart));
			b.Bounds = new Rectangle(x, y, 120, 50);
			X.Pump();
			return b;
		}
		string Selection()
		{
			string s = "";
			foreach (clsControlDesigner d in page.designer.ctrlDesigners)
				s += d.performer.InstanceName + (d.Selected ? (d.SelectedCurrent ? "* " : "+ ") : " ");
			return s.TrimEnd();
		}
		static Point At(Control c, int x, int y)
		{
			return c.PointToScreen(new Point(x, y));
		}
		static T Get<T>(object o, string field)
		{
			return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
		}
		static void ClickRow(ListBox l, int row, int fromRight)
		{
			Rectangle r = l.GetItemRectangle(row);
			X.Click(At(l, r.Right - fromRight, r.Y + r.Height / 2));
		}

		[Fact]
		public void ToolboxPickAndDropCreateAPerformerThatStaysAfterQuitDesignMode()
		{
			clsControlType picked = null;
			page.designer.ehToolbox = delegate (object s, ToolSelectChangeEventArgs e) { picked = e.ControlType; };
			X.Click(At(page, 400, 300));
			TreeView tv = (TreeView)clsEPDesignTools.frmToolbox.Controls[0];
			TreeNode n = null;
			foreach (TreeNode c in tv.Nodes)
				foreach (TreeNode t in c.Nodes)
					if (t.Tag == chartType)
						n = t;
			// other tests' performer assemblies may put it below the toolbox's visible area
			n.EnsureVisible();
			X.Pump();
			Point from = At(tv, n.Bounds.X + 5, n.Bounds.Y + 5);
			X.Click(from);
			Assert.Same(chartType, picked);

			X.DragDrop(from, At(page, 100, 80));
			Chart b = (Chart)page.designer.ctrlDesigners[0].performer;
			Assert.Equal(new Point(100, 80), b.Location);
			Assert.Equal("Chart1+", Selection());

			// as the page does when it closes
			page.QuitDesignMode();
			Assert.Null(page.designer);
			Assert.Same(page, b.Parent);
			Assert.Equal(new Point(100, 80), b.Location);
			Assert.Null(((IPerformer)page).getEventByID(0).getBaseEvent().EPEvent);
			Assert.Null(((IPerformer)b).getEventByID(0).getBaseEvent().EPEvent);
		}

		[Fact]
		public void SelectMoveResizeAndKeys()
		{
			// with the property window closed: a performer shown there is selected anew from its
			// list, which leaves none of them current
			clsEPDesignTools.closePropertyWindow();
			Chart[] b = { NewChart(20, 20), NewChart(200, 20), NewChart(20, 150) };
			X.Click(At(b[0], 30, 20));
			Assert.Equal("Chart1* Chart2 Chart3", Selection());
			X.Key(X.Ctrl, true);
			X.Click(At(b[1], 30, 20));
			X.Key(X.Ctrl, false);
			Assert.Equal("Chart1+ Chart2* Chart3", Selection());
			X.Click(At(page, 450, 350));
			Assert.Equal("Chart1 Chart2 Chart3", Selection());
			X.Drag(At(page, 10, 10), At(page, 340, 80));
			Assert.Equal("Chart1+ Chart2+ Chart3", Selection());

			// the outline of the one dragged moves, the other selected one follows
			X.Drag(At(b[0], 30, 20), At(b[0], 60, 60));
			Assert.Equal(new Point(50, 60), b[0].Location);
			Assert.Equal(new Point(230, 60), b[1].Location);
			Assert.Equal(50, page.designer.ctrlDesigners[0].performer.getProperty(1, null));
			frmCtrlSelect marks = page.designer.ctrlDesigners[0].frmSelector;
			Point corner = At(marks, marks.Width - 3, marks.Height - 3);
			X.Drag(corner, new Point(corner.X + 20, corner.Y + 10));
			Assert.Equal(new Rectangle(50, 60, 140, 60), b[0].Bounds);
			Assert.Equal(new Rectangle(230, 60, 140, 60), b[1].Bounds);

			// Delete removes the selection
			X.Click(At(b[2], 30, 20));
			X.Press(X.Delete);
			Assert.Equal("Chart1 Chart2", Selection());
			Assert.Null(b[2].Parent);
			// Tab selects the performer that gets the focus
			X.Click(At(b[1], 60, 30));
			X.Press(X.Tab);
			clsControlDesigner[] selected = Array.FindAll(page.designer.ctrlDesigners, d => d.Selected);
			Assert.Single(selected);
			Assert.Same(page.ActiveControl, selected[0].ctrl);
			X.Press('x', X.Ctrl, X.Alt);
			Assert.True(clsEPDesignTools.ToolboxOnShow);
		}

		[Fact]
		public void PropertyWindowShowsAndEditsValuesEventsAndSharedProperties()
		{
			Chart[] b = { NewChart(20, 20), NewChart(200, 20) };
			X.Click(At(b[0], 30, 20));
			X.Press(X.F4);
			FRMproperty fp = clsEPDesignTools.frmProperty;
			fp.Bounds = new Rectangle(860, 40, 300, 420);
			X.Pump();
			clsPropertyWnd lst = fp.lstProperty;
			Assert.Same(b[0], lst.objPerformer);
			Assert.Equal(b[0].Count, lst.Items.Count);

			// in place: the row's editor shows the value and takes the new one
			ClickRow(lst, 1, 20);
			Assert.Equal("20", Get<TextBox>(lst, "txtEdit").Text);
			// an arrow key types nothing into it
			X.Press(X.Left);
			Assert.Equal("20", Get<TextBox>(lst, "txtEdit").Text);
			X.Press('7');
			X.Press('7');
			X.Press(X.Return);
			Assert.Equal(77, b[0].Left);
			// drop-down list of the row's button: Enabled, True or False
			ClickRow(lst, 5, 40);
			Button bt = Get<Button>(lst, "btEdit");
			X.Click(At(bt, bt.Width / 2, bt.Height / 2));
			ListBox choices = Get<ListBox>(lst, "lstEdit");
			Assert.Equal(2, choices.Items.Count);
			ClickRow(choices, 1, 20);
			Assert.Equal(false, b[0].getProperty(5, null));
			// events
			fp.ShowList(true);
			Assert.Equal(b[0].getEventCount(), Get<ListBox>(fp, "lstEvent").Items.Count);
			fp.ShowList(false);

			// several performers: their shared properties
			X.Key(X.Ctrl, true);
			X.Click(At(b[1], 30, 20));
			X.Key(X.Ctrl, false);
			X.Pump();
			clsPerformerCollect shared = Assert.IsType<clsPerformerCollect>(lst.objPerformer);
			Assert.Equal(2, shared.Count);
			// Left, Top, Width, Height, Enabled and Visible
			Assert.Equal(6, lst.Items.Count);

			// the page, and a value set through the "..." dialog
			X.Click(At(page, 450, 350));
			Assert.Same(page, lst.objPerformer);
			lst.TopIndex = EPForm.ID_AutoScroll;
			X.Pump();
			ClickRow(lst, EPForm.ID_AutoScroll, 40);
			Timer answer = new Timer();
			answer.Interval = 100;
			answer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					if (f is dlgPropScroll)
					{
						answer.Stop();
						((CheckBox)f.Controls[0]).Checked = true;
						((Button)f.AcceptButton).PerformClick();
						break;
					}
				}
			};
			answer.Start();
			X.Click(At(bt, bt.Width / 2, bt.Height / 2));
			answer.Dispose();
			Assert.True(page.AutoScroll);
		}

		[Fact]
		public void PlayersOverlaysFollowAMoveByKeyOrPropertyWindowAndTakeTheirOwnClicks()
		{
			FRMToolbox.Types.AddAssembly(typeof(clsEPFlash).Assembly);
			FRMToolbox.Types.AddAssembly(typeof(EPAuthorwarePlayer).Assembly);
			Control fl = (Control)Put(typeof(clsEPFlash));
			EPAuthorwarePlayer aw = (EPAuthorwarePlayer)Put(typeof(EPAuthorwarePlayer));
			X.Pump();
			X.Click(At(aw, 30, 20));
			X.Press(X.Left);
			Assert.Equal(19, aw.Left);
			Assert.Equal(page.RectangleToScreen(aw.Bounds), aw.desiner.Bounds);
			X.Press(X.F4);
			clsEPDesignTools.frmProperty.Bounds = new Rectangle(860, 40, 300, 420);
			X.Pump();
			ClickRow(clsEPDesignTools.frmProperty.lstProperty, 1, 20);
			X.Press('2');
			X.Press('2');
			X.Press('0');
			X.Press(X.Return);
			Assert.Equal(220, aw.Left);
			Assert.Equal(page.RectangleToScreen(aw.Bounds), aw.desiner.Bounds);

			X.Click(At(fl, 30, 20));
			Assert.Equal("1+ 2", Selection());
			X.Click(At(aw, 30, 20));
			Assert.Equal("1 2+", Selection());
		}

		[Fact]
		public void NonVisualPerformerIsListedAndSelectedInTheNonUIWindow()
		{
			EPString s = (EPString)Put(typeof(EPString));
			X.Pump();
			frmNonUI w = page.designer.frmNonUIComponents;
			// clear of the toolbox, which stays on top
			w.Location = new Point(860, 480);
			ListView lv = (ListView)w.Controls[0];
			Assert.True(w.Visible);
			Assert.Single(lv.Items);
			Assert.Same(s, lv.Items[0].Tag);
			X.Click(At(page, 450, 350));
			Assert.Equal(-1, page.designer.nSelectedNonUIChild);

			w.Activate();
			X.Pump();
			Rectangle r = lv.GetItemRect(0);
			X.Click(At(lv, r.X + 5, r.Y + r.Height / 2));
			Assert.Equal(0, page.designer.nSelectedNonUIChild);
			Assert.Same(s, clsEPDesignTools.frmProperty.lstProperty.objPerformer);
			// its read-only values (2, the length) stay read-only in the property window
			Assert.True(s.GetDescObject(2).getReadOnly());
		}
	}

	/// <summary>
	/// Real mouse and key events through the X server's XTest extension, with the events of
	/// this thread's windows handled in between.
	/// </summary>
	static class X
	{
		[DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
		[DllImport("libX11.so.6")] static extern int XFlush(IntPtr d);
		[DllImport("libX11.so.6")] static extern byte XKeysymToKeycode(IntPtr d, IntPtr keysym);
		[DllImport("libXtst.so.6")] static extern int XTestFakeMotionEvent(IntPtr d, int screen, int x, int y, ulong delay);
		[DllImport("libXtst.so.6")] static extern int XTestFakeButtonEvent(IntPtr d, uint button, bool down, ulong delay);
		[DllImport("libXtst.so.6")] static extern int XTestFakeKeyEvent(IntPtr d, uint keycode, bool down, ulong delay);
		static readonly IntPtr dpy = XOpenDisplay(IntPtr.Zero);
		public const int Ctrl = 0xffe3, Alt = 0xffe9, Delete = 0xffff, F4 = 0xffc1, Tab = 0xff09, Return = 0xff0d, Left = 0xff51;

		public static void Pump(int n = 8)
		{
			for (int i = 0; i < n; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}
		static void Move(IntPtr d, Point p)
		{
			XTestFakeMotionEvent(d, -1, p.X, p.Y, 0);
			XFlush(d);
		}
		static void Button(IntPtr d, bool down, uint button = 1)
		{
			XTestFakeButtonEvent(d, button, down, 0);
			XFlush(d);
		}
		public static void Click(Point p)
		{
			Move(dpy, p);
			Pump();
			Button(dpy, true);
			Pump();
			Button(dpy, false);
			Pump();
		}
		public static void Drag(Point a, Point b)
		{
			Move(dpy, a);
			Pump();
			Button(dpy, true);
			Pump();
			for (int i = 1; i <= 6; i++)
			{
				Move(dpy, new Point(a.X + (b.X - a.X) * i / 6, a.Y + (b.Y - a.Y) * i / 6));
				Pump();
			}
			// once more at the end, after windows that follow the mouse have caught up
			Move(dpy, new Point(b.X + 1, b.Y));
			Pump();
			Move(dpy, b);
			Pump();
			Button(dpy, false);
			Pump(12);
		}
		/// <summary>
		/// Events sent from another thread, for a loop that runs inside the event handled (a drag
		/// and drop, a menu).
		/// </summary>
		static void OffThread(Action<IntPtr> send)
		{
			System.Threading.Thread t = new System.Threading.Thread(delegate ()
			{
				send(XOpenDisplay(IntPtr.Zero));
				System.Threading.Thread.Sleep(100);
			});
			t.Start();
			while (t.IsAlive)
				Pump(1);
			Pump(12);
		}
		/// <summary>
		/// A drag and drop. As a hand does, it first moves a little along the item pressed: Mono's
		/// TreeView starts ItemDrag only when the mouse is still on a node as it passes the drag
		/// threshold.
		/// </summary>
		public static void DragDrop(Point a, Point b)
		{
			OffThread(d =>
			{
				Move(d, a);
				System.Threading.Thread.Sleep(150);
				Button(d, true);
				System.Threading.Thread.Sleep(100);
				Move(d, new Point(a.X + 6, a.Y));
				for (int i = 1; i <= 8; i++)
				{
					System.Threading.Thread.Sleep(100);
					Move(d, new Point(a.X + (b.X - a.X) * i / 8, a.Y + (b.Y - a.Y) * i / 8));
				}
				System.Threading.Thread.Sleep(100);
				Button(d, false);
			});
		}
		/// <summary>
		/// A right click, then a click on the menu it shows.
		/// </summary>
		public static void MenuClick(Point p, Point item)
		{
			OffThread(d =>
			{
				Move(d, p);
				System.Threading.Thread.Sleep(150);
				Button(d, true, 3);
				Button(d, false, 3);
				System.Threading.Thread.Sleep(300);
				Move(d, item);
				System.Threading.Thread.Sleep(150);
				Button(d, true);
				Button(d, false);
			});
		}
		public static void Key(int keysym, bool down)
		{
			XTestFakeKeyEvent(dpy, XKeysymToKeycode(dpy, (IntPtr)keysym), down, 0);
			XFlush(dpy);
			Pump();
		}
		public static void Press(int keysym, params int[] modifiers)
		{
			foreach (int m in modifiers)
				Key(m, true);
			Key(keysym, true);
			Key(keysym, false);
			foreach (int m in modifiers)
				Key(m, false);
			Pump();
		}
	}
}
