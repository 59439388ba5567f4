using System;

namespace CyvoLix
{
	/// <summary>
	/// A fade of a page run by the page's tail-call timer: run() once at START, which sets the
	/// timer interval to delta (ms), then Step() on each tick until it returns true, then Finish().
	/// duration is in seconds; rate is the number of steps per second (5 to 100).
	/// </summary>
	public abstract class clsPageFade
	{
		public enmTailCallStatus status = enmTailCallStatus.START;
		public double delta = 50;
		protected EPForm page;
		protected int nSteps;
		protected int nStep = 0;

		protected clsPageFade(EPForm frm, float duration, int rate)
		{
			page = frm;
			rate = Math.Max(5, Math.Min(100, rate));
			delta = 1000.0 / rate;
			nSteps = Math.Max(1, (int)Math.Round(Math.Max(0f, duration) * rate));
		}
		/// <summary>
		/// The opacity set for a page: its Opacity property.
		/// </summary>
		public static double TargetOpacity(EPForm frm)
		{
			double d = 1;
			try
			{
				d = clsProperty.ToDouble(((IProperties)frm)[EPForm.ID_Opacity].objProperty.getCoreValue());
			}
			catch (Exception)
			{
			}
			return d <= 0 || d > 1 ? 1 : d;
		}
		protected static void SetOpacity(EPForm frm, double d)
		{
			if (frm != null && !frm.IsDisposed)
				frm.Opacity = Math.Max(0.01, Math.Min(1, d));
		}
		public abstract void run();
		/// <summary>
		/// One step; true when the fade is complete.
		/// </summary>
		public bool Step()
		{
			nStep++;
			OnStep(Math.Min(1.0, (double)nStep / nSteps));
			return nStep >= nSteps;
		}
		/// <summary>
		/// part goes from 0 to 1 over the fade.
		/// </summary>
		protected abstract void OnStep(double part);
		public abstract void Finish();
	}

	/// <summary>
	/// Fades a page out, optionally fading another page (Fade_frmIn, already shown at 1%) in at
	/// the same time; at the end the page is closed (bUnload) or hidden with its opacity restored.
	/// </summary>
	public class clsPageFadeOut : clsPageFade
	{
		public bool bUnload = false;
		public EPForm Fade_frmIn = null;
		private double dStart = 1;
		private double dIn = 1;

		public clsPageFadeOut(EPForm frm, float duration, int rate)
			: base(frm, duration, rate)
		{
		}
		public override void run()
		{
			dStart = page.Opacity;
			if (Fade_frmIn != null)
				dIn = TargetOpacity(Fade_frmIn);
		}
		protected override void OnStep(double part)
		{
			SetOpacity(page, dStart * (1 - part));
			if (Fade_frmIn != null)
				SetOpacity(Fade_frmIn, dIn * part);
		}
		public override void Finish()
		{
			status = enmTailCallStatus.FINISH;
			if (Fade_frmIn != null)
				SetOpacity(Fade_frmIn, dIn);
			if (page.IsDisposed)
				return;
			if (bUnload)
			{
				page.Close();
			}
			else
			{
				page.Hide();
				SetOpacity(page, dStart);
			}
		}
	}

	/// <summary>
	/// Fades a page in from transparent to its Opacity property, showing it first if hidden.
	/// </summary>
	public class clsPageFadeIn : clsPageFade
	{
		private double dEnd = 1;

		public clsPageFadeIn(EPForm frm, float duration, int rate)
			: base(frm, duration, rate)
		{
		}
		public override void run()
		{
			dEnd = TargetOpacity(page);
			SetOpacity(page, 0.01);
			if (!page.Visible)
				page.Show();
		}
		protected override void OnStep(double part)
		{
			SetOpacity(page, dEnd * part);
		}
		public override void Finish()
		{
			status = enmTailCallStatus.FINISH;
			SetOpacity(page, dEnd);
		}
	}
}
