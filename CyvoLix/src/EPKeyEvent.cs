/*
 * Describes a keyboard event for the runtime event system. EPKeyEventArgs carries four parameters:
 * the key code and the Alt, Ctrl and Shift flags. clsEPKeyEvent wraps a clsEPBaseEvent. Its
 * epKeyHandler, attached to a WinForms key event, copies the WinForms data into fresh args, passes
 * them to the direct delegate, and fires the base event's handler only in run mode.
 */
using System;
using System.Windows.Forms;

namespace CyvoLix
{
	public class EPKeyEventArgs : EPSTDEventArgs, ICloneable
	{
		object ICloneable.Clone()
		{
			return Clone2();
		}

		/// <summary>
		/// Sizes both static tables and the Params array, so index i names, describes and stores
		/// the same parameter.
		/// </summary>
		private const int count = 4;
		private static string[] paramNames;
		private static string[] paramDescs;

		static EPKeyEventArgs()
		{
			paramNames = new string[count];
			paramDescs = new string[count];

			paramNames[0] = "KeyCode";
			paramDescs[0] = "Key code";

			paramNames[1] = "Alt";
			paramDescs[1] = "Indicate Alt key pressed or not";

			paramNames[2] = "Ctrl";
			paramDescs[2] = "Indicate Ctrl key pressed or not";

			paramNames[3] = "Shift";
			paramDescs[3] = "Indicate Shift key pressed or not";
		}

		public EPKeyEventArgs()
		{
			// Starts as key code 0 with all modifiers false; epKeyHandler overwrites each slot by
			// the same index.
			Params = new clsProperty[count];
			Params[0] = new clsProperty(0);
			Params[1] = new clsProperty(false);
			Params[2] = new clsProperty(false);
			Params[3] = new clsProperty(false);
		}

		public override int getParameterCount()
		{
			return count;
		}

		public override string  GetParameterName(int index)
		{
			// An out-of-range index yields an empty string instead of throwing.
			if (index < 0 || index >= paramNames.Length)
				return "";

			return paramNames[index];
		}

		public override string  GetParameterDesc(int index)
		{
			if (index < 0 || index >= paramDescs.Length)
				return "";

			return paramDescs[index];
		}
	}

	public class clsEPKeyEvent : IEvent, ICloneable
	{
		public const int KEYDOWN = 3;
		public const int KEYUP = 4;
		private clsEPBaseEvent objEvent = null;
		/// <summary>
		/// Each event has its own args; a Clone gets a copy.
		/// </summary>
		private EPKeyEventArgs args = new EPKeyEventArgs();
			
		public clsEPKeyEvent(int ID0)
		{
			objEvent = new clsEPBaseEvent(ID0);
		}

		public clsEPKeyEvent(clsEPBaseEvent e, EPKeyEventArgs a)
		{
			objEvent = e;
			args = a;
		}

		object ICloneable.Clone()
		{
			// Each part is cloned through ICloneable, and a null part stays null, so the copy
			// shares neither the base event nor the args with this one.
			clsEPBaseEvent obje = objEvent == null ? null : ((ICloneable)objEvent).Clone() as clsEPBaseEvent;
			EPKeyEventArgs args0 = args == null ? null : ((ICloneable)args).Clone() as EPKeyEventArgs;
			return new clsEPKeyEvent(obje, args0);
		}

		public void epKeyHandler(object sender, KeyEventArgs e)
		{
			EPKeyEventArgs ea = null;

			// Args are built only when something listens, so ea stays null when there is neither a
			// delegate nor a handler.
			if(objEvent.EPEvent != null || objEvent.hasHandler())
			{
				ea = new EPKeyEventArgs();

				ea.setParameter(0, e.KeyCode);
				ea.setParameter(1, e.Alt);
				ea.setParameter(2, e.Control);
				ea.setParameter(3, e.Shift);

				ea.e = e;
			}

			if(objEvent.EPEvent != null)
				objEvent.EPEvent(sender, ea);
	
			// The direct delegate above runs in any mode, while the base event fires only when
			// clsAppGlobals.RunMode is set.
			if(clsAppGlobals.RunMode)
				objEvent.FireEvent(sender, ea);
		}
			
		void IEvent.ClearHandler()
		{
			objEvent.setTask(null);
		}
			
		clsEPBaseEvent IEvent.getBaseEvent()
		{
			return objEvent;
		}
			
		int IEvent.ID
		{
			get { return objEvent.ID; }
		}
		
		EPSTDEventArgs IEvent.getArgs()
		{
			return args;
		}

		bool IEvent.hasHandler()
		{
			return objEvent.hasHandler();
		}
		
		string IEvent.handlerName()
		{
			return objEvent.EventHandlerName;
		}
	}
} 
