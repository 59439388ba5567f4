using System;
using System.Collections;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The KeyPress event of a performer: one general event for every key, plus one event per key
	/// code, created when first asked for. A per-key event has the ID BaseEventID + key code.
	/// </summary>
	public class KeyEvents : clsEPEvent, ICloneable
	{
		private int nBaseEventID = 1000;
		private Hashtable keyEvents = new Hashtable();

		public KeyEvents(int ID0)
			: this(new clsEPBaseEvent(ID0))
		{
		}
		private KeyEvents(clsEPBaseEvent e)
			: base(e, new EPKeyEventArgs())
		{
		}
		object ICloneable.Clone()
		{
			KeyEvents ev = new KeyEvents((clsEPBaseEvent)((ICloneable)getBaseEvent()).Clone());
			ev.nBaseEventID = nBaseEventID;
			foreach (DictionaryEntry de in keyEvents)
				ev.keyEvents[de.Key] = ((ICloneable)de.Value).Clone();
			return ev;
		}
		/// <summary>
		/// Changing it renumbers the per-key events already made.
		/// </summary>
		public int BaseEventID
		{
			get { return nBaseEventID; }
			set
			{
				nBaseEventID = value;
				foreach (DictionaryEntry de in keyEvents)
					((IEvent)de.Value).getBaseEvent().ChangeID(nBaseEventID + (int)de.Key);
			}
		}
		/// <summary>
		/// The event of one key, made on first use.
		/// </summary>
		public IEvent GetKeyEvent(Keys key)
		{
			int code = (int)(key & Keys.KeyCode);
			IEvent ev = keyEvents[code] as IEvent;
			if (ev == null)
			{
				ev = new clsEPKeyEvent(nBaseEventID + code);
				keyEvents[code] = ev;
			}
			return ev;
		}
		/// <summary>
		/// The event of one key if a task is assigned to it; otherwise null.
		/// </summary>
		public IEvent GetKeyEventForFiring(Keys key)
		{
			IEvent ev = keyEvents[(int)(key & Keys.KeyCode)] as IEvent;
			return ev != null && ev.hasHandler() ? ev : null;
		}
		/// <summary>
		/// The keys whose event has a task assigned.
		/// </summary>
		public Keys[] KeysInUse
		{
			get
			{
				ArrayList a = new ArrayList();
				foreach (DictionaryEntry de in keyEvents)
				{
					if (((IEvent)de.Value).hasHandler())
						a.Add((Keys)(int)de.Key);
				}
				a.Sort();
				return (Keys[])a.ToArray(typeof(Keys));
			}
		}
		public static string GetKeyNameByKeyCode(int keyCode)
		{
			return "Key" + ((Keys)keyCode).ToString();
		}
		public static string GetKeyDescriptionByKeyCode(int keyCode)
		{
			return "Occurs when the key " + ((Keys)keyCode).ToString() + " is pressed";
		}
		/// <summary>
		/// The general KeyPress event, fired for any key.
		/// </summary>
		public void epHandler(object sender, KeyEventArgs e)
		{
			clsEPBaseEvent objEvent = getBaseEvent();
			if (objEvent.EPEvent == null && !(clsAppGlobals.RunMode && objEvent.hasHandler()))
				return;
			EPKeyEventArgs ea = new EPKeyEventArgs();
			if (e != null)
			{
				ea.setParameter(0, e.KeyCode);
				ea.setParameter(1, e.Alt);
				ea.setParameter(2, e.Control);
				ea.setParameter(3, e.Shift);
			}
			ea.e = e;
			base.epHandler(sender, ea);
		}
	}
}
