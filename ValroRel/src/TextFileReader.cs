using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Runtime.Serialization;
using CyvoLix;

namespace ValroRel
{
	/// <summary>
	/// Reads a text file line by line or as a whole.
	/// </summary>
	/// 
	[Serializable()]
	public class TextFileReader : IPerformer, Iepid, IProperties, ISerializable, IUIResource
	{
		/// <summary>
		/// Reader kept open between ReadLine calls; null means no file is open, and the next read
		/// opens the file again from the beginning.
		/// </summary>
		private StreamReader sr = null;

		static TextFileReader()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			DefImg = (System.Drawing.Image)(resources.GetObject("picReader.Image"));
			EventNames = new string[eventCount];
			EventDescs = new string[eventCount];
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}

		public TextFileReader()
		{
			Init();
		}

		private void Init()
		{
			initPropertyTypes();
			initEvents();
		}

		const short VERSION = 1;

		/// <summary>
		/// Event IDs must stay consecutive from IDE_Open, because EventIDtoIndex maps them to slots
		/// by subtracting IDE_Open.
		/// </summary>
		const int IDE_Open	= 100;			// ID for open event
		const int IDE_EOF	= 101;			// ID for end of file event
		const int IDE_Error = 102;			// ID for error event

		// Method ID's
		const int IDM_SetProp			= 0;
		/// <summary>
		/// Method IDs double as indexes into objMethods and the method UI text tables, so they must
		/// run 0..MethodCount-1 without gaps.
		/// </summary>
		const int IDM_ReadLine			= 1;
		const int IDM_Close				= 2;
		const int IDM_AssignActs		= 3;
		const int IDM_ReadAll			= 4;
		const int MethodCount			= 5;

		// Property ID's
		const short ID_Name				= 0;		// Short form of property ID
		/// <summary>
		/// Property IDs double as indexes into propDescs, PROPNames and PROPDescs, so they must run
		/// 0..PropertyCount-1 without gaps.
		/// </summary>
		const short ID_Filename			= 1;		// Short form of property ID
		const short ID_Opened			= 2;		// Short form of property ID
		const short ID_EOF				= 3;		// Short form of property ID 
		const short ID_Text				= 4;		// Short form of property ID 
		const short ID_AppendLFCR		= 5;		// Short form of property ID 
		const short ID_Size				= 6;		// Short form of property ID 
		const short ID_Error			= 7;		// Short form of property ID 
		const short ID_ErrMsg			= 8;		// Short form of property ID 
		const short PropertyCount		= 9;		// last property count

		const ushort CatID				= 60;
												
										
		static string TYPENAME	= "Text File Reader";		// static string name
		static string sDesc		= "A utility object to read text file.";	// static description

		static System.Drawing.Image DefImg;					// static image icon

		private System.Drawing.Image instImg = null;			// instance image icon

		/// <summary>
		/// Must match the number of IDE_ constants and the slots filled in initEvents.
		/// </summary>
		static short eventCount = 3; // How many scripting events this application provides to others in this task

		int nParentID = 0;
		int nID;

		/// <summary>
		/// Slot order must follow the event IDs: slot 0 is Open, 1 is EndOfFile, 2 is Error.
		/// </summary>
		private IEvent[] EPevents = new IEvent[eventCount];
		private clsEPEvent eOpen = new clsEPEvent(IDE_Open);
		private clsEPEvent eEOF = new clsEPEvent(IDE_EOF);
		private clsEPEvent eError = new clsEPEvent(IDE_Error);

		static string[] EventNames;
		static string[] EventDescs;

		private IEPUIDesigner grpOwner = null;

		/// <summary>
		/// Shared by all instances; getMethod sets the owner to the calling instance each time.
		/// </summary>
		static private clsMethod[] objMethods = new clsMethod[MethodCount];

		private bool bDirty			= false;		// changed flag

		//
		// Property stuff follows
		//

		static string[] PROPNames = new string[PropertyCount];
		static string[] PROPDescs = new string[PropertyCount];

		private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];

		static clsUIMessages objUIType = null;
		static clsUIMessages objUIProperty = null;
		static clsUIMessages objUIPropertyDesc = null;
		static clsUIMessages objUIEvent = null;
		static clsUIMessages objUIEventDesc = null;
		static clsUIMessages objUIMethod = null;
		static clsUIMessages objUIMethodDesc = null;

		static private void initMethodEventNames()
		{
			EventNames[0] = "Open";
			EventDescs[0] = "Occurs when the first time the file is being read.";

			EventNames[1] = "EndOfFile";
			// ReadLine reopens the file once it is closed at end of file, so reading starts over
			// unless the handler stops the loop.
			EventDescs[1] = "Occurs when the ReadLine method hits the end of file. The Text property will be empty when this event occurs. If you call ReadLine again after this event, it read from the beginning of the file again. To prevent this from happening, you must catch this event to stop the reading.";

			EventNames[2] = "Error";
			EventDescs[2] = "Occurs when there is an error when accessing the file. ErrorMessage property contains detailed message for the error.";

			objMethods[0] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
			// init parameters for SetProp method
			// init property descriptor which specifies the range of values acceptable for the property
			objMethods[0].setParamDesc(0, "Property", "The property to change");
			clsPropPerformerPropDesc propPropDesc = new clsPropPerformerPropDesc();
			// The property picker for SetProp is limited to this object's own properties.
			propPropDesc.bRestrictToOwner = true;
			propPropDesc.nAttributes = (byte)clsPropertyDesc.Attributes.hidden; // 0 - visible, 1 - read-only, 2 - hidden, 3 - blocked
			propPropDesc.bAllowInPlaceEdit = false;
			objMethods[0].setParameterType(0, propPropDesc); 

			// init value descriptor
			objMethods[0].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[0].setParameterType(1, new clsPropertyDesc());

			objMethods[1] = new clsMethod("ReadLine", "Read a new line from the file. The line read is saved in Text property.", IDM_ReadLine, 0);
			
			objMethods[2] = new clsMethod("Close", "Close the file being read. When your application finishes reading a file, call this method to release resources and unlock the file.", IDM_Close, 0);
			
			objMethods[3] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
			// init parameters for AssignActions method
			// init property descriptor which specifies the range of values acceptable for the property
			objMethods[3].setParamDesc(0, "Event", "The event to assign the actions to.");
			clsEventID evt = new clsEventID();
			clsPerformer pfm = new clsPerformer();
			pfm.ControlID = 0;
			pfm.PageID = 0;
			evt.EventID = IDE_Open;
			evt.EventOwner = pfm;
			clsPropEventDesc propEvtDesc = new clsPropEventDesc(0, false, evt);
			propEvtDesc.bWritableEvent = false;
			objMethods[3].setParameterType(0, propEvtDesc);

			// init value descriptor
			objMethods[3].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
			objMethods[3].setParameterType(1, new clsPropActionsDesc(1, false, null));

			objMethods[4] = new clsMethod("ReadAll", "Read all the contents of the file into the Text property.", IDM_ReadAll, 0);
		}

		/// <summary>
		/// Maps an event ID to its slot in EPevents, for example 100 to 0 and 102 to 2; 99 or 103
		/// gives -1.
		/// </summary>
		static public int EventIDtoIndex(int ID)
		{
			int nIndex = ID - IDE_Open;
			if (nIndex < 0 || nIndex >= eventCount)
				nIndex = -1;
			return nIndex;
		}

		private void initEvents()
		{
			EPevents[0] = eOpen;
			EPevents[1] = eEOF;
			EPevents[2] = eError;
		}

		/// <summary>
		/// The index is not range-checked; valid values are 0 to eventCount-1.
		/// </summary>
		public void SetEventObject(int index, IEvent ev)
		{
			EPevents[index] = ev;
		}

		public short Version
		{
			get
			{
				return VERSION;
			}
		}

		/*
		 * Object handling
		 */
		public int ParentID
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

		public void OnLanguageChange()
		{
		}

		public void setDefault()
		{
			//############## customize from here ###################
			// set default property values here

			string strName = InstanceName;

			propDescs[ID_Name].objProperty.setProperty(strName);

			//############## customize to here ###################
		}

		/// <summary>
		/// Replays OnPropertyChange for every property except Name, so derived state such as
		/// FileSize is rebuilt from the loaded Filename.
		/// </summary>
		public void OnDeserialize()
		{
			try 
			{
				bool dummy = false;

				//############## customize from here ###################
				// implement functionality here

				// call OnPropertyChange for all properties to 
				// perform special init functions based on the settings of other properties
				int i;
				// Starts at 1 to skip ID_Name, which has no handling in OnPropertyChange.
				for (i = 1; i < PropertyCount; i++)
				{
					((IProperties)this).OnPropertyChange(i, null, ref dummy);
				}
				//############## customize to here ###################
			} catch {}
		}

		public void setRunData(string dataName, object data)
		{
			//############## customize if necessary ###################
			//############## customize to here ###################
		}

		public object getRunData(string dataName)
		{
			//############## customize if necessary ###################
			//############## customize to here ###################
			return null;
		}

		public void OnModeChange(bool bRun)
		{
		}

		/// <summary>
		/// Releases the file lock when the host closes; failures are ignored so closing cannot be
		/// stopped.
		/// </summary>
		public void OnClosing()
		{
			if (sr != null)
			{
				try
				{
					sr.Close();
					sr = null;
					propDescs[ID_Opened].objProperty.setProperty(false);
				} catch {}
			}
		}

		public void OnRebindData()
		{
			//############## customize from here ###################
			// reconfigure itself based on the new change
				
			//############## customize to here ###################
		}

		/*
		 * Implements IPerformer
		 */
		public IEPUIDesigner GroupOwner
		{
			get { return grpOwner; }
			set { grpOwner = value; }
		}

		public int getMethodCount()
		{
			return MethodCount;
		}

		/// <summary>
		/// Returns the shared static method object after binding it and its parameter types to this
		/// instance and refreshing its localized name and description.
		/// </summary>
		public clsMethod getMethod(int index)
		{
			if (index >= 0 && index < MethodCount)
			{
				objMethods[index].owner = this;
				int i;
				for (i=0; i < objMethods[index].ParamCount; i++)
					objMethods[index].getParameterType(i).SetOwner(this);
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index),
					clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
				return objMethods[index];
			}
			return null;
		}

		public System.Windows.Forms.DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			// use default
			return System.Windows.Forms.DialogResult.Retry;
		}

		public void OnSetMethodParameter(clsMethod Method)
		{
			//############## customize if necessary ###################
			//############## customize to here ###################
		}

		// perform action
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			try
			{
				switch(objAction.nMethodID)
				{
				case IDM_SetProp:
					{
						//############## customize from here ###################
						clsPropPerformerProp pElem = objAction.methodParams[0] as clsPropPerformerProp;
						// Both parameter forms must be present, or the call is ignored.
						clsPerformerProp pProp = objAction.methodParams[0].getValue() as clsPerformerProp;
						if (pProp != null && pElem != null)
						{
							((IProperties)this).setProperty(pProp.PropertyID, pProp.AdditionalID, objAction.methodParams[1].getCoreValue(pProp.AdditionalID));
						}
						//############## customize to here ###################
					}
					break;
				case IDM_ReadLine:
					{
						//############## customize from here ###################
						readLine();
						//############## customize to here ###################
					}
					break;
				case IDM_Close:
					{
						//############## customize from here ###################
						if (sr != null)
						{
							try 
							{
								sr.Close();
								sr = null;
								propDescs[ID_Opened].objProperty.setProperty(false);
							} catch (System.Exception ex)
							{
								propDescs[ID_Error].objProperty.setProperty(true);
								propDescs[ID_ErrMsg].objProperty.setProperty(ex.Message);
								eError.epHandler(this, new System.EventArgs());
							}
						}
						//############## customize to here ###################
					}
					break;
				case IDM_AssignActs:
					{
						//############## customize from here ###################
						// assgin actions
						clsEventID evtID = objAction.methodParams[0].getCoreValue() as clsEventID;
						if (evtID != null)
						{
							clsPerformerActions objTskAct = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
							if (objTskAct != null)
							{
								// Binding happens only when the event ID is known and the host has
								// supplied a loader; otherwise the call is a silent no-op.
								IEvent ev = ((IPerformer)this).getEventByID(evtID.EventID);
								if (ev != null && clsAppGlobals.OnLoadEventHandler != null)
								{
									// The loader receives the inverted flag: true when the
									// assigned item is not a task.
									clsTask tsk = clsAppGlobals.OnLoadEventHandler(!objTskAct.bIsTask, objTskAct.ActionID);
									ev.getBaseEvent().setTask(tsk);
								}
							}
						}
						//############## customize to here ###################
					}
					break;
				case IDM_ReadAll:
					{
						//############## customize from here ###################
						readAll();
						//############## customize to here ###################
					}
					break;
				}
			}
			catch (System.Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex); // notify user of exception
			}
		}

		public int getEventCount()
		{
			return eventCount;
		}

		public IEvent getEventByIndex(int Index)
		{
			if (Index >= 0 && Index < EPevents.Length )
				return EPevents[Index] as IEvent;
			return null;
		}

		public IEvent getEventByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if (index >= 0 && index < EPevents.Length )
				return EPevents[index] as IEvent;
			return null;
		}

		public string getEventNameByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if (index >= 0 && index < EventNames.Length )
				return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)index);
			return "";
		}

		public string getEventDescByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if (index >= 0 && index < EventDescs.Length )
				return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)index);
			return "";
		}

		// static method that returns some info about this object
		// returns object type name
		public string StaticTypeName 
		{
			get
			{ 
				//############## customize from here ###################
				// return type name here

				return clsAppGlobals.objUIText.GetText(objUIType,0);
				//############## customize to here ###################
			}
			set
			{
				TYPENAME = value;
			}
		}
		// returns category name
		public string StaticCategory
		{
			get
			{ 
				//############## customize from here ###################
				// return category name here

				return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes,8);
				//############## customize to here ###################
			}
		}

		// returns parent category name
		public string StaticParentCategory
		{
			get
			{ 
				//############## customize from here ###################
				// return parent category name here 

				return "";
				//############## customize to here ###################
			}
		}

		// returns object description
		public string StaticDescription
		{
			get 
			{
				//############## customize from here ###################
				// return object description here
				return clsAppGlobals.objUIText.GetText(objUIType,1);
				
				//############## customize to here ###################
			}
			set
			{
				sDesc = value;
			}
		}

		// returns object image icon
		public System.Drawing.Image ImageIcon
		{
			get
			{ 
				//############## customize from here ###################
				// return object image here
				if (instImg != null)
					return instImg;
				return DefImg;
				//############## customize to here ###################
			}
			set { instImg = value; }
		}

		// returns object instance name
		public string InstanceName
		{
			get
			{ 
				//############## customize from here ###################
				// return instance name here
				object name = propDescs[ID_Name].objProperty.getCoreValue(); 
				if (name == null)
					return "";
				else
					return name.ToString();
				//############## customize to here ###################
			}
			set
			{
				//############## customize from here ###################
				// set instance name here
				propDescs[ID_Name].objProperty.setProperty(value);
				((IProperties)this).Changed = true;
				//############## customize to here ###################
			}
		}

		// returns object unique integer ID
		public int ID
		{
			get
			{ 
				//############## customize from here ###################
				// return object ID here
				return nID;
				//############## customize to here ###################
			}
			set { nID = value; }
		}

		/*
		 * Implements IProperties
		 */
		static private void initPropertyNames()
		{
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "The name";

			PROPNames[ID_Filename] = "Filename";
			PROPDescs[ID_Filename] = "The full file path and name.";

			PROPNames[ID_Opened] = "Opened";
			PROPDescs[ID_Opened] = "Indicates if the file is opened for reading.";

			PROPNames[ID_EOF] = "EndOfFile";
			PROPDescs[ID_EOF] = "Indicates if the end of file has been reached.";

			PROPNames[ID_Text] = "Text";
			PROPDescs[ID_Text] = "This is the text read from the file by ReadLine method.";

			PROPNames[ID_AppendLFCR] = "AppendCRLF";
			PROPDescs[ID_AppendLFCR] = "Indicates if a pair of Carriage Return and Line Feed will be appended to the end of each line read from the file.";

			PROPNames[ID_Size] = "FileSize";
			PROPDescs[ID_Size] = "This is the file size in bytes.";

			PROPNames[ID_Error] = "Error";
			PROPDescs[ID_Error] = "Indicates if the last operation failed or not.";

			PROPNames[ID_ErrMsg] = "ErrorMessage";
			PROPDescs[ID_ErrMsg] = "If the last operation failed, this property contains the error message.";
		}

		private void initPropertyTypes()
		{
			// Descriptors must be created before the first property is read, since InstanceName
			// and setDefault index propDescs directly.
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "");
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = (byte)clsPropertyDesc.Attributes.read_only;
			propDescs[ID_Filename] = new clsPropFileDesc(ID_Filename, false, "");
			propDescs[ID_Opened] = new clsPropBoolDesc(ID_Opened, false, false);
			propDescs[ID_Opened].bReadOnly = true;
			propDescs[ID_Opened].bRuntimeReadOnly = true;
			propDescs[ID_EOF] = new clsPropBoolDesc(ID_EOF, false, false);
			propDescs[ID_EOF].bReadOnly = true;
			propDescs[ID_EOF].bRuntimeReadOnly = true;
			propDescs[ID_Text] = new clsPropertyDesc(ID_Text, false, "");
			propDescs[ID_Text].bReadOnly = true;
			propDescs[ID_Text].bRuntimeReadOnly = true;
			propDescs[ID_AppendLFCR] = new clsPropBoolDesc(ID_AppendLFCR, false, false);
			propDescs[ID_Size] = new clsPropertyDesc(ID_Size, false, (long)0);
			propDescs[ID_Size].bReadOnly = true;
			propDescs[ID_Size].bRuntimeReadOnly = true;
			propDescs[ID_Error] = new clsPropBoolDesc(ID_Error, false, false);
			propDescs[ID_Error].bReadOnly = true;
			propDescs[ID_Error].bRuntimeReadOnly = true;
			propDescs[ID_ErrMsg] = new clsPropertyDesc(ID_ErrMsg, false, "");
			propDescs[ID_ErrMsg].bReadOnly = true;
			propDescs[ID_ErrMsg].bRuntimeReadOnly = true;
			// Runs after every descriptor exists so the owner reaches all of them.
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
				return clsAppGlobals.objUIText.GetText(objUIProperty,(ushort)index);
			return "";
		}
		public string GetPropertyDesc(int index)
		{
			if (index >= 0 && index < PROPDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc,(ushort)index);
			return "";
		}

		public clsPropertyDesc this [int index] 
		{
			get
			{
				clsPropertyDesc val = null;
				if (index >= 0 && index < propDescs.Length )
					val = propDescs[index];
				return val;
			}
		}
	
		public clsPropertyDesc GetDescObject(int index)
		{
			if (propDescs != null && index >= 0 && index < propDescs.Length )
				return propDescs[index];
			return null;
		}

		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if (index >= 0 && index < PropertyCount)
			{
				try
				{
					//############## customize from here ###################
					switch (index)
					{
						// A new file name resets FileSize, Error and EndOfFile and closes any open
						// reader, so the next read starts on the new file. ErrorMessage keeps its
						// last text.
						case ID_Filename:
						{
							// set size property to 0
							propDescs[ID_Size].objProperty.setProperty(0);

							// set "none" to error message
							propDescs[ID_Error].objProperty.setProperty(false);

							// reset eof
							propDescs[ID_EOF].objProperty.setProperty(false);

							// close the file if previously opened
							if (sr != null)
							{
								try 
								{
									sr.Close();
									sr = null;
									propDescs[ID_Opened].objProperty.setProperty(false);
								} catch (System.Exception ex)
								{
									propDescs[ID_Error].objProperty.setProperty(true);
									propDescs[ID_ErrMsg].objProperty.setProperty(ex.Message);
									eError.epHandler(this, new System.EventArgs());
								}
							}
							// get the file size
							string filename = clsProperty.ToString(propDescs[ID_Filename].objProperty.getCoreValue());
							// An empty name leaves FileSize at 0 without raising Error.
							if (filename.Length > 0)
							{
								filename = clsPropFile.GetFilePath(filename);
								try
								{
									FileInfo fi = new FileInfo(filename);
									// FileSize is taken when the name is set, not when the file is
									// read, so it can differ if the file changes later.
									propDescs[ID_Size].objProperty.setProperty(fi.Length);
								} 
								catch (System.Exception ex)
								{
									propDescs[ID_Error].objProperty.setProperty(true);
									propDescs[ID_ErrMsg].objProperty.setProperty(ex.Message);
									eError.epHandler(this, new System.EventArgs());
								}
							}
						}
						break;
						default:
						{
						}
						break;
					}
					// Any property change marks the object dirty; the setter ignores this in run
					// mode.
					Changed = true;
					//############## customize to here ###################
				} catch {}
			}
		}

		public bool Changed
		{
			get
			{
				return bDirty;
			}
			set
			{
				// Only design-time edits count as unsaved changes.
				if (clsAppGlobals.RunMode == false)
					bDirty = value;
			}
		}

		public void setProperty(int index, object key, object oValue)
		{
			if (index >= 0 && index < propDescs.Length)
			{
				bool bChanged;
				// Multi-valued properties are set per key; others ignore the key.
				if (propDescs[index].objProperty.IsMultipleValued())
				{
					bChanged = propDescs[index].objProperty.setProperty(key, oValue);
				}
				else
				{
					bChanged = propDescs[index].objProperty.setProperty(oValue);
				}
				// OnPropertyChange runs only when the stored value actually changed, so setting
				// the same Filename again does not reset size or close the reader.
				if (bChanged)
				{
					bool dummy = false;
					((IProperties)this).OnPropertyChange(index, oValue, ref dummy);
				}
			}
			
		}

		public object getProperty(int index, object key)
		{
			clsPropertyDesc propDesc = ((IProperties)this)[index];
			if (propDesc != null)
			{
				if (propDesc.objProperty.IsMultipleValued())
					return propDesc.objProperty.getCoreValue(key);
				else
					return propDesc.objProperty.getCoreValue();
			}
			return null;
		}
		/*
		 * Implement ISerialization
		 */
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			clsPerformerSerializer ser = new clsPerformerSerializer(this);
			ser.Save(info, context);
			//############## If custom serialization is needed, please provide your own code here. This is a replacement of default behavior ###################
			//############## customize to here ###################
		}

		//Deserialization Constructor.
		protected TextFileReader(SerializationInfo info, StreamingContext context)
		{ 
			// Descriptors and events must exist before Load fills them.
			Init();

			//############## If custom deserialization is needed, replace the following lines with your own code. This is a replacement of default behavior ###################
			clsPerformerSerializer ser = new clsPerformerSerializer(this);
			ser.Load(info, context);
			//############## customize to here ###################
		} 

		/*
		 * Implements InitResource
		 */
		static private void InitUIRes()
		{  // create resource object with unique id
			// Each text table uses its own base ID: properties at 100, property descriptions at
			// 300, events at 600, event descriptions at 800, methods at 1000 and method
			// descriptions at 1200. With 9 properties the ranges 100..108 and 300..308 do not
			// overlap.
			objUIType = new clsUIMessages((ushort)2, CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);	// init default string
			objUIType.SetDefault(1, sDesc);	// init default string

			objUIProperty = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 100, "Properties");

			objUIPropertyDesc = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 300, "Property descriptions");

			ushort i = 0;
			for (; i<PropertyCount; i++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}

			objUIEvent = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");

			i = 0;
			for (; i<eventCount; i++)
			{
				objUIEvent.SetDefault(i, EventNames[i]);
				objUIEventDesc.SetDefault(i, EventDescs[i]);
			}

			objUIMethod = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1200, "Method descriptions");

			i = 0;
			for (; i<MethodCount; i++)
			{
				// Reads objMethods, so the method table must be filled before this runs.
				objUIMethod.SetDefault(i, objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
			}
		}

		public IUIText[] GetUITexts()
		{
			// The array order here is the order the host receives the text tables.
			IUIText[] uiArr = new IUIText[7] ;
			uiArr[0] = objUIType;
			uiArr[1] = objUIProperty;
			uiArr[2] = objUIPropertyDesc;
			uiArr[3] = objUIEvent;
			uiArr[4] = objUIEventDesc;
			uiArr[5] = objUIMethod;
			uiArr[6] = objUIMethodDesc;
			return uiArr;
		}

		// returns a list of resource DLLs to be included in the distribution package
		public string DistributionFiles()
		{
			return "";
		}

		// working functions
		private void readLine()
		{
			// Error is cleared at the start of each read so it only reflects this call.
			propDescs[ID_Error].objProperty.setProperty(false);
			if (sr == null)
			{
				string filename = clsProperty.ToString(propDescs[ID_Filename].objProperty.getCoreValue());
				if (filename.Length > 0)
				{
					filename = clsPropFile.GetFilePath(filename);
					try 
					{
						sr = new StreamReader(filename);
						// Opening clears EndOfFile; without this, a reader reopened after end of
						// file would be skipped by the check below.
						propDescs[ID_EOF].objProperty.setProperty(false);
						propDescs[ID_Opened].objProperty.setProperty(true);
						eOpen.epHandler(this, new System.EventArgs());
					} catch (System.Exception ex)
					{
						sr = null;
						propDescs[ID_Error].objProperty.setProperty(true);
						propDescs[ID_ErrMsg].objProperty.setProperty(ex.Message);
						eError.epHandler(this, new System.EventArgs());
					}
				}
			}
			// Reading needs both an open reader and EndOfFile false; a missing or unopenable file
			// leaves Text unchanged.
			if (sr != null && !clsProperty.ToBool(propDescs[ID_EOF].objProperty.getCoreValue())) // not end of file yet
			{
				try 
				{
					string line = sr.ReadLine();
					// StreamReader.ReadLine returns null only at end of stream; an empty line
					// comes back as "".
					if (line == null)
					{
						// empty the Text property so that when this event is received by
						//	other performers, they can know that end of file has been reached
						propDescs[ID_Text].objProperty.setProperty("");
						// Text is cleared and EndOfFile set before the reader is closed and the
						// event fires, so handlers see the final state.
						propDescs[ID_EOF].objProperty.setProperty(true);
						try 
						{
							sr.Close();
							// Clearing the reader means the next ReadLine reopens the file from
							// the start, as the EndOfFile event description says.
							sr = null;
							propDescs[ID_Opened].objProperty.setProperty(false);
						} catch (System.Exception clEx)
						{
							propDescs[ID_Error].objProperty.setProperty(true);
							propDescs[ID_ErrMsg].objProperty.setProperty(clEx.Message);
							eError.epHandler(this, new System.EventArgs());
						}
						// EndOfFile fires even if closing raised Error first.
						eEOF.epHandler(this, new System.EventArgs());
					}
					else
					{
						if (clsProperty.ToBool(propDescs[ID_AppendLFCR].objProperty.getCoreValue()))
						{
							// For example "abc" becomes "abc\r\n"; an empty line becomes "\r\n".
							line += "\r\n"; // append CR and LF
						}
						// set this property which in turn will cause the Changed event. 
						propDescs[ID_Text].objProperty.setProperty(line); 
					}
				} 
				catch (System.Exception ex)
				{
					propDescs[ID_Error].objProperty.setProperty(true);
					propDescs[ID_ErrMsg].objProperty.setProperty(ex.Message);
					eError.epHandler(this, new System.EventArgs());
				}
			}
		}

		private void readAll()
		{
			propDescs[ID_Error].objProperty.setProperty(false);
			if (sr == null)
			{
				string filename = clsProperty.ToString(propDescs[ID_Filename].objProperty.getCoreValue());
				if (filename.Length > 0)
				{
					filename = clsPropFile.GetFilePath(filename);
					try 
					{
						// Decodes as readLine does: UTF-8 with byte order mark detection.
						sr = new StreamReader(filename);
						propDescs[ID_EOF].objProperty.setProperty(false);
						propDescs[ID_Opened].objProperty.setProperty(true);
						eOpen.epHandler(this, new System.EventArgs());
					} catch (System.Exception ex)
					{
						sr = null;
						propDescs[ID_Error].objProperty.setProperty(true);
						propDescs[ID_ErrMsg].objProperty.setProperty(ex.Message);
						eError.epHandler(this, new System.EventArgs());
					}
				}
			}
			// If ReadLine has already read part of the file, ReadToEnd returns only the rest.
			if (sr != null && !clsProperty.ToBool(propDescs[ID_EOF].objProperty.getCoreValue())) // not end of file yet
			{
				try 
				{
					string Contents = sr.ReadToEnd();
					if (Contents == null)
					{
						propDescs[ID_Text].objProperty.setProperty("");
					}
					else
					{
						propDescs[ID_Text].objProperty.setProperty(Contents);
					}
					// EndOfFile is set and the reader closed, so the next ReadAll or ReadLine
					// reopens the file.
					propDescs[ID_EOF].objProperty.setProperty(true);
					try 
					{
						sr.Close();
						sr = null;
						propDescs[ID_Opened].objProperty.setProperty(false);
					} catch (System.Exception clEx)
					{
						propDescs[ID_Error].objProperty.setProperty(true);
						propDescs[ID_ErrMsg].objProperty.setProperty(clEx.Message);
						eError.epHandler(this, new System.EventArgs());
					}
					eEOF.epHandler(this, new System.EventArgs());
				} 
				catch (System.Exception ex)
				{
					propDescs[ID_Error].objProperty.setProperty(true);
					propDescs[ID_ErrMsg].objProperty.setProperty(ex.Message);
					eError.epHandler(this, new System.EventArgs());
				}
			}
		}
	}
}
