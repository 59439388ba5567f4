/*
 * A performer that moves table data in one of three ways chosen by its Type property: from a data
 * source straight into a destination table, from a data source out through a transfer method, or
 * in through a transfer method into a destination table. Its nine properties live in propDescs,
 * indexed by the ID_ constants, while names, descriptions, method definitions and event names are
 * static tables built once and wrapped in clsUIMessages for localized text. Actions arrive through
 * DO, which dispatches on the four method IDs; Start runs startDT, which raises the Start and
 * Finish events around the transfer and keeps the last-transfer timestamp.
 */
using System;
using System.Data;
using System.Drawing;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Resources;

namespace CyvoLix
{
	[Serializable()]

	public class EPDataTransfer : IPerformer, Iepid, IProperties, ISerializable, IUIResource
	{
		const		short					VERSION = 1;
		/// <summary>
		/// Event IDs; EventIDtoIndex maps them to slots 0 and 1 of EPevents, EventNames and the
		/// event text subsets.
		/// </summary>
		const		int						IDE_Start = 100;
		const		int						IDE_Finish = 101;
		/// <summary>
		/// Method IDs are also the indexes into objMethods and the text indices of objUIMethod and
		/// objUIMethodDesc.
		/// </summary>
		const		int						IDM_SetProp = 0;
		const		int						IDM_Start = 1;
		const		int						IDM_SetParm = 2;
		const		int						IDM_AssignActs = 3;
		const		int						MethodCount = 4;
		/// <summary>
		/// Property IDs index propDescs, PROPNames, PROPDescs and the property text subsets;
		/// PropertyCount must stay one past the last ID.
		/// </summary>
		const		short					ID_Name = 0;
		const		short					ID_Enabled = 1;
		const		short					ID_DataSource = 2;
		const		short					ID_DataDest = 3;
		const		short					ID_Parameters = 4;
		const		short					ID_Type = 5;
		const		short					ID_Method = 6;
		const		short					ID_Silent = 7;
		const		short					ID_Timestamp = 8;
		const		short					PropertyCount = 9;
		const		ushort					CatID = 39;
		/// <summary>
		/// A single static list shared by every instance.
		/// </summary>
		static		public		DataSourceTypeList		dsList = new DataSourceTypeList();
		static		string					TYPENAME = "DataTransfer";
		static		string					sDesc = "Transfer data from different sources to database. For example, from one database to another database, or from a text file to a database.";
		static		Image					DefImg;
		static		short					eventCount = 2;
		static		string[]				EventNames = new string[eventCount];
		static		string[]				EventDescs = new string[eventCount];
		static		clsMethod[]				objMethods = new clsMethod[MethodCount];
		static		string[]				PROPNames = new string[PropertyCount];
		static		string[]				PROPDescs = new string[PropertyCount];
		static		clsUIMessages			objUIType, objUIProperty, objUIPropertyDesc;
		static		clsUIMessages			objUIEvent, objUIEventDesc, objUIMethod, objUIMethodDesc;
		static public		clsUIMessages			objMsg;
		int						nParentID = 0;					// this may point to an attached window
		Image					instImg = null;
		int						nID = 0;
		/// <summary>
		/// SetEventObject can replace these slots, but startDT raises eStart and eFinish directly,
		/// not whatever is in EPevents.
		/// </summary>
		IEvent[]				EPevents = new IEvent[eventCount];
		clsEPEvent				eStart = new clsEPEvent(IDE_Start);
		clsEPEvent				eFinish = new clsEPEvent(IDE_Finish);
		IEPUIDesigner			grpOwner = null;			// the group which this object is belongs to
		bool					bDirty = false;				// The object is changed or not.
		clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];

		#region Constructors
		public EPDataTransfer()
		{
			Init();
		}

		/// <summary>
		/// initPropertyNames and initMethodEventNames must run before InitUIRes, which copies their
		/// names and descriptions as default texts.
		/// </summary>
		static EPDataTransfer()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			DefImg = ((System.Drawing.Bitmap)(resources.GetObject("picDBTR.Image")));
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}

		/// <summary>
		/// Shared by both instance constructors; the deserializing constructor calls it before
		/// loading so propDescs exists to receive the values.
		/// </summary>
		void Init()
		{
			initPropertyTypes();
			initEvents();
		}
		#endregion

		#region Data Transfer
		void startDT()
		{
			// Both and Sender read from the data source; any other type takes the receiving
			// branch.
			bool bSilent = clsProperty.ToBool(propDescs[ID_Silent].objProperty.getCoreValue());
			enumDTType dtType = PropDTType.ToDTType(propDescs[ID_Type].objProperty.getCoreValue());
			if (dtType == enumDTType.Both || dtType == enumDTType.Sender)
			{
				IEPDataSource dts = PropDataSource.ToEPDTS(propDescs[ID_DataSource].objProperty.getCoreValue());
				// No source, or a source with no fields, skips everything, including the timestamp
				// load and save.
				if (dts != null && dts.SourceFields != null && dts.SourceFields.Count > 0)
				{
					// The saved timestamp is loaded and handed to the source before its table is
					// read, so the source can work from the last transfer time.
					ClientDate lastTime = propDescs[ID_Timestamp].objProperty.getCoreValue() as ClientDate;
					lastTime.LoadSettings();
					dts.Timestamp = lastTime.dt;
					if (dtType == enumDTType.Both)
					{
						// send the data directly into the destination table
						DTDest dest = PropDTDest.ToDTDest(propDescs[ID_DataDest].objProperty.getCoreValue());
						// The destination needs a connection, a table name and at least one field;
						// otherwise neither event fires.
						if (dest.connect != null && dest.fields != null && dest.TableName.Length > 0 && dest.fields.Count > 0)
						{
							eStart.epHandler(this, new EventArgs());
							// In this branch Finish fires even when the source yields no table.
							DataTable tbl = dts.DataSource;
							if (tbl != null)
								dest.ReceiveData(tbl, bSilent);
							eFinish.epHandler(this, new EventArgs());
						}
					}
					else
					{
						// send the data out through the transfer method
						eStart.epHandler(this, new EventArgs());
						DataTable tbl = dts.DataSource;
						// In the sender branch Finish fires only when a table exists and SendFile
						// returns true.
						if (tbl != null)
						{
							TransMethod tm = PropDTMethod.ToDTMethod(propDescs[ID_Method].objProperty.getCoreValue());
							// The instance Name is passed to the transfer method with the table.
							string name = clsProperty.ToString(propDescs[ID_Name].objProperty.getCoreValue());
							if (tm.SendFile(tbl, name, bSilent))
								eFinish.epHandler(this, new EventArgs());
						}
					}
					// The source's Timestamp, possibly moved on by the read, is saved back so the
					// next run starts from it; this runs even when nothing was sent.
					lastTime.dt = dts.Timestamp;
					lastTime.SaveSettings();
					dts.ClearData();
				}
			}
			else
			{
				// receive the data through the transfer method
				DTDest dest = PropDTDest.ToDTDest(propDescs[ID_DataDest].objProperty.getCoreValue());
				// The receiving branch does not touch the timestamp.
				if (dest.connect != null && dest.fields != null && dest.TableName.Length > 0 && dest.fields.Count > 0)
				{
					eStart.epHandler(this, new EventArgs());
					TransMethod tm = PropDTMethod.ToDTMethod(propDescs[ID_Method].objProperty.getCoreValue());
					string name = clsProperty.ToString(propDescs[ID_Name].objProperty.getCoreValue());
					if (tm.ReceiveFile(name, dest, bSilent))
						eFinish.epHandler(this, new EventArgs());
				}
			}
		}
		#endregion

		#region Event Handling
		/// <summary>
		/// Builds the static method definitions: SetProp, SetParameter and AssignActions take two
		/// parameters each, Start takes none.
		/// </summary>
		static void initMethodEventNames()
		{
			EventNames[0] = "Start";
			EventDescs[0] = "Data transfer started";
			EventNames[1] = "Finish";
			EventDescs[1] = "Data transfer finished";
			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
			objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");
			clsPropPerformerPropDesc objPP = new clsPropPerformerPropDesc();
			objPP.bRestrictToOwner = true;
			objPP.nAttributes = 2; // exclude readonly property
			objMethods[IDM_SetProp].setParameterType(0, objPP);
			objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());

			objMethods[IDM_Start] = new clsMethod("Start", "Start data transfer.", IDM_Start, 0);

			objMethods[IDM_SetParm] = new clsMethod("SetParameter", "Set value for the query parameter.", IDM_SetParm, 2);
			objMethods[IDM_SetParm].setParamDesc(0, "Parameter", "The parameter to set");
			PropFieldDesc pparm = new PropFieldDesc();
			objMethods[IDM_SetParm].setParameterType(0, pparm);
			objMethods[IDM_SetParm].setParamDesc(1, "Value", "The value to be set to the parameter");
			objMethods[IDM_SetParm].setParameterType(1, new clsPropertyDesc());

			objMethods[IDM_AssignActs] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
			objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
			clsEventID objEID = new clsEventID();
			clsPerformer objPerformer = new clsPerformer();
			objPerformer.ControlID = 0;
			objPerformer.PageID = 0;
			// The default event parameter points at the Start event of a performer with control
			// and page ID 0, and bWritableEvent is turned off.
			objEID.EventID = IDE_Start; 
			objEID.EventOwner = objPerformer;
			clsPropEventDesc objPPED = new clsPropEventDesc(0, false, objEID);
			objPPED.bWritableEvent = false;
			objMethods[IDM_AssignActs].setParameterType(0, objPPED);
			objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
			objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(1, false, null));
		}

		/// <summary>
		/// Example: 100 gives 0, 101 gives 1, and any other ID gives -1, which every caller treats
		/// as not found.
		/// </summary>
		public static int EventIDtoIndex(int ID)
		{
			int index = -1;

			switch (ID)
			{
				case IDE_Start:
					index = 0;
					break;
				case IDE_Finish:
					index = 1;
					break;
			}
			return index;
		}

		void initEvents()
		{
			EPevents[0] = eStart;
			EPevents[1] = eFinish;
		}

		/// <summary>
		/// The index must be 0 or 1, the length of EPevents.
		/// </summary>
		public void SetEventObject(int index, IEvent ev) 
		{
			EPevents[index] = ev;
		}
		#endregion
		
		#region IPerformer interface

		public short Version
		{
			get
			{
				return VERSION;
			}
		}

		IEPUIDesigner IPerformer.GroupOwner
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

		public void OnRebindData()
		{
		}

		public void OnLanguageChange()
		{
		}

		public void setDefault()
		{
			// this is called after drag and drop new object onto form, 
			// or if a new group object is dropped onto a form, all objects within the group will get this call
			// call this method to set the default value for ALL the properties.
			string iname = InstanceName;	// grab the generic instance name, i.e., whatever the type is, the instance name will be the type name
			// set our name to the generic instance name
			propDescs[ID_Name].objProperty.setProperty(iname);
		}

		/// <summary>
		/// Starts at 1, so Name is skipped; each call only sets Changed, which is ignored in run
		/// mode, and any exception is swallowed.
		/// </summary>
		public void OnDeserialize()
		{
			try
			{
				bool bRet = false;
				for (short i = 1; i < PropertyCount; ++i)
					((IProperties) this).OnPropertyChange(i, null, ref bRet);
			}
			catch
			{
			}
		}

		public void setRunData(string dataName, object data)
		{
		}

		public object getRunData(string dataName)
		{
			return null;
		}

		public void OnModeChange(bool bRun)
		{
		}

		public void OnClosing()
		{
		}

		public int getMethodCount()
		{
			return MethodCount;
		}

		/// <summary>
		/// Sets the owner of the shared static method and of its parameter types to this instance,
		/// and refreshes its localized texts, before returning it.
		/// </summary>
		public clsMethod getMethod(int index)
		{
			if (index >= 0 && index < MethodCount)
			{
				objMethods[index].owner = this;
				for (int i = 0; i < objMethods[index].ParamCount; ++i)
					objMethods[index].getParameterType(i).SetOwner(this);
				objMethods[index].SetDescription(
					clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index), 
					clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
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
		/// Runs an action by method ID; any exception is passed to NotifyException instead of
		/// reaching the caller.
		/// </summary>
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			try
			{
				switch (objAction.nMethodID)
				{
					case IDM_SetProp:
					{
						clsPropPerformerProp objProperty = objAction.methodParams[0] as clsPropPerformerProp;
						clsPerformerProp p = objAction.methodParams[0].getValue() as clsPerformerProp;
						if (p != null && objProperty != null)
							((IProperties) this).setProperty(p.PropertyID, p.AdditionalID, objAction.methodParams[1].getCoreValue(p.AdditionalID));
						break;
					}
					case IDM_Start:
					{
						startDT();
						break;
					}
					case IDM_SetParm:
					{
						EPField fld = objAction.methodParams[0].getValue() as EPField;
						if (fld != null)
						{
							object value = objAction.methodParams[1].getCoreValue();
							// A null value is ignored, so SetParameter cannot clear a parameter.
							if (value != null)
							{
								IEPDataSource dts = propDescs[ID_DataSource].objProperty.getCoreValue() as IEPDataSource;
								if (dts != null && dts.Parameters != null)
								{
									for (int i = 0; i < dts.Parameters.Count; ++ i)
									{
										// Matching is by name, so every source parameter with the
										// field's name receives the value.
										if (dts.Parameters[i].Name == fld.Name)
											dts.Parameters[i].Value = value;
									}
								}
							}
						}
						break;
					}
					case IDM_AssignActs:
					{
						clsEventID eid = objAction.methodParams[0].getCoreValue() as clsEventID;
						if (eid != null)
						{
							clsPerformerActions ctask = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
							if (ctask != null)
							{
								// The event is found by ID, and the task is built through the
								// global load handler with the negation of bIsTask and the action
								// ID; without a handler nothing is assigned.
								IEvent ev = ((IPerformer) this).getEventByID(eid.EventID);
								if (ev != null)
									if (clsAppGlobals.OnLoadEventHandler != null)
									{
										clsTask task = clsAppGlobals.OnLoadEventHandler(!ctask.bIsTask, ctask.ActionID);
										ev.getBaseEvent().setTask(task);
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
			// Always 2, matching the Start and Finish slots.
			return eventCount;
		}

		public IEvent getEventByIndex(int Index)
		{
			if (Index >= 0 && Index < EPevents.Length)
				return EPevents[Index];
			return null;
		}

		public IEvent getEventByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);

			if (index >= 0 && index < EPevents.Length)
				return EPevents[index];
			return null;
		}

		public string getEventNameByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);

			if (index >= 0 && index < EventNames.Length)
				return (clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)index));
			return null;
		}

		public string getEventDescByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);

			if (index >= 0 && index < EventDescs.Length)
				return (clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)index));
			return null;
		}

		public string DistributionFiles()
		{
			return "";
		}
		#endregion

		#region IPerformerInfo interface

		public string StaticTypeName									// static property that needs to be implemented
		{																// if interface is inherited from IPerformerInfo
			get
			{
				// The getter returns localized text, and the setter only changes the static
				// TYPENAME.
				return	clsAppGlobals.objUIText.GetText(objUIType, 0);
			}
			set
			{
				TYPENAME = value;
			}
		}

		public string StaticCategory									// static property that needs to be implemented
		{																// if interface is inherited from IPerformerInfo
			get
			{
				return	clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 5);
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
				return	clsAppGlobals.objUIText.GetText(objUIType, 1);
			}
			set
			{
				sDesc = value;
			}
		}

		public Image ImageIcon
		{
			get
			{
				// An instance image overrides the shared default image loaded in the static
				// constructor.
				if (instImg != null)
					return instImg;
				return DefImg;
			}
			set
			{
				instImg = value;
			}
		}

		public string InstanceName
		{
			get
			{
				object oName = propDescs[ID_Name].objProperty.getCoreValue();
				// A null name is reported as an empty string.
				if (oName == null)
					return "";
				return oName.ToString();
			}
			set
			{
				propDescs[ID_Name].objProperty.setProperty(value);
				((IProperties) this).Changed = true;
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

		#region IProperties interface  
		static void initPropertyNames()
		{
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "The name";
			PROPNames[ID_Enabled] = "Enabled";
			PROPDescs[ID_Enabled] = "Indicates whether it is enabled.";
			PROPNames[ID_DataSource] = "DataSource";
			PROPDescs[ID_DataSource] = "Data source.";
			PROPNames[ID_DataDest] = "Destination";
			PROPDescs[ID_DataDest] = "The data table to receive data from the data source.";
			PROPNames[ID_Parameters] = "Parameters";
			PROPDescs[ID_Parameters] = "The parameters to help defining the data source.";
			PROPNames[ID_Type] = "Type";
			PROPDescs[ID_Type] = "Indicate it is a data sender, a data receiver, or both a sender and a receiver.";
			PROPNames[ID_Method] = "Method";
			PROPDescs[ID_Method] = "Indicate the data transfer method.";
			PROPNames[ID_Silent] = "Silent";
			PROPDescs[ID_Silent] = "Set it to False to display error message on the screen; " 
				+ "set it to True not to show error message. In both cases, the error message "
				+ "will be logged in <Windows>\\easyplay.log file.";
			PROPNames[ID_Timestamp] = "Timestamp";
			PROPDescs[ID_Timestamp] = "Timestamp value for the last data transfer.";
		}

		void initPropertyTypes()
		{
			// Defaults: Name empty and read-only at run time, Enabled true, Type Both, Silent
			// false; Timestamp is read-only both at design and run time.
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "");
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = 1;
			propDescs[ID_Enabled] = new clsPropBoolDesc(ID_Enabled, false, true);
			propDescs[ID_DataSource] = new PropDataSourceDesc(ID_DataSource, false, null);
			propDescs[ID_DataDest] = new PropDTDestDesc(ID_DataDest, false, null);
			propDescs[ID_Parameters] = new PropFieldsDesc(ID_Parameters, false, null);
			propDescs[ID_Type] = new PropDTTypeDesc(ID_Type, false, enumDTType.Both);
			propDescs[ID_Method] = new PropDTMethodDesc(ID_Method, false, null);
			propDescs[ID_Silent] = new clsPropBoolDesc(ID_Silent, false, false);
			propDescs[ID_Timestamp] = new PropClientDateDesc(ID_Timestamp, false, false);
			propDescs[ID_Timestamp].bRuntimeReadOnly = true;
			propDescs[ID_Timestamp].bReadOnly = true;
			// Runs after every descriptor exists, so all of them are present when owners are
			// assigned.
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
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
			return "";
		}

		public string GetPropertyDesc(int index)
		{
			if (index >= 0 && index < PROPDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
			return "";
		}

		/// <summary>
		/// Before returning a descriptor, the indexer refreshes the ones that depend on other
		/// properties: Parameters takes the source's parameters, Method follows Type, and
		/// Destination takes the source's fields.
		/// </summary>
		public clsPropertyDesc this[int index]
		{
			get
			{	
				clsPropertyDesc propDesc = null;

				if (index >= 0 && index < propDescs.Length)
				{
					propDesc = propDescs[index];
					if (index == ID_Parameters)  // if property is data source paramters, update the descrption of this parameter
					{
						IEPDataSource dts = propDescs[ID_DataSource].objProperty.getCoreValue() as IEPDataSource;
						if (dts != null)
							propDesc.objProperty.setProperty(dts.Parameters);
					}
					else if (index == ID_Method) // if property is Transfer method
					{
						enumDTType dtType = PropDTType.ToDTType(propDescs[ID_Type].objProperty.getCoreValue());
						TransMethod tm = propDesc.objProperty.getCoreValue() as TransMethod;
						// With Type Both the method is forced to Direct and locked.
						if (dtType == enumDTType.Both)
						{
							tm.method = enumDTMethod.Direct;
							propDesc.objProperty.setProperty(tm);
							propDesc.bReadOnly = true;
						}
						else if (tm.method == enumDTMethod.Direct)
						{
							tm.method = enumDTMethod.FTP;
							propDesc.objProperty.setProperty(tm);
							propDesc.bReadOnly = false;
						}
						else
						{
							PropDTMethodDesc ppDesc = propDesc as PropDTMethodDesc;
							ppDesc.dtType = dtType;
						}
					}
					else if (index == ID_DataDest) // if property is Transfer destination
					{
						IEPDataSource dts = propDescs[ID_DataSource].objProperty.getCoreValue() as IEPDataSource;
						if (dts != null)
						{
							PropDTDestDesc ppDesc = propDesc as PropDTDestDesc;
							ppDesc.sourceFields = dts.SourceFields;
						}
					}
				}
				return propDesc;
			}
		}

		/// <summary>
		/// Returns the stored descriptor without the refresh the indexer performs.
		/// </summary>
		public clsPropertyDesc GetDescObject(int index)
		{
			if (propDescs != null && index >= 0 && index < propDescs.Length)
				return propDescs[index];
			return null;
		}

		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			// called when the property is changed
			((IProperties) this).Changed = true;
		}

		public bool Changed
		{
			get
			{
				// the caller use this property to see if this objectt is changed.
				return bDirty;
			}
			set
			{
				// if not run mode, set the changed bit depending on the value passed in
				if (!clsAppGlobals.RunMode)
					bDirty = value;
			}
		}

		/// <summary>
		/// Out-of-range indexes are ignored; OnPropertyChange runs only when the property accepted
		/// the value.
		/// </summary>
		public void setProperty(int index, object key, object oValue)
		{
			if (index >= 0 && index < propDescs.Length)
			{
				bool ret;
				if (propDescs[index].objProperty.IsMultipleValued())
					ret = propDescs[index].objProperty.setProperty(key, oValue);
				else
				{
					ret = propDescs[index].objProperty.setProperty(oValue);
				}

				if (ret)
				{	// let performer know the change has been done
					bool dummy2 = false;
					((IProperties) this).OnPropertyChange(index, oValue, ref dummy2);
				}
			}
		}

		public object getProperty(int index, object key)
		{	
			// Goes through the indexer, so dependent descriptors are refreshed before the value is
			// read.
			clsPropertyDesc propDesc = ((IProperties) this)[index] ;
			if (propDesc != null)
			{
				if (propDesc.objProperty.IsMultipleValued())
					return propDesc.objProperty.getCoreValue(key);
				else
					return propDesc.objProperty.getCoreValue();
			}
			return null;
		}
		#endregion

		#region Serialization and UI Res
		/// <summary>
		/// the GetObjectData(), and the special constructor are used to
		/// serialize this object.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The indexer locks Method again when Type is Both.
			propDescs[ID_Method].bReadOnly = false; 
			// we don't serialize the read only property, as 
			// it might be read only at design time.
			clsPerformerSerializer s = new clsPerformerSerializer(this);
			s.Save(info, context);
		}

		// this constructor needs to be implemented if implement ISerializable interface
		protected EPDataTransfer(SerializationInfo info, StreamingContext context)
		{
			Init();
			clsPerformerSerializer s = new clsPerformerSerializer(this);
			s.Load(info, context);
			// After the stored values are loaded, the timestamp reloads its settings.
			ClientDate d = propDescs[ID_Timestamp].objProperty.getCoreValue() as ClientDate;
			if (d != null)
				d.LoadSettings();
		}

		static void InitUIRes()
		{
			// Text IDs: properties start at 100, property
			// descriptions at 300, events at 600, event descriptions at 800, methods at 1000,
			// method descriptions at 1200 and source types at 1400.
			objUIType = new clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);
			// Index 0 is the type name and index 1 its description.
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);
			objUIProperty = new clsUIMessages(PropertyCount, CatID, TYPENAME, 100, "Properties");
			objUIPropertyDesc = new clsUIMessages(PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
			for (ushort i = 0; i < PropertyCount; i ++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}

			objUIEvent = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");
			for (ushort i = 0; i < eventCount; i ++)
			{
				objUIEvent.SetDefault(i, EventNames[i]);
				objUIEventDesc.SetDefault(i, EventDescs[i]);
			}

			objUIMethod = new clsUIMessages(MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new clsUIMessages(MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
			for (ushort i = 0; i < MethodCount; i ++)
			{
				objUIMethod.SetDefault(i, objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
			}
			// Localized names for the two data source types, at indices 0 and 1.
			objMsg = new clsUIMessages(2, CatID, TYPENAME, 1400, "Data source types");
			objMsg.SetDefault(0, "DataQuery");
			objMsg.SetDefault(1, "TextFile");
		}

		public IUIText[] GetUITexts()
		{
			// Returns eight text subsets in a fixed order: type, properties, property
			// descriptions, events, event descriptions, methods, method descriptions and data
			// source types.
			IUIText[] list = new IUIText[8];
			list[0] = objUIType;
			list[1] = objUIProperty;
			list[2] = objUIPropertyDesc;
			list[3] = objUIEvent;
			list[4] = objUIEventDesc;
			list[5] = objUIMethod;
			list[6] = objUIMethodDesc;
			list[7] = objMsg;
			return list;
		}
		#endregion
	}
}
