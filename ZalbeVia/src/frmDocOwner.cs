using System;
using System.Drawing;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;

namespace ZalbeVia
{
	/// <summary>
	/// The window of a document the user opened or created in Word beside the main one: Word's
	/// window of that document is embedded in it. Closing this window closes the document; the
	/// document closing in Word closes this window (CheckClosing).
	/// </summary>
	public class frmDocOwner : System.Windows.Forms.Form
	{
		public Word.Document aDoc = null;
		/// <summary>
		/// The document's full name when it came.
		/// </summary>
		public string DocID = "";
		public bool IsNewDoc = false;
		public Word11 ownerObj = null;
		private IntPtr wordHandle = IntPtr.Zero;

		public frmDocOwner()
		{
			this.ClientSize = new System.Drawing.Size(500, 400);
			this.Name = "frmDocOwner";
			this.ShowInTaskbar = false;
		}
		/// <summary>
		/// Word's window of the document.
		/// </summary>
		public IntPtr WordHandle
		{
			get { return wordHandle; }
			set { wordHandle = value; }
		}
		/// <summary>
		/// The caption of this window, which names the document.
		/// </summary>
		public string DocCaption
		{
			get { return this.Text; }
		}
		public void SetWordHandle(IntPtr h)
		{
			wordHandle = h;
			LoadWord();
		}
		/// <summary>
		/// Embeds Word's window of the document in this window.
		/// </summary>
		public void LoadWord()
		{
			if (wordHandle != IntPtr.Zero)
			{
				Word11.SetParent(wordHandle, this.Handle);
				setWordSize();
			}
		}
		/// <summary>
		/// Word's window covers the client area, its frame and title bar outside it, as Word11 places
		/// the main one: 3 pixels left and 30 up, 6 wider and 36 taller.
		/// </summary>
		public void setWordSize()
		{
			if (wordHandle != IntPtr.Zero)
				Word11.SetWindowPos(wordHandle, IntPtr.Zero, -3, -30, this.ClientSize.Width + 6, this.ClientSize.Height + 36,
					Word11.SWP_NOZORDER | Word11.SWP_NOACTIVATE);
		}
		/// <summary>
		/// Takes the size of Word's window of the document.
		/// </summary>
		public void AdjustSize()
		{
			Word11.RECT rc = new Word11.RECT();
			if (wordHandle != IntPtr.Zero && Word11.GetWindowRect(wordHandle, ref rc))
			{
				int w = rc.right - rc.left - 6;
				int h = rc.bottom - rc.top - 36;
				if (w > 0 && h > 0 && (w != this.ClientSize.Width || h != this.ClientSize.Height))
					this.ClientSize = new Size(w, h);
			}
		}
		/// <summary>
		/// The document is closing in Word: this window goes with it.
		/// </summary>
		public void CheckClosing()
		{
			aDoc = null;
			if (!this.IsDisposed)
				this.Close();
		}
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			setWordSize();
		}
		protected override void OnClosed(EventArgs e)
		{
			if (aDoc != null)
			{
				Word.Document d = aDoc;
				aDoc = null;
				object oFalse = false, oMissing = System.Reflection.Missing.Value;
				try
				{
					d.Close(ref oFalse, ref oMissing, ref oMissing);
				}
				catch (Exception ex)
				{
					CyvoLix.clsAppGlobals.NotifyException(this, ex);
				}
			}
			if (ownerObj != null)
				ownerObj.ClearDocForm(this.DocCaption, false);
			base.OnClosed(e);
		}
	}
}
