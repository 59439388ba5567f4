using System;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// Saves and loads a performer: its IDs, its property values and the tasks of its events.
	/// </summary>
	public class clsPerformerSerializer
	{
		IPerformer obj;
		/// <summary>
		/// The Version of the performer that saved what Load read.
		/// </summary>
		public short VERSION = 0;

		public clsPerformerSerializer(IPerformer performer)
		{
			obj = performer;
		}
		public void Save(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("ID", obj.ID);
			info.AddValue("ParentID", obj.ParentID);
			info.AddValue("Version", obj.Version);
			int n = obj.Count;
			info.AddValue("PropCount", n);
			for (int i = 0; i < n; i++)
			{
				clsPropertyDesc d = obj[i];
				info.AddValue("P" + i.ToString(), d == null ? null : d.objProperty, typeof(clsProperty));
			}
			n = obj.getEventCount();
			info.AddValue("EventCount", n);
			for (int i = 0; i < n; i++)
			{
				IEvent ev = obj.getEventByIndex(i);
				info.AddValue("E" + i.ToString(), ev == null ? null : ev.getBaseEvent().getTask(), typeof(clsTask));
			}
		}
		/// <summary>
		/// Raised by Load after each property is loaded, with the property's index as the sender;
		/// a performer whose property list grows on a loaded value (a compiled class) grows it here,
		/// and Load goes on with the properties added.
		/// </summary>
		public event EventHandler OnLoad;
		/// <summary>
		/// Loads what Save wrote; a property or event that a newer version added keeps its default.
		/// </summary>
		public void Load(SerializationInfo info, StreamingContext context)
		{
			obj.ID = info.GetInt32("ID");
			obj.ParentID = info.GetInt32("ParentID");
			VERSION = info.GetInt16("Version");
			int n = info.GetInt32("PropCount");
			for (int i = 0; i < n && i < obj.Count; i++)
			{
				clsProperty p = (clsProperty)info.GetValue("P" + i.ToString(), typeof(clsProperty));
				clsPropertyDesc d = obj.GetDescObject(i);
				if (p != null && d != null && d.objProperty != null && d.objProperty.GetType().IsInstanceOfType(p))
					d.objProperty = p;
				else if (p != null && d != null && d.objProperty != null)
					d.objProperty.setProperty(p.getCoreValue());
				if (OnLoad != null)
					OnLoad(i, EventArgs.Empty);
			}
			n = Math.Min(info.GetInt32("EventCount"), obj.getEventCount());
			for (int i = 0; i < n; i++)
			{
				clsTask t = (clsTask)info.GetValue("E" + i.ToString(), typeof(clsTask));
				IEvent ev = obj.getEventByIndex(i);
				if (ev != null)
					ev.getBaseEvent().setTask(t);
			}
			clsProperty.AssignOwner(obj);
		}
	}
}
