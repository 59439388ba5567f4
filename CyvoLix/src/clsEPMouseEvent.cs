using System;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Argument set for mouse events, with three parameters in a fixed order: the button, then the
	/// X and Y position in client coordinates.
	/// </summary>
	public class EPMouseEventArgs : EPSTDEventArgs, ICloneable
	{
		private const int count = 3;
		private static string[] paramNames = new string[] { "Button", "X", "Y" };
		private static string[] paramDescs = new string[] { "The mouse button pressed", "X-position of the mouse", "Y-position of the mouse" };

		public EPMouseEventArgs()
		{
			Params = new clsProperty[count];
			Params[0] = new clsProperty(MouseButtons.None);
			Params[1] = new clsProperty(0);
			Params[2] = new clsProperty(0);
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public override int getParameterCount()
		{
			return count;
		}
		public override string GetParameterName(int index)
		{
			return index >= 0 && index < count ? paramNames[index] : "";
		}
		public override string GetParameterDesc(int index)
		{
			return index >= 0 && index < count ? paramDescs[index] : "";
		}
	}

	/// <summary>
	/// A mouse event (down, move or up) of a performer. The designer's plugged handlers receive
	/// an EPMouseEventArgs; in run mode the assigned task runs with it.
	/// </summary>
	public class clsEPMouseEvent : clsEPEvent, ICloneable
	{
		public const int MOUSEDOWN = 0;
		public const int MOUSEMOVE = 1;
		public const int MOUSEUP = 2;

		public clsEPMouseEvent(int ID0)
			: base(new clsEPBaseEvent(ID0), new EPMouseEventArgs())
		{
		}
		public clsEPMouseEvent(clsEPBaseEvent e, EPMouseEventArgs a)
			: base(e, a)
		{
		}
		object ICloneable.Clone()
		{
			return new clsEPMouseEvent((clsEPBaseEvent)((ICloneable)getBaseEvent()).Clone(), (EPMouseEventArgs)getArgs().Clone2());
		}
		public void epMouseHandler(object sender, MouseEventArgs e)
		{
			clsEPBaseEvent objEvent = getBaseEvent();
			if (objEvent.EPEvent == null && !(clsAppGlobals.RunMode && objEvent.hasHandler()))
				return;
			EPMouseEventArgs ea = new EPMouseEventArgs();
			ea.setParameter(0, e.Button);
			ea.setParameter(1, e.X);
			ea.setParameter(2, e.Y);
			ea.e = e;
			epHandler(sender, ea);
		}
	}
}
