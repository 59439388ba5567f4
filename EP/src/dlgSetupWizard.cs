/*
 * Screens of the setup wizard, each a dialog built on dlgWizardStep. LoadData(SetupWizard) must
 * run before a screen is shown, filling it from the shared wizard object, and Next writes the
 * screen's values back into that object through Apply. Back and Cancel close the screen with Retry
 * and Cancel without applying anything, and a screen answers OK only when Apply accepts. The steps
 * choose the kind of setup, the work folder, the files (copied by CollectFiles), the shortcuts and
 * the installer's look, and dlgFolderSize reports a folder's size against a CD.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace EP
{
	/// <summary>
	/// A step of the setup wizard: Back (Retry), Next (OK) when the step's values are accepted,
	/// Cancel; a step tells in its message line what it refuses.
	/// </summary>
	public class dlgWizardStep : Form
	{
		protected SetupWizard wizard;
		protected FlowLayoutPanel panel = new FlowLayoutPanel();
		protected Label lblMsg = new Label();
		protected Button btNext = new Button();
		protected Button btBack = new Button();

		public dlgWizardStep()
		{
			Width = 420;
			Height = 300;
			panel.Dock = DockStyle.Fill;
			panel.FlowDirection = FlowDirection.TopDown;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 32;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			Button btCancel = new Button();
			btCancel.Text = "Cancel";
			btCancel.DialogResult = DialogResult.Cancel;
			btNext.Text = "Next >";
			btNext.Click += new EventHandler(btNext_Click);
			btBack.Text = "< Back";
			// Back applies nothing: the button itself closes the form with Retry.
			btBack.DialogResult = DialogResult.Retry;
			buttons.Controls.AddRange(new Control[] { btCancel, btNext, btBack });
			lblMsg.AutoSize = true;
			lblMsg.ForeColor = Color.Red;
			Controls.Add(panel);
			Controls.Add(buttons);
			AcceptButton = btNext;
			CancelButton = btCancel;
		}
		public virtual void LoadData(SetupWizard w)
		{
			wizard = w;
			Text = w.Title;
		}
		protected TextBox AddText(string caption, string value)
		{
			panel.Controls.Add(new Label() { Text = caption, AutoSize = true });
			TextBox t = new TextBox() { Text = value, Width = 380 };
			panel.Controls.Add(t);
			return t;
		}
		/// <summary>
		/// Takes the step's values; false (with the reason in the message line) keeps it open.
		/// </summary>
		protected virtual bool Apply()
		{
			return true;
		}
		private void btNext_Click(object sender, EventArgs e)
		{
			// The message is cleared first, so text from an earlier refusal does not remain. The
			// label joins the panel, after the step's own controls, on the first refusal.
			lblMsg.Text = "";
			if (Apply())
				DialogResult = DialogResult.OK;
			else if (!panel.Controls.Contains(lblMsg))
				panel.Controls.Add(lblMsg);
		}
	}

	/// <summary>
	/// Step 1: the kind of setup.
	/// </summary>
	public class dlgSetupWizard1 : dlgWizardStep
	{
		private RadioButton[] rbs = new RadioButton[3];

		public override void LoadData(SetupWizard w)
		{
			base.LoadData(w);
			btBack.Enabled = false;
			string[] s = { "Run from CD: the files with an AUTORUN.INF", "Package: a cabinet file and its installer", "Third party: use another setup program" };
			for (int i = 0; i < 3; i++)
			{
				// The radio index and the enumSetupType value are the same number in both
				// directions, so these texts must stay in the order of the enum's values 0, 1 and
				// 2. If SetupType is none of these, no button is ticked and Apply leaves it
				// unchanged.
				rbs[i] = new RadioButton() { Text = s[i], Width = 380, Checked = (int)w.SetupType == i };
				panel.Controls.Add(rbs[i]);
			}
		}
		protected override bool Apply()
		{
			for (int i = 0; i < 3; i++)
			{
				if (rbs[i].Checked)
					wizard.SetupType = (enumSetupType)i;
			}
			return true;
		}
	}

	/// <summary>
	/// Step 2: the work folder the distribution is made in; it is made when missing.
	/// </summary>
	public class dlgSetupWizard2 : dlgWizardStep
	{
		private TextBox txtFolder;

		public override void LoadData(SetupWizard w)
		{
			base.LoadData(w);
			txtFolder = AddText("Work folder", w.WorkFolder);
		}
		protected override bool Apply()
		{
			string err;
			// WorkFolder changes only when the folder exists or was made; otherwise the returned
			// reason is shown.
			if (!WindowsUtility.WinUtil.CheckMakeFolder(txtFolder.Text, "Create the folder?", Text, true, out err))
			{
				lblMsg.Text = err;
				return false;
			}
			wizard.WorkFolder = txtFolder.Text;
			return true;
		}
	}

	/// <summary>
	/// Step 3: the files to distribute, by folder; Next copies the ticked ones into the work
	/// folder.
	/// </summary>
	public class dlgSetupWizard3 : dlgWizardStep
	{
		private TreeView tv = new TreeView();

		public override void LoadData(SetupWizard w)
		{
			base.LoadData(w);
			tv.CheckBoxes = true;
			tv.Size = new Size(380, 180);
			panel.Controls.Add(tv);
			tv.Nodes.Add(folderNode(w.Root));
			tv.ExpandAll();
		}
		private TreeNode folderNode(DistFolder f)
		{
			TreeNode nd = new TreeNode(f.Name);
			// Folder nodes start ticked and their ticks are never read; a file's tick starts from
			// its Include.
			nd.Checked = true;
			for (int i = 0; f.files != null && i < f.files.Length; i++)
			{
				TreeNode nf = nd.Nodes.Add(f.files[i].ToString());
				nf.Tag = f.files[i];
				nf.Checked = f.files[i].Include;
			}
			for (int i = 0; f.subFolders != null && i < f.subFolders.Length; i++)
				nd.Nodes.Add(folderNode(f.subFolders[i]));
			return nd;
		}
		private void apply(TreeNodeCollection nodes)
		{
			foreach (TreeNode nd in nodes)
			{
				DistFile f = nd.Tag as DistFile;
				// Only optional files follow their ticks; the other files keep their Include
				// whatever the tick shows.
				if (f != null && f.Optional)
					f.Include = nd.Checked;
				apply(nd.Nodes);
			}
		}
		protected override bool Apply()
		{
			apply(tv.Nodes);
			// CollectFiles gives an empty string when the copy worked; otherwise it gives the
			// message that keeps this step open.
			lblMsg.Text = wizard.CollectFiles();
			return lblMsg.Text.Length == 0;
		}
	}

	/// <summary>
	/// Step 4: the shortcuts the installer makes (the install options of the application).
	/// </summary>
	public class dlgSetupWizard4 : dlgWizardStep
	{
		private clsAppSetup app;
		private CheckBox chkDesktop = new CheckBox() { Text = "Desktop shortcut", Checked = true };
		private TextBox txtDesktop, txtGroup, txtItem;

		public override void LoadData(SetupWizard w)
		{
			base.LoadData(w);
			app = new clsAppSetup(w.WorkFolder, frmMain.sPrjFile, null);
			app.bSetup = true;
			panel.Controls.Add(chkDesktop);
			// The wizard's earlier values take priority; the defaults of clsAppSetup fill in only
			// the empty ones.
			txtDesktop = AddText("Desktop title", w.DesktopTitle.Length > 0 ? w.DesktopTitle : app.sDesktopCap);
			txtGroup = AddText("Program group", w.ProgramGroup.Length > 0 ? w.ProgramGroup : app.sPrgGroup);
			txtItem = AddText("Program item", w.ProgramItem.Length > 0 ? w.ProgramItem : app.sPrgItem);
		}
		protected override bool Apply()
		{
			app.bDesktop = chkDesktop.Checked;
			app.sDesktopCap = txtDesktop.Text;
			app.sPrgGroup = txtGroup.Text;
			app.sPrgItem = txtItem.Text;
			string err;
			int n = app.ParameterOK("", Text, out err);
			// Codes 2 and 3 each get their own message. Any other non-zero code also refuses, but
			// leaves the message line empty.
			if (n == 2)
				lblMsg.Text = "Enter the desktop title";
			else if (n == 3)
				lblMsg.Text = "Enter the program group and item";
			if (n != 0)
				return false;
			// An empty title stands for no desktop shortcut.
			wizard.DesktopTitle = app.bDesktop ? app.sDesktopCap : "";
			wizard.ProgramGroup = app.sPrgGroup;
			wizard.ProgramItem = app.sPrgItem;
			return true;
		}
	}

	/// <summary>
	/// Step 5: how the installer looks: its title, picture, message and default folder.
	/// </summary>
	public class dlgSetupWizard5 : dlgWizardStep
	{
		private TextBox txtTitle, txtPic, txtMsg, txtDir;

		public override void LoadData(SetupWizard w)
		{
			base.LoadData(w);
			txtTitle = AddText("Title", w.Title);
			txtPic = AddText("Picture file", w.PicFile);
			txtMsg = AddText("Message", w.SetupMsg);
			txtDir = AddText("Default install folder", w.DefaultDir);
			btNext.Text = "Finish";
		}
		protected override bool Apply()
		{
			wizard.Title = txtTitle.Text;
			wizard.PicFile = txtPic.Text;
			wizard.SetupMsg = txtMsg.Text;
			wizard.DefaultDir = txtDir.Text;
			// Saved only after all four values are in the wizard.
			wizard.SaveInterface();
			return true;
		}
	}

	/// <summary>
	/// The last screen: what was made and what to do with it.
	/// </summary>
	public class dlgSetupWizard3D : dlgWizardStep
	{
		private Label lbl = new Label() { Width = 380, Height = 120 };

		public override void LoadData(SetupWizard w)
		{
			base.LoadData(w);
			// There is no way back from here. Close answers OK through the base Next handler,
			// whose Apply always accepts.
			btBack.Enabled = false;
			btNext.Text = "Close";
			panel.Controls.Add(lbl);
			lbl.Text = "Make the setup of your application with the setup program of your choice.";
		}
		/// <summary>
		/// These two setters replace the third-party text, and they need LoadData to have set
		/// wizard.
		/// </summary>
		public void SetForCD()
		{
			lbl.Text = "The files in " + wizard.WorkFolder + " are ready to be written to a CD, which starts the application when inserted.";
		}
		public void SetForPackage()
		{
			lbl.Text = "The package is in " + wizard.WorkFolder + ": Install.exe installs the application from it.";
		}
	}

	/// <summary>
	/// The size of a folder, against the room on a CD.
	/// </summary>
	public class dlgFolderSize : dlgWizardStep
	{
		/// <summary>
		/// This overload skips the base LoadData, so wizard stays unset and the title is the
		/// folder's path.
		/// </summary>
		public void LoadData(string folder)
		{
			long n = 0;
			foreach (string f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
				n += new FileInfo(f).Length;
			Text = folder;
			btBack.Enabled = false;
			btNext.Text = "Close";
			// One MB here is 1048576 bytes: a folder of 1572864 bytes shows 1.50 MB. Anything over
			// 681574400 bytes (650 MB) is marked too large.
			panel.Controls.Add(new Label() { Width = 380, Height = 60, Text = string.Format("{0:0.00} MB of the 650 MB of a CD", n / 1048576.0) + (n > 650L * 1048576 ? ": too large" : "") });
		}
	}
}
