/*
 * The constructor designs a page with two WebCams: the one kept as designed, and a second one
 * given z-order 1. RunPage runs that page and puts the running copy in cam, which Get, Connect and
 * every method call through ValroRelTests.Run then act on. Each test ends by checking that Status
 * stays empty, that is, that the program was told of no error, except where printing reports one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CyvoLix;
using TelriRio;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// The WebCam performer on a page of the EP program, the page run, with the capture device
	/// stand-in (stubs/avicap32).
	/// </summary>
	public class WebCamTests : ProgramTest
	{
		readonly EPForm page;
		/// <summary>
		/// The design-time performer; cam is the running page's, and it is null until RunPage.
		/// </summary>
		readonly IPerformer designed;
		EPForm run;
		WebCam cam;

		/// <summary>
		/// Method IDs for getMethod, and property indexes for getProperty and setProperty.
		/// </summary>
		const int M_Move = 0, M_Size = 1, M_Image = 2, M_Print = 4, M_Capture = 6, M_StartAVI = 7, M_StopAVI = 8,
			M_SelectDevice = 9, M_Connect = 12, M_Disconnect = 13, M_BringToFront = 14;
		const int P_Image = 12, P_ImageFile = 15, P_VideoFile = 16, P_Connect = 17, P_Device = 18, P_VideoWidth = 22, P_VideoHeight = 23,
			P_ZOrder = 24;

		/// <summary>
		/// A WebCam put on a page being designed, behind another WebCam of the page.
		/// </summary>
		public WebCamTests()
			: base(typeof(WebCam))
		{
			page = NewPage();
			designed = Put(typeof(WebCam));
			Put(typeof(WebCam)).setProperty(P_ZOrder, null, 1);
		}
		/// <summary>
		/// Runs the page: the WebCam is the running page's from then on.
		/// </summary>
		void RunPage()
		{
			run = f.RunPage(((Iepid)page).ID);
			cam = (WebCam)run.FindComponentByID(designed.ID);
		}
		object Get(int index)
		{
			return cam.getProperty(index, null);
		}
		void Connect()
		{
			// Setting the Device property connects the camera to device 0; the video size then
			// reads 320 by 240.
			WebCamDevice d = new WebCamDevice();
			d.DeviceIndex = 0;
			cam.setProperty(P_Device, null, d);
		}

		[Fact]
		public void SelectVideoDeviceListsTheDriverAndConnectsToTheChoice()
		{
			RunPage();
			List<string> listed = new List<string>();
			// The timer's ticks act as the user while SelectDevice waits on its dialog: they read
			// the driver list, pick device 0 and press OK.
			Timer user = new Timer();
			user.Interval = 100;
			user.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					dlgWebCam dlg = f as dlgWebCam;
					if (dlg == null)
						continue;
					user.Stop();
					foreach (object o in ((ListBox)typeof(dlgWebCam).GetField("listBox1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg)).Items)
						listed.Add(o.ToString());
					dlg.LoadData(0);
					((Button)typeof(dlgWebCam).GetField("btOK", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg)).PerformClick();
					break;
				}
			};
			user.Start();
			ValroRelTests.Run(cam, M_SelectDevice);
			// The timer is stopped when the dialog is found; disposing it here also covers the
			// case where no dialog ever showed.
			user.Dispose();
			Assert.Equal(new[] { "Generated picture capture driver Version 1.0" }, listed);
			Assert.Equal(0, cam.DeviceIndex);
			Assert.Equal(true, Get(P_Connect));

			ValroRelTests.Run(cam, M_Disconnect);
			Assert.Equal(false, Get(P_Connect));
			ValroRelTests.Run(cam, M_Connect);
			Assert.Equal(true, Get(P_Connect));
			// Clearing the Connect property disconnects, as the Disconnect method does.
			cam.setProperty(P_Connect, null, false);
			Assert.False(cam.Connected);
			Assert.Equal("", Status);
		}

		[Fact]
		public void CaptureImageSavesTheFrameAndCaptureVideoRecordsAnAvi()
		{
			string bmp = Path.Combine(dir, "snap.bmp"), avi = Path.Combine(dir, "clip.avi");
			// Both file names are set on the designed performer and reach the running copy when
			// the page runs.
			designed.setProperty(P_ImageFile, null, bmp);
			designed.setProperty(P_VideoFile, null, avi);
			RunPage();
			ValroRelTests.Run(cam, M_Capture);
			// Capture does nothing while no device is connected.
			Assert.False(File.Exists(bmp));

			Connect();
			ValroRelTests.Run(cam, M_Capture);
			using (Bitmap b = new Bitmap(bmp))
				Assert.Equal(new Size(320, 240), b.Size);
			Assert.NotNull(cam.Image);

			// Recording for about 300 ms must give at least one 320 × 240 × 3 = 230400-byte frame.
			ValroRelTests.Run(cam, M_StartAVI);
			System.Threading.Thread.Sleep(300);
			ValroRelTests.Run(cam, M_StopAVI);
			byte[] a = File.ReadAllBytes(avi);
			// RIFF header: bytes 0 to 3 are "RIFF", bytes 4 to 7 hold the length less those 8
			// bytes, and bytes 8 to 11 are "AVI ".
			Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(a, 0, 4));
			Assert.Equal("AVI ", System.Text.Encoding.ASCII.GetString(a, 8, 4));
			Assert.Equal(a.Length - 8, BitConverter.ToInt32(a, 4));
			Assert.True(a.Length > 320 * 240 * 3);
			Assert.Equal("", Status);
		}

		[Fact]
		public void MoveSizeShowImagePrintAndBringToFrontActOnTheControl()
		{
			RunPage();
			Connect();
			Assert.Equal(320, Get(P_VideoWidth));
			Assert.Equal(240, Get(P_VideoHeight));
			ValroRelTests.Run(cam, M_Move, new Point(10, 20));
			ValroRelTests.Run(cam, M_Size, new Size(200, 150));
			// Move sets the location and Size the size, together giving (10, 20, 200, 150).
			Assert.Equal(new Rectangle(10, 20, 200, 150), cam.Bounds);
			cam.setProperty(P_Connect, null, false);
			string png = Path.Combine(dir, "p.png");
			using (Bitmap b = new Bitmap(8, 6))
				b.Save(png, System.Drawing.Imaging.ImageFormat.Png);
			ValroRelTests.Run(cam, M_Image, png);
			Assert.Equal(new Size(8, 6), cam.Image.Size);
			// The control is not yet at child index 0, the front of the page's controls;
			// BringToFront puts it there.
			Assert.NotEqual(0, run.Controls.GetChildIndex(cam));
			ValroRelTests.Run(cam, M_BringToFront);
			Assert.Equal(0, run.Controls.GetChildIndex(cam));
			Assert.Equal("", Status);

			// With no printer, printing with these options reports "printing returned" and
			// ERR_NOPRINTER in the status bar.
			ValroRelTests.Run(cam, M_Print, enumPrintOption.Scale, 0.5, 0.5, "WebCam", true);
			Assert.Equal("printing returned " + dibapi.ERR_NOPRINTER, Status);
		}

		[Fact]
		public void APageLoadedAgainShowsTheWebCamImage()
		{
			string png = Path.Combine(dir, "p.png");
			using (Bitmap b = new Bitmap(8, 6))
				b.Save(png, System.Drawing.Imaging.ImageFormat.Png);
			designed.setProperty(P_Image, null, png);
			int id = ((Iepid)page).ID;
			// Saved through the menu, closed and opened again: the page's WebCam is a new object
			// that keeps its 8 by 6 image and starts disconnected.
			Click(f.Menu, "&Save project");
			f.CloseProject();
			f.OpenProject(Path.Combine(dir, "p.eprj"));
			WebCam loaded = (WebCam)f.GetPage(id).FindComponentByID(designed.ID);
			Assert.NotSame(designed, loaded);
			Assert.Equal(new Size(8, 6), loaded.Image.Size);
			Assert.False(loaded.Connected);
		}
	}
}
