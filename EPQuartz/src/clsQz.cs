namespace EPQuartz
{
  using CyvoLix;
  using QuartzTypeLib;
  using System;
  using System.Drawing;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;

  /// <summary>
  /// The media player behind clsEPQuartz: a DirectShow filter graph that renders one file, shows its
  /// video (if any) in the owner control, placed by alignment or at the manual position and size, and
  /// plays on a clsQZRun thread, which reports the end (OnFinish) or an error (OnError) through
  /// frmOwner's thread.
  /// </summary>
  public class clsQz
  {
    private const int WS_CHILD = 0x40000000;
    private const int WS_CLIPSIBLINGS = 0x04000000;
    public ContentAlignment allign = ContentAlignment.MiddleCenter;
    public Point pt = Point.Empty;
    public Size sz = new Size(100, 100);
    public bool bUseManualPoint = false;
    public bool bUseManualSize = false;
    public bool bAutorun = false;
    public bool bLoop = false;
    public bool bLoaded = false;
    public string sErrMsg = "";
    /// <summary>
    /// The form whose thread runs the OnFinish and OnError handlers.
    /// </summary>
    public Form frmOwner = null;
    public event EventHandler OnError;
    public event EventHandler OnFinish;
    private FilgraphManagerClass graph = null;
    private IMediaControl mc = null;
    private IMediaPosition mp = null;
    private IVideoWindow vw = null;
    private Control ctrlOwner = null;
    private clsQZRun run = null;

    public bool Loaded
    {
      get { return this.bLoaded; }
    }

    /// <summary>
    /// Renders the file; a file that cannot be rendered raises OnError with its message. With
    /// bAutorun the file plays at once.
    /// </summary>
    public void Open(string file)
    {
      this.Close();
      try
      {
        this.graph = new FilgraphManagerClass();
        this.mc = this.graph;
        this.mc.RenderFile(file);
        this.mp = this.graph;
        this.vw = this.graph;
        this.PlaceVideo();
        this.bLoaded = true;
      }
      catch (Exception ex)
      {
        this.Close();
        this.sErrMsg = ex.Message;
        this._OnError();
        return;
      }
      if (this.bAutorun)
      {
        this.Play();
      }
    }

    /// <summary>
    /// The video is shown in c (null for a window of its own), placed as PlaceVideo says.
    /// </summary>
    public void SetOwner(Control c)
    {
      this.ctrlOwner = c;
      if (this.bLoaded)
      {
        this.PlaceVideo();
      }
    }

    private void PlaceVideo()
    {
      if (this.vw == null)
      {
        return;
      }
      try
      {
        if (this.ctrlOwner == null)
        {
          this.vw.Owner = 0;
          return;
        }
        this.vw.Owner = this.ctrlOwner.Handle.ToInt32();
        this.vw.WindowStyle = WS_CHILD | WS_CLIPSIBLINGS;
        IBasicVideo bv = this.graph;
        Size s = this.bUseManualSize ? this.sz : new Size(bv.SourceWidth, bv.SourceHeight);
        Point p = this.pt;
        if (!this.bUseManualPoint)
        {
          Size area = this.ctrlOwner.ClientSize;
          int h = (int)this.allign;
          // ContentAlignment holds one bit per place: 1, 2, 4 on the top row, 16, 32, 64 in the
          // middle, 256, 512, 1024 at the bottom.
          int row = ((h & 0x70) != 0) ? 1 : (((h & 0x700) != 0) ? 2 : 0);
          int col = ((h & 0x222) != 0) ? 1 : (((h & 0x444) != 0) ? 2 : 0);
          p = new Point(col * (area.Width - s.Width) / 2, row * (area.Height - s.Height) / 2);
        }
        this.vw.SetWindowPosition(p.X, p.Y, s.Width, s.Height);
        this.vw.Visible = -1;
      }
      catch (COMException)
      {
        // A file without video has no video window.
        this.vw = null;
      }
    }

    /// <summary>
    /// Plays from the current position, or from the beginning when the end was reached.
    /// </summary>
    public void Play()
    {
      if (!this.bLoaded)
      {
        return;
      }
      if (this.Finished())
      {
        this.ToBeginPos();
      }
      if (this.run == null)
      {
        this.run = new clsQZRun(this);
      }
      this.run.Play();
    }

    public void _Run()
    {
      this.mc.Run();
    }

    /// <summary>
    /// Stops and goes back to the beginning.
    /// </summary>
    public void Stop()
    {
      if (this.run != null)
      {
        this.run.Stop();
      }
      if (this.bLoaded)
      {
        this.mc.Stop();
        this.ToBeginPos();
      }
    }

    /// <summary>
    /// Stops where it is; Play goes on from there.
    /// </summary>
    public void Pause()
    {
      if (this.run != null)
      {
        this.run.Stop();
      }
      if (this.bLoaded)
      {
        this.mc.Pause();
      }
    }

    /// <summary>
    /// Next and Back move the position by a tenth of the length.
    /// </summary>
    public void Next()
    {
      if (this.bLoaded)
      {
        this.mp.CurrentPosition = this.mp.CurrentPosition + this.mp.Duration / 10;
      }
    }

    public void Back()
    {
      if (this.bLoaded)
      {
        this.mp.CurrentPosition = this.mp.CurrentPosition - this.mp.Duration / 10;
      }
    }

    public void ToBeginPos()
    {
      if (this.bLoaded)
      {
        this.mp.CurrentPosition = 0;
      }
    }

    public void ToEndPos()
    {
      if (this.bLoaded)
      {
        this.mp.CurrentPosition = this.mp.Duration;
      }
    }

    /// <summary>
    /// The length in seconds; 0 with no file open.
    /// </summary>
    public double Duration()
    {
      return this.bLoaded ? this.mp.Duration : 0.0;
    }

    public double CurrentPosition()
    {
      return this.bLoaded ? this.mp.CurrentPosition : 0.0;
    }

    public bool Finished()
    {
      return this.bLoaded && this.mp.CurrentPosition >= this.mp.Duration;
    }

    /// <summary>
    /// Stops playing and lets the graph and its video window go.
    /// </summary>
    public void Close()
    {
      if (this.run != null)
      {
        this.run.Stop();
      }
      try
      {
        if (this.mc != null)
        {
          this.mc.Stop();
        }
        if (this.vw != null)
        {
          this.vw.Visible = 0;
          this.vw.Owner = 0;
        }
      }
      catch (COMException)
      {
      }
      this.graph = null;
      this.mc = null;
      this.mp = null;
      this.vw = null;
      this.bLoaded = false;
    }

    public void _OnFinish()
    {
      if (this.OnFinish != null)
      {
        this.OnFinish(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// The error message is the event's one parameter.
    /// </summary>
    public void _OnError()
    {
      if (this.OnError != null)
      {
        EPSTDEventArgs e = new EPSTDEventArgs();
        e.Params = new clsProperty[] { new clsProperty(this.sErrMsg) };
        this.OnError(this, e);
      }
    }
  }
}
