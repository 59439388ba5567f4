/*
 * Dials a phone number through a modem on a serial port and raises a PickPhone event once the
 * modem answers the dial command with anything other than a failure code. The static constructor
 * builds the names, the method descriptions and the UI text tables once for the type. Init gives
 * each instance its property descriptors, timer callback, hang-up delegate and event slot. Actions
 * arrive in DO, which sets a property, dials, or binds a task to PickPhone. dial opens the port
 * with the Settings values and sends a prefixed number. On success it starts a one-shot timer
 * whose callback hangs up on the owner form's thread; otherwise it hangs up at once.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using CyvoLix;

namespace EPPhone
{
	[Serializable]
	public class PhoneDialer : IPerformer, Iepid, IProperties, ISerializable, IUIResource
	{
		const short VERSION = 1;

		/// <summary>
		/// Category number passed to every clsUIMessages table built in InitUIRes.
		/// </summary>
		const ushort CatID = 30;


		/// <summary>
		/// Property indices 0 to 5 give positions in PROPNames, PROPDescs, propDescs and the UI
		/// tables. A new property goes before PropertyCount and needs entries in initPropertyNames
		/// and Init, or the loops up to PropertyCount meet null entries.
		/// </summary>
		const int ID_Name = 0;
		const int ID_Settings = ID_Name +1;
		const int ID_CountryCode = ID_Settings + 1;
		const int ID_AreaCode = ID_CountryCode + 1;
		const int ID_PhoneNum = ID_AreaCode + 1;
		const int ID_WaitTime = ID_PhoneNum + 1;

		const int PropertyCount = ID_WaitTime + 1;

		/// <summary>
		/// Each method ID is both the index into objMethods and the nMethodID value that DO
		/// switches on.
		/// </summary>
		const int IDM_SetProp = 0;
		const int IDM_Dial = 1;
		const int IDM_AssignActs = 2;

		const int MethodCount = 3;

		int nParentID = 0;
		bool bChanged = false;
		/// <summary>
		/// The form whose thread runs the delayed hang-up. bNoOwner is true when this object
		/// created the form itself and so must close it in OnClosing.
		/// </summary>
		protected Form frmOwner = null;
		protected bool bNoOwner = false;
		System.Drawing.Image instImg = null;
		int nID = 0;
		IEPUIDesigner grpOwner = null;
		clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];

		const int IDE_PickPhone = 200;

		/// <summary>
		/// A non-null tm means a hang-up is pending and the line is held. dial and _onHangup
		/// dispose it.
		/// </summary>
		System.Threading.Timer tm = null;
		System.Threading.TimerCallback onTimer = null;
		System.Windows.Forms.MethodInvoker miHangup;


		static System.Drawing.Image DefImg;
		static string TYPENAME;
		static string sDesc;
		static clsUIMessages objUIType;
		static clsUIMessages objUIProperty;
		static clsUIMessages objUIPropertyDesc;
		static clsUIMessages objUIEvent;
		static clsUIMessages objUIEventDesc;
		static clsUIMessages objUIMethod; 
		static clsUIMessages objUIMethodDesc;

		Rs232C objRS232 = new Rs232C();

		static string[] PROPNames;
		static string[] PROPDescs;
		static clsMethod[] objMethods;

		//Events
		static short eventCount;
		static string[] EventNames;
		static string[] EventDescs;

		/// <summary>
		/// Sized from eventCount, which the static constructor has set to 1 before any instance
		/// exists. The array therefore has one slot, filled in Init.
		/// </summary>
		IEvent[] EPevents = new IEvent[eventCount];
		clsEPEvent ePickPhone = new clsEPEvent(IDE_PickPhone);

		/// <summary>
		/// The arrays are allocated before the two init methods fill them. InitUIRes runs last
		/// because it reads the names and objMethods.
		/// </summary>
		static PhoneDialer()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRes));
			DefImg = (System.Drawing.Image)(resources.GetObject("picPhone.Image"));
			TYPENAME = "PhoneDialer";
			sDesc = "Dials a phone number through a modem on a serial port.";
			eventCount = 1;
			PROPNames = new string[PropertyCount];
			PROPDescs = new string[PropertyCount];
			objMethods = new clsMethod[MethodCount];
			EventNames = new string[eventCount];
			EventDescs = new string[eventCount];
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}
		static void initPropertyNames()
		{
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "The name";
			PROPNames[ID_Settings] = "Settings";
			PROPDescs[ID_Settings] = "The serial port of the modem, and the country code, area code, international prefix and long distance prefix of the place the modem is in. They are kept on this computer.";
			PROPNames[ID_CountryCode] = "CountryCode";
			PROPDescs[ID_CountryCode] = "The country code of the phone number to dial.";
			PROPNames[ID_AreaCode] = "AreaCode";
			PROPDescs[ID_AreaCode] = "The area code of the phone number to dial.";
			PROPNames[ID_PhoneNum] = "PhoneNumber";
			PROPDescs[ID_PhoneNum] = "The phone number to dial, without its country code and area code.";
			PROPNames[ID_WaitTime] = "WaitTime";
			PROPDescs[ID_WaitTime] = "The time, in seconds, the modem keeps the line after the PickPhone event before it hangs up. It is at least 10 seconds.";
		}
		static void initMethodEventNames()
		{
			EventNames[0] = "PickPhone";
			EventDescs[0] = "Occurs when the modem has dialed the number and answered. Pick up the phone before the modem hangs up.";

			// The first parameter picks a property (hidden, limited to this owner, no in-place
			// editing). The second parameter carries the new value.
			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
			objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");
			clsPropPerformerPropDesc propPropDesc = new clsPropPerformerPropDesc();
			propPropDesc.bRestrictToOwner = true;
			propPropDesc.nAttributes = (byte)clsPropertyDesc.Attributes.hidden;
			propPropDesc.bAllowInPlaceEdit = false;
			objMethods[IDM_SetProp].setParameterType(0, propPropDesc);
			objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());

			objMethods[IDM_Dial] = new clsMethod("Dial", "Dial the phone number given by CountryCode, AreaCode and PhoneNumber, with the prefixes the Settings call for.", IDM_Dial, 0);

			objMethods[IDM_AssignActs] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
			objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
			// The Event parameter is preset to the PickPhone event ID and cannot be changed.
			clsEventID evt = new clsEventID();
			clsPerformer pfm = new clsPerformer();
			pfm.ControlID = 0;
			pfm.PageID = 0;
			evt.EventID = IDE_PickPhone;
			evt.EventOwner = pfm;
			clsPropEventDesc propEvtDesc = new clsPropEventDesc(0, false, evt);
			propEvtDesc.bWritableEvent = false;
			objMethods[IDM_AssignActs].setParameterType(0, propEvtDesc);
			objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
			objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(IDM_AssignActs, false, null));
		}
		static void InitUIRes()
		{
			// Each table gets an entry count, CatID, the type name, its own base number and a
			// title, with the static texts as defaults. The getters later look up text through
			// clsAppGlobals.objUIText by table and index.
			objUIType = new clsUIMessages((ushort)2, CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);
			objUIProperty = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 100, "Properties");
			objUIPropertyDesc = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
			for (ushort i = 0; i < PropertyCount; i++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}
			objUIEvent = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");
			for (ushort i = 0; i < eventCount; i++)
			{
				objUIEvent.SetDefault(i, EventNames[i]);
				objUIEventDesc.SetDefault(i, EventDescs[i]);
			}
			objUIMethod = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
			for (ushort i = 0; i < MethodCount; i++)
			{
				objUIMethod.SetDefault(i, objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
			}
		}

		/// <summary>
		/// Both constructors call Init. The deserialization constructor calls it before
		/// clsPerformerSerializer.Load, so the descriptors exist when loading starts.
		/// </summary>
		void Init()
		{
			onTimer = new System.Threading.TimerCallback(hangup);
			miHangup = new System.Windows.Forms.MethodInvoker(this._onHangup);

			// Defaults: Name "PhoneDialer" (read-only at run time), CountryCode "1", AreaCode
			// "800", an empty PhoneNumber and a WaitTime of 15 seconds.
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "PhoneDialer");
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = 1;
			propDescs[ID_Settings] = new PropPortSettingDesc(ID_Settings, false, null);
			propDescs[ID_CountryCode] = new clsPropertyDesc(ID_CountryCode, false, "1");
			propDescs[ID_AreaCode] = new clsPropertyDesc(ID_AreaCode, false, "800");
			propDescs[ID_PhoneNum] = new clsPropertyDesc(ID_PhoneNum, false, "");
			propDescs[ID_WaitTime] = new clsPropertyDesc(ID_WaitTime, false, 15);
			
			clsProperty.AssignOwner(this);
			EPevents[0] = ePickPhone;
		}
		public PhoneDialer()
		{
			Init();
		}

		#region Serialization and Performer interface

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			clsPerformerSerializer ser = new clsPerformerSerializer(this);
			ser.Save(info, context);
		}
		protected PhoneDialer(SerializationInfo info, StreamingContext context) 
		{
			Init();
			clsPerformerSerializer ser = new clsPerformerSerializer(this);
			ser.Load(info, context);
		}
		

		short IPerformer.Version 
		{
			get 
			{
				return VERSION;
			}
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
		
		void IPerformer.OnRebindData()
		{
		}
		void IPerformer.OnLanguageChange()
		{
		}

		void IPerformer.setDefault()
		{
			// Copies the instance name into the Name property and raises the change hook for it.
			string name = ((Iepid)this).InstanceName;
			propDescs[ID_Name].objProperty.setProperty(name);
			bool retValue = false;

			((IProperties)this).OnPropertyChange(ID_Name, propDescs[ID_Name].objProperty.getCoreValue(), ref retValue);
		}
		void IPerformer.OnModeChange(bool bRun)
		{
		}

		void IPerformer.OnDeserialize()
		{
			// Without a parent form, a hidden FRMRes is created. Show followed by Hide creates its
			// window handle, which hangup needs for BeginInvoke.
			frmOwner = clsAppGlobals.RequestFindPerformer((this as IPerformer).ParentID, 0, true, false) as EPForm;
			if (frmOwner == null)
			{
				bNoOwner = true;
				frmOwner = new FRMRes();
				frmOwner.Show();
				frmOwner.Hide();
			}
			else
			{
				bNoOwner = false;
			}
		
			bool retValue = false;
			// Starts at 1, so Name is skipped. Each call marks the object Changed only outside run
			// mode.
			for (int ii = 1;ii < PropertyCount; ++ii)
			{
				((IProperties)this).OnPropertyChange(ii,propDescs[ii].objProperty.getCoreValue(), ref retValue);
			}		
		}
		void IPerformer.OnClosing()
		{
			// Only a form this object created is closed; a parent form is left alone.
			if (bNoOwner && frmOwner != null)
			{
				if (!frmOwner.IsDisposed)
				{
					frmOwner.Close();
				}
				frmOwner = null;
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
		void IPerformer.setRunData(string dataName, object data)
		{
		}
		object IPerformer.getRunData(string dataName)
		{
			return null;
		}

		int IPerformer.getMethodCount()
		{
			return MethodCount;
		}
		clsMethod IPerformer.getMethod(int index)
		{
			// objMethods is static and shared by every instance. Each call resets the owner of the
			// method and of its parameter descriptors to this instance and refreshes the localized
			// texts.
			if (index >= 0 && index < MethodCount)
			{
				objMethods[index].owner = this;
				for (int ii = 0; ii < objMethods[index].ParamCount; ++ii)
				{
					clsPropertyDesc desc = objMethods[index].getParameterType(ii);
					if (desc != null)
					{
						desc.SetOwner(this);
					}
				}

				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(
					objUIMethod, (ushort)(index)), clsAppGlobals.objUIText.GetText(
					objUIMethodDesc, (ushort)(index)));
				return objMethods[index];
			}
			return null;
		}
		void IPerformer.OnSetMethodParameter(clsMethod Method)
		{
		}

		DialogResult IPerformer.SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.No;
		}

		/// <summary>
		/// Reached through miHangup on the owner's thread, directly from hangup, or at the end of
		/// dial when no hang-up is pending. ATH0 is the standard hang-up command; the port is
		/// closed even when it is not open.
		/// </summary>
		void _onHangup()
		{
			if (tm != null)
			{
				tm.Dispose();
				tm = null;
			}

			if (objRS232.IsOpen)
			{
				objRS232.Write("ATH0\r");
			}

			objRS232.Close();

		}
		/// <summary>
		/// Runs on a thread-pool thread. It hands the hang-up to frmOwner's thread; with no owner
		/// window (never set, or closed since) it hangs up here.
		/// </summary>
		void hangup(object sender)
		{
			// frmOwner is copied to a local, so a concurrent OnClosing that sets it to null cannot
			// affect the check and the call.
			Form f = frmOwner;
			if (f != null && f.IsHandleCreated)
			{
				f.BeginInvoke(miHangup);
			}
			else
			{
				_onHangup();
			}
		}

		void dial()
		{
			// Disposing the old timer cancels a hang-up still pending from an earlier dial. The
			// port is then reopened with the current settings.
			if (tm != null)
			{
				tm.Dispose();
				tm = null;
			}

			EPPortSettings settings = (EPPortSettings)propDescs[ID_Settings].objProperty.getCoreValue();

			objRS232.Close();
			objRS232.WorkingMode = Rs232C.Mode.NonOverlapped;
			objRS232.Open(settings.port,settings.rate,
				settings.databits, settings.parity, settings.stopbits,512);

			if (objRS232.IsOpen)
			{
				string countryCode = clsProperty.ToString(propDescs[ID_CountryCode].objProperty.getCoreValue());
				string areaCode = clsProperty.ToString(propDescs[ID_AreaCode].objProperty.getCoreValue());
				string areaNum = clsProperty.ToString(propDescs[ID_PhoneNum].objProperty.getCoreValue());

				// With default Settings (country "1", area "") and CountryCode "1", AreaCode
				// "800", PhoneNumber "5551234", this branch is skipped. The next branch gives
				// "1"+"800"+"5551234" = "18005551234". With CountryCode "44" and AreaCode "20",
				// this branch gives "011"+"44"+"20"+"5551234" = "01144205551234". Matching country
				// and area codes send the number alone.
				if (countryCode != settings.countryCode)
				{
					areaNum = settings.internationalCode + countryCode + areaCode + areaNum;
				}
				else if (areaCode != settings.areaCode)
				{
					areaNum = settings.longDistCode+  areaCode +  areaNum;
				}

				objRS232.ResetBuffer(10);
		
				// ATDT is the Hayes tone-dial command; the trailing carriage return submits it.
				string cmd = "ATDT"+areaNum+"\r";
				objRS232.Write(cmd);
				// Reads past the modem's echo of the command up to its result code (a line ending in
				// CR LF); a failure code (BUSY, NO CARRIER, NO DIALTONE, NO ANSWER, ERROR) is no answer.
				string status = "";
				// The loop also ends as soon as Read(10) returns 0.
				while (objRS232.Read(10) > 0)
				{
					status += objRS232.InputStreamString;
					if (status.EndsWith("\n") && status.Replace(cmd, "").Trim().Length > 0)
					{
						break;
					}
				}
				// The echoed command is removed, so only the modem's reply is left.
				status = status.Replace(cmd, "").Trim();

				// The pattern matches replies beginning with BUSY, ERROR or "NO " (NO CARRIER, NO
				// DIALTONE, NO ANSWER). Any other non-empty reply counts as a connection.
				if (status.Length > 0 && !System.Text.RegularExpressions.Regex.IsMatch(status, "^(BUSY|NO |ERROR)"))
				{
					// Modem reply connection; fire off event now.
					ePickPhone.epHandler(this, null);

					// Waiting for hangup
					long time = 1000 * clsProperty.ToInt(propDescs[ID_WaitTime].objProperty.getCoreValue());
					if (time < 10000)
					{
						// at least 10 seconds
						time = 10000;
					}
					// A period of -1 fires the timer once; its callback runs on a thread-pool
					// thread.
					tm = new System.Threading.Timer(onTimer,null,time,-1);
				}
				else
				{
					// Modem not responding, or its failure code.
					clsAppGlobals.NotifyException(this, new Exception(status.Length > 0 ? status : "The modem is not responding"));
				}
			}
			else
			{
				clsAppGlobals.NotifyException(this, new Exception("Cannot open serial port"));
			}

			// tm is still null after a failed open or a failed reply, so the port is closed here
			// straight away.
			if (tm == null)
			{
				_onHangup();
			}
		}

		void IPerformer.DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			// An exception from any action is passed to NotifyException and not thrown on to the
			// caller.
			try
			{
				switch (objAction.nMethodID)
				{
					case IDM_SetProp :
					{
						// Parameter 0 carries the target as a clsPerformerProp with PropertyID and
						// AdditionalID. Parameter 1 carries the value.
						clsPropPerformerProp propSetting = objAction.methodParams[0] as clsPropPerformerProp;
						clsPerformerProp propValue = objAction.methodParams[0].getValue() as clsPerformerProp;
						if (propValue != null && propSetting != null)
						{
							((IProperties)this).setProperty(propValue.PropertyID,propValue.AdditionalID,
								objAction.methodParams[1].getCoreValue());
						}
						break;
					}
					case IDM_Dial :
					{
						dial();
						break;
					}
					case IDM_AssignActs:
					{
						clsEventID eventID = objAction.methodParams[0].getCoreValue() as clsEventID;
						if (eventID != null)
						{
							clsPerformerActions method = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
							if (method != null)
							{
								IEvent objEvent = (this as IPerformer).getEventByID(eventID.EventID);
								if (objEvent != null && clsAppGlobals.OnLoadEventHandler != null)
								{
									// The task built for the chosen actions is attached to the
									// event's base event.
									clsTask objTask = clsAppGlobals.OnLoadEventHandler(!method.bIsTask, method.ActionID);
									objEvent.getBaseEvent().setTask(objTask);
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

		int IPerformer.getEventCount()
		{
			return eventCount;
		}
		IEvent IPerformer.getEventByIndex(int Index)
		{
			if (Index >= 0 && Index < eventCount)
			{
				return EPevents[Index];
			}
			return null;
		}
		int EventIDtoIndex(int eventID)
		{
			// Only ID 200 maps to index 0. Any other ID gives an index outside 0 to eventCount-1,
			// so the callers return null or "".
			return eventID - IDE_PickPhone;
		}
		IEvent IPerformer.getEventByID(int eventID)
		{
			return (this as IPerformer).getEventByIndex(EventIDtoIndex(eventID));
		}
		string IPerformer.getEventNameByID(int ID)
		{
			int nIndex = EventIDtoIndex(ID);
			if (nIndex >= 0 && nIndex < eventCount)
			{
				return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)(nIndex));
			}
			return "";
		}
		string IPerformer.getEventDescByID(int ID)
		{
			int nIndex = EventIDtoIndex(ID);
			if (nIndex >= 0 && nIndex < eventCount)
			{
				return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)(nIndex));
			}
			return "";
		}

		#endregion

		#region Property

		int IProperties.Count { get{ return PropertyCount; } }
		string IProperties.GetPropertyName(int index) 
		{ 
			if (index >= 0 && index < PROPNames.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)(index)); 
			}
			return "";
		}
		string IProperties.GetPropertyDesc(int index) 
		{ 
			if (index >= 0 && index < PROPDescs.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)(index)); 
			}
			return "";
		}

		clsPropertyDesc IProperties.GetDescObject(int index)
		{
			if (propDescs != null)
			{
				if (index >= 0 && index < propDescs.Length)
				{
					return propDescs[index];
				}
			}
			return null;
		}

		clsPropertyDesc IProperties.this[int index]
		{
			get
			{
				clsPropertyDesc desc = null;
				if (index >= 0 && index < propDescs.Length)
				{
					desc = propDescs[index];
				}
				return desc;
			}
		}

		void IProperties.OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			// rawData and bReload are not used. The current core value is read, and a non-null
			// value marks the object changed. Any exception is swallowed.
			if (index >= 0 && index < PropertyCount)
			{
				try
				{
					object data = propDescs[index].objProperty.getCoreValue();

					if (data != null)
					{
						(this as IProperties).Changed = true;
					}
				}
				catch
				{
				}
			}
		}

		bool IProperties.Changed
		{
			get
			{
				return bChanged;
			}
			set
			{
				// Writes are ignored in run mode, so changes made while running never mark the
				// object as modified.
				if (!clsAppGlobals.RunMode)
				{
					bChanged = value;
				}
			}
		}

		void IProperties.setProperty(int index, object key, object oValue)
		{
			// Null values are ignored. The change hook runs only when the property object accepts
			// the new value.
			if (oValue == null)
			{
				return;
			}
			if (index >= 0 && index < propDescs.Length && propDescs[index].objProperty.setProperty(key, oValue))
			{
				bool retValue = false;
				(this as IProperties).OnPropertyChange(index, oValue, ref retValue);
			}

		}
		object IProperties.getProperty(int index, object key)
		{
			clsPropertyDesc objDesc = (this as IProperties)[index];
			if (objDesc != null && objDesc.objProperty != null)
			{
				return objDesc.objProperty.getCoreValue(key);
			}
			return null;
		}

		#endregion

		#region Iepid Interfaces

		string Iepid.StaticTypeName 
		{ 
			get
			{
				return clsAppGlobals.objUIText.GetText(objUIType, 0);
			}
			// Both setters write static fields, so a change affects every instance.
			set{ TYPENAME = value;  }
		}
		string Iepid.StaticParentCategory
		{
			get { return "";  }
		}
		string Iepid.StaticCategory
		{
			get { return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes,3); }
		}
		string Iepid.StaticDescription 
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

		System.Drawing.Image Iepid.ImageIcon
		{
			get
			{
				// An image set on this instance overrides the shared default image.
				if (instImg != null)
				{
					return instImg;
				}
				else
				{
					return DefImg;
				}
			}
			set 
			{
				instImg = value;
			}
		}
		string Iepid.InstanceName
		{
			get
			{
				return propDescs[ID_Name].objProperty.getCoreValue() as string;
			}
			set
			{
				propDescs[ID_Name].objProperty.setTypeAndValue(value);
			}

		}
		int Iepid.ID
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

		#region IUIResource Members

		public IUIText[] GetUITexts()
		{
			// The seven tables are returned in a fixed order: type, properties, methods, then
			// events, each followed by its descriptions.
			IUIText[] ret = new IUIText[7];

			ret[0] = objUIType;
			ret[1] = objUIProperty;
			ret[2] = objUIPropertyDesc;
			ret[3] = objUIMethod;
			ret[4] = objUIMethodDesc;
			ret[5] = objUIEvent;
			ret[6] = objUIEventDesc;

			return ret;		
		}
		public string DistributionFiles()
		{
			return "";
		}
		#endregion
	}
}
