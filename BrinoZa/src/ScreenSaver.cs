/*
 * Implements a kiosk screen-saver performer that offers properties, four events and five methods
 * to the host application, and drives a MouseWatcher that calls back into it around entering and
 * leaving screen-saver mode. The static constructor fills name, description and method tables
 * shared by all instances, then turns them into multilingual text tables. Each instance's Init
 * creates the watcher delegates, the property descriptors and the event array. Run-mode changes
 * and the Enable and Disable actions hook or unhook the watcher. Property writes go through
 * setProperty to OnPropertyChange, which keeps the watcher, the schedule and WaitTime in step.
 * Serialization goes through clsPerformerSerializer in both directions.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.Resources;
using CyvoLix;
using System.Security.Permissions;


namespace BrinoZa
{
	[Serializable]	
	public class ScreenSaver : IPerformer, Iepid, IProperties, IForAppOnly, IUIResource, ISerializable 
	{

		/// <summary>
		/// Owned by this instance and set to null in OnClosing, which is why nearly every use first
		/// checks it for null.
		/// </summary>
		private MouseWatcher				watcher = new MouseWatcher();
		/// <summary>
		/// The schedule object held by the ScreenSaver property; taken in initPropertyTypes and
		/// refreshed in OnPropertyChange, then used by showSS, afterOff and the WaitTime update.
		/// </summary>
		private KioskScreenSaver			ScreenSaverSchedule = null;
		private int							nParentID = 0;
		private Image						instImg = null;
		private int							nID = 0;

		//events
		private IEvent[]					EPevents = new IEvent[eventCount];
		/// <summary>
		/// Each event object carries its public ID; initEvents stores them in EPevents at index ID
		/// minus IDE_BeforeEnterSS.
		/// </summary>
		private clsEPEvent					eBeforeEnter = new clsEPEvent(IDE_BeforeEnterSS);
		private clsEPEvent					eAfterEnter = new clsEPEvent(IDE_AfterEnterSS);
		private clsEPEvent					eBeforeExit = new clsEPEvent(IDE_BeforeExitSS);
		private clsEPEvent					eAfterExit = new clsEPEvent(IDE_AfterExitSS);

		//other members
		private bool						bDirty = false;
		/// <summary>
		/// Indexed by the ID_ constants below and filled by initPropertyTypes during Init.
		/// </summary>
		private clsPropertyDesc[]			propDescs = new clsPropertyDesc[PropertyCount];

		//delegates to watcher
		MouseWatcher.SSNotify				fnBeforeOn, fnAfterOn, fnBeforeOff, fnAfterOff;
		/// <summary>
		/// Created once in Init and kept in fields so that SetHook hands the watcher the same
		/// delegate instances each time.
		/// </summary>
		MouseWatcher.SSShowPage				fnShowSS;

		const short							VERSION = 1;

		/// <summary>
		/// Event IDs must stay consecutive from 101 because EventIDtoIndex subtracts the first one,
		/// e.g. 103 gives index 2.
		/// </summary>
		public	const int					IDE_BeforeEnterSS = 101;
		public	const int					IDE_AfterEnterSS = 102;
		public	const int					IDE_BeforeExitSS = 103;
		public	const int					IDE_AfterExitSS = 104;

		/// <summary>
		/// Each method ID equals its slot in objMethods and its text index in objUIMethod, and is
		/// the value DO switches on.
		/// </summary>
		const int							IDM_SetProp = 0;
		const int							IDM_Enable = 1;
		const int							IDM_Disable = 2;
		const int							IDM_Test = 3;
		const int							IDM_AssignActs = 4;
		const int							MethodCount = 5;

		/// <summary>
		/// Property IDs index propDescs, PROPNames, PROPDescs and both property text tables, so
		/// PropertyCount must stay one past the last ID.
		/// </summary>
		public	const short					ID_Name = 0;
		public	const short					ID_WaitTime = 1;
		public	const short					ID_ScreenSaver = 2;
		public	const short					ID_Enabled = 3;
		public	const short					ID_CancelLoad = 4;
		public	const short					ID_CancelUnload = 5;
		public	const short					ID_Loaded = 6;
		public	const short					ID_Unload = 7;
		const short							PropertyCount = 8;

		const ushort						CatID = 53;

		//static data
		static short						eventCount;
		/// <summary>
		/// Shared by all instances and filled once by the static constructor.
		/// </summary>
		static string[]						EventNames;
		static string[]						EventDescs;
		static clsMethod[]					objMethods;
		static string[]						PROPNames;
		static string[]						PROPDescs;

		/// <summary>
		/// Order matters: the arrays must exist before initPropertyNames and initMethodEventNames
		/// fill them, and InitUIRes runs last because it reads those tables and objMethods. DefImg
		/// is loaded here from the FRMRES resources.
		/// </summary>
		static ScreenSaver()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			DefImg = (System.Drawing.Image)(resources.GetObject("picSS.Image"));
			eventCount = 4;
			EventNames = new string[eventCount];
			EventDescs = new string[eventCount];
			objMethods = new clsMethod[MethodCount];
			PROPNames = new string[PropertyCount];
			PROPDescs = new string[PropertyCount];
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}

		public ScreenSaver()
		{
			// The deserializing constructor also calls Init, so both construction paths start from
			// the same descriptors, delegates and events.
			Init();
		}

		/// <summary>
		/// initPropertyTypes also sets ScreenSaverSchedule, and initEvents must follow the event
		/// field initializers it reads.
		/// </summary>
		void Init()
		{
			fnBeforeOn = new MouseWatcher.SSNotify(beforeOn);
			fnAfterOn = new MouseWatcher.SSNotify(afterOn);
			fnBeforeOff = new MouseWatcher.SSNotify(beforeOff);
			fnAfterOff = new MouseWatcher.SSNotify(afterOff);
			fnShowSS = new MouseWatcher.SSShowPage(showSS);
			initPropertyTypes();
			initEvents();
		}

		/// <summary>
		/// Called by the watcher before entering screen-saver mode. CancelLoad is reset to false
		/// first, so a true set during an earlier BeforeScreenSaverOn does not carry over; handlers
		/// may set it true, and the watcher goes on only if it is still false afterwards.
		/// </summary>
		void beforeOn()
		{
			propDescs[ID_CancelLoad].objProperty.setProperty(false);
			eBeforeEnter.epHandler(this, new EventArgs());
			watcher.CanContinue = !clsProperty.ToBool(propDescs[ID_CancelLoad].objProperty.getCoreValue());
			// The host hook receives the CloseAll value, which decides whether pages are closed or
			// only hidden.
			if (watcher.CanContinue && clsAppGlobals.SetupScreenSaver != null)
				clsAppGlobals.SetupScreenSaver(clsProperty.ToBool(propDescs[ID_Unload].objProperty.getCoreValue()));
		}

		/// <summary>
		/// Passes the two values from the watcher unchanged to the schedule.
		/// </summary>
		void showSS(int i, int j)
		{
			ScreenSaverSchedule.ShowScreenSaverPage(i, j);
		}

		void afterOn()
		{
			eAfterEnter.epHandler(this, new EventArgs());
		}

		/// <summary>
		/// Mirror of beforeOn for leaving: CancelUnload is cleared, BeforeScreenSaverOff is raised,
		/// and the watcher goes on only if no handler set CancelUnload to true.
		/// </summary>
		void beforeOff()
		{
			propDescs[ID_CancelUnload].objProperty.setProperty(false);			
			eBeforeExit.epHandler(this, new EventArgs());
			watcher.CanContinue = !clsProperty.ToBool(propDescs[ID_CancelUnload].objProperty.getCoreValue());
			if (watcher.CanContinue && clsAppGlobals.ExitScreenSaver != null)
				clsAppGlobals.ExitScreenSaver();
			
		}

		void afterOff()
		{
			// The schedule is reset before AfterScreenSaverOff is raised, so handlers run after
			// the reset.
			ScreenSaverSchedule.Reset();
			eAfterExit.epHandler(this, new EventArgs());
		}

		void SetHook()
		{
			// Registers only when not already hooked, so repeated Enable actions do not register
			// the delegates twice.
			if (watcher != null && !watcher.IsHooked())
				watcher.SetWatcher(fnBeforeOn, fnAfterOn, fnBeforeOff, fnAfterOff, fnShowSS);
		}

		void UnsetHook()
		{
			if (watcher != null)
				watcher.UnsetWatcher();
		}

		void Test()
		{
			if (watcher != null)
				watcher.Test();
		}

		#region Management
		/// <summary>
		/// For example 104 gives 3, while 105 gives 4, which is not below eventCount, so it returns
		/// -1, as does any ID under 101.
		/// </summary>
		public static int EventIDtoIndex(int ID)
		{
			int index = ID - IDE_BeforeEnterSS;
			if (index >= 0 && index < eventCount)
				return index;
			return -1;			
		}

		public void SetEventObject(int index, IEvent ev)
		{
			// No range check here; the caller must pass an index from 0 to 3.
			EPevents[index] = ev;
		}

		void initEvents()
		{
			// This order must match EventIDtoIndex, so slot n holds the event with ID 101 plus n.
			EPevents[0] = eBeforeEnter;
			EPevents[1] = eAfterEnter;
			EPevents[2] = eBeforeExit;
			EPevents[3] = eAfterExit;

			foreach (IEvent ev in EPevents)
			{
				// Only event objects implementing IEvent2 receive this instance as owner; others
				// are left as they are.
				IEvent2 ev2 = ev as IEvent2;
				if (ev2 != null)
					ev2.Owner = this;
			}

		}


		public IEvent getEventByIndex(int Index)
		{
			if (Index >=0 && Index < EPevents.Length)
				return EPevents[Index];
			return null;
		}

		/// <summary>
		/// The method objects are static and shared, so their descriptions are refreshed from the
		/// current language text on each call before one is returned.
		/// </summary>
		public clsMethod getMethod(int index)
		{
			if (index >= 0 && index < objMethods.Length)
			{
				//set language resource here
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index), clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
				return objMethods[index];
			}
			return null;
		}

		#endregion Management

		#region ISerialization
		/// <summary>
		/// These English strings become the default texts in InitUIRes, and the method definitions
		/// supply the parameter types the designer offers.
		/// </summary>
		static void initMethodEventNames()
		{
			EventNames[0]					= "BeforeScreenSaverOn";
			EventDescs[0]					= "Occurs before the screen saver is loaded.";
			EventNames[1]					= "AfterScreenSaverOn";
			EventDescs[1]					= "Occurs after the screen saver is loaded.";
			EventNames[2]					= "BeforeScreenSaverOff";
			EventDescs[2]					= "Occurs before the screen saver is unloaded.";
			EventNames[3]					= "AfterScreenSaverOff";
			EventDescs[3]					= "Occurs after the screen saver is unloaded.";


										
			//1
			objMethods[0]					= new clsMethodSetProp("Set property", 
				"Change the property of this object", 
				IDM_SetProp, 2);
			
			
			objMethods[0].setParamDesc(0, "Property", "The property to change");
			// The SetProp property parameter is restricted to this owner's own properties and
			// cannot be edited in place.
			clsPropPerformerPropDesc propPerformerPropDesc = new clsPropPerformerPropDesc();
			propPerformerPropDesc.bRestrictToOwner = true;
			propPerformerPropDesc.nAttributes = 2;
			propPerformerPropDesc.bAllowInPlaceEdit = false;
			objMethods[0].setParameterType(0, propPerformerPropDesc);

			objMethods[0].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[0].setParameterType(1, new clsPropertyDesc());

			//2
			objMethods[1]					= new clsMethod("Enable", 
				"Enable the screen saver so that when there is not mouse and keyboard activities for some time, the screen saver will be loaded.", 
				IDM_Enable, 0);
			
			//3
			objMethods[2]					= new clsMethod("Disable", 
				"Stop watching for mouse and keyboard activities and never load screen saver.", 
				IDM_Disable, 0);


			//4
			objMethods[3]					= new clsMethod("Test", 
				"Use this method to test screen saver so that you do not need to wait. You may use this method to create an action and assign it to a button-click event on the home page. In this way, you may click the button on the home page to force the screen saver to load.", 
				IDM_Test, 0);
										
			//5
			objMethods[4]					= new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
			objMethods[4].setParamDesc(0, "Event", "The event to assign the actions to.");
			// The AssignActions event parameter starts out pointing at BeforeScreenSaverOn, owned
			// by a performer with page and control IDs 0, and is not writable.
			clsEventID ei				= new clsEventID();
			clsPerformer perf			= new clsPerformer();
			perf.ControlID				= 0;
			perf.PageID					= 0;
			ei.EventID					= IDE_BeforeEnterSS;
			ei.EventOwner				= perf;
			clsPropEventDesc intEventD	= new clsPropEventDesc(0, false, ei);
			intEventD.bWritableEvent	= false;
			objMethods[4].setParameterType(0, intEventD);
												
			objMethods[4].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
			objMethods[4].setParameterType(1, new clsPropActionsDesc(1, false, null));
												
		}
		#endregion

		#region IPerformer
		/// <summary>
		/// Entering run mode hooks the watcher only if Enabled is true; otherwise, and always when
		/// leaving run mode, it is unhooked.
		/// </summary>
		public void OnModeChange(bool bRun)
		{
			if (watcher != null)
			{
				if (bRun)
				{
					if (clsProperty.ToBool(propDescs[ID_Enabled].objProperty.getCoreValue()))
						SetHook();
					else
						watcher.UnsetWatcher();
				}
				else
				{
					watcher.UnsetWatcher();
				}
			}
		}

		public void setRunData(string dataName, object data)
		{}

		public int ParentID
		{
			get	{	return nParentID;	}
			set	{	nParentID	= value;	}
		}

		public void OnDeserialize()
		{
			bool bReload = false;
			// Starts at 1, so Name is skipped, and passes null as raw data since OnPropertyChange
			// reads the stored value. WaitTime runs before ScreenSaver, so the WaitTime case
			// fetches the schedule itself.
			for (int i = 1; i < PropertyCount; i++)
				this.OnPropertyChange(i, null, ref bReload);//set a property value doesn't cause side effects, but set values which a property possibly depends on might cause side effects
			

		}

		public IEPUIDesigner GroupOwner
		{
			get { return null; }
			set {;}
		}

		public string getEventNameByID(int eventID)
		{
			// An unknown ID gives -1 and so returns null.
			int index = EventIDtoIndex(eventID);
			if (index >= 0 && index < EventNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)index);
			return null;
		}

		/// <summary>
		/// Use this to do some cleanup, before this object is deleted from the repository.
		/// Do not do anything that would raise errors
		/// </summary>
		public void OnClosing()
		{
			// After shutdown the watcher is dropped; later calls that check for null do nothing,
			// and the indexer then reports Loaded as false.
			if (watcher != null)
			{
				watcher.ShutDown();
				watcher = null;
			}
		}

		public void OnLanguageChange()
		{
		}

		public string getEventDescByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if (index >= 0 && index < EventDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)index);
			return null;		
		}

		public void OnSetMethodParameter(clsMethod Method)
		{}

		public object getRunData(string dataName)
		{
			return null;
		}

		public void setDefault()
		{
			// InstanceName reads the Name property, so this writes back the current name, or an
			// empty string if it is null.
			string name	= ((Iepid)this).InstanceName;
			propDescs[ID_Name].objProperty.setProperty(name);
		}

		public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.Retry;
		}

		public void OnRebindData()
		{
		}

		public short Version
		{
			get	{	return VERSION;	}
		}

		public int getEventCount()
		{
			return eventCount;
		}

		public IEvent getEventByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if (index >= 0 && index < EPevents.Length)
				return EPevents[index];
			return null;
		}

		public int getMethodCount()
		{
			return MethodCount;
		}

		#endregion IPerformer

		#region IPerformer methods and events

		/// <summary>
		/// Unknown method IDs fall through the switch and do nothing.
		/// </summary>
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			switch(objAction.nMethodID)
			{
				case IDM_SetProp:
				{
					// The first parameter names the target property and its AdditionalID; the
					// value is read from the second parameter under that same key and applied
					// through setProperty, so OnPropertyChange side effects run.
					clsPropPerformerProp pp		= objAction.methodParams[0] as clsPropPerformerProp;
					clsPerformerProp broker		= objAction.methodParams[0].getValue() as clsPerformerProp;
					if (broker != null && pp != null)
					{
						((IProperties)this).setProperty(broker.PropertyID, broker.AdditionalID, objAction.methodParams[1].getCoreValue(broker.AdditionalID));
					}
					break;
				}
				case IDM_Enable:
					SetHook();
					break;
				case IDM_Disable:
					UnsetHook();
					break;
				case IDM_Test:
					Test();
					break;
				case IDM_AssignActs:
				{
					// Loads the task or action through the host's OnLoadEventHandler, passing the
					// negated bIsTask flag and the action ID, then attaches it to the chosen
					// event; any null along the way stops silently.
					clsEventID eID					= objAction.methodParams[0].getCoreValue() as clsEventID;
					if (eID != null)
					{
						clsPerformerActions acts = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
						if (acts != null)
						{
							IEvent ev = ((IPerformer)this).getEventByID(eID.EventID);
							if (ev != null && clsAppGlobals.OnLoadEventHandler != null)
							{
								clsTask pTask = clsAppGlobals.OnLoadEventHandler(!acts.bIsTask, acts.ActionID);
								//perform this on the specified event
								ev.getBaseEvent().setTask(pTask);
							}
						}
					}
					break;
				}
			}
			
		}

		#endregion IPerformer methods and events

		public string StaticParentCategory
		{
			get	{	return "";}
		}

		#region Iepid

		public int ID
		{
			get	{	return nID;	}
			set	{	nID = value;	}
		}

		/// <summary>
		/// The getter returns the localized text; the setter only changes this static field, which
		/// InitUIRes has already used, so setting it does not change what the getter returns.
		/// </summary>
		static string TYPENAME = "ScreenSaver";
		public string StaticCategory
		{
			get	{	return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 8);}
		}

		public string StaticTypeName
		{
			get	{	return clsAppGlobals.objUIText.GetText(objUIType, 0);	}
			set
			{
				TYPENAME = value;
			}

		}

		/// <summary>
		/// Static field initializers run in textual order before the static constructor body, so
		/// this holds the initial TYPENAME.
		/// </summary>
		static string sDesc = TYPENAME;
		/// <summary>
		/// An instance image overrides the shared DefImg loaded from resources.
		/// </summary>
		public Image ImageIcon
		{
			get
			{
				if (instImg != null)
					return instImg;
				return DefImg;
			}
			set	{	instImg = value;	}		
		}

		static Image DefImg;

		public string StaticDescription
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(objUIType, 1);
			}
			set
			{
				sDesc = value;
			}
		}

		public string InstanceName
		{
			// Backed by the Name property; a null stored value is returned as an empty string.
			get    
			{
				object val					= propDescs[ID_Name].objProperty.getCoreValue();
				if (val == null)
					return "";

				return val.ToString();
			}
			set
			{
				propDescs[ID_Name].objProperty.setProperty(value);
				((IProperties)this).Changed		= true;
			}
		}

											
		#endregion Iepid

		#region IProperties
		static void initPropertyNames()
		{
			PROPNames[ID_Name]					= "Name";
			PROPDescs[ID_Name]					= "Screen saver Name";
			PROPNames[ID_WaitTime]				= "WaitTime";
			PROPDescs[ID_WaitTime]				= "The time to wait, in minutes, to watch for mouse and keyboard activities, before loading the screen saver.";

			PROPNames[ID_ScreenSaver]			= "ScreenSaver";
			PROPDescs[ID_ScreenSaver]			= "The pages act as the screen saver.";
			
			PROPNames[ID_Enabled]				= "Enabled";
			PROPDescs[ID_Enabled]				= "Indicates whether the screen saver is enabled.";
			PROPNames[ID_CancelLoad]			= "CancelLoad";
			PROPDescs[ID_CancelLoad]			= "In responding to BeforeScreenSaverOn event, if you set this property to True, then the screen saver will not be loaded. The value you set will not be kept for the next BeforeScreenSaverOn event.";			
			PROPNames[ID_CancelUnload]			= "CancelUnload";
			PROPDescs[ID_CancelUnload]			= "In responding to BeforeScreenSaverOff event, if you set this property to True, then the screen saver will not be unloaded. The value you set will not be kept for the next BeforeScreenSaverOff event.";

			PROPNames[ID_Loaded]				= "Loaded";
			PROPDescs[ID_Loaded]				= "If this property is true, then the screen saver is currently loaded and running.";
			
			// ID_Unload is exposed under the name CloseAll.
			PROPNames[ID_Unload]				= "CloseAll";
			PROPDescs[ID_Unload]				= "When the application enters screen saver mode, if this property is set true, then all pages will be closed. If this property is set to False, all pages will be hidden but still in memory and functioning.";
		}

		void initPropertyTypes()
		{
			// Name defaults to ScreenSaver and is read-only at run time; WaitTime defaults to 8.
			propDescs[ID_Name]					= new clsPropertyDesc(ID_Name, false, "ScreenSaver");
			propDescs[ID_Name].bRuntimeReadOnly= true;
			propDescs[ID_Name].nAttributes		= 1;
			propDescs[ID_WaitTime]				= new clsPropertyDesc(ID_WaitTime, false, 8);
			
			propDescs[ID_ScreenSaver]			= new PropScreenSaverDesc(ID_ScreenSaver, false, null);
			// The schedule is taken from the new ScreenSaver descriptor right away, so it is set
			// even before any property change.
			ScreenSaverSchedule					= propDescs[ID_ScreenSaver].objProperty.getCoreValue() as KioskScreenSaver;

			propDescs[ID_Enabled]				= new clsPropBoolDesc(ID_Enabled, false, false);
			propDescs[ID_Loaded]				= new clsPropBoolDesc(ID_Loaded, false, false);
			// Loaded and the two cancel flags are marked read-only, but beforeOn and beforeOff
			// still write the cancel flags through objProperty.
			propDescs[ID_Loaded].bReadOnly		= true;
			propDescs[ID_CancelLoad]			= new clsPropBoolDesc(ID_CancelLoad, false, false);
			propDescs[ID_CancelLoad].bReadOnly	= true;
			propDescs[ID_CancelUnload]			= new clsPropBoolDesc(ID_CancelUnload, false, false);
			propDescs[ID_CancelUnload].bReadOnly	= true;

			propDescs[ID_Unload]				= new clsPropBoolDesc(ID_Unload, false, false);
			clsProperty.AssignOwner(this);
		}


		/// <summary>
		/// Reading through the indexer refreshes live values first: Enabled in run mode from
		/// whether the watcher is hooked, and Loaded from the watcher's ScreenSaverOn, both false
		/// without a watcher. Out-of-range indexes return null.
		/// </summary>
		public clsPropertyDesc this[int index]
		{
			get
			{
				clsPropertyDesc val				= null;
				if (index >= 0 && index < propDescs.Length)
				{
					val							= propDescs[index];
					switch(index)
					{
						case ID_Enabled:
							if (clsAppGlobals.RunMode)
							{
								if (watcher != null)
									val.objProperty.setProperty(watcher.IsHooked());
								else
									val.objProperty.setProperty(false);
							}
							break;
						case ID_Loaded:
							if (watcher != null)
								val.objProperty.setProperty(watcher.ScreenSaverOn);
							else
								val.objProperty.setProperty(false);
							break;
						default:
							break;
					}
				}
				return val;
			}
		}

		/// <summary>
		/// Returns the stored descriptor without the live refresh the indexer does.
		/// </summary>
		public clsPropertyDesc GetDescObject(int index)
		{
			if (propDescs != null && index >= 0 && index < propDescs.Length)
				return propDescs[index];
			return null;
		}

		/// <summary>
		/// Multi-valued properties are written by key; OnPropertyChange runs only if the underlying
		/// setProperty returns true. Out-of-range indexes are ignored.
		/// </summary>
		public void setProperty(int index, object key, object oValue)
		{
			if (index >= 0 && index < propDescs.Length)
			{
				bool bSet;
				if (propDescs[index].objProperty.IsMultipleValued())
					bSet			= propDescs[index].objProperty.setProperty(key, oValue);
				else
					bSet			= propDescs[index].objProperty.setProperty(oValue);
				if (bSet)
				{
					bool bRel = false;
					this.OnPropertyChange(index, oValue, ref bRel);
				}
			}
		}

		public int Count
		{
			get	{	return PropertyCount;	}
		}

		public object getProperty(int index, object key)
		{
			// Reads through the indexer so Enabled and Loaded come back as live values.
			clsPropertyDesc propDesc		= this[index];
			if (propDesc != null)
			{
				if (propDesc.objProperty.IsMultipleValued())
					return propDesc.objProperty.getCoreValue(key);
				else
					return propDesc.objProperty.getCoreValue();
			}
			return null;
		}

		/// <summary>
		/// Ignores rawData and acts on the stored core value; a null value does nothing. Any
		/// exception inside is swallowed by the outer catch.
		/// </summary>
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if (index >= 0 && index < PropertyCount)
			{
				try
				{
					object coreValue			= propDescs[index].objProperty.getCoreValue();
					if (coreValue != null)
					{
						int nr;
						switch(index)
						{
							case ID_WaitTime:
								nr = 8;
								// A failed conversion keeps 8, and values below 1 become 1: "abc"
								// gives 8, 0 or -5 give 1, 15 stays 15.
								try {nr = System.Convert.ToInt32(coreValue);} catch{}
								if (nr < 1)
									nr = 1;
								
								watcher.WaitMinutes = nr;
								ScreenSaverSchedule = PropScreenSaver.ToKioskScreenSaver(propDescs[ID_ScreenSaver].objProperty.getCoreValue());
								ScreenSaverSchedule.WaitTime = nr;
								break;

							// A new schedule copies its WaitTime into the WaitTime property
							// through objProperty rather than this.setProperty.
							case ID_ScreenSaver://watch for ScreenSaverSchedule

								ScreenSaverSchedule = coreValue as KioskScreenSaver;
								if (ScreenSaverSchedule != null)
									propDescs[ID_WaitTime].objProperty.setProperty(ScreenSaverSchedule.WaitTime);
								break;

							case ID_Enabled:
								if (clsAppGlobals.RunMode && watcher != null)
								{
									if (clsProperty.ToBool(coreValue))
										SetHook();
									else
										UnsetHook();
									// Stores the actual hook state afterwards, so Enabled reflects
									// whether the hook was really set.
									propDescs[ID_Enabled].objProperty.setProperty(watcher.IsHooked());
								}
								break;
						}
					
						// Only design-time edits mark the object changed.
						if (!clsAppGlobals.RunMode)
							bDirty				= true;
					
					}
				}
				catch{}
			}

		}

		public string GetPropertyName(int index)
		{
			// Bounds come from the English name table, but the returned text is the localized one.
			if (index >= 0 && index < PROPNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
			return "";
		}

		public string GetPropertyDesc(int index)
		{
			if (index >= 0 && index < PROPDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);

			return "";
		}

		public bool Changed
		{
			get	{	return bDirty;	}
			// The setter only takes effect at design time.
			set	{	if (!clsAppGlobals.RunMode) 	bDirty	= value;}
		}

		/// <summary>
		/// Always true for this type.
		/// </summary>
		public bool SingleInstance
		{
			get	{	return true;	}
		}

		#endregion IProperties

		#region Multi-lingual
		static clsUIMessages	objUIType;
		static clsUIMessages	objUIProperty;
		static clsUIMessages	objUIPropertyDesc;

		static clsUIMessages	objUIEvent;
		static clsUIMessages	objUIEventDesc;
		static clsUIMessages	objUIMethod;
		static clsUIMessages	objUIMethodDesc;


		/// <summary>
		/// Every table is keyed by CatID and TYPENAME with its own constant, and gets defaults from
		/// the English tables filled earlier in the static constructor.
		/// </summary>
		static void InitUIRes()
		{
			objUIType						= new clsUIMessages((ushort)2, CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);

			objUIProperty					= new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 100, "Properties");
			objUIPropertyDesc				= new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 300, "Property descriptions");

			ushort i;
			for (i = 0; i < PropertyCount; i++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}

			objUIEvent						= new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc					= new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");
			for (i = 0; i < eventCount; i++)
			{
				objUIEvent.SetDefault(i, EventNames[i]);
				objUIEventDesc.SetDefault(i, EventDescs[i]);
			}

			objUIMethod						= new clsUIMessages(MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc					= new clsUIMessages(MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
			for (i = 0; i < MethodCount; i++)
			{				
				objUIMethod.SetDefault(i, objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
			}
		}

		public IUIText[] GetUITexts()
		{
			// Returns the same seven tables that InitUIRes built.
			return new IUIText[]{objUIType, objUIProperty, objUIPropertyDesc, objUIEvent, objUIEventDesc, objUIMethod, objUIMethodDesc};
		}
		#endregion Multi-lingual

		#region ISerializable Members
		[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.SerializationFormatter)]
		public void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			// All saving is delegated to the shared performer serializer.
			clsPerformerSerializer ser		= new clsPerformerSerializer(this);
			ser.Save(info, context);
		}

		[SecurityPermission(SecurityAction.Demand, Flags=SecurityPermissionFlag.SerializationFormatter)]
		protected ScreenSaver(SerializationInfo info, StreamingContext context) 
		{
			// Init runs first so the descriptors and events exist before the serializer loads
			// values into them.
			Init();

			clsPerformerSerializer ser		= new clsPerformerSerializer(this);
			ser.Load(info, context);
		}
		#endregion

		#region UI Methods
		/// <summary>
		/// Names the DLL that holds this type.
		/// </summary>
		public string DistributionFiles()
		{
			//the file name of the loadable DLL containing this type
			return "ss.dll";
		}
		#endregion
	}
}
