// Stand-in for DirectShow's filter graph manager (quartz.dll, FilgraphManager), which Mono lacks: the
// members clsQz calls. RenderFile reads the length of the file from its header (a WAV's data size
// over its byte rate; an AVI's frame time times its frame count, and its picture size), and the length
// of a MIDI file from its events (the tick of the last one, in seconds by the header's division and
// the tempo events); any other file is refused as DirectShow refuses it.
// The position moves with time while the graph runs and stops at the end. A video file gets a video
// window, a plain control that takes the place the caller gives it in its owner window and shows a
// placeholder; for a file without video the video-window members fail with E_NOINTERFACE, as they do
// in DirectShow.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace QuartzTypeLib
{
	public interface IMediaControl
	{
		void Run();
		void Pause();
		void Stop();
		void RenderFile(string strFilename);
	}
	public interface IMediaPosition
	{
		double Duration { get; }
		double CurrentPosition { get; set; }
	}
	public interface IVideoWindow
	{
		int WindowStyle { get; set; }
		int Visible { get; set; }
		int Owner { get; set; }
		void SetWindowPosition(int Left, int Top, int Width, int Height);
	}
	public interface IBasicVideo
	{
		int SourceWidth { get; }
		int SourceHeight { get; }
	}

	public class FilgraphManagerClass : IMediaControl, IMediaPosition, IVideoWindow, IBasicVideo
	{
		const int E_NOINTERFACE = unchecked((int)0x80004002);
		const int VFW_E_UNKNOWN_FILE_TYPE = unchecked((int)0x80040240);
		readonly object sync = new object();
		readonly Stopwatch clock = new Stopwatch();
		double duration = 0;
		double position = 0;
		Control window = null;
		int owner = 0;
		int style = 0;
		Size source = Size.Empty;

		public void RenderFile(string strFilename)
		{
			byte[] h = new byte[4096];
			int n;
			using (FileStream fs = File.OpenRead(strFilename))
				n = fs.Read(h, 0, h.Length);
			string sig = Encoding.ASCII.GetString(h, 0, Math.Min(n, 12));
			if (sig.StartsWith("RIFF") && sig.EndsWith("WAVE"))
			{
				int fmt = Find(h, n, "fmt ");
				int data = Find(h, n, "data");
				double byteRate = fmt < 0 ? 0 : BitConverter.ToInt32(h, fmt + 16);
				if (data < 0 || byteRate <= 0)
					throw new COMException("The WAV file has no format or no data.", VFW_E_UNKNOWN_FILE_TYPE);
				duration = (uint)BitConverter.ToInt32(h, data + 4) / byteRate;
			}
			else if (sig.StartsWith("RIFF") && sig.EndsWith("AVI "))
			{
				int avih = Find(h, n, "avih");
				if (avih < 0 || avih + 48 > n)
					throw new COMException("The AVI file has no main header.", VFW_E_UNKNOWN_FILE_TYPE);
				duration = (double)BitConverter.ToInt32(h, avih + 8) * BitConverter.ToInt32(h, avih + 24) / 1e6;
				source = new Size(BitConverter.ToInt32(h, avih + 40), BitConverter.ToInt32(h, avih + 44));
				window = new VideoWindowControl(Path.GetFileName(strFilename));
			}
			else if (sig.StartsWith("MThd"))
				duration = MidiLength(File.ReadAllBytes(strFilename));
			else
				throw new COMException("Cannot play back the file. The format is not supported.", VFW_E_UNKNOWN_FILE_TYPE);
		}
		/// <summary>
		/// The time of the last event of any track: its tick in seconds, at 500000 microseconds a
		/// quarter note until a tempo event (FF 51) sets another, or at the frames a second and
		/// ticks a frame of an SMPTE division.
		/// </summary>
		static double MidiLength(byte[] b)
		{
			int division = b[12] << 8 | b[13];
			SortedList<long, int> tempos = new SortedList<long, int>();
			long end = 0;
			for (int pos = 8 + BigEndian(b, 4); pos + 8 <= b.Length; pos += 8 + BigEndian(b, pos + 4))
			{
				if (Encoding.ASCII.GetString(b, pos, 4) != "MTrk")
					continue;
				int i = pos + 8, stop = Math.Min(b.Length, i + BigEndian(b, pos + 4)), status = 0;
				long tick = 0;
				while (i < stop)
				{
					tick += VarLen(b, ref i);
					if (b[i] >= 0x80)
						status = b[i++];
					if (status == 0xFF)
					{
						int type = b[i++];
						int n = VarLen(b, ref i);
						if (type == 0x51 && n == 3)
							tempos[tick] = b[i] << 16 | b[i + 1] << 8 | b[i + 2];
						i += n;
					}
					else if (status == 0xF0 || status == 0xF7)
						i += VarLen(b, ref i);
					else
						i += (status & 0xE0) == 0xC0 ? 1 : 2;
				}
				end = Math.Max(end, tick);
			}
			if ((division & 0x8000) != 0)
				return end / (double)(256 - b[12]) / b[13];
			double us = 0;
			long last = 0;
			int tempo = 500000;
			foreach (KeyValuePair<long, int> t in tempos)
			{
				if (t.Key >= end)
					break;
				us += (double)(t.Key - last) * tempo;
				last = t.Key;
				tempo = t.Value;
			}
			us += (double)(end - last) * tempo;
			return us / division / 1e6;
		}
		static int BigEndian(byte[] b, int i)
		{
			return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
		}
		static int VarLen(byte[] b, ref int i)
		{
			int v = 0;
			while (b[i] >= 0x80)
				v = v << 7 | b[i++] & 0x7F;
			return v << 7 | b[i++];
		}
		static int Find(byte[] h, int n, string id)
		{
			for (int i = 12; i + 8 <= n; i++)
				if (h[i] == id[0] && h[i + 1] == id[1] && h[i + 2] == id[2] && h[i + 3] == id[3])
					return i;
			return -1;
		}

		public void Run()
		{
			lock (sync)
				clock.Start();
		}
		public void Pause()
		{
			lock (sync)
				Hold();
		}
		public void Stop()
		{
			lock (sync)
				Hold();
		}
		void Hold()
		{
			position = Now();
			clock.Reset();
		}
		double Now()
		{
			return Math.Min(duration, position + clock.Elapsed.TotalSeconds);
		}
		public double Duration
		{
			get { return duration; }
		}
		public double CurrentPosition
		{
			get
			{
				lock (sync)
					return Now();
			}
			set
			{
				lock (sync)
				{
					position = Math.Max(0, Math.Min(duration, value));
					if (clock.IsRunning)
						clock.Restart();
				}
			}
		}

		/// <summary>
		/// The video window; a file without video has none.
		/// </summary>
		Control Window
		{
			get
			{
				if (window == null)
					throw new COMException("No such interface supported", E_NOINTERFACE);
				return window;
			}
		}
		int Video(int v)
		{
			return Window == null ? 0 : v;
		}
		public int WindowStyle
		{
			get { return Video(style); }
			set { style = Video(value); }
		}
		public int Visible
		{
			get { return Window.Visible ? -1 : 0; }
			set { Window.Visible = value != 0; }
		}
		/// <summary>
		/// The window the video shows in, by handle; 0 for a window of its own.
		/// </summary>
		public int Owner
		{
			get { return Video(owner); }
			set
			{
				Window.Parent = value == 0 ? null : Control.FromHandle(new IntPtr(value));
				owner = value;
			}
		}
		public void SetWindowPosition(int Left, int Top, int Width, int Height)
		{
			Window.SetBounds(Left, Top, Width, Height);
		}
		public int SourceWidth
		{
			get { return Video(source.Width); }
		}
		public int SourceHeight
		{
			get { return Video(source.Height); }
		}

		class VideoWindowControl : Control
		{
			public VideoWindowControl(string name)
			{
				Text = name;
				BackColor = Color.Black;
				ForeColor = Color.White;
				Visible = false;
			}
			protected override void OnPaint(PaintEventArgs e)
			{
				e.Graphics.DrawString(Text, Font, Brushes.White, 4, 4);
			}
		}
	}
}
