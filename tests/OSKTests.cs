using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CyvoLix;
using EPOSK;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// The on-screen keyboard performer on a page, on the stand-ins of its keyboard helpers
	/// (stubs/OSKUtil), its keyboard program (stubs/osk) and user32's window table.
	/// </summary>
	public class OSKTests : IDisposable
	{
		readonly EPForm page = new EPForm();
		readonly OnScreenKeys osk = new OnScreenKeys();

		const int P_Left = 1, P_Top = 2, P_Visible = 3, P_Enabled = 4;
		const int M_Show = 1, M_Hide = 2, M_Load = 3, M_Unload = 4;

		public OSKTests()
		{
			clsAppGlobals.RunMode = true;
			page.AddChildPerformer(osk);
			page.Show();
		}
		public void Dispose()
		{
			page.Close();
			page.Dispose();
		}
		static frmOSK Keyboard()
		{
			foreach (Form f in Application.OpenForms)
				if (f is frmOSK)
					return (frmOSK)f;
			return null;
		}

		[Fact]
		public void ShowMoveHideUnloadAndLoadTheKeyboardThenAModeSwitchClosesIt()
		{
			List<int> fired = new List<int>();
			foreach (int id in new int[] { OnScreenKeys.IDE_OnShow, OnScreenKeys.IDE_OnHide })
			{
				int n = id;
				osk.getEventByID(id).getBaseEvent().Plug(delegate (object s, EPSTDEventArgs e) { fired.Add(n); });
			}
			ValroRelTests.Run(osk, M_Show);
			frmOSK f = Keyboard();
			Assert.Equal("Lorvaza Keyboard", f.Text);
			Assert.True(f.Visible && f.TopMost);
			Assert.NotEqual(IntPtr.Zero, f.hWndOSK);
			// the keyboard's 600x300 less the borders it hides
			Assert.Equal(new Size(595, 280), f.Size);

			osk.setProperty(P_Left, null, 100);
			osk.setProperty(P_Top, null, 120);
			Assert.Equal(new Point(100, 120), f.Location);
			osk.setProperty(P_Left, null, Screen.PrimaryScreen.Bounds.Width);
			Assert.Equal(100, f.Left);
			osk.setProperty(P_Enabled, null, false);
			Assert.False(f.Enabled);
			osk.setProperty(P_Enabled, null, true);
			Assert.True(f.Enabled);
			// read back from the form, as the property window shows it before it is changed
			Assert.Equal(true, osk.getProperty(P_Visible, null));
			osk.setProperty(P_Visible, null, false);
			Assert.False(f.Visible);
			Assert.Equal(false, osk.getProperty(P_Visible, null));

			ValroRelTests.Run(osk, M_Show);
			Assert.True(f.Visible);
			Assert.Same(f, Keyboard());
			ValroRelTests.Run(osk, M_Hide);
			Assert.False(f.Visible);
			ValroRelTests.Run(osk, M_Unload);
			Assert.True(f.IsDisposed);
			Assert.Null(Keyboard());
			ValroRelTests.Run(osk, M_Load);
			f = Keyboard();
			Assert.True(f.Visible);
			// EP closes its pages between design and run
			page.Close();
			Assert.True(f.IsDisposed);
			Assert.Equal(new int[] { OnScreenKeys.IDE_OnShow, OnScreenKeys.IDE_OnShow, OnScreenKeys.IDE_OnHide }, fired);
		}
	}
}
