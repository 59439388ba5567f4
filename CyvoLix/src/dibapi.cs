using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Pictures of windows: print a window, save it as a bitmap file, click on the screen. Done
	/// with Windows Forms and System.Drawing. Results are 0 for success, else an error code that
	/// GetDibErr explains.
	/// </summary>
	public class dibapi
	{
		public const int ERR_NONE = 0;
		public const int ERR_NOWINDOW = 1;
		public const int ERR_CAPTURE = 2;
		public const int ERR_FILE = 3;
		public const int ERR_PRINT = 4;
		public const int ERR_NOPRINTER = 5;
		/// <summary>
		/// nArea of DLLPrintWindow: the whole window with its title bar and borders, or the
		/// client area only.
		/// </summary>
		public const ushort PW_WINDOW = 1;
		public const ushort PW_CLIENT = 2;

		public static string GetDibErr(int nErr)
		{
			switch (nErr)
			{
				case ERR_NONE:
					return "No error";
				case ERR_NOWINDOW:
					return "The window does not exist";
				case ERR_CAPTURE:
					return "The picture of the window could not be taken";
				case ERR_FILE:
					return "The picture file could not be written";
				case ERR_PRINT:
					return "Printing failed";
				case ERR_NOPRINTER:
					return "No printer is installed";
			}
			return "Error " + nErr.ToString();
		}
		/// <summary>
		/// Prints the window (nArea PW_WINDOW) or its client area (PW_CLIENT). nScaleMode is an
		/// enumPrintOption: BestFit keeps the proportions and fits the page margins,
		/// StretchToPage fills them, Scale multiplies the picture's size by nXScale and nYScale.
		/// Without bDefaultPrinter the user picks the printer; cancelling that is no error.
		/// </summary>
		public static ushort DLLPrintWindow(IntPtr hWnd, ushort nArea, ushort nScaleMode, double nXScale, double nYScale, string sJob, bool bDefaultPrinter)
		{
			int nErr;
			Bitmap bmp = CaptureWindow(hWnd, nArea == PW_CLIENT, out nErr);
			if (bmp == null)
				return (ushort)nErr;
			try
			{
				using (PrintDocument doc = new PrintDocument())
				{
					doc.DocumentName = string.IsNullOrEmpty(sJob) ? "PrintWindow" : sJob;
					if (PrinterSettings.InstalledPrinters.Count == 0)
						return ERR_NOPRINTER;
					if (!bDefaultPrinter)
					{
						using (PrintDialog dlg = new PrintDialog())
						{
							dlg.Document = doc;
							dlg.UseEXDialog = true;
							if (dlg.ShowDialog() != DialogResult.OK)
								return ERR_NONE;
						}
					}
					doc.PrintPage += delegate(object sender, PrintPageEventArgs e)
					{
						e.Graphics.DrawImage(bmp, printRect(bmp, e.MarginBounds, e.Graphics, (enumPrintOption)nScaleMode, nXScale, nYScale));
						e.HasMorePages = false;
					};
					doc.Print();
				}
			}
			catch (InvalidPrinterException)
			{
				return ERR_NOPRINTER;
			}
			catch (Exception)
			{
				return ERR_PRINT;
			}
			finally
			{
				bmp.Dispose();
			}
			return ERR_NONE;
		}
		/// <summary>
		/// Where the picture goes on the page, in the page's units (1/100 inch).
		/// </summary>
		private static Rectangle printRect(Bitmap bmp, Rectangle margins, Graphics g, enumPrintOption mode, double nXScale, double nYScale)
		{
			float w = bmp.Width * 100f / bmp.HorizontalResolution;
			float h = bmp.Height * 100f / bmp.VerticalResolution;
			switch (mode)
			{
				case enumPrintOption.StretchToPage:
					return margins;
				case enumPrintOption.Scale:
					w *= (float)(nXScale == 0 ? 1 : nXScale);
					h *= (float)(nYScale == 0 ? 1 : nYScale);
					return new Rectangle(margins.Left, margins.Top, (int)w, (int)h);
				default:
					float r = Math.Min(margins.Width / w, margins.Height / h);
					return new Rectangle(margins.Left, margins.Top, (int)(w * r), (int)(h * r));
			}
		}
		public static int DLLSaveWindowToBmp(IntPtr hWnd, bool bClientOnly, string sFile)
		{
			int nErr;
			Bitmap bmp = CaptureWindow(hWnd, bClientOnly, out nErr);
			if (bmp == null)
				return nErr;
			try
			{
				bmp.Save(sFile, ImageFormat.Bmp);
			}
			catch (Exception)
			{
				return ERR_FILE;
			}
			finally
			{
				bmp.Dispose();
			}
			return ERR_NONE;
		}
		/// <summary>
		/// A picture of a window, or of its client area, painted into the picture as the window
		/// paints itself (what covers it on the screen is not taken).
		/// </summary>
		public static Bitmap CaptureWindow(IntPtr hWnd, bool bClientOnly, out int nErr)
		{
			nErr = ERR_NONE;
			Control c = Control.FromHandle(hWnd);
			if (c == null || c.IsDisposed)
			{
				nErr = ERR_NOWINDOW;
				return null;
			}
			Rectangle rcWin = c.Parent == null ? c.Bounds : c.Parent.RectangleToScreen(c.Bounds);
			Rectangle rcClient = c.RectangleToScreen(c.ClientRectangle);
			Rectangle rc = bClientOnly ? rcClient : rcWin;
			if (rc.Width <= 0 || rc.Height <= 0)
			{
				nErr = ERR_CAPTURE;
				return null;
			}
			Bitmap bmp = new Bitmap(rc.Width, rc.Height);
			try
			{
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.Clear(c.BackColor);
					if (!bClientOnly)
						g.TranslateTransform(rcClient.X - rcWin.X, rcClient.Y - rcWin.Y);
					paintControl(c, g);
				}
			}
			catch (Exception)
			{
				bmp.Dispose();
				nErr = ERR_CAPTURE;
				return null;
			}
			return bmp;
		}
		private static readonly string[] paintSteps = new string[] { "OnPaintBackground", "OnPaintBackgroundInternal", "OnPaintInternal", "OnPaint" };
		/// <summary>
		/// Paints a control and its children into g, the way the control paints itself on the
		/// screen (Windows Forms' paint steps, called through reflection as they are protected).
		/// </summary>
		private static void paintControl(Control c, Graphics g)
		{
			Rectangle rc = c.ClientRectangle;
			System.Drawing.Drawing2D.GraphicsState st0 = g.Save();
			using (PaintEventArgs pe = new PaintEventArgs(g, rc))
			{
				foreach (string s in paintSteps)
				{
					MethodInfo mi = typeof(Control).GetMethod(s, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] { typeof(PaintEventArgs) }, null);
					if (mi != null)
					{
						try
						{
							mi.Invoke(c, new object[] { pe });
						}
						catch (TargetInvocationException)
						{
						}
					}
				}
			}
			// what the control's paint did to g stays with it
			g.Restore(st0);
			for (int i = c.Controls.Count - 1; i >= 0; i--)
			{
				Control ch = c.Controls[i];
				if (!ownVisible(ch))
					continue;
				System.Drawing.Drawing2D.GraphicsState st = g.Save();
				g.TranslateTransform(ch.Left, ch.Top);
				g.IntersectClip(new Rectangle(0, 0, ch.Width, ch.Height));
				paintControl(ch, g);
				g.Restore(st);
			}
		}
		/// <summary>
		/// Whether a control is set visible itself: Visible is false for every control of a
		/// hidden window.
		/// </summary>
		private static bool ownVisible(Control c)
		{
			if (c.Visible)
				return true;
			try
			{
				FieldInfo fi = typeof(Control).GetField("is_visible", BindingFlags.Instance | BindingFlags.NonPublic);
				if (fi != null)
					return (bool)fi.GetValue(c);
				MethodInfo mi = typeof(Control).GetMethod("GetState", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(int) }, null);
				if (mi != null)
					return (bool)mi.Invoke(c, new object[] { 2 });
			}
			catch (Exception)
			{
			}
			return c.Parent != null && !c.Parent.Visible;
		}
		/// <summary>
		/// A left click at a screen point: the control under the point (in the top form there)
		/// gets mouse down, mouse up and click, as from the mouse.
		/// </summary>
		public static void DLLClickMouse(int x, int y)
		{
			Point pt = new Point(x, y);
			Form f = Form.ActiveForm;
			if (f == null || !f.Visible || !f.Bounds.Contains(pt))
			{
				f = null;
				for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
				{
					Form f0 = Application.OpenForms[i];
					if (f0.Visible && f0.Bounds.Contains(pt))
					{
						f = f0;
						break;
					}
				}
			}
			if (f == null)
				return;
			Control t = f;
			while (true)
			{
				Control ch = t.GetChildAtPoint(t.PointToClient(pt));
				if (ch == null || !ch.Enabled)
					break;
				t = ch;
			}
			f.Activate();
			if (t.CanFocus)
				t.Focus();
			Point cp = t.PointToClient(pt);
			MouseEventArgs me = new MouseEventArgs(MouseButtons.Left, 1, cp.X, cp.Y, 0);
			invoke(t, "OnMouseDown", me);
			invoke(t, "OnMouseUp", me);
			invoke(t, "OnClick", EventArgs.Empty);
			invoke(t, "OnMouseClick", me);
		}
		private static void invoke(Control c, string method, EventArgs e)
		{
			MethodInfo mi = typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { e.GetType() }, null);
			if (mi != null)
				mi.Invoke(c, new object[] { e });
		}
	}
}
