using System;
using System.ComponentModel;

namespace CyvoLix
{
	/// <summary>
	/// Arguments of the page Closing event: one parameter, Cancel, which an action (SetEventData)
	/// may set to true to keep the page open.
	/// </summary>
	public class EPFormCloseEventArgs : EPSTDEventArgs, ICloneable
	{
		public EPFormCloseEventArgs()
		{
			Params = new clsProperty[] { new clsProperty(false) };
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public override int getParameterCount()
		{
			return 1;
		}
		public override string GetParameterName(int index)
		{
			return index == 0 ? "Cancel" : "";
		}
		public override string GetParameterDesc(int index)
		{
			return index == 0 ? "Set it to True to stop closing the page" : "";
		}
	}

	/// <summary>
	/// The Closing event of a page. The task runs with a Cancel parameter that starts as the
	/// framework's value; whatever the task leaves in it is copied back to CancelEventArgs.Cancel.
	/// </summary>
	public class clsEventFormClose : clsEPEvent, ICloneable
	{
		public clsEventFormClose(int ID0)
			: base(new clsEPBaseEvent(ID0), new EPFormCloseEventArgs())
		{
		}
		private clsEventFormClose(clsEPBaseEvent e, EPFormCloseEventArgs a)
			: base(e, a)
		{
		}
		object ICloneable.Clone()
		{
			return new clsEventFormClose((clsEPBaseEvent)((ICloneable)getBaseEvent()).Clone(), (EPFormCloseEventArgs)getArgs().Clone2());
		}
		public void epHandler(object sender, CancelEventArgs e)
		{
			EPFormCloseEventArgs ea = new EPFormCloseEventArgs();
			ea.setParameter(0, e != null && e.Cancel);
			ea.e = e;
			base.epHandler(sender, ea);
			if (e != null)
				e.Cancel = clsProperty.ToBool(ea[0].getCoreValue());
		}
	}
}
