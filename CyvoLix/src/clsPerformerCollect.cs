/*
 * Presents several performers as one performer in the property window. The first performer added
 * supplies every property and event. Each later one prunes the lists down to common properties
 * whose names match in every member, and to events whose names appear in every member. An event
 * keeps its task only while all members share the same task ID. Writing a property is forwarded by
 * name to every member. Most IPerformer and Iepid members are fixed stubs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	public class clsPerformerCollect : IPerformer, Iepid, IProperties, IInternal
	{
		void IPerformer.OnLanguageChange()
		{ 
		}

		short IPerformer.Version
		{
			get { return 1;}
		}
		private int nParentID = 0;
			
		IEPUIDesigner IPerformer.GroupOwner
		{
			get{ return grpOwner; }
			set{ grpOwner = value; }
		}
			
		int IPerformer.ParentID
		{
			get
			{
				return nParentID;
			}
			set
			{
				nParentID = value;
			}
		}
			
		void IPerformer.OnClosing()
		{}

		void IPerformer.OnRebindData()
		{
		}

		#region Class members ****************************************************************
		private const int nCurrent = 0;
		/// <summary>
		/// properties, PROPNames and PROPDescs are parallel arrays, as are events, EventNames and
		/// EventDescs, so index i refers to the same entry in each array.
		/// </summary>
		private	IPerformer[] performers = null;
		private clsPropertyDesc[] properties = null;
		private IEvent[] events = null;
			
		private string[] PROPNames = null;
		private string[] PROPDescs = null;
		private string[] EventNames = null;
		private string[] EventDescs = null;
		private IEPUIDesigner grpOwner = null;

		#endregion
		//****************************************************************************************
		public int Count
		{
			get{ if(performers != null) return performers.Length; else return 0; }
		}
			
		/// <summary>
		/// An out-of-range index is ignored.
		/// </summary>
		public void SetEventTaskName(int nEvent, clsTask objTask)
		{
			if(events != null)
				if(nEvent >= 0 && nEvent < events.Length)
					events[nEvent].getBaseEvent().setTask(objTask);
		}

		public IPerformer this[int Index]
		{
			get
			{
				if(Index >= 0 && Index < Count)
					return performers[Index];

				return null;
			}
		}
		//----------------------------------------------------------------------------------------
		public void clear()
		{
			performers = null;
			properties = null;
			events = null;
		}
			
		/// <summary>
		/// The first performer seeds every list. A later performer is appended and then used to
		/// prune. For example, the first has A (common), B (common) and C (not common), and the
		/// second has B (common) and D: A has no match, C is not common, and only B remains.
		/// </summary>
		public void addPerformer(IPerformer p)
		{
			int i,j;
			int last = 0;
			bool match;

			if(performers == null)
			{
				performers = new IPerformer[1];
				performers[0] = p;

				PROPNames = new string[p.Count];
				PROPDescs = new string[p.Count];
				properties = new clsPropertyDesc[p.Count];

				for(i = 0; i < p.Count; i ++)
				{
					properties[i] = p[i];
					PROPNames[i] = p.GetPropertyName(i);
					PROPDescs[i] = p.GetPropertyDesc(i);
				}

				events = new IEvent[p.getEventCount()];
				EventNames = new string[events.Length];
				EventDescs = new string[events.Length];
				
				for(i= 0; i < events.Length; i ++)
				{
					// The ID equals the array position, which getEventByID relies on; the first
					// performer's task is copied over.
					clsEPEvent obje = new clsEPEvent(i);

					obje.getBaseEvent().setTask(p.getEventByIndex(i).getBaseEvent().getTask());

					events[i] = obje;

					EventNames[i] = p.getEventNameByID(p.getEventByIndex(i).ID);
					EventDescs[i] = p.getEventDescByID(p.getEventByIndex(i).ID);
				}
			}
			else
			{
				last = performers.Length;

				IPerformer[] newCollect = new IPerformer[last + 1];

				for(i = 0; i < last; i ++)
					newCollect[i] = performers[i];

				newCollect[last] = p;

				performers = newCollect;
			}


			// last is nonzero only when performers already existed, so pruning skips the first
			// add. i advances only on a match; after a removal the same i points at the next
			// entry.
			if(last > 0 && properties != null)
			{
				for(i = 0; i < properties.Length; )
				{
					match = false;

					if(properties[i] != null && properties[i].CommonProperty)
						for(j = 0; j < p.Count; j ++)
							if(p[j].CommonProperty && PROPNames[i].CompareTo(p.GetPropertyName(j)) == 0)
							{
								match = true;
								break;
							}

					if(match)
					{
						i ++;
						continue;
					}

					// Removing the last remaining property sets all three arrays to null and ends
					// the loop.
					if(properties.Length > 1)
					{
						clsPropertyDesc[] nps = new clsPropertyDesc[properties.Length - 1];
						string[] nPROPNames = new string[properties.Length - 1];
						string[] nPROPDescs = new string[properties.Length - 1];

						for(j = 0; j < properties.Length; j ++)
							if(j < i)
							{
								nps[j] = properties[j];
								nPROPNames[j] = PROPNames[j];
								nPROPDescs[j] = PROPDescs[j];
							}
							else if(j > i)
							{
								nps[j - 1] = properties[j];
								nPROPNames[j - 1] = PROPNames[j];
								nPROPDescs[j - 1] = PROPDescs[j];
							}

						properties = nps;
						PROPNames = nPROPNames;
						PROPDescs = nPROPDescs;
					}
					else
					{
						properties = null;
						PROPNames = null;
						PROPDescs = null;
						break;
					}
				}
			}

			// An event survives if p has an event of the same name. Its task stays only when both
			// tasks exist with equal nTaskID. For example, IDs 7 and 7 keep the task, while 7 and
			// 9, or 7 and no task, clear it.
			if(last > 0 && events != null)
			{
				for(i = 0; i < events.Length; )
				{
					clsTask objTask;

					IEvent obje = findEventByName(EventNames[i], p);
					
					if(obje != null)
					{
						clsTask obj0 = events[i].getBaseEvent().getTask();

						if(obj0 != null)
						{
							objTask = obje.getBaseEvent().getTask();

							if(objTask == null)
							{
								events[i].getBaseEvent().setTask(null);
							}
							else
							{
								if(objTask.nTaskID != obj0.nTaskID)
									events[i].getBaseEvent().setTask(null);
							}
						}
						i ++;
						continue;
					}
					
					if(events.Length > 1)
					{
						IEvent[] nevents = new IEvent[events.Length - 1];
						string[] nEventNames = new string[events.Length - 1];
						string[] nEventDescs = new string[events.Length - 1];

						for(j = 0; j < events.Length; j ++)
							if(j < i)
							{
								nevents[j] = events[j];
								nEventNames[j] = EventNames[j];
								nEventDescs[j] = EventDescs[j];
							}
							else if(j > i)
							{
								nevents[j - 1] = events[j];
								nEventNames[j - 1] = EventNames[j];
								nEventDescs[j - 1] = EventDescs[j];
							}

						events = nevents;
						EventNames = nEventNames;
						EventDescs = nEventDescs;

						// IDs are renumbered to the new positions because getEventByID and
						// getEventNameByID index by position.
						for(j = 0; j < events.Length; j ++)
							events[j].getBaseEvent().ChangeID(j);
					}
					else
					{
						events = null;
						EventNames = null;
						EventDescs = null;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Returns the first index whose name matches through culture-sensitive CompareTo, or -1.
		/// </summary>
		private int findPropertyIndexByName(string sName, IPerformer p)
		{
			int index = -1;

			for(int  i = 0; i < p.Count; i ++)
				if(sName.CompareTo(p.GetPropertyName(i)) == 0)
				{
					index = i;
					break;
				}

			return index;
		}
			
		//******************************************************************
		public int findEventID(int nPerformer, int nEvent)
		{
			IEvent objEvent = null;
			int n = -1;

			IPerformer p = this[nPerformer];
				
			if(p == null)
				return n;

			string name = "";

			if(EventNames != null)
				if(nEvent >= 0 && nEvent < EventNames.Length)
					name = EventNames[nEvent];

			if(name.Length == 0)
				return n;

			for(int i = 0; i < p.getEventCount(); i ++)
			{
				IEvent objEvent0 = p.getEventByIndex(i);

				if(objEvent0 == null)
					continue;
				
				if(name.CompareTo(p.getEventNameByID(objEvent0.ID)) != 0)
					continue;

				objEvent = p.getEventByIndex(i);
				if(objEvent == null)
					break;

				n = objEvent.ID;
				break;
			}

			return n;
		}

		private IEvent findEventByName(string sName, IPerformer p)
		{
			IEvent objEvent = null;

			for(int i = 0; i < p.getEventCount(); i ++)
			{
				IEvent objEvent0 = p.getEventByIndex(i);

				if(objEvent0 == null)
					continue;

				if(sName.CompareTo(p.getEventNameByID(objEvent0.ID)) != 0)
					continue;

				objEvent = p.getEventByIndex(i);
				break;
			}

			return objEvent;
		}

		//******************************************************************
		void IPerformer.setDefault(){}
		void IPerformer.setRunData(string dataName, object data){}
		void IPerformer.OnModeChange(bool bRun) {}
		void IPerformer.OnDeserialize() {}
		object IPerformer.getRunData(string dataName) { return null; }
			
		//-------------- Properties -----------------------
		bool IProperties.Changed
		{
			get{ return false; }
			set{}
		}
			
		int IProperties.Count
		{
			get
			{
				if(properties == null)
					return 0;

				return properties.Length;
			}
		}

		clsPropertyDesc IProperties.GetDescObject(int index)
		{
			return ((IProperties)this)[index];
		}

		clsPropertyDesc IProperties.this[int index]
		{
			get
			{
				if(properties != null)
					if(index >= 0 && index < properties.Length)
						return properties[index];

				return null;
			}
		}

		/// <summary>
		/// For each member, the raw value is set on its same-named property and the member is
		/// notified. Any member can set bReload. The selection is refreshed afterwards.
		/// </summary>
		void IProperties.OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			for(int i = 0; i < performers.Length; i ++)
			{
				int j = findPropertyIndexByName(PROPNames[index], performers[i]);
				
				if(j >= 0)
				{
					performers[i][j].objProperty.setProperty(rawData);
					performers[i].OnPropertyChange(j, rawData, ref bReload);
				}
			}

			clsEPDesignTools.requestRefreshSelection();
		}

		string IProperties.GetPropertyName(int index)
		{
			if(PROPNames != null)
				if(index >= 0 && index < PROPNames.Length)
					return PROPNames[index];

			return "";
		}

		string IProperties.GetPropertyDesc(int index)
		{
			if(PROPDescs != null)
				if(index >= 0 && index < PROPDescs.Length)
					return PROPDescs[index];

			return "";
		}
		
		/// <summary>
		/// key is ignored, and a negative index writes nothing.
		/// </summary>
		void IProperties.setProperty(int nIndex, object key, object oValue)
		{
			if(nIndex >= 0)
				for(int i = 0; i < performers.Length; i ++)
				{
					int n = findPropertyIndexByName(PROPNames[nIndex], performers[i]);
					
					if(n >= 0)
						performers[i][n].objProperty.setProperty(oValue);
				}
		}
		
		/// <summary>
		/// The descriptors come from the first performer added, so the value read is that
		/// performer's value.
		/// </summary>
		object IProperties.getProperty(int index, object key)
		{
			if(properties != null)
				if(index >= 0 && index < properties.Length)
					return properties[index].objProperty.getValue();

			return null;
		}

		//---------------------- Methods ---------------------------
		int IPerformer.getMethodCount(){ return 0; }
		clsMethod IPerformer.getMethod(int index)
		{
			return null;
		}

		void IPerformer.OnSetMethodParameter(clsMethod Method)
		{
		}

		DialogResult IPerformer.SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.Retry;
		}
			
		void IPerformer.DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
		}
			
		//-------------------- Events -------------------------
		int IPerformer.getEventCount()
		{
			if(events == null)
				return 0;
			else
				return events.Length;
		}

		/// <summary>
		/// With IDs kept equal to positions, the same lookup serves both index and ID access.
		/// </summary>
		private IEvent getEvent(int Index)
		{
			if(performers == null)
				return null;

			if(events == null)
				return null;

			if(Index >= 0 && Index < events.Length)
				return events[Index];

			return null;
		}

		IEvent IPerformer.getEventByIndex(int Index)
		{
			return getEvent(Index);
		}
		
		IEvent IPerformer.getEventByID(int eventID)
		{
			return getEvent(eventID);
		}

		string IPerformer.getEventNameByID(int eventID)
		{
			if(EventNames == null)
				return "";
			
			if(eventID >= 0 && eventID < EventNames.Length)
				return EventNames[eventID];

			return "";
		}

		string IPerformer.getEventDescByID(int eventID)
		{
			if(EventDescs == null)
				return "";
			
			if(eventID >= 0 && eventID < EventDescs.Length)
				return EventDescs[eventID];

			return "";
		}

		int Iepid.ID
		{
			get{ return 0; }
			set{}
		}

		string Iepid.InstanceName
		{
			get{ return ""; }
			set{}
		}

		Image Iepid.ImageIcon
		{
			get{ return null; }
			set{}
		}
			
		string Iepid.StaticDescription
		{
			get{ return ""; }
			set{}
		}
			
		string Iepid.StaticTypeName
		{
			get{ return ""; }
			set{}
		}
			
		string Iepid.StaticParentCategory
		{
			get
			{
				return "";
			}
		}

		string Iepid.StaticCategory
		{
			get{ return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 0); }
		}
			
		public string DistributionFiles()
		{
			return "";
		}

	}
}
