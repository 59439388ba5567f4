// Stand-in for the Authorware Web Player ActiveX (awswax.ocx, wrapped as
// AxAuthorwareShockwaveControl), which Mono cannot host and which has no player here. It is
// compiled into AxInterop.AWSWAXLib.dll with AxAWSWAXLib's generated code. It keeps the SRC it is given
// and, as the player does, hands its ready-state notices to its event sink (AxAWSWAXLib's multicaster):
// 1 (loading) when SRC is set, then 4 (complete) once the file is read. It draws a placeholder
// only: the name of the SRC file.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace AxAWSWAXLib
{
	public class AxAuthorwareShockwaveControl : Control, ISupportInitialize
	{
		public const int READYSTATE_LOADING = 1;
		public const int READYSTATE_COMPLETE = 4;
		string src = "";
		readonly AxAuthorwareShockwaveControlEventMulticaster eventMulticaster;

		public event _AuthorwareShockwaveControlEvents_OnReadyStateChangeEventHandler OnReadyStateChange;

		public AxAuthorwareShockwaveControl()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
			eventMulticaster = new AxAuthorwareShockwaveControlEventMulticaster(this);
		}
		public void BeginInit()
		{
		}
		public void EndInit()
		{
		}

		public virtual string SRC
		{
			get { return src; }
			set
			{
				src = value == null ? "" : value;
				Invalidate();
				eventMulticaster.OnReadyStateChange(READYSTATE_LOADING);
				try
				{
					using (File.OpenRead(src))
					{
					}
				}
				catch (Exception)
				{
					return;
				}
				eventMulticaster.OnReadyStateChange(READYSTATE_COMPLETE);
			}
		}

		internal void RaiseOnOnReadyStateChange(object sender, _AuthorwareShockwaveControlEvents_OnReadyStateChangeEvent e)
		{
			if (OnReadyStateChange != null)
				OnReadyStateChange(sender, e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.DrawString(src.Length == 0 ? "Authorware" : Path.GetFileName(src), Font, SystemBrushes.ControlText, 4, 4);
			e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
		}
	}
}
