/****************************************************************************
 Purpose: This form can be used for processing printer and printer job
			status messages.The use of this form fires events in the PrintWatch
			class. These events can be responded to in the main application
			by implementing handlers for these events.
 ****************************************************************************/

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CyvoLix;
using System.Text;

namespace DralaRex
{
	/// <summary>
	/// Hidden form whose window handle is handed to PrnMan.dll, which then posts the WM_PRNMON_*
	/// messages handled in WndProc. It keeps a list of PrintJob records keyed by job id and reports
	/// changes to ownerObj through numbered FireEvents calls.
	/// </summary>
	public class FRMRES : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox picPrnWatch;
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Each message id is an offset from WM_USER, and WndProc switches on exactly these values.
		/// </summary>
		const int WM_USER=0x400;
		const int WM_PRNMON_PRINTER_NAME = WM_USER +100;
		const int WM_PRNMON_SHARE_NAME   = WM_USER +101;
		const int WM_PRNMON_FIELD_STATUS = WM_USER +102;
		const int WM_PRNMON_JOB_USER_NAME   = WM_USER +103;
		const int WM_PRNMON_JOB_DOCUMENT    = WM_USER +104;
		const int WM_PRNMON_JOB_TOTAL_PAGES = WM_USER +105;
		const int WM_PRNMON_JOB_PAGES_PRINTED  = WM_USER +106;
		const int WM_PRNMON_JOB_SUBMITTED      = WM_USER +107;
		const int WM_PRNMON_JOB_STATUS         = WM_USER +108;
		const int WM_PRNMON_JOB_STATUSSTR      = WM_USER +109;
		const int WM_PRNMON_JOB_SIZE           = WM_USER +110;
		const int WM_PRNMON_MONITOR_START      = WM_USER +200;
		const int WM_PRNMON_MONITOR_STOP       = WM_USER +201;

		/// <summary>
		/// Start passes this form's Handle, so the DLL's messages arrive at this form's WndProc;
		/// Start treats a return of 0 as success.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("PrnMan.dll")]
		public static extern int fnPrnManMonitor(System.IntPtr hWnd, string pPrinterName);

		[System.Runtime.InteropServices.DllImport("PrnMan.dll")]
		public static extern void fnPrnManCloseMonitor();

		[System.Runtime.InteropServices.DllImport("PrnMan.dll")]
		public static extern bool fnPrnManOn();

		[System.Runtime.InteropServices.DllImport("PrnMan.dll")]
		public static extern bool fnPrnManDeleteJob(int JobId);

		/// <summary>
		/// WndProc and getJob call ownerObj without a null check, so it must be set before Start is
		/// called.
		/// </summary>
		public PrintWatch ownerObj=null;

		/// <summary>
		/// Stays null until getJob first creates it, and JobPages, JobPrintedPages, JobCount and
		/// the timer all treat null as an empty list.
		/// </summary>
		CyvoLix.LinkedList jobs=null;

		public PrintJob CurJob=null;

		public string PrinterName="";
		public string Sharename="";
		public int Status=0;
		/// <summary>
		/// Holds the TotalPages of jobs the timer has removed from the list, so AccumulatedPages
		/// still includes them afterwards.
		/// </summary>
		private int FinishedPages=0;
		private int nJobPages=0;
		private int nJobPrintedPages=0;
		/// <summary>
		/// Scratch values shared by the WndProc cases and overwritten by each message.
		/// </summary>
		string sWK;
		PrintJob jobWK;
		int nWK;

		public FRMRES()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The Closing handler also calls fnPrnManCloseMonitor, so a form that is closed and
			// then disposed makes the call twice.
			fnPrnManCloseMonitor();
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			this.picPrnWatch = new System.Windows.Forms.PictureBox();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// picPrnWatch
			// 
			this.picPrnWatch.Image = ((System.Drawing.Image)(resources.GetObject("picPrnWatch.Image")));
			this.picPrnWatch.Location = new System.Drawing.Point(40, 50);
			this.picPrnWatch.Name = "picPrnWatch";
			this.picPrnWatch.Size = new System.Drawing.Size(32, 32);
			this.picPrnWatch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picPrnWatch.TabIndex = 0;
			this.picPrnWatch.TabStop = false;
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 5000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// FRMRES
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.picPrnWatch);
			this.Name = "FRMRES";
			this.ShowInTaskbar = false;
			this.Text = "Resources-PrnWatch";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FRMRES_Closing);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Recomputed on every read by walking the list, summing TotalPages and skipping items that
		/// are not PrintJob. For example, jobs of 3 and 5 pages give 8.
		/// </summary>
		public int JobPages
		{
			get
			{
				int res=0;
				if (jobs!=null)
				{
					PrintJob job;
					for (CyvoLix.LinkedListItem item = jobs.First; item!=null; item = item.Next)
					{
						job = (item.Value as PrintJob);
						if (job!=null) res+=job.TotalPages;
					}
				}
				// Keeps the last computed sum in nJobPages, but the result comes from the loop,
				// not from this field.
				if (nJobPages != res)
				{
					nJobPages = res;
				}
				return res;
			}
		}

		public int JobPrintedPages
		{
			get
			{
				int res=0;
				if (jobs!=null)
				{
					PrintJob job;
					for (CyvoLix.LinkedListItem item = jobs.First; item!=null; item = item.Next)
					{
						job = (item.Value as PrintJob);
						if (job!=null) res+=job.PagesPrinted;
					}
				}
				if (nJobPrintedPages != res)
				{
					nJobPrintedPages = res;
				}
				return res;
			}
		}

		/// <summary>
		/// For example, FinishedPages of 10 plus 8 pages still in the list gives 18.
		/// </summary>
		public int AccumulatedPages
		{
			get
			{
				return FinishedPages + JobPages;
			}
		}

		public int JobCount
		{
			get
			{
				if (jobs != null) return jobs.Count;
				return 0;
			}
		}

		/// <summary>
		/// Linear search by JobID. When no job matches, it creates one, appends it, makes it
		/// CurJob, fills it with Refresh and fires event 4, so any message naming an unknown id
		/// registers that job.
		/// </summary>
		PrintJob getJob(int jobID)
		{
			PrintJob res=null;
			if (jobs!=null)
			{
				PrintJob job;
				for (CyvoLix.LinkedListItem item = jobs.First; item!=null; item = item.Next)
				{
					job = (item.Value as PrintJob);
					if ((job!=null) && (job.JobID==jobID))
					{
						res=job; break;
					}
				}
			}
			if (res==null)
			{
				res= new PrintJob();
				res.JobID=jobID;
				if (jobs==null)
				{
					jobs=new CyvoLix.LinkedList();
				}
				jobs.Add(res);
				CurJob=res;
				CurJob.Refresh();
				ownerObj.FireEvents(4);
			}
			return res;
		}

		/// <summary>
		/// Asks the DLL to delete the current job and ignores its result. The PrintJob stays in
		/// jobs, and only CurJob is cleared.
		/// </summary>
		public void Delete()
		{
			if (CurJob!=null)
			{
				fnPrnManDeleteJob(CurJob.JobID);
				CurJob=null;
			}
		}
		
		/// <summary>
		/// Removes list entries from the head one at a time and requests deletion of each job.
		/// Unlike the timer, it does not add their pages to FinishedPages.
		/// </summary>
		public void DeleteAll()
		{
			CurJob = null;
			if (jobs!=null)
			{
				CyvoLix.LinkedListItem item = jobs.First;
				while (item!=null)
				{
					PrintJob job = (item.Value as PrintJob);
					fnPrnManDeleteJob(job.JobID);
					jobs.RemoveFirst();
					item=jobs.First;
				}
			}
		}

		private void FRMRES_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			fnPrnManCloseMonitor();
		}

		/// <summary>
		/// Returns true only when the DLL returns 0. Any other code is reported through
		/// NotifyException, together with the printer name.
		/// </summary>
		public bool Start(string sPrn)
		{
			int res=fnPrnManMonitor(this.Handle, sPrn);
			if (res!=0) 
			{
				clsAppGlobals.NotifyException(this, new Exception("Error starting printer monitor. Return code:"+res.ToString()+". Printer name:"+sPrn));
			}
			return (res==0);
		}

		/// <summary>
		/// The job id arrives in LParam and numeric values arrive in WParam, while string values
		/// are read from the form's own Text. Handled messages are not passed to base.WndProc.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			switch(m.Msg)
			{
				case	WM_PRNMON_PRINTER_NAME :
					PrinterName = this.Text;
					ownerObj.FireEvents(0);
					break;

				case	WM_PRNMON_SHARE_NAME :
					Sharename = this.Text;
					ownerObj.FireEvents(1);
					break;

				case	WM_PRNMON_FIELD_STATUS :
					Status = (int)m.WParam;
					break;

				// Empty text is ignored. An event fires only when the value differs from the
				// stored one, and getJob may already have fired event 4 for a new id.
				case	WM_PRNMON_JOB_USER_NAME :
					sWK = this.Text;
					if (sWK.Length>0)
					{
						jobWK = this.getJob((int)m.LParam);
						if (jobWK.UserName!=sWK)
						{
							CurJob=jobWK;
							CurJob.UserName=sWK;
							ownerObj.FireEvents(7);
						}
					}
					break;

				case	WM_PRNMON_JOB_DOCUMENT :
					sWK = this.Text;
					if (sWK.Length>0)
					{
						jobWK = getJob((int)m.LParam);
						if (jobWK.DocName!=sWK)
						{
							CurJob=jobWK;
							CurJob.DocName=sWK;
							ownerObj.FireEvents(8);
						}
					}
					break;

				case	WM_PRNMON_JOB_TOTAL_PAGES :
					jobWK=getJob((int)m.LParam);
					nWK=(int)m.WParam;
					if (jobWK.TotalPages!=nWK)
					{
						CurJob=jobWK;
						CurJob.TotalPages=nWK;
						ownerObj.FireEvents(9);
					}
					break;

				case	WM_PRNMON_JOB_PAGES_PRINTED :
					jobWK=getJob((int)m.LParam);
					nWK=(int)m.WParam;
					if (jobWK.PagesPrinted!=nWK)
					{
						CurJob=jobWK;
						CurJob.PagesPrinted=nWK;
						ownerObj.FireEvents(10);
					}
					break;

				// The submitted text and the size are stored without firing any event.
				case	WM_PRNMON_JOB_SUBMITTED :
					sWK=this.Text;
					jobWK=getJob((int)m.LParam);
					if (jobWK.SubmittedStr!=sWK)
					{
						CurJob=jobWK;
						CurJob.SubmittedStr=sWK;
					}
					break;

				case	WM_PRNMON_JOB_SIZE :
					jobWK=getJob((int)m.LParam);
					nWK=(int)m.WParam;
					if (jobWK.Size!=nWK)
					{
						CurJob=jobWK;
						CurJob.Size=nWK;
					}
					break;

				// A new status rebuilds StatusStr through the DLL and fires event 6, the same code
				// used by WM_PRNMON_JOB_STATUSSTR.
				case	WM_PRNMON_JOB_STATUS :
					jobWK=getJob((int)m.LParam);
					nWK=(int)m.WParam;
					if (jobWK.Status!=nWK)
					{
						CurJob=jobWK;
						CurJob.Status=nWK;
						CurJob.MakeStatusStr();
						ownerObj.FireEvents(6);
					}
					break;

				case	WM_PRNMON_JOB_STATUSSTR :
					sWK = this.Text;
					if (sWK.Length>0)
					{
						jobWK = getJob((int)m.LParam);
						if (jobWK.StatusStr!=sWK)
						{
							CurJob=jobWK;
							CurJob.StatusStr=sWK;
							ownerObj.FireEvents(6);
						}
					}
					break;

				case	WM_PRNMON_MONITOR_START :
					ownerObj.FireEvents(2);
					break;

				case	WM_PRNMON_MONITOR_STOP :
					ownerObj.FireEvents(3);
					break;

				default : 
					base.WndProc(ref m);
					break;
			}
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Runs every 5000 ms. A job that reaches 128 is refreshed on one tick and only removed
			// on the next, so its pages still count in JobPages until then, and in FinishedPages after.
			if ((jobs != null) && (ownerObj != null))
			{
				int res;
				PrintJob job;
				for (CyvoLix.LinkedListItem item = jobs.First; item != null; item = item.Next)
				{
					job = (item.Value as PrintJob);
					if (job != null)
					{
						if (job.Status != 128)
						{
							res = job.Refresh();
							// Refresh does not report a return code of 6 as an error. Here that
							// code sets Status to 128, which fires event 5 and queues the job for
							// removal on a later tick.
							if (res == 6) job.Status = 128;
							if (job.Status == 128)
							{
								CurJob = job;
								ownerObj.FireEvents(5);
							}
						}
						else
						{
							FinishedPages += job.TotalPages;
							jobs.Remove(item);
						}
					}
				}
			}
		}
	}
	


	/// <summary>
	/// Snapshot of one job's attributes, filled by Refresh from PrnMan.dll or set field by field
	/// from FRMRES messages.
	/// </summary>
	public class PrintJob
	{
		public int JobID=0;
		public string UserName="";
		public string DocName="";
		public int TotalPages=0;
		public int PagesPrinted=0;
		public string SubmittedStr="";
		public DateTime Submitted;
		public int Size=0;
		public int Status=0;
		public string StatusStr="";
		public bool IsColor=false;
		public uint Copies=0;

		public PrintJob()
		{}

		[System.Runtime.InteropServices.DllImport("PrnMan.dll")]
		public static extern int fnPrnManGetJobStatusStr(int status, StringBuilder lpszStatus, int size);

		[System.Runtime.InteropServices.DllImport("PrnMan.dll")]
		public static extern int fnPrnManGetJobAttrs
		   (int nJobID, 
			ref int pnColor, 
			ref uint pnPages, 
			ref uint pnPrintedPages, 
			ref uint pnCopies,
			ref uint pnStatus);


		/// <summary>
		/// The DLL writes into the locals through ref, and the fields are overwritten only when it
		/// returns 0. On 6 the fields are left unchanged and nothing is reported, while any other
		/// code is reported. The return code is passed back to the caller either way.
		/// </summary>
		public int Refresh()
		{
			int color=0;
			uint pages=0;
			uint printedPages=0;
			uint copies=0;
			uint status=0;
			int res=fnPrnManGetJobAttrs(JobID,
										ref color,
										ref pages,
										ref printedPages,
										ref copies,
										ref status);
			if (res==0)
			{
				Copies=copies;
				IsColor=(color!=0);
				TotalPages=(int)pages;
				PagesPrinted=(int)printedPages;
				Status=(int)status;
				MakeStatusStr();
			}
			else if (res != 6)
			{
				clsAppGlobals.NotifyException(this, new Exception("Error getting print job status. Return code="+res.ToString()));
			}
			return res;
		}


		/// <summary>
		/// Starts with a 300-character buffer. If the DLL returns a larger length, such as 450, it
		/// allocates a 450-character buffer and calls again.
		/// </summary>
		public void MakeStatusStr()
		{
			StringBuilder sb=new StringBuilder(300);
			int l=fnPrnManGetJobStatusStr(Status,sb,300);
			if (l>300)
			{
				sb=new StringBuilder(l);
				fnPrnManGetJobStatusStr(Status,sb,l);
			}
			StatusStr=sb.ToString();
		}

		public override string ToString()
		{
			return JobID.ToString()+" Status:"+StatusStr+"."+Status.ToString()+" User:"+UserName +" Doc:"+DocName
			 +" TotalPages:"+TotalPages.ToString() + " PagesPrinted:"+PagesPrinted.ToString()+" Submitted:"+SubmittedStr
			 +" Size:"+Size.ToString();
		}

		public static bool IsNull(object v)
		{
			return (v==null);
		}

		/// <summary>
		/// Equality is by JobID only, so two separate objects with the same id compare equal, and
		/// two nulls are equal.
		/// </summary>
		public static bool operator==(PrintJob a,PrintJob b)
		{
			if (IsNull(a) && IsNull(b)) return true;
			if (IsNull(a) || IsNull(b)) return false;
			return (a.JobID==b.JobID);
		}
		public static bool operator!=(PrintJob a,PrintJob b)
		{
			if (IsNull(a) && IsNull(b)) return false;
			if (IsNull(a) || IsNull(b)) return true;
			return (a.JobID!=b.JobID);
		}

		/// <summary>
		/// Uses the overloaded == operator, which matches GetHashCode returning JobID, so equal
		/// jobs hash alike.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is PrintJob) return ((PrintJob)obj==this);
			return false;
		}

		public override int GetHashCode()
		{
			return JobID;
		}
	}


}
