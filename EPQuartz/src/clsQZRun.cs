/*
 * Runs clsQz playback on a background thread. Play aborts any running thread and starts a new one,
 * which starts the player and polls every 20 ms for the end of the media. At the end it restarts
 * when looping, or posts the finish callback to the owner form's thread. bCancel is the flag the
 * caller and the thread share, and FRMRes only carries the icon resource.
 */
namespace EPQuartz
{
  using System;
  using System.Drawing;
  using System.Runtime.InteropServices;
  using System.Threading;
  using System.Windows.Forms;

  internal class clsQZRun
  {
    private ThreadStart onPlay;
    private bool bCancel = false;
    private clsQz qz = null;
    private Thread th = null;

    public clsQZRun(clsQz q)
    {
      qz = q;
      onPlay = new ThreadStart(startPlay);
      th = null;
    }

    /// <summary>
    /// bCancel is raised while the old thread is aborted and joined, then cleared before the new
    /// thread starts.
    /// </summary>
    public void Play()
    {
      bCancel = true;
      if (th != null)
      {
        try
        {
          th.Abort();
          th.Join();
        }
        catch
        {
        }
        th = null;
      }
      bCancel = false;
      th = new Thread(onPlay);
      // The loop polls Finished() until the end, so the thread runs at lowest priority.
      th.Priority = ThreadPriority.Lowest;
      th.Start();
    }

    public void Stop()
    {
      bCancel = true;
      if (th != null)
      {
        try
        {
          th.Abort();
        }
        catch
        {
        }
        th = null;
      }
    }

    public void Cancel()
    {
      bCancel = true;
    }

    /// <summary>
    /// Errors are posted to the form thread via BeginInvoke only when not cancelled, with the
    /// message stored in sErrMsg first.
    /// </summary>
    private void startPlay()
    {
      MethodInvoker onError = new MethodInvoker(qz._OnError);
      try
      {
        if (qz.Loaded)
        {
          MethodInvoker onFinish = null;
          if (!qz.bLoop)
            onFinish = new MethodInvoker(qz._OnFinish);
          qz._Run();
          while (!bCancel)
          {
            if (qz.Finished())
            {
              if (qz.bLoop)
              {
                qz.ToBeginPos();
                qz._Run();
              }
              else
              {
                if (bCancel)
                  break;
                qz.frmOwner.BeginInvoke(onFinish);
                break;
              }
            }
            Thread.Sleep(20);
          }
        }
      }
      catch (ExternalException x)
      {
        // One specific error code is never reported.
        if (x.ErrorCode != -2147220953 && !bCancel)
        {
          qz.sErrMsg = x.Message;
          qz.frmOwner.BeginInvoke(onError);
        }
      }
      catch (Exception x)
      {
        if (!bCancel)
        {
          qz.sErrMsg = x.Message;
          qz.frmOwner.BeginInvoke(onError);
        }
      }
    }
  }

  internal class clsQZReturn
  {
    public int nCode = 0;
  }

  public class FRMRes : Form
  {
    private PictureBox picMCI;
    private System.ComponentModel.Container components = null;

    public FRMRes()
    {
      InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRes));
      this.picMCI = new PictureBox();
      this.SuspendLayout();
      //
      // picMCI
      //
      this.picMCI.Image = ((Image)(resources.GetObject("picMCI.Image")));
      this.picMCI.Location = new Point(16, 24);
      this.picMCI.Name = "picMCI";
      this.picMCI.Size = new Size(18, 18);
      this.picMCI.SizeMode = PictureBoxSizeMode.AutoSize;
      this.picMCI.TabIndex = 0;
      this.picMCI.TabStop = false;
      //
      // FRMRes
      //
      this.AutoScaleBaseSize = new Size(5, 13);
      this.ClientSize = new Size(16, 16);
      this.Controls.Add(this.picMCI);
      this.FormBorderStyle = FormBorderStyle.None;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FRMRes";
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.Manual;
      this.Text = "FRMRes";
      this.ResumeLayout(false);
    }
  }
}
