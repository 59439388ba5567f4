// Stand-in for the Shockwave Flash player ActiveX (Flash.ocx, wrapped as AxShockwaveFlash), which
// Mono cannot host and which has no player here. It keeps the movie and the settings it is given,
// reads the frame count and frame rate from the movie's SWF header (FWS, or zlib-compressed CWS),
// and keeps a frame position that moves with time while playing and that Play, Stop, Back,
// Forward, Rewind and GotoFrame move within the movie. A load raises OnReadyStateChange (0 loading,
// then 4 complete) and OnProgress (100) once the header is read. It draws a placeholder only: the
// movie's name and the current frame.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace AxShockwaveFlashObjects
{
	public class AxShockwaveFlash : Control, ISupportInitialize
	{
		string movie = "";
		int totalFrames = 0;
		double frameRate = 12;
		int frame = 0;
		bool playing = false;
		bool loop = true;
		int alignMode = 0;
		int scaleMode = 0;
		int backgroundColor = -1;
		readonly Stopwatch clock = new Stopwatch();

		public event _IShockwaveFlashEvents_OnReadyStateChangeEventHandler OnReadyStateChange;
		public event _IShockwaveFlashEvents_OnProgressEventHandler OnProgress;

		public AxShockwaveFlash()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
		}
		public void BeginInit()
		{
		}
		public void EndInit()
		{
		}

		/// <summary>
		/// Layer 0 holds the movie; loading into it replaces the movie and starts playing it from
		/// the first frame. An empty url unloads it.
		/// </summary>
		public virtual void LoadMovie(int layer, string url)
		{
			if (layer != 0)
				return;
			movie = url == null ? "" : url;
			totalFrames = 0;
			SetFrame(0, false);
			if (movie.Length == 0)
				return;
			RaiseReadyState(0);
			if (ReadHeader(movie, out totalFrames, out frameRate))
			{
				if (OnProgress != null)
					OnProgress(this, new _IShockwaveFlashEvents_OnProgressEvent(100));
				RaiseReadyState(4);
				SetFrame(0, true);
			}
		}
		public virtual string Movie
		{
			get { return movie; }
			set { LoadMovie(0, value); }
		}
		public virtual int TotalFrames
		{
			get { return totalFrames; }
		}
		/// <summary>
		/// The current frame, counted from 0.
		/// </summary>
		public virtual int FrameNum
		{
			get { return Position(); }
			set { SetFrame(value, playing); }
		}
		public virtual int CurrentFrame()
		{
			return Position();
		}
		public virtual bool Playing
		{
			get
			{
				Position();
				return playing;
			}
			set
			{
				if (value)
					Play();
				else
					Stop();
			}
		}
		/// <summary>
		/// Playing on past the last frame starts again from the first.
		/// </summary>
		public virtual bool Loop
		{
			get { return loop; }
			set
			{
				SetFrame(Position(), playing);
				loop = value;
			}
		}
		public virtual int AlignMode
		{
			get { return alignMode; }
			set { alignMode = value; Invalidate(); }
		}
		public virtual int ScaleMode
		{
			get { return scaleMode; }
			set { scaleMode = value; Invalidate(); }
		}
		/// <summary>
		/// -1 for the movie's own background.
		/// </summary>
		public virtual int BackgroundColor
		{
			get { return backgroundColor; }
			set { backgroundColor = value; Invalidate(); }
		}

		/// <summary>
		/// Plays from the current frame; at the last frame it starts from the first.
		/// </summary>
		public virtual void Play()
		{
			int f = Position();
			SetFrame(f >= totalFrames - 1 ? 0 : f, true);
		}
		public virtual void Stop()
		{
			SetFrame(Position(), false);
		}
		public virtual void StopPlay()
		{
			Stop();
		}
		public virtual void Back()
		{
			SetFrame(Position() - 1, false);
		}
		public virtual void Forward()
		{
			SetFrame(Position() + 1, false);
		}
		public virtual void Rewind()
		{
			SetFrame(0, false);
		}
		public virtual void GotoFrame(int frameNum)
		{
			SetFrame(frameNum, playing);
		}

		void SetFrame(int f, bool play)
		{
			frame = Math.Max(0, Math.Min(f, totalFrames - 1));
			playing = play && totalFrames > 0;
			clock.Reset();
			if (playing)
				clock.Start();
			Invalidate();
		}
		/// <summary>
		/// The frame reached by now: the frame played from plus the frames the elapsed time holds.
		/// Without Loop, playing stops at the last frame.
		/// </summary>
		int Position()
		{
			if (!playing)
				return frame;
			long f = frame + (long)(clock.Elapsed.TotalSeconds * frameRate);
			if (f < totalFrames)
				return (int)f;
			if (loop)
				return (int)(f % totalFrames);
			SetFrame(totalFrames - 1, false);
			return frame;
		}
		void RaiseReadyState(int state)
		{
			if (OnReadyStateChange != null)
				OnReadyStateChange(this, new _IShockwaveFlashEvents_OnReadyStateChangeEvent(state));
		}

		/// <summary>
		/// Reads the frame rate and count from a SWF header: signature, version and length (8 bytes),
		/// then (inflated for CWS) the frame rectangle, the rate (8.8 fixed point) and the count.
		/// </summary>
		static bool ReadHeader(string file, out int frames, out double rate)
		{
			frames = 0;
			rate = 12;
			try
			{
				using (FileStream fs = File.OpenRead(file))
				{
					byte[] h = new byte[8];
					if (fs.Read(h, 0, 8) != 8 || h[1] != 'W' || h[2] != 'S')
						return false;
					Stream body = fs;
					if (h[0] == 'C')
					{
						fs.ReadByte();
						fs.ReadByte();
						body = new DeflateStream(fs, CompressionMode.Decompress);
					}
					else if (h[0] != 'F')
						return false;
					int b = body.ReadByte();
					if (b < 0)
						return false;
					int rectBytes = (5 + 4 * (b >> 3) + 7) / 8;
					byte[] r = new byte[rectBytes - 1 + 4];
					int n = 0, k;
					while (n < r.Length && (k = body.Read(r, n, r.Length - n)) > 0)
						n += k;
					if (n < r.Length)
						return false;
					int p = rectBytes - 1;
					rate = r[p + 1] + r[p] / 256.0;
					frames = r[p + 2] | (r[p + 3] << 8);
					if (rate <= 0)
						rate = 12;
					return true;
				}
			}
			catch (Exception)
			{
				frames = 0;
				return false;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (backgroundColor != -1)
				using (SolidBrush b = new SolidBrush(Color.FromArgb(255, Color.FromArgb(backgroundColor))))
					e.Graphics.FillRectangle(b, ClientRectangle);
			string s = movie.Length == 0 ? "Flash" : Path.GetFileName(movie) + "  " + (Position() + 1) + "/" + totalFrames;
			e.Graphics.DrawString(s, Font, SystemBrushes.ControlText, 4, 4);
			e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
		}
	}
}
