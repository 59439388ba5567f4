/*
 * Runs the program's FTP browser performer against a real local FTP server, checking its listing,
 * properties and events and the files it changes on both sides. FtpServer is a class fixture
 * shared by every test in EPFTPTests; it starts the server process on a free loopback port over
 * one root folder. Each test's constructor builds its own small tree under that root, makes a
 * local folder and designs a page with the browser's connection settings. RunPage then switches
 * ftp to the running page's instance, so settings written on designed must come before it; Open
 * connects and moves into the test's folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using CyvoLix;
using EPStandardControls;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// A real FTP server (Debian's python3-pyftpdlib) on a free 127.0.0.1 port, serving a new folder
	/// to one user with write access.
	/// </summary>
	public sealed class FtpServer : IDisposable
	{
		/// <summary>
		/// A fresh GUID folder, so that separate fixtures never share files; Dispose deletes it
		/// with its contents.
		/// </summary>
		public readonly string Root = Path.Combine(Path.GetTempPath(), "ftproot-" + Guid.NewGuid().ToString("N"));
		public readonly int Port;
		readonly Process server;

		public FtpServer()
		{
			Directory.CreateDirectory(Root);
			// Binding to port 0 makes the OS pick a free port; the listener is stopped again so
			// the server can take that port.
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			Port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			ProcessStartInfo psi = new ProcessStartInfo("/usr/bin/python3",
				"-m pyftpdlib -i 127.0.0.1 -p " + Port + " -u tester -P secret -w -d \"" + Root + "\"");
			psi.UseShellExecute = false;
			// stderr is redirected and drained asynchronously with an empty handler, so the
			// server's log output cannot fill the pipe and block the server.
			psi.RedirectStandardError = true;
			server = Process.Start(psi);
			server.ErrorDataReceived += delegate { };
			server.BeginErrorReadLine();
			// Tries a TCP connect every 100 ms until one succeeds. It rethrows the SocketException
			// after 101 failures (about 10 s), or at once if the server process has exited.
			for (int i = 0; ; i++)
			{
				try
				{
					using (TcpClient c = new TcpClient("127.0.0.1", Port))
						break;
				}
				catch (SocketException)
				{
					if (i == 100 || server.HasExited)
						throw;
					Thread.Sleep(100);
				}
			}
		}
		public void Dispose()
		{
			// The process is killed only if it is still running, and WaitForExit lets it end
			// before its root folder is deleted recursively.
			if (!server.HasExited)
				server.Kill();
			server.WaitForExit();
			Directory.Delete(Root, true);
		}
	}

	/// <summary>
	/// The FTP browser performer on a page of the EP program against the server, the page run.
	/// </summary>
	[Collection("clsAppGlobals")]
	public class EPFTPTests : ProgramTest, IClassFixture<FtpServer>
	{
		internal const int P_Port = 9, P_Server = 10, P_User = 12, P_Password = 13, P_SrvFolder = 15, P_Connected = 16,
			P_LastError = 17, P_Files = 18, P_Folders = 19, P_LocalDir = 20, P_WorkFile = 21, P_Succeed = 23,
			P_FileCount = 24, P_DirCount = 25, P_SelFile = 27, P_SelFolder = 28;
		internal const int M_Connect = 2, M_ChangeDir = 4, M_Download = 5, M_DownloadAll = 6, M_Upload = 7, M_UploadAll = 8,
			M_Delete = 9, M_Refresh = 11, M_GoUp = 16, M_CreateDir = 17, M_RemoveDir = 18;
		/// <summary>
		/// Event IDs, compared with the IDs that Fired records.
		/// </summary>
		const int E_Downloaded = 104, E_AllDownloaded = 105, E_Uploaded = 106, E_AllUploaded = 107,
			E_SelectChange = 108, E_SelectFile = 109, E_SelectFolder = 110;

		readonly FtpServer srv;
		/// <summary>
		/// root is this test's own folder under the server's root, so tests sharing the fixture
		/// don't see each other's files; local is where downloads land and uploads come from.
		/// </summary>
		readonly string root, local = Path.Combine(Path.GetTempPath(), "ftplocal-" + Guid.NewGuid().ToString("N"));
		readonly EPForm design;
		readonly IPerformer designed;
		EPForm run;
		EPFTP ftp;

		/// <summary>
		/// The browser put on a page being designed, logging in as the tester.
		/// </summary>
		public EPFTPTests(FtpServer server)
			: base(typeof(EPFTP))
		{
			srv = server;
			root = Path.Combine(srv.Root, Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(root, "sub", "deeper"));
			File.WriteAllText(Path.Combine(root, "b.txt"), "bee");
			File.WriteAllText(Path.Combine(root, "a.txt"), "ay");
			File.WriteAllText(Path.Combine(root, "sub", "s.txt"), "ess");
			Directory.CreateDirectory(local);
			// Opened for the lifetime of the test and closed in Dispose.
			Libraries.Open();
			design = NewPage();
			designed = Put(typeof(EPFTP));
			designed.setProperty(P_Server, null, "127.0.0.1");
			designed.setProperty(P_Port, null, srv.Port);
			designed.setProperty(P_User, null, "tester");
			designed.setProperty(P_Password, null, "secret");
			designed.setProperty(P_LocalDir, null, local);
		}
		public override void Dispose()
		{
			// The running page is closed first; Status is read before base.Dispose and asserted
			// only after the folders are removed, so a failing check still cleans up.
			if (run != null)
				run.Close();
			string shown = Status;
			base.Dispose();
			Directory.Delete(local, true);
			Libraries.Close();
			// no error was shown in the program's status bar
			Assert.Equal("", shown);
		}

		/// <summary>
		/// Runs the page: the browser is the running page's from then on.
		/// </summary>
		void RunPage()
		{
			run = f.RunPage(((Iepid)design).ID);
			// From here on, Get, Run, Shown and Fired all work on the running instance, not on
			// designed.
			ftp = (EPFTP)run.FindComponentByID(designed.ID);
		}
		object Get(int index)
		{
			return ftp.getProperty(index, null);
		}
		void Run(int method, params object[] args)
		{
			ValroRelTests.Run(ftp, method, args);
		}
		/// <summary>
		/// Lists each item as "ImageIndex:name", with the name taken from the second column; the
		/// tests expect image 0 for folders, 1 for files and 2 for the ".." entry.
		/// </summary>
		List<string> Shown()
		{
			List<string> s = new List<string>();
			foreach (ListViewItem it in ftp.Items)
				s.Add(it.ImageIndex + ":" + it.SubItems[1].Text);
			return s;
		}
		/// <summary>
		/// Returns a list that starts empty and grows as the running instance's events fire after
		/// this call; only later events are recorded.
		/// </summary>
		List<int> Fired()
		{
			List<int> ids = new List<int>();
			for (int i = 0; i < ftp.getEventCount(); i++)
			{
				IEvent ev = ftp.getEventByIndex(i);
				// ev is declared inside the loop, so each delegate adds its own event's ID.
				ev.getBaseEvent().Plug(delegate (object s, EPSTDEventArgs e) { ids.Add(ev.ID); });
			}
			return ids;
		}
		// runs the page, logs in and goes to this test's own folder
		void Open()
		{
			RunPage();
			Run(M_Connect);
			Assert.True((bool)Get(P_Connected), (string)Get(P_LastError));
			// The bare folder name works because Connect leaves the browser at the server's root,
			// where SrvFolder reads "".
			Run(M_ChangeDir, Path.GetFileName(root));
		}

		[Fact]
		public void ConnectListsFoldersFirstThenFilesAndGoUp()
		{
			// Top-level entries in the shared root give the connect listing both a folder and a
			// file to order.
			File.WriteAllText(Path.Combine(srv.Root, "top.txt"), "t");
			Directory.CreateDirectory(Path.Combine(srv.Root, "topdir"));
			RunPage();
			Run(M_Connect);
			Assert.True((bool)Get(P_Connected));
			Assert.Equal("2:..", Shown()[0]);
			Assert.True(Shown().IndexOf("0:topdir") < Shown().IndexOf("1:top.txt"));
			Assert.Equal("", Get(P_SrvFolder));
		}

		[Fact]
		public void WrongPasswordLeavesDisconnectedWithLastError()
		{
			designed.setProperty(P_Password, null, "wrong");
			RunPage();
			Run(M_Connect);
			Assert.False((bool)Get(P_Connected));
			Assert.False((bool)Get(P_Succeed));
			Assert.StartsWith("Failed login to FTP server. Login to the server failed", (string)Get(P_LastError));
			Assert.Empty(ftp.Items);
		}

		[Fact]
		public void ChangeFolderGoUpAndRefreshMoveThroughTheTree()
		{
			// the program's Array performers: one bound to Files and one to Folders in the property
			// window, the second also picked for the SelectedFolders action
			IPerformer fs = Put(typeof(EPArray)), ds = Put(typeof(EPArray));
			PropertyDialog<dlgPropSelect>(designed, P_Files, d => Pick(d, fs.InstanceName));
			PropertyDialog<dlgPropSelect>(designed, P_Folders, d => Pick(d, ds.InstanceName));
			NewAction(design, designed, "SelectedFolders", ds.InstanceName);
			Open();
			IPerformer files = run.FindComponentByID(fs.ID), folders = run.FindComponentByID(ds.ID);
			string top = "/" + Path.GetFileName(root);
			// The list is sorted so only the content is compared; the image prefix groups entries
			// as folders, files and then "..".
			Assert.Equal(new List<string> { "0:sub", "1:a.txt", "1:b.txt", "2:.." }, Sorted(Shown()));
			Assert.Equal("sub", folders.getProperty(EPArray.ID_Items, null));
			Run(M_ChangeDir, "sub");
			Run(M_ChangeDir, "deeper");
			Assert.Equal(top + "/sub/deeper", Get(P_SrvFolder));
			// deeper is empty, so only ".." is shown and FileCount is 0.
			Assert.Equal(new List<string> { "2:.." }, Shown());
			Assert.Equal(0, Get(P_FileCount));
			Run(M_GoUp);
			Assert.Equal(top + "/sub", Get(P_SrvFolder));
			Assert.Equal("s.txt", files.getProperty(EPArray.ID_Items, null));
			Assert.Equal(1, Get(P_DirCount));
			// The file is written straight into the server folder and shows up only after Refresh,
			// which also updates the bound Files array (count 2).
			File.WriteAllText(Path.Combine(root, "sub", "new.txt"), "n");
			Run(M_Refresh);
			Assert.Equal(2, Get(P_FileCount));
			Assert.Equal(2, files.getProperty(EPArray.ID_Count, null));
			Assert.Contains("new.txt", (string)files.getProperty(EPArray.ID_Items, null));
			// nothing selected: the array is emptied
			RunAction(designed.InstanceName + ".SelectedFolders");
			Assert.Equal(0, folders.getProperty(EPArray.ID_Count, null));
		}

		[Fact]
		public void ChangeToAMissingFolderKeepsTheListAndTellsWhy()
		{
			Open();
			Run(M_ChangeDir, "nowhere");
			Assert.False((bool)Get(P_Succeed));
			// The message names the absolute path that was tried: the test's top folder followed
			// by "nowhere".
			Assert.StartsWith("Failed set working directory to </" + Path.GetFileName(root) + "/nowhere>.", (string)Get(P_LastError));
			Assert.Contains("0:sub", Shown());
		}

		[Fact]
		public void DownloadAndUploadCopyFilesAndFireTheirEvents()
		{
			Open();
			// The recorder is plugged in after Open, so connect and folder-change events are not
			// in the list.
			List<int> fired = Fired();
			Run(M_Download, "a.txt");
			Assert.True((bool)Get(P_Succeed));
			Assert.Equal("ay", File.ReadAllText(Path.Combine(local, "a.txt")));
			// DownloadAll fires Downloaded once for each of a.txt and b.txt and then
			// AllDownloaded; with the earlier single download that makes three Downloaded.
			Run(M_DownloadAll);
			Assert.Equal("bee", File.ReadAllText(Path.Combine(local, "b.txt")));
			Assert.Equal(new List<int> { E_Downloaded, E_Downloaded, E_Downloaded, E_AllDownloaded }, fired);

			fired.Clear();
			string up = Path.Combine(local, "up");
			Directory.CreateDirectory(up);
			File.WriteAllText(Path.Combine(up, "one.txt"), "1");
			File.WriteAllText(Path.Combine(up, "two.txt"), "2");
			File.WriteAllText(Path.Combine(up, "skip.log"), "x");
			File.WriteAllText(Path.Combine(local, "single.dat"), "s");
			Run(M_Upload, Path.Combine(local, "single.dat"));
			Assert.True((bool)Get(P_Succeed));
			// The "*.txt" pattern takes one.txt and two.txt but not skip.log, and files go into
			// the current server folder; with single.dat that makes three Uploaded, then
			// AllUploaded.
			Run(M_UploadAll, up, "*.txt");
			Assert.True((bool)Get(P_Succeed));
			Assert.Equal("s", File.ReadAllText(Path.Combine(root, "single.dat")));
			Assert.Equal("2", File.ReadAllText(Path.Combine(root, "two.txt")));
			Assert.False(File.Exists(Path.Combine(root, "skip.log")));
			Assert.Equal(new List<int> { E_Uploaded, E_Uploaded, E_Uploaded, E_AllUploaded }, fired);
		}

		[Fact]
		public void FailedDownloadKeepsItsOwnMessageAndNamesTheFile()
		{
			Open();
			Run(M_Download, "none.txt");
			Assert.False((bool)Get(P_Succeed));
			// WorkFile keeps the name of the file that failed, and no local file is left behind.
			Assert.Equal("none.txt", Get(P_WorkFile));
			Assert.StartsWith("Cannot download file from the FTP server. The file was not found", (string)Get(P_LastError));
			Assert.False(File.Exists(Path.Combine(local, "none.txt")));
		}

		[Fact]
		public void DeleteCreateAndRemoveFolderChangeTheServer()
		{
			Open();
			Run(M_Delete, "a.txt");
			Assert.True((bool)Get(P_Succeed));
			Assert.False(File.Exists(Path.Combine(root, "a.txt")));
			Run(M_CreateDir, "made");
			Assert.True(Directory.Exists(Path.Combine(root, "made")));
			Run(M_RemoveDir, "made");
			Assert.True((bool)Get(P_Succeed));
			Assert.False(Directory.Exists(Path.Combine(root, "made")));
			// A second removal of the same folder fails with its own message.
			Run(M_RemoveDir, "made");
			Assert.False((bool)Get(P_Succeed));
			Assert.StartsWith("Cannot delete the folder from the FTP server. Failed deleting directory.", (string)Get(P_LastError));
		}

		[Fact]
		public void SelectingAndDoubleClickingActOnTheItem()
		{
			Open();
			List<int> fired = Fired();
			ListViewItem file = Find("a.txt"), folder = Find("sub");
			file.Selected = true;
			Assert.Equal("a.txt", Get(P_SelFile));
			// Selecting the item fires SelectFile first and then SelectChange.
			Assert.Equal(new List<int> { E_SelectFile, E_SelectChange }, fired);
			// Double-clicking a selected file downloads it to the local folder; double-clicking a
			// selected folder moves into it.
			DoubleClick();
			Assert.Equal("ay", File.ReadAllText(Path.Combine(local, "a.txt")));
			// The file is deselected first so only the folder is selected, which is why SelFile
			// then reads "".
			file.Selected = false;
			folder.Selected = true;
			Assert.Equal("sub", Get(P_SelFolder));
			Assert.Equal("", Get(P_SelFile));
			DoubleClick();
			Assert.EndsWith("/sub", (string)Get(P_SrvFolder));
			Assert.Contains("1:s.txt", Shown());
		}

		/// <summary>
		/// Matches on the name column and returns null when no item has that name.
		/// </summary>
		ListViewItem Find(string name)
		{
			foreach (ListViewItem it in ftp.Items)
				if (it.SubItems[1].Text == name)
					return it;
			return null;
		}
		void DoubleClick()
		{
			// Calls the protected Control.OnDoubleClick through reflection, so the control's
			// double-click handling runs without a real mouse event.
			typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(ftp, new object[] { EventArgs.Empty });
		}
		static List<T> Sorted<T>(List<T> l)
		{
			// Sorts the list in place and returns the same list.
			l.Sort();
			return l;
		}
	}
}
