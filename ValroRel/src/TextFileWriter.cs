/*
 * Wraps a file-writing component for the host designer: it exposes properties, methods and events,
 * and writes the Text property to a file one line at a time. The static constructor fills the
 * English name and description tables shared by all instances, then copies them into localizable
 * UI message sets. Each instance holds its own property descriptors, its two events and the open
 * StreamWriter. Actions arrive through DO and are dispatched by method ID. writeLine opens the
 * writer on first use from Filename and Append, while closeFile, OnClosing or a Filename change
 * release it; failures fill the Error and ErrorMessage properties and raise the Error event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.Serialization;

using CyvoLix;
using System.IO;

namespace ValroRel
{
	/// <summary>
	/// Because the class also implements ISerializable, its state is saved and restored through
	/// GetObjectData and the protected constructor, both of which hand the work to
	/// clsPerformerSerializer.
	/// </summary>
	[Serializable()]
	public class TextFileWriter: IPerformer,  Iepid, IProperties, ISerializable, IUIResource
	{
		#region UI resources
		//Version
		const short VERSION = 1;

		//control type
		static string TYPENAME;
		static string sDesc;
		/// <summary>
		/// Icon loaded from the FRMRES resources once for all instances; ImageIcon falls back to it
		/// when no per-instance image has been assigned.
		/// </summary>
		static Image DefImg;

		//Internal designer event
		const int IDE_Open = 100;		//occur when the first time "Opened" property is set to true;
		/// <summary>
		/// Event IDs must stay consecutive from IDE_Open, because EventIDtoIndex subtracts IDE_Open
		/// to get the array slot: 100 maps to 0 and 101 maps to 1.
		/// </summary>
		const int IDE_Error = 101;		//occur when there is an error

		//methods
		const int IDM_SetProp = 0;
		/// <summary>
		/// Method IDs double as indexes into objMethods and into the method UI message slots, so
		/// they must run 0 to MethodCount-1 with no gaps.
		/// </summary>
		const int IDM_WriteLine = 1;		//write the content of the "Text" property
		const int IDM_SetText = 2;
		const int IDM_Close = 3;		
		const int IDM_AssignActs = 4;
		const int MethodCount = 5;

		//properties
		const short ID_Name = 0;
		/// <summary>
		/// Property IDs index propDescs, PROPNames, PROPDescs and the property UI slots alike;
		/// PropertyCount must equal the number of IDs.
		/// </summary>
		const short ID_Filename = 1;		//full path and filename
		const short ID_Opened = 2;
		const short ID_Append = 3;
		const short ID_Text = 4;	
		const short ID_Flush = 5;			//call the streamwriter's flush method or not
		const short ID_Error = 6;
		const short ID_ErrMsg = 7;

		/// <summary>
		/// Sizes EventNames, EventDescs, EPevents and the event UI message sets, and bounds
		/// EventIDtoIndex.
		/// </summary>
		static short eventCount = 2;
		static string[] EventNames;
		static string[] EventDescs;

		/// <summary>
		/// One method table is shared by every instance; getMethod rebinds its owner to the calling
		/// instance each time it hands a method out.
		/// </summary>
		static clsMethod[] objMethods;

		const short PropertyCount = 8;
		static string[] PROPNames;
		static string[] PROPDescs;
        const ushort CatID = 61;

		/// <summary>
		/// Seven localizable message sets, built by InitUIRes and returned in a fixed order by
		/// GetUITexts; the getters below read names and descriptions from these rather than from
		/// the raw string tables.
		/// </summary>
		static clsUIMessages objUIType;
		static clsUIMessages objUIProperty;
		static clsUIMessages objUIPropertyDesc;
		static clsUIMessages objUIEvent;
		static clsUIMessages objUIEventDesc;
		static clsUIMessages objUIMethod;
		static clsUIMessages objUIMethodDesc;
		#endregion

		/// <summary>
		/// A null value means no file is open; writeLine creates the writer lazily on the first
		/// write.
		/// </summary>
		private System.IO.StreamWriter sw = null;

		int nParentID = 0;
		Image instImg = null;
		int nID = 0;
		/// <summary>
		/// Slots are event ID minus IDE_Open; initEvents fills them with eOpen and eError.
		/// </summary>
		IEvent[] EPevents = new IEvent[eventCount];
		clsEPEvent eOpen = new clsEPEvent(IDE_Open);
		clsEPEvent eError = new clsEPEvent(IDE_Error);
		IEPUIDesigner grpOwner = null;
		/// <summary>
		/// Dirty flag behind Changed; it only changes in design mode.
		/// </summary>
		bool bDirty = false;
		clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];

		/// <summary>
		/// Order matters: the names and method tables must be filled before InitUIRes copies them
		/// in as default UI texts.
		/// </summary>
		static TextFileWriter()
		{
			ResourceManager resources = new ResourceManager(typeof(FRMRES));
			DefImg = (Image)(resources.GetObject("picWriter.Image"));
			TYPENAME = "Text File Writer";
			sDesc = "A utility object to write text file.";
			EventNames = new string[eventCount];
			EventDescs = new string[eventCount];
			objMethods = new clsMethod[MethodCount];
			PROPNames = new string[PropertyCount];
			PROPDescs = new string[PropertyCount];
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}

		public TextFileWriter()
		{
			Init();
		}

		/// <summary>
		/// Shared by the public constructor and the deserialization constructor, so property
		/// descriptors and events exist before serializer.Load writes into them.
		/// </summary>
		private void Init()
		{
			initPropertyTypes();
			initEvents();
		}

		/// <summary>
		/// Defines the two events and five methods. SetProp's first parameter is a property picker
		/// limited to this owner's editable properties, and AssignActions' first parameter is an
		/// event picker that defaults to IDE_Open.
		/// </summary>
		static void initMethodEventNames()
		{
			EventNames[0] = "Open";
			EventDescs[0] = "Occurs when the first time the file is being accessed.";

			EventNames[1] = "Error";
			EventDescs[1] = "Occurs when there is an error when accessing the file. ErrorMessage property contains detailed message for the error.";

			objMethods[0] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
			objMethods[0].setParamDesc(0, "Property", "The property to change");
			clsPropPerformerPropDesc propParam = new clsPropPerformerPropDesc();
			propParam.bRestrictToOwner = true;
			propParam.nAttributes = clsPropertyDesc.FLAG_PERFORMER_EDITABLE | clsPropertyDesc.FLAG_PROP_EDITABLE;
			propParam.bAllowInPlaceEdit = false;
			objMethods[0].setParameterType(0, propParam);
			objMethods[0].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[0].setParameterType(1, new clsPropertyDesc());

			// WriteLine takes no parameters; it writes whatever the Text property holds at call
			// time.
			objMethods[1] = new clsMethod("WriteLine", "Write Text property to the file as a new line.", IDM_WriteLine, 0);
			objMethods[2] = new clsMethod("SetText", "Set Text property to the text to be written as a new line.", IDM_SetText, 1);
			objMethods[2].setParamDesc(0, "Text", "The text to be written.");
			objMethods[2].setParameterType(0, new clsPropertyDesc(ID_Text, false, ""));
			objMethods[3] = new clsMethod("Close", "Close the file and finish the writing to it. When your application finishes writing a file, call this method to release resources and unlock the file.", IDM_Close, 0);
			//assign actions to events (i.e. Open)
			objMethods[4] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
			objMethods[4].setParamDesc(0, "Event", "The event to assign the actions to.");
			clsEventID evID = new clsEventID();
			clsPerformer performer = new clsPerformer();
			performer.ControlID = 0;
			performer.PageID = 0;
			evID.EventID = IDE_Open;
			evID.EventOwner = performer;
			clsPropEventDesc eventParam = new clsPropEventDesc(0, false, evID);
			eventParam.bWritableEvent = false;
			objMethods[4].setParameterType(0, eventParam);
			objMethods[4].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
			objMethods[4].setParameterType(1, new clsPropActionsDesc(1, false, null));
		}

		/// <summary>
		/// Example: 101 gives 1; 102 gives 2, which is not below eventCount, so it returns -1; 99
		/// gives -1.
		/// </summary>
		public static int EventIDtoIndex(int ID)
		{
			int index = ID - IDE_Open;
			if (index < 0 || index >= eventCount)
				index = -1;
			return index;
		}

		private void initEvents()
		{
			EPevents[IDE_Open - IDE_Open] = eOpen;
			EPevents[IDE_Error - IDE_Open] = eError;
		}

		/// <summary>
		/// Assign a new event object to the specified index
		/// </summary>
		/// <param name="index">This index of the event</param>
		/// <param name="ev">An IEvent object</param>
		public void SetEventObject(int index, IEvent ev)
		{
			EPevents[index] = ev;
		}

		#region IPerformer Members

		/// <summary>
		/// The version of this control. Used for serialization/deserialization.
		/// </summary>
		public short Version
		{
			get {return VERSION;}
		}

		/// <summary>
		/// Change the language of properties, methods, events and displayed strings.
		/// </summary>
		public void OnLanguageChange()
		{
		}

		/// <summary>
		/// Set the Name property to the instance name.
		/// </summary>
		public void setDefault()
		{
			// Copies the instance name into the Name property, so a new object starts with its
			// instance name.
			string sDefaultName = ((Iepid)this).InstanceName;
			propDescs[ID_Name].objProperty.setProperty(sDefaultName);
		}

		/// <summary>
		/// Standard ISerializable implementation.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
            // Saving is done entirely by clsPerformerSerializer, which also loads the state in the
            // protected constructor.
            clsPerformerSerializer serializer = new clsPerformerSerializer(this);
            serializer.Save(info, context);
		}

		public int ParentID
		{
			get{ return nParentID;}
			set{nParentID = value;}
		}

		#region IDeserialize Members
		/// <summary>
		/// When deserialization is completed
		/// </summary>
		public void OnDeserialize()
		{
			// Replays a change notification for every property except Name (index 0), so a
			// restored Filename goes through the same closeFile path as an edit; exceptions are
			// swallowed so a bad value cannot abort loading.
			try
			{
				bool bReload = false;
				for (int i=1; i<PropertyCount; i++)
					((IProperties)this).OnPropertyChange(i, null, ref bReload);

			}
			catch
			{
			}
		}
		#endregion

		#region Runtime data
		public void setRunData(string dataName, object data)
		{
		}

		public object getRunData(string dataName)
		{
			return null;
		}
		#endregion

		/// <summary>
		/// Notify this object that the program is changing to run mode or design mode
		/// </summary>
		/// <param name="bRun">true = run mode, false = design mode</param>
		public void OnModeChange(bool bRun)
		{
		}

		/// <summary>
		/// Notify this object that the form is closing
		/// </summary>
		public void OnClosing()
		{
			// Releases the writer silently: unlike closeFile, a failing Close sets neither Error
			// nor ErrorMessage and raises no event, but Opened is still reset.
			if (sw != null)
			{
				try
				{
					sw.Close();
				}
				catch
				{
				}
				sw = null;
				propDescs[ID_Opened].objProperty.setProperty(false);
			}
		}

		#region IEPUIDesigner Members

		public void OnRebindData()
		{
		}

		public IEPUIDesigner GroupOwner
		{
			get
			{
				return grpOwner;
			}
			set
			{
				grpOwner = value;
			}
		}
		#endregion

		#endregion

		#region IPerformer Members

		public int getMethodCount()
		{
			return MethodCount;
		}

		/// <summary>
		/// Binds the shared method and each parameter type to this instance, then refreshes the
		/// display name and description from the localized method texts at the same index;
		/// out-of-range indexes return null.
		/// </summary>
		public clsMethod getMethod(int index)
		{
			if (index >=0 && index < MethodCount)
			{
				objMethods[index].owner = this;
				for (int i=0; i<objMethods[index].ParamCount; i++)
					objMethods[index].getParameterType(i).SetOwner(this);
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort) index), clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort) index));
				return objMethods[index];
			}
			return null;
		}

		public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.Retry;
		}

		public void OnSetMethodParameter(clsMethod Method)
		{
		}

		/// <summary>
		/// Dispatches on nMethodID; any exception thrown here goes to clsAppGlobals.NotifyException
		/// instead of setting the Error property.
		/// </summary>
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			try
			{
				switch (objAction.nMethodID)
				{
					case IDM_SetProp:		//set property
						// Parameter 0 carries the chosen property; its AdditionalID serves both as
						// the key for multi-valued properties and for reading the matching value
						// from parameter 1.
						clsPropPerformerProp oProp = objAction.methodParams[0] as clsPropPerformerProp;
						clsPerformerProp ControlProp = objAction.methodParams[0].getValue() as clsPerformerProp;
						if (ControlProp != null && oProp != null)
						{
							((IProperties)this).setProperty(ControlProp.PropertyID, ControlProp.AdditionalID, objAction.methodParams[1].getCoreValue(ControlProp.AdditionalID));
						}
						break;
					case IDM_WriteLine:
						writeLine();
						break;
					case IDM_SetText:
						// Only stores the text; nothing reaches the file until WriteLine runs.
						propDescs[ID_Text].objProperty.setProperty(clsProperty.ToString(objAction.methodParams[0].getCoreValue()));
						break;
					case IDM_Close:
						closeFile();
						break;
						//assign actions to events (i.e. Opening)
					case IDM_AssignActs:
					{
						// Links a stored action list to one of this object's events: the event ID
						// comes from parameter 0, the actions from parameter 1, and the task is
						// loaded through the global handler. Nothing happens if that handler is
						// unset or the event ID is unknown.
						clsEventID evID = objAction.methodParams[0].getCoreValue() as clsEventID;
						if (evID != null)
						{
							clsPerformerActions actions = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
							if (actions != null)
							{
								IEvent theEvent = ((IPerformer)this).getEventByID(evID.EventID);
								if (theEvent != null && clsAppGlobals.OnLoadEventHandler != null)
								{
									clsTask task = clsAppGlobals.OnLoadEventHandler(!actions.bIsTask, actions.ActionID);
									theEvent.getBaseEvent().setTask(task);
								}
							}
						}
						break;
					}
				}
			}
			catch (Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}

		}

		public int getEventCount()
		{
			return eventCount;
		}

		public IEvent getEventByIndex(int Index)
		{
			if (Index >= 0 && Index < EPevents.Length)
				return EPevents[Index];
			return null;
		}

		/// <summary>
		/// Converts the ID to a slot first, so unknown IDs return null instead of throwing.
		/// </summary>
		public IEvent getEventByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if (index >= 0 && index < EPevents.Length)
				return EPevents[index];
			return null;
		}

		/// <summary>
		/// Returns the localized event name, or an empty string for an unknown ID.
		/// </summary>
		public string getEventNameByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if (index >= 0 && index < EventNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort) index);
			return "";
		}

		public string getEventDescByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if (index >= 0 && index < EventDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort) index);
			else
				return "";
		}
		#endregion

		#region Iepid Members

		public string StaticTypeName
		{
			get
			{
				// Slot 0 of objUIType holds the type name and slot 1 the
				// description, matching the SetDefault calls in InitUIRes.
				return clsAppGlobals.objUIText.GetText(objUIType, 0);
			}
			set
			{
				TYPENAME = value;
			}
		}

		public string StaticCategory
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 8);
			}
		}

		public string StaticParentCategory
		{
			get
			{
				return "";
			}
		}

		public string StaticDescription
		{
			get
			{
				// Reads slot 1 of objUIType, which holds the description.
				return clsAppGlobals.objUIText.GetText(objUIType, 1);
			}
			set
			{
				sDesc = value;
			}
		}

		/// <summary>
		/// A per-instance image wins; assigning null restores the shared default icon.
		/// </summary>
		public System.Drawing.Image ImageIcon
		{
			get
			{
				if (instImg != null)
					return instImg;
				return DefImg;
			}
			set
			{
				instImg = value;
			}
		}

		/// <summary>
		/// A null Name value reads as an empty string; setting it marks the object as changed in
		/// design mode.
		/// </summary>
		public string InstanceName
		{
			get
			{
				object oName = propDescs[ID_Name].objProperty.getCoreValue();
				if (oName == null)
					return "";
				return oName.ToString();
			}
			set
			{
				propDescs[ID_Name].objProperty.setProperty(value);
				((IProperties)this).Changed = true;
			}
		}

		public int ID
		{
			get
			{
				return nID;
			}
			set
			{
				nID = value;
			}
		}
		#endregion


		#region IProperties Members

		/// <summary>
		/// English defaults only; users see the localized texts from objUIProperty and
		/// objUIPropertyDesc, which are seeded from these tables.
		/// </summary>
		static void initPropertyNames()
		{
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "The name";
			PROPNames[ID_Filename] = "Filename";
			PROPDescs[ID_Filename] = "The full file path and name.";
			PROPNames[ID_Opened] = "Opened";
			PROPDescs[ID_Opened] = "Indicates if the file is opened for writing.";
			PROPNames[ID_Append] = "Append";
			PROPDescs[ID_Append] = "Set it to True to append text to the end of the file. Set it to False to overwrite existing file.";
			PROPNames[ID_Text] = "Text";
			PROPDescs[ID_Text] = "This is the text to be written to the file as a new line by WriteLine method.";
			PROPNames[ID_Flush] = "Flush";
			PROPDescs[ID_Flush] = "Set it to True to write text to the file immediately. Set it to False to allow buffering for improving performance.";
			PROPNames[ID_Error] = "Error";
			PROPDescs[ID_Error] = "Indicates if the last operation failed or not.";
			PROPNames[ID_ErrMsg] = "ErrorMessage";
			PROPDescs[ID_ErrMsg] = "If the last operation failed, this property contains the error message.";
		}

		/// <summary>
		/// Opened, Error and ErrorMessage are read-only at both design time and run time, so only
		/// writeLine and closeFile update them. Filename is a file descriptor set up for saving
		/// rather than opening.
		/// </summary>
		private void initPropertyTypes()
		{
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "");
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = clsPropertyDesc.FLAG_TEXTONLY | clsPropertyDesc.FLAG_BROWSABLE;
			propDescs[ID_Filename] = new clsPropFileDesc(ID_Filename, false, "");
			((clsPropFileDesc) propDescs[ID_Filename]).bForSave = true;
			((clsPropFileDesc) propDescs[ID_Filename]).bReadOnly = false;
			((clsPropFileDesc) propDescs[ID_Filename]).bDynamicReadOnly = false;
			propDescs[ID_Opened] = new clsPropBoolDesc(ID_Opened, false, false);
			propDescs[ID_Opened].bReadOnly = true;
			propDescs[ID_Opened].bRuntimeReadOnly = true;
			propDescs[ID_Append] = new clsPropBoolDesc(ID_Append, false, false);
			propDescs[ID_Text] = new clsPropertyDesc(ID_Text, false, "");
			propDescs[ID_Flush] = new clsPropBoolDesc(ID_Flush, false, false);
			propDescs[ID_Error] = new clsPropBoolDesc(ID_Error, false, false);
			propDescs[ID_Error].bReadOnly = true;
			propDescs[ID_Error].bRuntimeReadOnly = true;
			propDescs[ID_ErrMsg] = new clsPropertyDesc(ID_ErrMsg, false, "");
			propDescs[ID_ErrMsg].bReadOnly = true;
			propDescs[ID_ErrMsg].bRuntimeReadOnly = true;

			clsProperty.AssignOwner(this);
		}


		public int Count
		{
			get
			{
                	return PropertyCount;
			}
		}

		public string GetPropertyName(int index)
		{
			if (index >= 0 && index < PROPNames.Length)
			    return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort) index);
			return "";
		}

		public string GetPropertyDesc(int index)
		{
			if (index >= 0 && index < PROPDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort) index);
			else
				return "";
		}

		public clsPropertyDesc this[int index]
		{
			get
			{
				clsPropertyDesc ret = null;
				if (index >=0 && index < propDescs.Length)
					ret = propDescs[index];
				return ret;
			}
		}

		public clsPropertyDesc GetDescObject(int index)
		{
			if (propDescs != null && index >= 0 && index < propDescs.Length)
				return propDescs[index];
			return null;
		}

		/// <summary>
		/// Changing Filename closes any open writer, so the next WriteLine opens the new path.
		/// Append is not handled here, so a change to it only takes effect the next time the file
		/// is opened.
		/// </summary>
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if (index >= 0 && index < PropertyCount)
			{
				try
				{
					switch (index)
					{
						case ID_Filename:
							closeFile();
							break;
						default:
							break;
					}

					Changed = true;
				}
				catch
				{
				}
			}
		}
        #region IEPUIDesigner Members

        /// <summary>
        /// Writes are ignored in run mode, so runtime edits never mark the design as dirty.
        /// </summary>
        public bool Changed
		{
			get
			{
				return bDirty;
			}
			set
			{
				if (!clsAppGlobals.RunMode)
					bDirty = value;
			}
		}
		#endregion


		/// <summary>
		/// Multi-valued properties are set by key. The change handler runs only when the property
		/// reports a real change, so setting the same Filename again leaves the open file alone.
		/// </summary>
		public void setProperty(int index, object key, object oValue)
		{
			if (index >= 0 && index < propDescs.Length)
			{
				bool bChanged;
				if (propDescs[index].objProperty.IsMultipleValued())
					bChanged = propDescs[index].objProperty.setProperty(key, oValue);
				else
					bChanged = propDescs[index].objProperty.setProperty(oValue);
				if (bChanged)
				{
					bool bReload=false;
					((IProperties)this).OnPropertyChange(index, oValue, ref bReload);
				}
			}
		}

		/// <summary>
		/// Goes through the indexer, so an out-of-range index returns null instead of throwing.
		/// </summary>
		public object getProperty(int index, object key)
		{
			clsPropertyDesc PropDesc = (this as IProperties)[index];
			if (PropDesc != null)
			{
                if (PropDesc.objProperty.IsMultipleValued())
                    return PropDesc.objProperty.getCoreValue(key);
                else
                    return PropDesc.objProperty.getCoreValue();
			}
			return null;
		}

		#endregion

		/// <summary>
		/// Runs Init before loading so the serializer finds the property descriptors and events
		/// already in place.
		/// </summary>
		protected TextFileWriter(SerializationInfo info, StreamingContext context)
		{
			Init();

            clsPerformerSerializer serializer = new clsPerformerSerializer(this);
            serializer.Load(info, context);
		}

		/// <summary>
		/// Clears Error and ErrorMessage first, so a successful close leaves no earlier failure
		/// showing. Even when Close throws, the writer is dropped and Opened is reset, so the next
		/// WriteLine reopens the file.
		/// </summary>
		private void closeFile()
		{
			propDescs[ID_Error].objProperty.setProperty(false);
			propDescs[ID_ErrMsg].objProperty.setProperty("");
			if (sw != null)
			{
				try
				{
					sw.Close();
				}
				catch (Exception ex)
				{
					propDescs[ID_Error].objProperty.setProperty(true);
					propDescs[ID_ErrMsg].objProperty.setProperty(ex.Message);
					eError.epHandler(this, new EventArgs());
				}
				sw = null;
				propDescs[ID_Opened].objProperty.setProperty(false);
			}
		}

		/// <summary>
		/// Opens the file on demand, writes Text, and optionally flushes. With an empty Filename
		/// nothing is opened or written and Error stays false. Example: with Append false, the
		/// first WriteLine truncates the file and later calls add lines until it is closed.
		/// </summary>
		private void writeLine()
		{
			propDescs[ID_Error].objProperty.setProperty(false);
			propDescs[ID_ErrMsg].objProperty.setProperty("");
			if (sw == null)
			{
				string sPath = clsProperty.ToString(propDescs[ID_Filename].objProperty.getCoreValue());
				if (sPath.Length > 0)
				{
					// Resolves the stored value to an actual path before it is opened.
					sPath = clsPropFile.GetFilePath(sPath);
					try
					{
						bool append = clsProperty.ToBool(propDescs[ID_Append].objProperty.getCoreValue());
						sw = new System.IO.StreamWriter(sPath, append);
						// Opened is set before the Open event fires, so handlers already see it as
						// true.
						propDescs[ID_Opened].objProperty.setProperty(true);
						eOpen.epHandler(this, new EventArgs());	//notify event
					}
					catch (Exception ex)
					{
						// Leaves the writer null so the next WriteLine tries to open the file
						// again.
						sw = null;
						propDescs[ID_Error].objProperty.setProperty(true);
						propDescs[ID_ErrMsg].objProperty.setProperty(ex.Message);
						eError.epHandler(this, new EventArgs());
					}
				}
			}
			if (sw != null)
			{
				try
				{
					string sLine = clsProperty.ToString(propDescs[ID_Text].objProperty.getCoreValue());
					sw.WriteLine(sLine);
				}
				catch (Exception ex)
				{
					propDescs[ID_Error].objProperty.setProperty(true);
					propDescs[ID_ErrMsg].objProperty.setProperty(ex.Message);
					eError.epHandler(this, new EventArgs());
				}
				// Flush is attempted even when the write failed. With Flush false, lines stay
				// buffered until the stream is flushed or closed.
				if (clsProperty.ToBool(propDescs[ID_Flush].objProperty.getCoreValue()))
				{
					try
					{
						sw.Flush();
					}
					catch (Exception ex)
					{
						propDescs[ID_Error].objProperty.setProperty(true);
						propDescs[ID_ErrMsg].objProperty.setProperty(ex.Message);
						eError.epHandler(this, new EventArgs());
					}
				}
			}
		}

		#region IUIResource Members

		/// <summary>
		/// Builds each message set with its own starting number and seeds every slot with the
		/// English defaults, so slot i of a set matches ID i in the tables above.
		/// </summary>
		static void InitUIRes()
		{
			objUIType = new clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);

			objUIProperty = new clsUIMessages(PropertyCount, CatID, TYPENAME, 100, "Properties");
			objUIPropertyDesc = new clsUIMessages(PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
			for (ushort i=0; i<PropertyCount; i++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}

			objUIEvent = new clsUIMessages((ushort) eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new clsUIMessages((ushort) eventCount, CatID, TYPENAME, 800, "Event descriptions");
			for (ushort i=0; i<eventCount; i++)
			{
				objUIEvent.SetDefault(i, EventNames[i]);
				objUIEventDesc.SetDefault(i, EventDescs[i]);
			}

			objUIMethod = new clsUIMessages(MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new clsUIMessages(MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
			for (ushort i=0; i<MethodCount; i++)
			{
				objUIMethod.SetDefault(i, objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
			}
		}
		/// <summary>
		/// Returns the seven message sets in the same order on every call: type, properties,
		/// property descriptions, events, event descriptions, methods, method descriptions.
		/// </summary>
		public IUIText[] GetUITexts()
		{
			IUIText[] texts = new IUIText[7];
			texts[0] = objUIType;
			texts[1] = objUIProperty;
			texts[2] = objUIPropertyDesc;
			texts[3] = objUIEvent;
			texts[4] = objUIEventDesc;
			texts[5] = objUIMethod;
			texts[6] = objUIMethodDesc;

			return texts;
		}

		public string DistributionFiles()
		{
		    return "";
		}

		#endregion

	}
}
