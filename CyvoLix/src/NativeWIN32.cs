using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Window functions of Windows, done with Windows Forms where it can be. Only the window
	/// extended style needs user32; where user32 is missing (Mono on Linux) the style values are
	/// kept here, so that what was set is read back.
	/// </summary>
	public class NativeWIN32
	{
		public const int GWL_STYLE = -16;
		public const int GWL_EXSTYLE = -20;
		public const uint WS_EX_NOACTIVATE = 0x08000000;
		// AnimateWindow flags, as Windows numbers them
		public const uint AW_HOR_POSITIVE = 0x00000001;
		public const uint AW_HOR_NEGATIVE = 0x00000002;
		public const uint AW_VER_POSITIVE = 0x00000004;
		public const uint AW_VER_NEGATIVE = 0x00000008;
		public const uint AW_CENTER = 0x00000010;
		public const uint AW_HIDE = 0x00010000;
		public const uint AW_ACTIVATE = 0x00020000;
		public const uint AW_SLIDE = 0x00040000;
		public const uint AW_BLEND = 0x00080000;

		[DllImport("user32", EntryPoint = "GetWindowLong")]
		private static extern uint user32GetWindowLong(IntPtr hWnd, int nIndex);
		[DllImport("user32", EntryPoint = "SetWindowLong")]
		private static extern uint user32SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);

		private static bool bNoUser32 = Environment.OSVersion.Platform != PlatformID.Win32NT;
		private static Hashtable styles = new Hashtable();

		public static uint GetWindowLong(IntPtr hWnd, int nIndex)
		{
			if (!bNoUser32)
			{
				try
				{
					return user32GetWindowLong(hWnd, nIndex);
				}
				catch (DllNotFoundException)
				{
					bNoUser32 = true;
				}
				catch (EntryPointNotFoundException)
				{
					bNoUser32 = true;
				}
			}
			object v = styles[hWnd.ToString() + ":" + nIndex.ToString()];
			return v == null ? 0 : (uint)v;
		}
		/// <summary>
		/// Returns the previous value.
		/// </summary>
		public static uint SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong)
		{
			if (!bNoUser32)
			{
				try
				{
					return user32SetWindowLong(hWnd, nIndex, dwNewLong);
				}
				catch (DllNotFoundException)
				{
					bNoUser32 = true;
				}
				catch (EntryPointNotFoundException)
				{
					bNoUser32 = true;
				}
			}
			uint old = GetWindowLong(hWnd, nIndex);
			styles[hWnd.ToString() + ":" + nIndex.ToString()] = dwNewLong;
			return old;
		}
		public static IntPtr SetFocus(IntPtr hWnd)
		{
			Control c = Control.FromHandle(hWnd);
			Control old = null;
			Form f = Form.ActiveForm;
			if (f != null)
				old = f.ActiveControl != null ? f.ActiveControl : f;
			if (c != null)
				c.Focus();
			return old == null ? IntPtr.Zero : old.Handle;
		}
		/// <summary>
		/// True on Windows older than XP (version 5.1).
		/// </summary>
		public static bool LowerThanWinXP()
		{
			OperatingSystem os = Environment.OSVersion;
			return os.Platform == PlatformID.Win32NT && os.Version < new Version(5, 1);
		}
		/// <summary>
		/// Shows (or with AW_HIDE hides) a window with an animation lasting dwTime ms: AW_BLEND
		/// fades it; otherwise the visible part grows (shrinks) from the centre (AW_CENTER) or
		/// along the AW_HOR_*/AW_VER_* directions. Returns false when the window is unknown or
		/// already in that state.
		/// </summary>
		public static bool AnimateWindow(IntPtr hWnd, uint dwTime, uint dwFlags)
		{
			Control c = Control.FromHandle(hWnd);
			if (c == null || c.IsDisposed)
				return false;
			bool bHide = (dwFlags & AW_HIDE) != 0;
			if (bHide != c.Visible)
				return false;
			int steps = Math.Max(1, (int)Math.Min(dwTime, 10000) / 15);
			int pause = (int)Math.Min(dwTime, 10000) / steps;
			Form f = c as Form;
			if ((dwFlags & AW_BLEND) != 0 && f != null)
			{
				double op = f.Opacity;
				if (!bHide)
				{
					f.Opacity = 0.01;
					f.Visible = true;
				}
				for (int i = 1; i <= steps; i++)
				{
					double part = (double)i / steps;
					f.Opacity = Math.Max(0.01, op * (bHide ? 1 - part : part));
					f.Update();
					Application.DoEvents();
					Thread.Sleep(pause);
				}
				if (bHide)
					f.Visible = false;
				f.Opacity = op;
			}
			else
			{
				Region old = c.Region;
				Size sz = c.Size;
				try
				{
					if (!bHide)
					{
						c.Region = new Region(revealRect(sz, 0, dwFlags, false));
						c.Visible = true;
					}
					for (int i = 1; i <= steps; i++)
					{
						double part = (double)i / steps;
						c.Region = new Region(revealRect(sz, bHide ? 1 - part : part, dwFlags, bHide));
						c.Update();
						Application.DoEvents();
						Thread.Sleep(pause);
					}
				}
				finally
				{
					if (bHide)
						c.Visible = false;
					c.Region = old;
				}
			}
			if (!bHide && (dwFlags & AW_ACTIVATE) != 0 && f != null)
				f.Activate();
			return true;
		}
		/// <summary>
		/// The part of a window of size sz that shows when the fraction part of it is revealed.
		/// Showing, a positive direction grows from the left/top; hiding, it shrinks towards the
		/// right/bottom.
		/// </summary>
		private static Rectangle revealRect(Size sz, double part, uint dwFlags, bool bHide)
		{
			int w = sz.Width, h = sz.Height;
			int pw = (int)Math.Round(w * part), ph = (int)Math.Round(h * part);
			if ((dwFlags & AW_CENTER) != 0)
				return new Rectangle((w - pw) / 2, (h - ph) / 2, pw, ph);
			Rectangle rc = new Rectangle(0, 0, w, h);
			bool pos = (dwFlags & AW_HOR_POSITIVE) != 0, neg = (dwFlags & AW_HOR_NEGATIVE) != 0;
			if (pos || neg)
			{
				rc.Width = pw;
				if (pos == bHide)
					rc.X = w - pw;
			}
			pos = (dwFlags & AW_VER_POSITIVE) != 0;
			neg = (dwFlags & AW_VER_NEGATIVE) != 0;
			if (pos || neg)
			{
				rc.Height = ph;
				if (pos == bHide)
					rc.Y = h - ph;
			}
			return rc;
		}
	}
}
