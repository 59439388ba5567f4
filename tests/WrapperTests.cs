using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AXWrapperSupport;
using CyvoLix;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// .NET types wrapped as performers by the EP program (Performers > Wrap a .NET type...) and used
	/// on its pages.
	/// </summary>
	public class WrapperTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "wrap-" + Guid.NewGuid().ToString("N"));
		readonly frmMain f;
		readonly int nToolbox;
		/// <summary>
		/// The wrapped performer types, each made once a run (a loaded DLL is not written again).
		/// </summary>
		static Dictionary<string, Type> wrapped = new Dictionary<string, Type>();
		static Dictionary<string, List<string>> titles = new Dictionary<string, List<string>>();
		internal const string Button = "System.Windows.Forms.Button, System.Windows.Forms";
		const string Timer = "System.Timers.Timer, System";
		const string Process = "System.Diagnostics.Process, System";
		// the members picked for each type: properties, events and methods
		static readonly Dictionary<string, string[][]> picks = new Dictionary<string, string[][]>
		{
			{ Button, new[] { new[] { "Text", "BackColor" }, new[] { "Click" }, new[] { "PerformClick", "Void SetBounds(Int32, Int32, Int32, Int32, System.Windows.Forms.BoundsSpecified)" } } },
			{ Timer, new[] { new[] { "Interval", "AutoReset" }, new[] { "Elapsed" }, new[] { "Start", "Stop" } } },
			{ Process, new[] { new[] { "StartInfo" }, new[] { "Exited" }, new[] { "Boolean Start()" } } },
		};

		public WrapperTests()
		{
			Directory.CreateDirectory(dir);
			nToolbox = new EPAppReg("Toolbox").GetRegValueInt("Count");
			f = new frmMain();
			frmMain.objMainForm = f;
			f.Show();
			f.OpenProject(Path.Combine(dir, "p.eprj"));
		}
		public void Dispose()
		{
			f.Close();
			f.Dispose();
			new EPAppReg("Toolbox").SetRegValue("Count", nToolbox);
			clsTask.OnExecuteTask = null;
			clsAppGlobals.RequestFindPerformer = null;
			clsAppGlobals.OnNotifyInfo = null;
			Directory.Delete(dir, true);
		}
		static T Child<T>(Control c) where T : Control
		{
			foreach (Control x in c.Controls)
			{
				T t = x as T ?? Child<T>(x);
				if (t != null)
					return t;
			}
			return null;
		}
		/// <summary>
		/// Runs act on each form shown of type T (until act gives false or the timer is stopped).
		/// </summary>
		static Timer OnDialogs<T>(Func<T, bool> act) where T : Form
		{
			Timer t = new Timer();
			t.Interval = 50;
			T last = null;
			t.Tick += delegate
			{
				T d = Application.OpenForms.OfType<T>().LastOrDefault(x => x.Visible && x != last);
				if (d != null)
				{
					last = d;
					if (!act(d))
						t.Stop();
				}
			};
			t.Start();
			return t;
		}
		static MenuItem Menu(Menu m, string text)
		{
			foreach (MenuItem mi in m.MenuItems)
			{
				MenuItem r = mi.Text == text ? mi : Menu(mi, text);
				if (r != null)
					return r;
			}
			return null;
		}
		/// <summary>
		/// Performers > Wrap a .NET type...: the type's name, then in each of the three dialogs only
		/// the members of its picks ticked (by name or signature), or Cancel at the dialog cancelAt.
		/// Gives the titles of the dialogs shown; a message box shown is closed and named.
		/// </summary>
		internal List<string> WrapByMenu(string typeName, string[][] names, int cancelAt = -1)
		{
			List<string> titles = new List<string>();
			Timer t = OnDialogs<Form>(d =>
			{
				if (d.GetType().Name == "MessageBoxForm")
				{
					titles.Add("MessageBox");
					d.Close();
					return true;
				}
				if (d.Text == "Wrap a .NET type")
				{
					Child<TextBox>(d).Text = typeName;
					((Button)d.AcceptButton).PerformClick();
					return true;
				}
				if (!(d is dlgSelItems))
					return true;
				titles.Add(d.Controls.OfType<Label>().First(l => l.Name == "lblTitle").Text);
				if (titles.Count - 1 == cancelAt)
					d.Controls.OfType<Button>().First(b => b.Text == "&Cancel").PerformClick();
				else
				{
					CheckedListBox list = Child<CheckedListBox>(d);
					for (int i = 0; i < list.Items.Count; i++)
					{
						MemberInfo mi = ((ValueMember)list.Items[i]).GetInfoType();
						list.SetItemChecked(i, names[titles.Count - 1].Contains(mi.Name) || names[titles.Count - 1].Contains(mi.ToString()));
					}
					d.Controls.OfType<Button>().First(b => b.Text == "&Next").PerformClick();
				}
				return true;
			});
			Menu(f.Menu, "&Wrap a .NET type...").PerformClick();
			t.Stop();
			return titles;
		}

		/// <summary>
		/// The performer type of a wrapped type, wrapped through the menu the first time.
		/// </summary>
		internal Type Wrap(string typeName)
		{
			Type t;
			if (!wrapped.TryGetValue(typeName, out t))
			{
				string ns = "EPNS" + Type.GetType(typeName).ToString().Replace(".", "");
				File.Delete(Bin(ns + ".cs"));
				titles[typeName] = WrapByMenu(typeName, picks[typeName]);
				t = FRMToolbox.Types.GetAllTypes().Select(c => c.PerformerType).Single(x => x.Namespace == ns);
				wrapped[typeName] = t;
			}
			return t;
		}
		static string Bin(string file)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
		}
		static int Prop(IPerformer p, string name)
		{
			for (int i = 0; i < p.Count; i++)
			{
				if (p.GetPropertyName(i) == name)
					return i;
			}
			return -1;
		}

		[Fact]
		public void ButtonAndTimerAreWrappedIntoPerformerDlls()
		{
			foreach (string tn in new[] { Button, Timer })
			{
				Type t = Wrap(tn);
				string ns = t.Namespace;
				Assert.Equal(new[] { "Select Properties to be exposed", "Select Events to be exposed", "Select Methods to be exposed" }, titles[tn]);
				Assert.Contains("namespace " + ns, File.ReadAllText(Bin(ns + ".cs")));
				Assert.Equal(Bin(ns + ".dll"), t.Assembly.Location);
			}
		}

		[Fact]
		public void WrappedButtonIsPlacedSetAndItsEventRunsItsMethodAsAnAction()
		{
			Type t = Wrap(Button);
			clsControlType ct = FRMToolbox.Types.GetAllTypes().First(c => c.PerformerType == t);
			Assert.Equal(new[] { "System.Windows.Forms.Button", "Others" }, new[] { ct.Name, ct.Category });
			Menu(f.Menu, "&New page").PerformClick();
			EPForm page = clsAppGlobals.frmActive;
			IPerformer p = EPProgramTests.Put(t);
			clsEPDesignTools.showPerformer(p);
			clsPropertyWnd pw = Child<clsPropertyWnd>(clsEPDesignTools.frmProperty);
			Assert.Same(p, pw.objPerformer);
			Assert.Equal(new[] { "Name", "Left", "Top", "Width", "Height", "Visible", "Enabled", "EventData", "BackColor", "Text" },
				Enumerable.Range(0, pw.Items.Count).Select(i => p.GetPropertyName(i)));
			p.setProperty(Prop(p, "Text"), null, "Go");
			Assert.Equal("Go", ((Control)p).Text);

			// an action of the chosen overload SetBounds(x, y, width, height, Location), run by Click
			TreeView tv = Child<TreeView>(f);
			TreeNode np = tv.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Tag is clsPageHeader && ((clsPageHeader)n.Tag).pageID == ((Iepid)page).ID);
			np.Expand();
			TreeNode nm = np.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).First(n => ((MethodHeader)n.Tag).OwnerPerformer == p && ((MethodHeader)n.Tag).sName == "SetBounds");
			tv.SelectedNode = nm;
			tv.ContextMenu.GetType().GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tv.ContextMenu, new object[] { EventArgs.Empty });
			string[] args = { "5", "6", "70", "30", ((int)BoundsSpecified.Location).ToString() };
			OnDialogs<dlgAction>(d =>
			{
				int i = 0;
				foreach (TextBox c in Child<TableLayoutPanel>(d).Controls.OfType<TextBox>())
					c.Text = args[i++];
				((Button)d.AcceptButton).PerformClick();
				return false;
			});
			Menu(tv.ContextMenu, "New action...").PerformClick();
			clsEventWnd events = Child<clsEventWnd>(clsEPDesignTools.frmProperty);
			events.SelectedItem = p.getEventByID(100);
			OnDialogs<dlgActions>(d =>
			{
				foreach (TreeNode nd in Child<TreeView>(d).Nodes[0].Nodes)
					nd.Checked = true;
				((Button)d.AcceptButton).PerformClick();
				return false;
			});
			events.SelectTask();

			// saved with the page and made anew in run mode
			EPForm run = f.RunPage(((Iepid)page).ID);
			Control b = (Control)run.FindComponentByID(p.ID);
			Assert.Equal("Go", b.Text);
			int w = b.Width;
			((System.Windows.Forms.Button)b).PerformClick();
			Assert.Equal(new[] { 5, 6, w }, new[] { b.Left, b.Top, b.Width });
		}

		[Fact]
		public void TimerPerformerKeepsTheDataOfEachElapsedEvent()
		{
			IPerformer p = (IPerformer)Activator.CreateInstance(Wrap(Timer));
			p.setDefault();
			p.setProperty(Prop(p, "Interval"), null, 20);
			List<DateTime> times = new List<DateTime>();
			System.Collections.IDictionary ld = (System.Collections.IDictionary)p.getProperty(Prop(p, "EventData"), null);
			// the task of Elapsed, run by the host: it reads the event's data
			clsTask task = new clsTask();
			p.getEventByIndex(0).getBaseEvent().setTask(task);
			clsTask.OnExecuteTask = delegate (clsTask tk, object s, EPSTDEventArgs e, int id) { lock (times) times.Add((DateTime)ld["e.SignalTime"]); };
			ValroRelTests.Run(p, 2);
			for (int i = 0; i < 100 && times.Count < 3; i++)
				System.Threading.Thread.Sleep(20);
			ValroRelTests.Run(p, 3);
			((IDisposable)p).Dispose();
			Assert.True(times.Count >= 3);
			Assert.True(times[2] > times[0]);
		}

		[Fact]
		public void StartInfoOfAProcessIsEditedInItsDialogAndStartRunsIt()
		{
			Type t = Wrap(Process);
			Menu(f.Menu, "&New page").PerformClick();
			IPerformer p = EPProgramTests.Put(t);
			string outFile = Path.Combine(dir, "out.txt");
			clsEPDesignTools.showPerformer(p);
			clsPropertyWnd pw = Child<clsPropertyWnd>(clsEPDesignTools.frmProperty);
			OnDialogs<dlgPropStruct>(d =>
			{
				DataGrid dg = Child<DataGrid>(d);
				DataTable tbl = ((DataSet)dg.DataSource).Tables[0];
				Func<string, int> row = name => tbl.Rows.Cast<DataRow>().ToList().FindIndex(r => (string)r[0] == name);
				foreach (string[] nv in new[] { new[] { "FileName", "/bin/sh" }, new[] { "Arguments", "-c \"echo started > " + outFile + "\"" } })
				{
					dg.CurrentCell = new DataGridCell(row(nv[0]), 1);
					dg.Controls.OfType<TextBox>().First(x => x.Visible).Text = nv[1];
				}
				// a bool is set with its "..." button, in the Yes/No dialog
				dg.CurrentCell = new DataGridCell(row("UseShellExecute"), 1);
				OnDialogs<dlgInputYesNo>(yn =>
				{
					yn.Controls.OfType<RadioButton>().First(r => r.Text == "No (False)").Checked = true;
					((Button)yn.AcceptButton).PerformClick();
					return false;
				});
				dg.Controls.OfType<Button>().First(x => x.Visible).PerformClick();
				Assert.Equal("False", tbl.Rows[row("UseShellExecute")][1]);
				d.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
				return false;
			});
			object btEdit = typeof(clsPropertyWnd).GetField("btEdit", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pw);
			btEdit.GetType().GetField("m_nIndex").SetValue(btEdit, Prop(p, "StartInfo"));
			pw.CellButtonClick(null, EventArgs.Empty);
			Assert.Equal("/bin/sh", ((System.Diagnostics.Process)p).StartInfo.FileName);

			ValroRelTests.Run(p, 2);
			((System.Diagnostics.Process)p).WaitForExit(10000);
			Assert.Equal("started\n", File.ReadAllText(outFile));
		}

		[Fact]
		public void CancelledChoiceWritesNoSourceAndAddsNothing()
		{
			string src = Bin("EPNSSystemWindowsFormsLabel.cs");
			File.Delete(src);
			int n = FRMToolbox.Types.GetAllTypes().Length;
			Assert.Equal(2, WrapByMenu("System.Windows.Forms.Label, System.Windows.Forms", new[] { new[] { "Text" } }, 1).Count);
			Assert.False(File.Exists(src));
			Assert.Equal(n, FRMToolbox.Types.GetAllTypes().Length);
		}

		[Fact]
		public void CompileReportsTheErrorsOfTheSource()
		{
			string src = Path.Combine(dir, "bad.cs");
			File.WriteAllText(src, "class X\n{\n\tint f() { return \"s\"; }\n}\n");
			string msg;
			Assert.False(WrapperUtil.Compile(src, Path.Combine(dir, "bad.dll"), AppDomain.CurrentDomain.BaseDirectory, null, false, out msg));
			Assert.StartsWith("Failed. ", msg);
			Assert.Contains(" line:3", msg);
			Assert.False(File.Exists(Path.Combine(dir, "bad.dll")));
		}
	}
}
