// Stand-in for the Windows clipboard's picture format (CF_DIB), which Mono's clipboard does not carry
// (it keeps text only). Compiled into TelriRio.dll, in its namespace, so that WebCamWnd.SaveBmp's
// Clipboard.GetDataObject() reads the frame the capture window copied (WM_CAP_EDIT_COPY) from the
// clipboard of the capture stand-in (stubs/avicap32, as user32's clipboard calls); without a picture
// there it gives Mono's clipboard.
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TelriRio
{
	public static class Clipboard
	{
		const uint CF_DIB = 8;
		[DllImport("user32.dll")]
		static extern bool IsClipboardFormatAvailable(uint format);
		[DllImport("user32.dll")]
		static extern bool OpenClipboard(IntPtr owner);
		[DllImport("user32.dll")]
		static extern IntPtr GetClipboardData(uint format);
		[DllImport("user32.dll")]
		static extern bool CloseClipboard();

		/// <summary>
		/// The clipboard's picture as a Bitmap, or else what Mono's clipboard holds.
		/// </summary>
		public static IDataObject GetDataObject()
		{
			if (IsClipboardFormatAvailable(CF_DIB) && OpenClipboard(IntPtr.Zero))
			{
				try
				{
					IntPtr p = GetClipboardData(CF_DIB);
					if (p != IntPtr.Zero)
						return new DataObject(fromDib(p));
				}
				finally
				{
					CloseClipboard();
				}
			}
			return System.Windows.Forms.Clipboard.GetDataObject();
		}
		/// <summary>
		/// A packed DIB (BITMAPINFOHEADER, colour table, pixels) read as a BMP file.
		/// </summary>
		static Bitmap fromDib(IntPtr p)
		{
			int header = Marshal.ReadInt32(p);
			int width = Marshal.ReadInt32(p, 4), height = Marshal.ReadInt32(p, 8);
			int bits = Marshal.ReadInt16(p, 14), size = Marshal.ReadInt32(p, 20), used = Marshal.ReadInt32(p, 32);
			if (size == 0)
				size = (width * bits + 31) / 32 * 4 * Math.Abs(height);
			int colours = bits <= 8 ? (used == 0 ? 1 << bits : used) * 4 : 0;
			byte[] dib = new byte[header + colours + size];
			Marshal.Copy(p, dib, 0, dib.Length);
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);
			bw.Write((byte)'B');
			bw.Write((byte)'M');
			bw.Write(14 + dib.Length);
			bw.Write(0);
			bw.Write(14 + header + colours);
			bw.Write(dib);
			ms.Position = 0;
			using (Bitmap b = new Bitmap(ms))
				return new Bitmap(b);
		}
	}
}
