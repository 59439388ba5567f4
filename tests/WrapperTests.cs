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
	/// .NET types wrapped as performers by the wrapper's example (AXWrapperSupport/example),
	/// put into the EP program's toolbox with "Add performers from file..." and used on its pages.
	/// </summary>
	public class WrapperTests : ProgramTest
	{
		// read before the program starts: the toolbox list it keeps in the registry is put back
		readonly int nToolbox = new EPAppReg("Toolbox").GetRegValueInt("Count");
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

		public override void Dispose()
		{
			base.Dispose();
			new EPAppReg("Toolbox").SetRegValue("Count", nToolbox);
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
		/// <summary>
		/// The example's wrap of a type: in each of the three dialogs only the members of its picks
		/// ticked (by name or signature), or Cancel at the dialog cancelAt. Gives the titles of the
		/// dialogs shown and the example's DLL (null, msg its errors or null, when none is made).
		/// </summary>
		static List<string> WrapByExample(string typeName, string[][] names, out string dll, out string msg, int cancelAt = -1)
		{
			List<string> titles = new List<string>();
			Timer t = OnDialogs<dlgSelItems>(d =>
			{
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
			dll = WrapType.Program.Wrap(Type.GetType(typeName), out msg);
			t.Stop();
			return titles;
		}
		/// <summary>
		/// The toolbox's "Add performers from file...", the file named in its file dialog.
		/// </summary>
		static void AddFromFile(string file)
		{
			clsEPDesignTools.showToolbox(null, null);
			OnDialogs<Form>(d =>
			{
				if (d.Text != "Add performers from file")
					return true;
				// the file name box of Mono's file dialog (its file type box is a drop-down list)
				d.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
				((Button)d.AcceptButton).PerformClick();
				return false;
			});
			Click(Child<TreeView>(clsEPDesignTools.frmToolbox).ContextMenu, "Add performers from file...");
		}
		/// <summary>
		/// The performer type of a wrapped type, wrapped by the example and added to the toolbox
		/// the first time.
		/// </summary>
		internal Type Wrap(string typeName)
		{
			Type t;
			if (!wrapped.TryGetValue(typeName, out t))
			{
				string ns = "EPNS" + Type.GetType(typeName).ToString().Replace(".", "");
				File.Delete(Bin(ns + ".cs"));
				string dll, msg;
				titles[typeName] = WrapByExample(typeName, picks[typeName], out dll, out msg);
				Assert.Equal(Bin(ns + ".dll"), dll);
				AddFromFile(dll);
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
			EPForm page = NewPage();
			IPerformer p = Put(t);
			clsEPDesignTools.showPerformer(p);
			clsPropertyWnd pw = Child<clsPropertyWnd>(clsEPDesignTools.frmProperty);
			Assert.Same(p, pw.objPerformer);
			Assert.Equal(new[] { "Name", "Left", "Top", "Width", "Height", "Visible", "Enabled", "EventData", "BackColor", "Text" },
				Enumerable.Range(0, pw.Items.Count).Select(i => p.GetPropertyName(i)));
			p.setProperty(Prop(p, "Text"), null, "Go");
			Assert.Equal("Go", ((Control)p).Text);

			// an action of the chosen overload SetBounds(x, y, width, height, Location), run by Click
			NewAction(page, p, "SetBounds", "5", "6", "70", "30", ((int)BoundsSpecified.Location).ToString());
			Assign(p, 100);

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
			// on a page, Elapsed (100) runs the task of the timer's Stop action
			EPForm page = NewPage();
			IPerformer p = Put(Wrap(Timer));
			p.setProperty(Prop(p, "Interval"), null, 20);
			NewAction(page, p, "Stop");
			Assign(p, 100);
			IPerformer r = f.RunPage(((Iepid)page).ID).FindComponentByID(p.ID);
			System.Timers.Timer tm = (System.Timers.Timer)r;
			System.Collections.IDictionary ld = (System.Collections.IDictionary)r.getProperty(Prop(r, "EventData"), null);
			List<DateTime> times = new List<DateTime>();
			for (int n = 0; n < 3; n++)
			{
				ValroRelTests.Run(r, 2);
				for (int i = 0; i < 100 && tm.Enabled; i++)
					System.Threading.Thread.Sleep(20);
				Assert.False(tm.Enabled);
				times.Add((DateTime)ld["e.SignalTime"]);
			}
			Assert.True(times[2] > times[0]);
		}

		[Fact]
		public void StartInfoOfAProcessIsEditedInItsDialogAndStartRunsIt()
		{
			Type t = Wrap(Process);
			NewPage();
			IPerformer p = Put(t);
			string outFile = Path.Combine(dir, "out.txt");
			PropertyDialog<dlgPropStruct>(p, Prop(p, "StartInfo"), d =>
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
			});
			Assert.Equal("/bin/sh", ((System.Diagnostics.Process)p).StartInfo.FileName);

			ValroRelTests.Run(p, 2);
			((System.Diagnostics.Process)p).WaitForExit(10000);
			Assert.Equal("started\n", File.ReadAllText(outFile));
		}

		[Fact]
		public void CancelledChoiceWritesNoSourceAndMakesNoDll()
		{
			string src = Bin("EPNSSystemWindowsFormsLabel.cs");
			File.Delete(src);
			string dll, msg;
			Assert.Equal(2, WrapByExample("System.Windows.Forms.Label, System.Windows.Forms", new[] { new[] { "Text" } }, out dll, out msg, 1).Count);
			Assert.Null(dll);
			Assert.Null(msg);
			Assert.False(File.Exists(src));
			Assert.False(File.Exists(Bin("EPNSSystemWindowsFormsLabel.dll")));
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
