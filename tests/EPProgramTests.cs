/*
 * Drives the EP program's main window through the ProgramTest helpers as a user would. Each test
 * builds pages of performers, saves and reopens the project, or switches a page between design and
 * run. Others walk through the setup wizard, the library, the application map and the performer
 * reference. Saving writes p.eprj under dir, and that file is reopened to check what was kept.
 * Setup answers each wizard dialog from a timer while the blocking menu command runs. The
 * reference path and the library count are put back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyvoLix;
using EPChart;
using EPFlash;
using EPLogic;
using EPQuartz;
using Microsoft.Win32;
using ValroRel;
using WelriRia;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// The EP program driven in-process as a user drives it: its main window, its menus and the
	/// windows they open.
	/// </summary>
	public class EPProgramTests : ProgramTest
	{
		/// <summary>
		/// Property IDs used with the performers named by each prefix: W_ with the text file
		/// writer, F_ with the flash performer, Q_ with the quartz player, C_ with the chart and S_
		/// with the string performer.
		/// </summary>
		const int W_Filename = 1, F_ScaleMode = 12, Q_Filename = 1, Q_Duration = 8, Q_Loop = 11, C_Title = 37, S_String = 1;

		public EPProgramTests()
			: base(typeof(TextFileWriter), typeof(Chart))
		{
		}
		[Fact]
		public void PagesPerformersAndValuesComeBackAfterSaveAndReopen()
		{
			// The toolbox type list is given these two assemblies before their performers are put.
			FRMToolbox.Types.AddAssembly(typeof(clsEPFlash).Assembly);
			FRMToolbox.Types.AddAssembly(typeof(clsEPQuartz).Assembly);
			EPForm page = NewPage();
			int id = ((Iepid)page).ID;
			IPerformer w = Put(typeof(TextFileWriter));
			IPerformer s = Put(typeof(EPString));
			IPerformer fl = Put(typeof(clsEPFlash));
			IPerformer q = Put(typeof(clsEPQuartz));
			w.setProperty(W_Filename, null, Path.Combine(dir, "out.txt"));
			((IProperties)page).setProperty(EPForm.ID_Text, null, "Hello");
			fl.setProperty(F_ScaleMode, null, 2);
			// Midi writes a 1.25 s MIDI file into dir; that length is checked once the page runs.
			string midi = EPQuartzTests.Midi(dir);
			q.setProperty(Q_Filename, null, midi);
			q.setProperty(Q_Loop, null, true);
			((IProperties)page).setProperty(EPForm.ID_Width, null, 420);
			((IProperties)page).setProperty(EPForm.ID_Scale, null, true);
			((Control)fl).Location = new Point(20, 30);
			Click(f.Menu, "&Save project");
			f.CloseProject();
			f.OpenProject(Path.Combine(dir, "p.eprj"));

			EPForm p2 = f.GetPage(id);
			// a page and its performers keep the size and places the user gave them
			Assert.Equal(420, ((IProperties)p2).getProperty(EPForm.ID_Width, null));
			Assert.Equal(new Point(20, 30), ((Control)p2.FindComponentByID(fl.ID)).Location);
			// Reopening builds new page objects, so the page is a different instance while its
			// values match.
			Assert.NotSame(page, p2);
			Assert.Equal("Hello", ((IProperties)p2).getProperty(EPForm.ID_Text, null));
			Assert.Equal(Path.Combine(dir, "out.txt"), p2.FindComponentByID(w.ID).getProperty(W_Filename, null));
			Assert.IsType<EPString>(p2.FindComponentByID(s.ID));
			Assert.Equal(2, p2.FindComponentByID(fl.ID).getProperty(F_ScaleMode, null));
			Assert.Equal(true, p2.FindComponentByID(q.ID).getProperty(Q_Loop, null));
			// Page > Run: the player opens its file, whose length is read from its events
			EPForm run = f.RunPage(id);
			Assert.Equal(midi, run.FindComponentByID(q.ID).getProperty(Q_Filename, null));
			// The duration is only checked on the run page, where the player has opened its file.
			Assert.Equal(1.25, run.FindComponentByID(q.ID).getProperty(Q_Duration, null));
			Assert.Equal(420, ((IProperties)run).getProperty(EPForm.ID_Width, null));
			// Scale: the run page's performers keep their size when it shows, then grow as much as it
			Control rf = (Control)run.FindComponentByID(fl.ID);
			Size fs = rf.Size;
			// The run performer starts at its design size; doubling the page's width and height
			// doubles the performer's width and height.
			Assert.Equal(((Control)fl).Size, fs);
			run.Size = new Size(run.Width * 2, run.Height * 2);
			Assert.Equal(new Size(fs.Width * 2, fs.Height * 2), rf.Size);
			// Going back to design shows the width still at 420, so resizing the run page did not
			// change the design page.
			Assert.Equal(420, ((IProperties)f.DesignPage(id)).getProperty(EPForm.ID_Width, null));
		}
	
		[Fact]
		public void TablesAndASmartCardArePutOnAPageWithoutAnError()
		{
			FRMToolbox.Types.AddAssembly(typeof(SmartCard).Assembly);
			Click(f.Menu, "&New page");
			// The same table type is put three times and then a smart card; an empty Status means
			// none of these puts reported an error.
			foreach (Type t in new[] { typeof(EPTable), typeof(EPTable), typeof(EPTable), typeof(SmartCard) })
			{
				Put(t);
				Application.DoEvents();
			}
			Assert.Equal("", Status);
			Assert.Equal(3, clsAppGlobals.frmActive.Controls.OfType<EPTable>().Count());
			// Children holds only the smart card, while the three tables are found among Controls.
			Assert.IsType<SmartCard>(clsAppGlobals.frmActive.Children.Single());
		}

		[Fact]
		public void ALogicExpressionsNodeListsItsMethods()
		{
			FRMToolbox.Types.AddAssembly(typeof(EPLogicExp).Assembly);
			Click(f.Menu, "&New page");
			IPerformer p = Put(typeof(EPLogicExp));
			Assert.NotNull(MethodNode(clsAppGlobals.frmActive, p, "Evaluate"));
		}

		[Fact]
		public void EventOfAPageRunsTheTaskOfItsActionsInRunMode()
		{
			EPForm page = NewPage();
			int id = ((Iepid)page).ID;
			IPerformer w = Put(typeof(TextFileWriter));
			string log = Path.Combine(dir, "log.txt");
			w.setProperty(W_Filename, null, log);
			// The three actions are made on the writer in this order, and event 108, whose handler
			// is named Page1.Click, is assigned to them.
			NewAction(page, w, "SetText", "clicked");
			NewAction(page, w, "WriteLine");
			NewAction(page, w, "Close");

			Assign(page, 108);
			Assert.Equal("Page1.Click", ((IPerformer)page).getEventByID(108).handlerName());

			EPForm run = f.RunPage(id);
			// RunPage turns RunMode on and DesignPage turns it off again.
			Assert.True(clsAppGlobals.RunMode);
			Raise(run, "OnClick", EventArgs.Empty);
			// The log holds exactly the one line set by SetText.
			Assert.Equal(new[] { "clicked" }, File.ReadAllLines(log));
			f.DesignPage(id);
			Assert.False(clsAppGlobals.RunMode);
		}
	
		[Fact]
		public void CtrlCAndCtrlVOnAPageGiveACopyOfTheSelectedPerformer()
		{
			EPForm page = NewPage();
			// clear of the toolbox and the property window
			page.Location = new Point(600, 40);
			X.Pump();
			Control c = (Control)Put(typeof(Chart));
			((IPerformer)c).setProperty(C_Title, null, "Sales");
			// The click selects the chart so that Ctrl+C copies it; Ctrl+V then adds a second
			// designer, at index 1.
			X.Click(c.PointToScreen(new Point(30, 30)));
			X.Press('c', X.Ctrl);
			X.Press('v', X.Ctrl);
			Assert.Equal(2, page.designer.ctrlDesigners.Length);
			IPerformer copy = page.designer.ctrlDesigners[1].performer;
			Assert.IsType<Chart>(copy);
			// The pasted chart carries the title set on the original.
			Assert.Equal("Sales", copy.getProperty(C_Title, null));
		}

		[Fact]
		public void RightClickOnAPageShowsItsMenuWithTheProgramsCommands()
		{
			EPForm page = NewPage();
			clsEPDesignTools.closeToolbox();
			// at the foot of the screen the menu opens above the mouse, its last items just above
			// it: Paste, then the program's Toolbox
			page.Location = new Point(600, Screen.PrimaryScreen.Bounds.Height - page.Height);
			X.Pump();
			Point p = page.PointToScreen(new Point(150, page.ClientSize.Height - 20));
			// The click point is 30 pixels right of and above where the menu opens.
			X.MenuClick(p, new Point(p.X + 30, p.Y - 30));
			Assert.True(clsEPDesignTools.ToolboxOnShow);
		}

		[Fact]
		public void ADeletedPerformersActionsAreGoneAfterSaveAndReopen()
		{
			EPForm page = NewPage();
			int id = ((Iepid)page).ID;
			IPerformer s = Put(typeof(EPString));
			NewAction(page, s, "Trim");
			// One action is made on the string performer and one on the page itself, and both are
			// assigned to event 108.
			NewAction(page, page, "Close");
			Assign(page, 108);
			page.designer.frmNonUIComponents.Location = new Point(600, 40);
			page.designer.frmNonUIComponents.Activate();
			X.Pump();
			// The first control of the non-UI window is its ListView; item 0 is the string
			// performer, which gets clicked and then deleted.
			ListView lv = (ListView)page.designer.frmNonUIComponents.Controls[0];
			Rectangle r = lv.GetItemRect(0);
			X.Click(lv.PointToScreen(new Point(r.X + 5, r.Y + r.Height / 2)));
			X.Press(X.Delete);
			Assert.Null(page.FindComponentByID(s.ID));
			Click(f.Menu, "&Save project");
			f.CloseProject();
			f.OpenProject(Path.Combine(dir, "p.eprj"));

			// After reopening, only the page's own Close action is left, both in the project's
			// action list and in its only task.
			Assert.Equal(new[] { "Page1.Close" }, f.objPrj.GetActions(id, -1).Select(a => a.sName));
			// The first field of the only task is converted to the int ID that FillTask takes.
			clsTask task = f.objPrj.FillTask(Convert.ToInt32(f.objPrj.GetTasks().Single()[0]));
			Assert.Equal(new[] { "Page1.Close" }, task.objActions.Select(a => a.sName));
		}

		[Fact]
		public void TheNonUIWindowOfAPageHidesThoseOfTheOtherPages()
		{
			Click(f.Menu, "&New page");
			EPForm a = clsAppGlobals.frmActive;
			Put(typeof(EPString));
			// Putting a non-UI performer shows its page's non-UI window; a second page showing its
			// own window hides the first page's window.
			Assert.True(a.designer.frmNonUIComponents.Visible);
			Click(f.Menu, "&New page");
			EPForm b = clsAppGlobals.frmActive;
			Put(typeof(EPString));
			Assert.True(b.designer.frmNonUIComponents.Visible);
			Assert.False(a.designer.frmNonUIComponents.Visible);
		}

		[Fact]
		public void ASetPropertyActionMadeInTheDialogSetsThePropertyInRunMode()
		{
			EPForm page = NewPage();
			IPerformer s = Put(typeof(EPString));
			TreeView tv = Child<TreeView>(f);
			tv.SelectedNode = MethodNode(page, s, "Set property");
			// OnPopup is raised as opening the menu would raise it, before its "New action..."
			// item is clicked.
			Raise(tv.ContextMenu, "OnPopup", EventArgs.Empty);
			string shown = null;
			// The dialog handler picks String, lets the combo settle, reads back its text, fills
			// the dialog's only TextBox and accepts.
			OnDialog<dlgAction>(d =>
			{
				ComboBox props = Child<ComboBox>(d);
				props.SelectedIndex = props.FindStringExact("String");
				X.Pump();
				shown = Child<ComboBox>(d).Text;
				Child<TableLayoutPanel>(d).Controls.OfType<TextBox>().Single().Text = "set by the action";
				((Button)d.AcceptButton).PerformClick();
			});
			Click(tv.ContextMenu, "New action...");
			Assert.Equal("String", shown);
			// The string performer has exactly one action on this page; its nID is loaded as an
			// event handler and run on the run page without any event.
			int act = f.objPrj.GetActions(((Iepid)page).ID, s.ID).Single().nID;

			EPForm run = f.RunPage(((Iepid)page).ID);
			f.ExecuteTask(f.LoadEventHandler(true, act), run, null, 0);
			Assert.Equal("set by the action", run.FindComponentByID(s.ID).getProperty(S_String, null));
		}

		[Fact]
		public void PerformerReferenceWritesAPagePerType()
		{
			EPAppReg reg = new EPAppReg("Config");
			string old = reg.GetRegValueString("RefPath");
			// RefPath sends the reference pages to dir, and the finally block puts the old path
			// back even if the command throws.
			reg.SetRegValue("RefPath", dir);
			try
			{
				Click(f.Menu, "Performer &reference");
			}
			finally
			{
				reg.SetRegValue("RefPath", old);
			}
			Assert.Contains("<a href=\"Text File Writer.html\">", File.ReadAllText(Path.Combine(dir, "PerformerRef.html")));
			string[] w = File.ReadAllLines(Path.Combine(dir, "Text File Writer.html"));
			Assert.Contains("Filename", w);
			int i = Array.IndexOf(w, "SetText");
			// The four lines after SetText close its name cell, open the next cell, give the
			// description and start the parameter table.
			Assert.Equal(new[] { "</td>", "<td>", "Set Text property to the text to be written as a new line.", "<br>Parameters<br><table border=1>" }, new ArraySegment<string>(w, i + 1, 4));
			Assert.Contains("<p><b>Events<a name=\"event\"></a></b><br>", w);
			Assert.Contains("EndOfFile", File.ReadAllLines(Path.Combine(dir, "Text File Reader.html")));
		}

		[Fact]
		public void MapShowsEventLinksZoomsToThePageAndKeepsPositions()
		{
			EPForm page = NewPage();
			IPerformer r = Put(typeof(TextFileReader));
			IPerformer w = Put(typeof(TextFileWriter));
			NewAction(page, w, "WriteLine");
			Assign(r, 101);
			Click(f.Menu, "Application &map");
			frmMap map = frmMain.objMap;
			MapObject po = Child<MapObject>(map);
			// the page's loop: the reader's event runs an action on the same page
			Raise(map, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, po.Left + po.Width / 2, po.Top + po.Height / 2 - 30, 0));
			// The map's tree lists the link as the reader's EndOfFile event followed by the
			// writer's WriteLine action.
			Assert.Equal(r.InstanceName + ".EndOfFile - " + w.InstanceName + ".WriteLine", Child<TreeView>(map).Nodes[0].Text);

			// Menu item 0 opens the page map, kept in pageMaps[0], for this page.
			map.createMenu(po).MenuItems[0].PerformClick();
			frmMapPage pm = frmMain.pageMaps[0];
			Assert.Equal(((Iepid)page).ID, pm.MapPageID);
			MapObject wo = null;
			foreach (Control c in pm.Controls)
			{
				if (c is MapObject && ((MapObject)c).ControlID == w.ID)
					wo = (MapObject)c;
			}
			wo.Location = new System.Drawing.Point(300, 200);
			// MouseUp after the move keeps the new place; closing the page map clears its slot in
			// pageMaps.
			Raise(wo, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
			pm.Close();
			Assert.Null(frmMain.pageMaps[0]);
			map.createMenu(po).MenuItems[1].PerformClick();
			Assert.Single(map.Controls.OfType<MapObject>());
			// The page map is reopened from the map's only remaining object, and the writer's
			// object is back at (300, 200).
			map.createMenu(map.Controls.OfType<MapObject>().First()).MenuItems[0].PerformClick();
			foreach (Control c in frmMain.pageMaps[0].Controls)
			{
				if (c is MapObject && ((MapObject)c).ControlID == w.ID)
					Assert.Equal(new System.Drawing.Point(300, 200), c.Location);
			}
		}

		[Fact]
		public void UnhandledExceptionIsNotified()
		{
			// The handler is private and static, so it is invoked by reflection with a
			// non-terminating exception; its message shows in Status.
			typeof(frmMain).GetMethod("currentDomain_UnhandledException", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
				.Invoke(null, new object[] { this, new UnhandledExceptionEventArgs(new InvalidOperationException("lost"), false) });
			Assert.Equal("lost", Status);
		}
	
		/// <summary>
		/// Runs the setup wizard from the File menu; step does each dialog's part as it shows.
		/// </summary>
		void Setup(Action<Form> step)
		{
			// The wizard's registry key is deleted first so no choice remembered by an earlier run
			// carries over; Choose relies on this for its starting radio button.
			Registry.CurrentUser.DeleteSubKeyTree(EPAppReg.KEY_Base + "\\SetupWizard", false);
			Click(f.Menu, "&New page");
			Put(typeof(TextFileWriter));
			Directory.CreateDirectory(work);
			List<Form> done = new List<Form>();
			// The menu command blocks until the wizard ends, so a WinForms timer ticking on the
			// same message loop finds each visible step not yet handled and passes it to step;
			// return handles at most one dialog per tick.
			Timer t = new Timer();
			t.Interval = 50;
			t.Tick += delegate
			{
				foreach (Form x in Application.OpenForms)
				{
					if (x is dlgWizardStep && x.Visible && !done.Contains(x))
					{
						done.Add(x);
						step(x);
						return;
					}
				}
			};
			t.Start();
			Click(f.Menu, "Setup &wizard...");
			t.Stop();
		}
		string work
		{
			get { return Path.Combine(dir, "work"); }
		}
		/// <summary>
		/// The TextBoxes of the flow panel are filled in order from texts, and any left over keep
		/// their text; then the accept button is pressed.
		/// </summary>
		static void Next(Form d, params string[] texts)
		{
			int i = 0;
			foreach (Control c in Child<FlowLayoutPanel>(d).Controls)
			{
				if (c is TextBox && i < texts.Length)
					c.Text = texts[i++];
			}
			((Button)d.AcceptButton).PerformClick();
		}
		static void Choose(Form d, int type)
		{
			// The second radio button must be the starting choice before the one at index type is
			// checked.
			Assert.True(Child<FlowLayoutPanel>(d).Controls.OfType<RadioButton>().ElementAt(1).Checked);
			Child<FlowLayoutPanel>(d).Controls.OfType<RadioButton>().ElementAt(type).Checked = true;
			Next(d);
		}

		[Fact]
		public void SetupRunFromCDCollectsTheFilesAndWritesAutorun()
		{
			Setup(d =>
			{
				if (d is dlgSetupWizard1)
					Choose(d, 0);
				else if (d is dlgSetupWizard2)
					Next(d, work);
				else
					Next(d);
			});
			// Choice 0 copies the project and ValroRel.dll into work and writes AUTORUN.INF.
			Assert.True(File.Exists(Path.Combine(work, "p.eprj")));
			Assert.True(File.Exists(Path.Combine(work, "ValroRel.dll")));
			Assert.Equal(new[] { "[autorun]", "OPEN=AUTORUN.EXE", "App=p.exe" }, File.ReadAllLines(Path.Combine(work, "AUTORUN.INF")));
		}

		[Fact]
		public void SetupPackageMakesTheCabinetAndRemembersTheChoices()
		{
			Setup(d =>
			{
				if (d is dlgSetupWizard1)
					Choose(d, 1);
				else if (d is dlgSetupWizard2)
					Next(d, work);
				else
					Next(d);
			});
			// no installer beside the program: the cabinet is made, then the wizard stops
			Assert.Equal("File not found: " + Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Install.exe"), Status);
			// Only the cabinet is left in work.
			Assert.Equal(new[] { Path.Combine(work, "p.cab") }, Directory.GetFiles(work));
			System.Diagnostics.Process p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("gcab", "-t " + Path.Combine(work, "p.cab")) { UseShellExecute = false, RedirectStandardOutput = true });
			// gcab -t lists the cabinet's files; the ordinal sort puts uppercase "ValroRel.dll"
			// before lowercase "p.eprj".
			Assert.Equal(new[] { "ValroRel.dll", "p.eprj" }, p.StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).OrderBy(x => x, StringComparer.Ordinal));

			// A new SetupWizard reads back the package type and the work folder that the run
			// saved.
			SetupWizard w = new SetupWizard();
			Assert.Equal(enumSetupType.Package, w.SetupType);
			Assert.Equal(work, w.WorkFolder);
			// When dialog 4 shows, the handler for dialog 5 is set up first, then the three text
			// boxes are filled and accepted.
			OnDialog<dlgSetupWizard4>(d =>
			{
				OnDialog<dlgSetupWizard5>(d5 => Next(d5));
				Next(d, "My app", "My group", "Start");
			});
			Assert.True(w.CustomizeSetup(f));
			Assert.Equal(new[] { "[autorun]", "Desktop=My app", "ProgramGroup=My group", "ProgramItem=Start" }, File.ReadAllLines(Path.Combine(work, "autorun.inf")));
			// A fresh SetupWizard sees the program group, so CustomizeSetup stored it.
			Assert.Equal("My group", new SetupWizard().ProgramGroup);
		}

		[Fact]
		public void SetupThirdPartyShowsTheFinishScreenOnlyAndRefusesNoFolder()
		{
			List<Type> shown = new List<Type>();
			Setup(d =>
			{
				shown.Add(d.GetType());
				if (d is dlgSetupWizard1)
					Choose(d, 2);
				else if (d is dlgSetupWizard2)
				{
					// An empty folder leaves DialogResult at None, so the dialog stays open until
					// work is given.
					Next(d, "");
					Assert.Equal(DialogResult.None, d.DialogResult);
					Next(d, work);
				}
				else
					Next(d);
			});
			// With choice 2 only the first three dialogs appear and nothing is written to work.
			Assert.Equal(new[] { typeof(dlgSetupWizard1), typeof(dlgSetupWizard2), typeof(dlgSetupWizard3D) }, shown);
			Assert.Empty(Directory.GetFileSystemEntries(work));
		}

		[Fact]
		public void SetupCancelledAtTheFilesLeavesNothing()
		{
			Setup(d =>
			{
				if (d is dlgSetupWizard2)
					Next(d, work);
				else if (d is dlgSetupWizard3)
					d.CancelButton.PerformClick();
				else
					Next(d);
			});
			// Cancelling at dialog 3 leaves work empty.
			Assert.Empty(Directory.GetFileSystemEntries(work));
		}

		[Fact]
		public void LibraryKeepsPerformersAndGivesThemBackOnAnotherPage()
		{
			Library reg = new Library();
			// The library's Count is saved and put back in finally, so the library added here is
			// dropped afterwards.
			int n = reg.Count;
			try
			{
				Click(f.Menu, "&Library");
				frmLibrary lib = Application.OpenForms.OfType<frmLibrary>().Last();
				lib.NewLibrary(Path.Combine(dir, "shapes.eplib"));
				TreeView tv = Child<TreeView>(lib);
				TreeNode root = tv.Nodes[tv.Nodes.Count - 1];
				Assert.True(lib.NewCategory(root, "Files"));
				// A second category with the same name under the same root is refused.
				Assert.False(lib.NewCategory(root, "Files"));
				Click(f.Menu, "&New page");
				EPForm page = clsAppGlobals.frmActive;
				IPerformer w = Put(typeof(TextFileWriter));
				w.setProperty(W_Filename, null, "kept.txt");
				// Selecting the non-UI performer at index 0 lets StoreSelected store the writer as
				// "writer" under the new category.
				page.designer.SelectShowNonUI(0);
				lib.StoreSelected(root.Nodes[0], "writer");
				lib.Close();

				Click(f.Menu, "&Library");
				lib = Application.OpenForms.OfType<frmLibrary>().Last();
				tv = Child<TreeView>(lib);
				TreeNode cat = tv.Nodes[tv.Nodes.Count - 1].Nodes[0];
				Assert.Equal("writer", cat.Nodes[0].Text);
				Click(f.Menu, "&New page");
				EPForm page2 = clsAppGlobals.frmActive;
				// The stored item is wrapped as library drag data and dropped at (50, 50) on the
				// second page, which gets a writer with the same file name.
				DataObject drag = new DataObject(DataObjectLibItem.FORMAT, new DataObjectLibItem(lib.GetItem(cat.Nodes[0])));
				Raise(page2, "OnDragDrop", new DragEventArgs(drag, 0, 50, 50, DragDropEffects.Copy, DragDropEffects.Copy));
				Assert.Equal("kept.txt", page2.Children.Single().getProperty(W_Filename, null));

				lib.Delete(cat);
				lib.Close();
				Click(f.Menu, "&Library");
				lib = Application.OpenForms.OfType<frmLibrary>().Last();
				// Once the category is deleted, the library reopens with nothing under its root.
				Assert.Empty(Child<TreeView>(lib).Nodes[Child<TreeView>(lib).Nodes.Count - 1].Nodes);
				lib.Close();
			}
			finally
			{
				reg.Count = n;
			}
		}
	}
}
