/*
 * Exposes a Windows printer monitor as a CyvoLix performer, with named properties, events and
 * callable methods. The PRNADMINLib objects read and change printer and port settings, and a
 * hidden FRMRES form runs the job monitoring and supplies the live job figures. Action calls enter
 * through DO and go to start, stop, delete or SetPrinterPort; property reads go through the
 * indexer, which first copies the form's current values into the property descriptors. The static
 * constructor fills the shared name, description and method tables, and each instance builds its
 * own property descriptors and event slots.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using CyvoLix;

namespace DralaRex
{
	/// <summary>
	/// Performer that monitors one printer's job queue. Its static tables for names, descriptions
	/// and methods are shared by all instances, while property values, event objects and the
	/// watcher form belong to each instance.
	/// </summary>
	[Serializable]
	public class PrintWatch : IPerformer, Iepid, IProperties, ISerializable, IUIResource
	{
		/// <summary>
		/// Working printer object that PrinterGet fills; it is reused and reloaded before each read
		/// of PortName or before PrinterSet.
		/// </summary>
		private PRNADMINLib.PrinterClass prn = new PRNADMINLib.PrinterClass();
		private PRNADMINLib.PrintMasterClass prnMaster = new PRNADMINLib.PrintMasterClass();
        private PRNADMINLib.PortClass prnPort = new PRNADMINLib.PortClass();
		//
		private const uint JOB_CONTROL_PAUSE = 1;
		private const uint JOB_CONTROL_RESUME = 2;
		private const uint JOB_CONTROL_CANCEL = 3;
		private const uint JOB_CONTROL_RESTART = 4;
		private const uint JOB_CONTROL_DELETE = 5;
		private const uint JOB_CONTROL_SENT_TO_PRINTER = 6;
		private const uint JOB_CONTROL_LAST_PAGE_EJECTED = 7;
		//
		private const uint JOB_STATUS_PAUSED = 1;
		private const uint JOB_STATUS_ERROR = 2;
		private const uint JOB_STATUS_DELETING = 4;
		private const uint JOB_STATUS_SPOOLING = 8;
		private const uint JOB_STATUS_PRINTING = 16;
		private const uint JOB_STATUS_OFFLINE = 32;
		private const uint JOB_STATUS_PAPEROUT = 64;
		/// <summary>
		/// Only this status value is public. FireEvents compares a job's status with the same
		/// number, 128, to decide whether a job is done.
		/// </summary>
		public const uint JOB_STATUS_PRINTED = 128;	// specialized
		private const uint JOB_STATUS_DELETED = 256;
		private const uint JOB_STATUS_BLOCKED_DEVQ = 512;
		private const uint JOB_STATUS_USER_INTERVENTION = 1024;
		private const uint JOB_STATUS_RESTART = 2048;
		private const uint JOB_STATUS_COMPLETE = 4096;
		//
		// for AddJob
		private const uint JOB_POSITION_UNSPECIFIED = 0;

		//
		private FRMRES frmWatcher = null;

		/// <summary>
		/// Returned through Version. The deserialization constructor reads the stored version from
		/// the serializer but does not branch on it.
		/// </summary>
		private const short VERSION = 1;
		private int nParentID = 0;
		private System.Drawing.Image instImg = null;
		private int nID = 0;
		// event IDs
		private const int IDE_PrinterName = 100;
		private const int IDE_ShareName = 101;
		private const int IDE_Start = 102;
		private const int IDE_Stop = 103;
		private const int IDE_JobNew = 104;
		private const int IDE_JobDone = 105;
		private const int IDE_Status = 106;
		private const int IDE_UserName = 107;
		private const int IDE_DocName = 108;
		private const int IDE_TotalPages = 109;
		private const int IDE_PrintedPages = 110;

		// Method IDs
		private const int IDM_SetProp = 0;
		private const int IDM_AssignActs = 1;
		private const int IDM_Start = 2;
		private const int IDM_Stop = 3;
		private const int IDM_Delete = 4;
		private const int IDM_DeleteAll = 5;
		private const int IDM_SelPrinter = 6;
		private const int IDM_GetAttrs = 7;
		private const int IDM_DirectFile = 8;

		// Event variables
		IEvent[] EPevents = new IEvent[eventCount];
		/// <summary>
		/// Each field is built with its own event ID, and initEvents places each one in EPevents at
		/// slot ID minus 100.
		/// </summary>
		clsEPEvent ePrinterName = new clsEPEvent(IDE_PrinterName);	// printer name
		clsEPEvent eShareName = new clsEPEvent(IDE_ShareName);	// printer Share-name
		clsEPEvent eStart = new clsEPEvent(IDE_Start);	// monitoring starts
		clsEPEvent eStop = new clsEPEvent(IDE_Stop);	// monitoring stops
		clsEPEvent eJobNew = new clsEPEvent(IDE_JobNew);	// new print job created
		clsEPEvent eDone = new clsEPEvent(IDE_JobDone);	// print job done
		clsEPEvent eStatus = new clsEPEvent(IDE_Status);	// print job status changes
		clsEPEvent eUserName = new clsEPEvent(IDE_UserName);	// print job user name
		clsEPEvent eDocName = new clsEPEvent(IDE_DocName);	// print job print-file name
		clsEPEvent eTotalPages = new clsEPEvent(IDE_TotalPages);	// print job total pages
		clsEPEvent ePrintedPages = new clsEPEvent(IDE_PrintedPages);	// print job printed pages

		// Method variables
		const int MethodCount = 9;
		public void FireEvents(int index)
		{
			CyvoLix.clsEPEvent evt = EPevents[index] as CyvoLix.clsEPEvent;
			// The slot may hold an event object installed by SetEventObject in place of the
			// built-in one.
			evt.epHandler(this, null);
			//
			if (index == 6 && frmWatcher.CurJob != null && frmWatcher.CurJob.Status == 128)
			{	// job done
				// After a Status event (slot 6), JobDone also fires, but only when the current
				// job's status equals 128 exactly. A status of 144 (128 plus 16) would not match.
				eDone.epHandler(this, null);
			}
		}
		// For Set method
		const short ID_Name = 0;
		const short ID_Printer = 1;	// RUN only
		const short ID_ShareName = 2;	// readonly
		const short ID_AutoStart = 3;
		const short ID_Status = 4;	// readonly, RUN only (command)
		const short ID_Enabled = 5;	// readonly, RUN only
		const short ID_PageSum = 6;	// readonly, RUN only
		const short ID_JobCount = 7;	// readonly, RUN only
		const short ID_TotalPages = 8;	// readonly, RUN only
		const short ID_PrintedSum = 9;	// readonly, RUN only
		//
		const short ID_JobID = 10;	// readonly, RUN only
		const short ID_JobStatus = 11;	// readonly, RUN only
		const short ID_JobUser = 12;	// readonly, RUN only
		const short ID_JobDocName = 13;	// readonly, RUN only
		const short ID_JobPrinted = 14;	// readonly, RUN only
		const short ID_JobPages = 15;	// readonly, RUN only
		const short ID_JobColor = 16;	// readonly, RUN only
		const short ID_PortName = 17;	// readonly, RUN only
		/// <summary>
		/// PropertyCount is 18, one past ID_PortName. Every property array is sized from it, so a
		/// new ID past ID_PortName must also update this line.
		/// </summary>
		const short PropertyCount = ID_PortName + 1;
		//
		const ushort CatID = 70;
		/// <summary>
		/// Not readonly. StaticTypeName's setter overwrites it, but InitUIRes has already copied it
		/// as default text during static initialization.
		/// </summary>
		static string TYPENAME = "Print master";
		static string sDesc = "Monitor print jobs.";
        private static System.Drawing.Image DefImg;
		//
		static short eventCount = 11;
		/// <summary>
		/// Static field initializers run in textual order. eventCount must stay declared above
		/// these arrays; if it were moved below them, it would still be 0 here and every event
		/// array would have length 0.
		/// </summary>
		static string[] EventNames = new string[eventCount];
		static string[] EventDescs = new string[eventCount];
		static clsMethod[] objMethods = new clsMethod[MethodCount];
		static string[] PROPNames = new string[PropertyCount];
		static string[] PROPDescs = new string[PropertyCount];
		//
		static clsUIMessages objUIType;
		static clsUIMessages objUIProperty;
		static clsUIMessages objUIPropertyDesc;
		//
		static clsUIMessages objUIEvent;
		static clsUIMessages objUIEventDesc;
		static clsUIMessages objUIMethod;
		static clsUIMessages objUIMethodDesc;

		///////////////////////////////////////////////////
		private static void initMethodEventNames()
		{
			//
			EventNames[0] = "PrinterName";
			EventDescs[0] = "Occurs when the printer name changes.";
			EventNames[1] = "ShareName";
			EventDescs[1] = "Occurs when the printer share-name changes.";
			EventNames[2] = "Start";
			EventDescs[2] = "Occurs when the monitoring of the printer starts.";
			EventNames[3] = "Stop";
			EventDescs[3] = "Occurs when the monitoring of the printer stops.";
			EventNames[4] = "NewJob";
			EventDescs[4] = "Occurs when a new print job is created.";
			EventNames[5] = "JobDone";
			EventDescs[5] = "Occurs when a print job is finished.";
			EventNames[6] = "Status";
			EventDescs[6] = "Occurs when the status of a print job changes.";
			EventNames[7] = "UserName";
			EventDescs[7] = "Occurs when a print job user name is available.";
			EventNames[8] = "Document";
			EventDescs[8] = "Occurs when a print job document name is available.";
			EventNames[9] = "TotalPages";
			EventDescs[9] = "Occurs when the total pages of a print job changes.";
			EventNames[10] = "PrintedPages";
			EventDescs[10] = "Occurs when the number of printed pages of a print job changes.";

			// objMethods is indexed by the IDM constants, and InitUIRes reads MethodName and
			// MethodDesc from every slot. Each of the MethodCount (9) slots must therefore be
			// filled here before InitUIRes runs. The last constructor argument is the parameter
			// count.
			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
			objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");
			clsPropPerformerPropDesc pd = new clsPropPerformerPropDesc();
			// Limits parameter 0 to properties of the owning performer and turns off in-place
			// editing. The value of nAttributes is passed through as given.
			pd.bRestrictToOwner = true; pd.nAttributes = 2; pd.bAllowInPlaceEdit = false;
			objMethods[IDM_SetProp].setParameterType(0, pd);
			objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());

			objMethods[IDM_AssignActs] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
			objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
			clsEventID ev = new clsEventID();
			clsPerformer owner = new clsPerformer();
			owner.ControlID = 0; owner.PageID = 0;
			// Parameter 0 starts out pointing at the PrinterName event of a placeholder owner with
			// control and page 0. pe is marked as not writable.
			ev.EventID = IDE_PrinterName; ev.EventOwner = owner;
			clsPropEventDesc pe = new clsPropEventDesc(0, false, ev);
			pe.bWritableEvent = false;
			objMethods[IDM_AssignActs].setParameterType(0, pe);
			objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
			objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(1, false, null));

			objMethods[IDM_Start] = new clsMethod("Start", "Start monitoring the printer.", IDM_Start, 0);
			objMethods[IDM_Stop] = new clsMethod("Stop", "Stop monitoring the printer.", IDM_Stop, 0);

			objMethods[IDM_Delete] = new clsMethod("Delete", "Delete the print job which fires the last print event.", IDM_Delete, 0);
			objMethods[IDM_DeleteAll] = new clsMethod("DeleteAll", "Delete all print jobs.", IDM_DeleteAll, 0);

			objMethods[IDM_SelPrinter] = new clsMethod("SelPrinter", "Select a printer to monitor.", IDM_SelPrinter, 0);
			objMethods[IDM_GetAttrs] = new clsMethod("GetJobAttributes", "Get the attributes for current print job.", IDM_GetAttrs, 0);
			// SetPort takes two parameters. The long description is also the default text for the
			// method-description UI resource.
			objMethods[IDM_DirectFile] = new clsMethod("SetPort", "This method re-directs all print jobs to the file or print port specified here. A new print job will overwrite the file created by the last print job. You may move the file when the print job is done (at JobDone event), or call this method again to specify another file name so that the next print job will not overwrite the existing file. Later, the file can be sent to a printer (with same printer driver) for printing out. For example, use the following command: COPY /b <filename> LPT1:", IDM_DirectFile, 2);
			objMethods[IDM_DirectFile].setParamDesc(0, "PortName", "The print port to be used, for example LPT1:, or the full file path for receiving print jobs.");
			objMethods[IDM_DirectFile].setParameterType(0, new clsPropertyDesc(0, false, ""));
			objMethods[IDM_DirectFile].setParamDesc(1, "RemoveCurrentPort", "If this parameter is True (default) and the current print port is a file then the current print port will be deleted after setting the new print port.");
			// RemoveCurrentPort defaults to true. DO also uses true when the action carries only
			// one parameter.
			objMethods[IDM_DirectFile].setParameterType(1, new clsPropBoolDesc(1, false, true));
		}
		///////////////////////////////////////////////////
		public static int EventIDtoIndex(int ID)
		{
			// Event IDs run consecutively from 100. For example, ID 106 gives index 6 (Status),
			// while 99 gives -1 and 111 gives 11, which is rejected because eventCount is 11.
			int index = ID - IDE_PrinterName;
			if (index < 0 || index >= eventCount) index = -1;
			return index;
		}
		/// <summary>
		/// The slot order must match EventNames and EventDescs, because the name lookups and
		/// FireEvents use the same index.
		/// </summary>
		private void initEvents()
		{
			//
			EPevents[0] = ePrinterName;
			EPevents[1] = eShareName;
			EPevents[2] = eStart;
			EPevents[3] = eStop;
			EPevents[4] = eJobNew;
			EPevents[5] = eDone;
			EPevents[6] = eStatus;
			EPevents[7] = eUserName;
			EPevents[8] = eDocName;
			EPevents[9] = eTotalPages;
			EPevents[10] = ePrintedPages;
		}
		//
		public void SetEventObject(int index, IEvent ev)
		{
			// No bounds check, so the index must be 0 to 10.
			EPevents[index] = ev;
		}
		///////////////////////////////////////////////////////
		#region IPerformer Members

		public short Version
		{
			get { return VERSION;}
		}

		public int ParentID
		{
			get	{ return nParentID;}
			set	{ nParentID = value;}
		}

		public void OnLanguageChange()
		{
		}

		private void useDefaultPrinter()
		{
			string defName = "";
			try
			{
				// A missing default printer or a failed lookup both leave defName empty, and the
				// method then changes nothing.
				defName = prnMaster.DefaultPrinter;
				if (defName == null) defName = "";
			}
			catch
			{
				defName = "";
			}
			if (defName.Length > 0)
			{	// found
				try
				{
					// Loads the default printer into prn, then copies its name into the
					// PrinterName property and its port into PortName. Any failure is reported
					// through NotifyException, not thrown.
					prnMaster.PrinterGet("", prnMaster.DefaultPrinter, prn);
					PrinterName p = new PrinterName();
					p.sPrinterName = prn.PrinterName;
					propDescs[ID_Printer].objProperty.setProperty(p);
					propDescs[ID_PortName].objProperty.setProperty(prn.PortName);
				}
				catch (Exception e)
				{
					CyvoLix.clsAppGlobals.NotifyException(this, e);
				}
			}
		}
		private void SetPrinterPort(string sPort, bool bDelCurrent)
		{
			// Does nothing on a null or empty port. The printer comes from the PrinterName
			// property, or from the system default when that property is empty.
			if (sPort == null) return;
			if (sPort.Length == 0) return;
			string printerName = CyvoLix.clsProperty.ToString(propDescs[ID_Printer].objProperty.getCoreValue());
			if (printerName.Length == 0)
				prnMaster.PrinterGet("", prnMaster.DefaultPrinter, prn);
			else
				prnMaster.PrinterGet("", printerName, prn);
			string curPort = prn.PortName;
			// The comparison ignores case, so asking for "lpt1:" while the port is "LPT1:" returns
			// before anything changes.
			if (curPort != null && curPort.ToUpper() == sPort.ToUpper()) return;	// no need to change
			prnPort.PortName = sPort; prnPort.PortType = 3;
			try
			{
				// Only a name longer than three characters that does not begin with "LPT" has a
				// port of the same name deleted first. "C:\out.prn" is deleted and re-added, while
				// "LPT1:" is left alone. Errors from the delete and the add are swallowed.
				if (sPort.Length > 3 && sPort.Substring(0, 3).ToUpper() != "LPT")
					prnMaster.PortDel(prnPort);
			}
			catch
			{}
			try
			{
				prnMaster.PortAdd(prnPort);
			}
			catch
			{}
			// Binds the printer to the new port and saves it, then mirrors the result into the
			// PortName property.
			prn.PortName = sPort; prnMaster.PrinterSet(prn);
			propDescs[ID_PortName].objProperty.setProperty(prn.PortName);
			// The old port is deleted only on request, and under the same rule as above: longer
			// than three characters and not LPT. An LPT port therefore always survives.
			if (bDelCurrent && curPort != null && curPort.Length > 3 && curPort.Substring(0, 3).ToUpper() != "LPT")
			{
				prnPort.PortName = curPort; prnPort.PortType = 3;
				try
				{
					prnMaster.PortDel(prnPort);
				}
				catch
				{}
			}
		}
		public void setDefault()
		{
			// Copies InstanceName back into the Name property.
			string name = InstanceName;
			propDescs[ID_Name].objProperty.setProperty(name);
		}

		public void OnDeserialize()
		{
			// 
			try
			{
				// Runs after loading. It passes each property except Name through OnPropertyChange
				// with null data, so in run mode the printer change can stop and restart
				// monitoring.
				bool b = false;
				// reset printer setting
				for (int i = 1; i < PropertyCount; i++)
				{
					OnPropertyChange(i, null, ref b);
				}
				// could not get the default printer at design mode?
				string printerName = CyvoLix.clsProperty.ToString(propDescs[ID_Printer].objProperty.getCoreValue());
				// An empty printer name falls back to the default printer. The printer is then
				// reloaded so that PortName reflects the port actually in use.
				if (printerName.Length == 0) useDefaultPrinter();
				printerName = CyvoLix.clsProperty.ToString(propDescs[ID_Printer].objProperty.getCoreValue());
				if (printerName.Length == 0)
					prnMaster.PrinterGet("", prnMaster.DefaultPrinter, prn);
				else
					prnMaster.PrinterGet("", printerName, prn);
				propDescs[ID_PortName].objProperty.setProperty(prn.PortName);
				// 
				if (clsAppGlobals.RunMode && CyvoLix.clsProperty.ToBool(propDescs[ID_AutoStart].objProperty.getCoreValue()))
				{
					start();
				}
			}
			catch
			{}
		}

		public void setRunData(string dataName, object data)
		{
		}

		public object getRunData(string dataName)
		{
			return null;
		}

		/// <summary>
		/// Entering run mode starts monitoring only when AutoStart is set. Leaving run mode always
		/// stops it.
		/// </summary>
		public void OnModeChange(bool bRun)
		{
			//
			if (bRun)
			{
				if (CyvoLix.clsProperty.ToBool(propDescs[ID_AutoStart].objProperty.getCoreValue()))
				{
					start();
				}
			}
			else
			{
				stop();
			}
		}

		public void OnClosing()
		{
			// destroy managed objects
			// destroy resources
			stop();
			// The form is closed only if it still exists, and the reference is cleared either way
			// so a later start builds a fresh one.
			if (frmWatcher != null)
			{
				if (!frmWatcher.IsDisposed) frmWatcher.Close();
				frmWatcher = null;
			}
		}

		public void OnRebindData()
		{
		}

		private CyvoLix.IEPUIDesigner grpOwner = null;
		public CyvoLix.IEPUIDesigner GroupOwner
		{
			get { return grpOwner;}
			set { grpOwner = value;}
		}
		// methods
		public int getMethodCount()
		{ return MethodCount;}

		/// <summary>
		/// objMethods is static and shared by all instances. Each call rebinds the method and its
		/// parameter types to this instance, and refreshes the localized name and description,
		/// before returning it. An out-of-range index gives null.
		/// </summary>
		public clsMethod getMethod(int index)
		{
			if (index >= 0 && index < MethodCount)
			{
				objMethods[index].owner = this;
				for (int i=0;i<objMethods[index].ParamCount;i++)
				{
					objMethods[index].getParameterType(i).SetOwner(this);
				}
				objMethods[index].SetDescription(
					clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index),
					clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
				return objMethods[index];
			}
			return null;
		}

		public DialogResult SetActionParameters(CyvoLix.clsMethod Method, CyvoLix.clsAction objAct)
		{
			return DialogResult.Retry;
		}

		public void OnSetMethodParameter(CyvoLix.clsMethod Method)
		{
		}
		/// <summary>
		/// Both delete calls are passed straight to the watcher form and do nothing when monitoring
		/// has never started.
		/// </summary>
		private void delete()
		{
			if (frmWatcher != null)
				frmWatcher.Delete();
		}
		private void deleteAll()
		{
			if (frmWatcher != null)
				frmWatcher.DeleteAll();
		}
		private void stop()
		{
			if (frmWatcher != null)
			{
				if (!frmWatcher.IsDisposed)
				{
					// Closes the monitor through a static call on FRMRES. The form itself is kept
					// for reuse, and only a disposed form has its reference dropped.
					FRMRES.fnPrnManCloseMonitor();
				}
				else
				{
					frmWatcher = null;
				}
			}
			//
			propDescs[ID_Enabled].objProperty.setProperty(false);
		}
		private void start()
		{
			// A disposed form is replaced by a new one.
			if (frmWatcher != null && frmWatcher.IsDisposed)
				frmWatcher = null;
			if (frmWatcher == null)
			{
				frmWatcher = new FRMRES();
				frmWatcher.ownerObj = this;
				// Showing and then hiding the form makes it create its window while leaving it
				// invisible.
				frmWatcher.Show();
				frmWatcher.Hide();
			}
			// The printer name may be empty, and FRMRES decides what to do with that. Enabled
			// records whether Start reported success.
			if (frmWatcher.Start(CyvoLix.clsProperty.ToString(propDescs[ID_Printer].objProperty.getCoreValue())))
			{
				propDescs[ID_Enabled].objProperty.setProperty(true);
			}
			else
				propDescs[ID_Enabled].objProperty.setProperty(false);
		}
		/// <summary>
		/// Runs one action by method ID. Any exception raised by a branch is reported through
		/// NotifyException and not passed on to the caller.
		/// </summary>
		public void DO( CyvoLix.clsAction objAction, object sender, EPSTDEventArgs e)
		{
			try
			{
				switch (objAction.nMethodID)
				{
					case IDM_SetProp:
						// Parameter 0 selects the property ID and key, and parameter 1 supplies
						// the value, read with that same key. If either cast fails, nothing is
						// set.
						clsPropPerformerProp evt = objAction.methodParams[0] as clsPropPerformerProp;
						clsPerformerProp pfmEvt = objAction.methodParams[0].getValue() as clsPerformerProp;
						if (pfmEvt != null && evt != null)
						{	// valid
							((IProperties)this).setProperty(pfmEvt.PropertyID, pfmEvt.AdditionalID,
								objAction.methodParams[1].getCoreValue(pfmEvt.AdditionalID));
						}
						break;

					case IDM_AssignActs:
						clsEventID evtID = objAction.methodParams[0].getCoreValue() as clsEventID;
						if (evtID != null)
						{
							clsPerformerActions pfm_actions = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
							if (pfm_actions != null)
							{

							// create the task object
								CyvoLix.IEvent ev = this.getEventByID(evtID.EventID);
								if (ev != null && CyvoLix.clsAppGlobals.OnLoadEventHandler != null)
								{
									// The global loader builds the task from the action ID, with
									// the inverse of bIsTask as its first argument, and the task
									// is attached to the chosen event. Nothing happens when the
									// event ID is unknown or no loader is registered.
									clsTask task = clsAppGlobals.OnLoadEventHandler(!pfm_actions.bIsTask,  pfm_actions.ActionID);
									ev.getBaseEvent().setTask(task);
								}
							}
						}
						break;

					case IDM_Start:
						start();
						break;
					case IDM_Stop:
						// don't call directly on FRMRES 
						stop();
						break;
					case IDM_Delete:
						delete();
						break;
					case IDM_DeleteAll:
						deleteAll();
						break;
					case IDM_SelPrinter:
						// The selection dialog needs the owning form, looked up by ParentID. When
						// no form is found, the call does nothing.
						Form frmOwner = clsAppGlobals.RequestFindPerformer(ParentID, 0, false, false) as Form;
						if (frmOwner != null)
						{
							object val = propDescs[ID_Printer].objProperty.getCoreValue();
							if (((PropPrinterNameDesc)propDescs[ID_Printer]).showSelectionDialog(frmOwner, ref val))
							{
								bool bReload = false;
								// The chosen value goes through OnPropertyChange, which in run
								// mode restarts monitoring if it was running.
								OnPropertyChange(ID_Printer, val, ref bReload);
							}
						}
						break;
					case IDM_GetAttrs:
						// Refreshes the attributes of the job that fired the last event. The
						// refreshed values are then read through the indexer.
						if (frmWatcher != null && frmWatcher.CurJob != null)
						{
							//
							frmWatcher.CurJob.Refresh();
						}
						break;
					case IDM_DirectFile:
						string port = CyvoLix.clsProperty.ToString(objAction.methodParams[0].getCoreValue());
						// An empty port name is ignored. When the second parameter is missing, the
						// current port is removed by default.
						if (port.Length > 0)
						{
							bool bDelPort = true;
							if (objAction.methodParams.Length > 1)
							{
								bDelPort = CyvoLix.clsProperty.ToBool(objAction.methodParams[1].getCoreValue());
							}
							SetPrinterPort(port, bDelPort);
						}
						break;
				}
			}
			catch (Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
		}

		// events
		public int getEventCount()
		{ return eventCount;}

		public CyvoLix.IEvent getEventByIndex(int Index)
		{
			// Index lookup, bounded by the array length. It gives null outside 0 to 10.
			if (Index >= 0 && Index < EPevents.Length) return EPevents[Index];
			return null;
		}

		public CyvoLix.IEvent getEventByID(int eventID)
		{
			//
			int index = EventIDtoIndex(eventID);
			// Goes through EventIDtoIndex, so an unknown ID gives null.
			if (index >= 0 && index < EPevents.Length) return EPevents[index];
			return null;
		}

		public string getEventNameByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if (index >= 0 && index < EventNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)index);
			return "";
		}

		public string getEventDescByID(int eventID)
		{
			int index = EventIDtoIndex(eventID);
			if (index >= 0 && index < EventDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)index);
			return "";
		}
		public string StaticTypeName
		{
			// The getter returns localized text from objUIType, whose default text came from
			// TYPENAME during static initialization.
			get	{ return clsAppGlobals.objUIText.GetText(objUIType, 0);}
			set	{ TYPENAME = value;}
		}

		public string StaticCategory
		{
			get	{ return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 8);}
		}

		public string StaticParentCategory
		{	// Parent Category for grouping (not ID based)
			// We don't have this
			get	{ return ""; }
		}

		public string StaticDescription
		{
			get	{ return clsAppGlobals.objUIText.GetText(objUIType, 1);}
			set	{ sDesc = value;}
		}

		public System.Drawing.Image ImageIcon
		{
			// Uses the instance image when one is set, and otherwise the shared default loaded
			// from FRMRES resources.
			get { return instImg == null ? DefImg : instImg;}
			set { instImg = value;}
		}

		public string InstanceName
		{
			get	{ 
					// A null Name gives an empty string.
					object val = propDescs[ID_Name].objProperty.getCoreValue();
					if (val == null) return "";
					return val.ToString();
				}
			set	{
					// Also marks the performer as changed. Changed ignores this in run mode.
					propDescs[ID_Name].objProperty.setProperty(value);
					((IProperties)this).Changed = true;
				}
		}
		
		public int ID
		{
			get { return nID;}
			set { nID = value;}
		}
		//
		#endregion
		// Properties
		static PrintWatch()
		{
			// The default icon is read from FRMRES's resources. The three init calls must keep
			// this order, because InitUIRes reads the name tables and objMethods that the first
			// two fill.
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			DefImg = (System.Drawing.Image)(resources.GetObject("picPrnWatch.Image"));
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}

		/// <summary>
		/// Each new instance builds its own property descriptors and event slots.
		/// </summary>
		public PrintWatch()
		{
			// For window front-end use time
			Init();
		}
		private void Init()
		{
			// Descriptors are created before events. The deserialization constructor also calls
			// this before loading, so stored values have descriptors to go into.
			initPropertyTypes();
			initEvents();
		}
		///////////////////////
		private static void initPropertyNames()
		{
			//
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "The performer name";
			PROPNames[ID_Printer] = "PrinterName";
			PROPDescs[ID_Printer] = "The printer name.";
			PROPNames[ID_ShareName] = "ShareName";
			PROPDescs[ID_ShareName] = "The share-name for the printer.";
			PROPNames[ID_AutoStart] = "AutoStart";
			PROPDescs[ID_AutoStart] = "Indicates whether the monitoring of the printer will started automatically when this performer is loaded at run time.";
			PROPNames[ID_Status] = "PrinterStatus";
			PROPDescs[ID_Status] = "The status of the printer.";
			PROPNames[ID_Enabled] = "Enabled";
			PROPDescs[ID_Enabled] = "Indicates whether this performer is monitoring the printer. If Start method is executed then this property becomes True. If Stop method is executed then this property becomes False. Initially this property is False.";
			PROPNames[ID_PageSum] = "AccumulatedPages";
			PROPDescs[ID_PageSum] = "The accumulated page number of all submitted print documents.";
			PROPNames[ID_JobCount] = "JobCount";
			PROPDescs[ID_JobCount] = "The number of pending print jobs.";
			PROPNames[ID_TotalPages] = "TotalPages";
			PROPDescs[ID_TotalPages] = "The total pages of all pending print jobs.";
			PROPNames[ID_PrintedSum] = "PrintedPages";
			PROPDescs[ID_PrintedSum] = "The total number of the pages printed for all pending print jobs.";
			PROPNames[ID_JobID] = "JobID";
			PROPDescs[ID_JobID] = "The job ID for the job firing the last event.";
			PROPNames[ID_JobStatus] = "JobStatus";
			PROPDescs[ID_JobStatus] = "The job status for the job firing the last event.";
			PROPNames[ID_JobUser] = "JobUser";
			PROPDescs[ID_JobUser] = "The job user name of the user who is using the printer for the job firing the last event.";
			PROPNames[ID_JobDocName] = "JobDocument";
			PROPDescs[ID_JobDocName] = "The name of the document being printed for the job firing the last event.";
			PROPNames[ID_JobPrinted] = "JobPrintedPages";
			PROPDescs[ID_JobPrinted] = "The number of the pages printed for the job firing the last event.";
			PROPNames[ID_JobPages] = "JobPages";
			PROPDescs[ID_JobPages] = "The number of the pages of the document for the job firing the last event.";
			PROPNames[ID_JobColor] = "JobColor";
			PROPDescs[ID_JobColor] = "The color of the pages of the document for the job firing the last event. True for color printing. False for black and white printing.";
			PROPNames[ID_PortName] = "PortName";
			PROPDescs[ID_PortName] = "The port name of the printer. You may use SetPort method to change the print port.";
		}
		private bool bDirty = false;
		/// <summary>
		/// One descriptor per property ID, indexed by the ID constants. The indexer, setProperty
		/// and GetDescObject all read from this array.
		/// </summary>
		clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];
		///
		private void initPropertyTypes()
		{
			//
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "");
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = 1;	// filter
			// The printer name uses a special descriptor that provides the selection dialog used
			// by SelPrinter.
			propDescs[ID_Printer] = new PropPrinterNameDesc(ID_Printer, false, "");
			//
			propDescs[ID_ShareName] = new clsPropertyDesc(ID_ShareName, false, "");
			propDescs[ID_ShareName].bRuntimeReadOnly = true;
			propDescs[ID_ShareName].bReadOnly = true;
			propDescs[ID_AutoStart] = new clsPropBoolDesc(ID_AutoStart, false, false);
			//
			propDescs[ID_Status] = new PropPrintStatusDesc(ID_Status, false, 0);
			propDescs[ID_Status].bRuntimeReadOnly = true;
			propDescs[ID_Status].bReadOnly = true;
			//
			propDescs[ID_Enabled] = new clsPropBoolDesc(ID_Enabled, false, false);
			propDescs[ID_Enabled].bRuntimeReadOnly = true;
			propDescs[ID_Enabled].bReadOnly = true;
			//
			propDescs[ID_PageSum] = new clsPropertyDesc(ID_PageSum, false, 0);
			propDescs[ID_PageSum].bRuntimeReadOnly = true;
			propDescs[ID_PageSum].bReadOnly = true;
			//
			propDescs[ID_JobCount] = new clsPropertyDesc(ID_JobCount, false, 0);
			propDescs[ID_JobCount].bRuntimeReadOnly = true;
			propDescs[ID_JobCount].bReadOnly = true;
			//
			propDescs[ID_TotalPages] = new clsPropertyDesc(ID_TotalPages, false, 0);
			propDescs[ID_TotalPages].bRuntimeReadOnly = true;
			propDescs[ID_TotalPages].bReadOnly = true;
			//
			propDescs[ID_PrintedSum] = new clsPropertyDesc(ID_PrintedSum, false, 0);
			propDescs[ID_PrintedSum].bRuntimeReadOnly = true;
			propDescs[ID_PrintedSum].bReadOnly = true;
			//
			propDescs[ID_JobID] = new clsPropertyDesc(ID_JobID, false, 0);
			propDescs[ID_JobID].bRuntimeReadOnly = true;
			propDescs[ID_JobID].bReadOnly = true;
			//
			propDescs[ID_JobStatus] = new clsPropertyDesc(ID_JobStatus, false, "");
			propDescs[ID_JobStatus].bRuntimeReadOnly = true;
			propDescs[ID_JobStatus].bReadOnly = true;
			//
			propDescs[ID_JobUser] = new clsPropertyDesc(ID_JobUser, false, "");
			propDescs[ID_JobUser].bReadOnly = true;
			propDescs[ID_JobUser].bRuntimeReadOnly = true;
			//
			propDescs[ID_JobDocName] = new clsPropertyDesc(ID_JobDocName, false, "");
			propDescs[ID_JobDocName].bRuntimeReadOnly = true;
			propDescs[ID_JobDocName].bReadOnly = true;
			//
			propDescs[ID_JobPrinted] = new clsPropertyDesc(ID_JobPrinted, false, 0);
			propDescs[ID_JobPrinted].bReadOnly = true;
			propDescs[ID_JobPrinted].bRuntimeReadOnly = true;
			//
			propDescs[ID_JobPages] = new clsPropertyDesc(ID_JobPages, false, 0);
			propDescs[ID_JobPages].bRuntimeReadOnly = true;
			propDescs[ID_JobPages].bReadOnly = true;
			//
			propDescs[ID_JobColor] = new clsPropBoolDesc(ID_JobColor, false, 0);	// same as ID_JobPages
			propDescs[ID_JobColor].bRuntimeReadOnly = true;
			propDescs[ID_JobColor].bReadOnly = true;
			//
			propDescs[ID_PortName] = new clsPropertyDesc(ID_PortName, false, "");	// port name of the printer
			propDescs[ID_PortName].bRuntimeReadOnly = true;
			propDescs[ID_PortName].bReadOnly = true;
			//
			clsProperty.AssignOwner(this);
		}
		/// <summary>
		/// Always 18, matching the length of every property array.
		/// </summary>
		public int Count
		{
			get { return PropertyCount; }
		}

		public string GetPropertyName(int index)
		{
			// Names come from the localized UI resource. The local array only bounds the index.
			if(index >= 0 && index < PROPNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
			return "";
		}

		public string GetPropertyDesc(int index)
		{
			if(index >= 0 && index < PROPDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
			return "";
		}

		public clsPropertyDesc this[int index] 
		{
			get
			{
				// Returns null for an out-of-range index. When a watcher form exists, the live
				// values from the form and its current job are copied into the descriptor before
				// it is returned.
				clsPropertyDesc result = null;
				if (index >= 0 && index < propDescs.Length)
				{
					result = propDescs[index];
					if (frmWatcher != null)
					{
						switch(index)
						{
							case ID_ShareName:
								propDescs[index].objProperty.setProperty(frmWatcher.Sharename);
								break;
							case ID_Status:
								propDescs[index].objProperty.setProperty(frmWatcher.Status);
								break;
							case ID_PageSum:
								propDescs[index].objProperty.setProperty(frmWatcher.AccumulatedPages);
								break;
							case ID_JobCount:
								propDescs[index].objProperty.setProperty(frmWatcher.JobCount);
								break;
							case ID_TotalPages:
								propDescs[index].objProperty.setProperty(frmWatcher.JobPages);
								break;
							case ID_PrintedSum:
								propDescs[index].objProperty.setProperty(frmWatcher.JobPrintedPages);
								break;
							case ID_JobID:
								// With no current job, each per-job property resets to 0, an empty
								// string or false.
								if (frmWatcher.CurJob != null)
									propDescs[index].objProperty.setProperty(frmWatcher.CurJob.JobID);
								else
									propDescs[index].objProperty.setProperty(0);
								break;
							case ID_JobStatus:
								if (frmWatcher.CurJob != null)
									propDescs[index].objProperty.setProperty(frmWatcher.CurJob.StatusStr);
								else
									propDescs[index].objProperty.setProperty("");
								break;
							case ID_JobUser:
								if (frmWatcher.CurJob != null)
									propDescs[index].objProperty.setProperty(frmWatcher.CurJob.UserName);
								else
									propDescs[index].objProperty.setProperty("");
								break;
							case ID_JobDocName:
								if (frmWatcher.CurJob != null)
									propDescs[index].objProperty.setProperty(frmWatcher.CurJob.DocName);
								else
									propDescs[index].objProperty.setProperty("");
								break;
							case ID_JobPrinted:
								if (frmWatcher.CurJob != null)
								{
									propDescs[index].objProperty.setProperty(frmWatcher.CurJob.PagesPrinted);
								}
								else
									propDescs[index].objProperty.setProperty(0);
								break;
							case ID_JobPages:
								if (frmWatcher.CurJob != null)
									propDescs[index].objProperty.setProperty(frmWatcher.CurJob.TotalPages);
								else
									propDescs[index].objProperty.setProperty(0);
								break;
							case ID_JobColor:
								if (frmWatcher.CurJob != null)
									propDescs[index].objProperty.setProperty(frmWatcher.CurJob.IsColor);
								else
									propDescs[index].objProperty.setProperty(false);
								break;
						}
					}
				}
				return result;
			}
		}

		public clsPropertyDesc GetDescObject(int index)
		{
			// Returns the stored descriptor without the live refresh done by the indexer.
			if(propDescs != null && index >= 0 && index < propDescs.Length)
				return propDescs[index];
			return null;
		}

		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			// Ignores indices outside 0 to 17. Any exception here is swallowed, and Changed is set
			// after every valid index.
			if (index >=0 && index < PropertyCount)
			{	// valid index
				try
				{
					switch (index)
					{
						case ID_Printer:
							// changing printer
							if (clsAppGlobals.RunMode)
							{
								// Monitoring is stopped first and restarted, on the new printer,
								// when it was running.
								bool bEnabled = CyvoLix.clsProperty.ToBool(propDescs[ID_Enabled].objProperty.getCoreValue());
								// Monitoring stops even when it was not running, which keeps
								// Enabled false. It restarts only if Enabled was true beforehand.
								stop();
								if (bEnabled) start();
							}
							break;
						case ID_ShareName:
							// nothing for SharedName
							break;
						case ID_AutoStart:
							break;
					}
					Changed = true;
				}
				catch
				{}
			}
		}
		public bool Changed
		{
			// Once run mode is active, setting Changed has no effect, so runtime updates never
			// mark the performer as changed.
			get	{ return bDirty;}
			set	{
					// once run mode, no auto changed
					if (!clsAppGlobals.RunMode)
						bDirty = value;
				}
		}
		//

		public void setProperty(int index, object key, object oValue)
		{
			// Multi-valued properties take the key, and single-valued properties ignore it.
			// OnPropertyChange runs only when the descriptor reports that the value was accepted.
			if (index >= 0 && index < propDescs.Length)
			{
				bool b;
				if (propDescs[index].objProperty.IsMultipleValued())
				{	// is array
					b = propDescs[index].objProperty.setProperty(key, oValue);
				}
				else
				{
					b = propDescs[index].objProperty.setProperty(oValue);
				}
				if (b)
				{
					bool reload = false;
					((IProperties)this).OnPropertyChange(index, oValue, ref reload);
				}
			}
		}

		public object getProperty(int index, object key)
		{
			// Reads through the indexer, so watcher values such as JobCount are refreshed before
			// the value is returned. An out-of-range index gives null.
			clsPropertyDesc prop = ((IProperties)this)[index];
			if (prop != null)
			{
				if (prop.objProperty.IsMultipleValued())
				{
					return prop.objProperty.getCoreValue(key);
				}
				else
					return prop.objProperty.getCoreValue();
			}
			return null;
		}
		//
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// Serialization is handled entirely by the shared performer serializer working on this
			// object.
			clsPerformerSerializer helper = new clsPerformerSerializer(this);
			helper.Save(info, context);
		}

		/// <summary>
		/// Init must run before Load so that the property descriptors and event slots exist to
		/// receive the stored data.
		/// </summary>
		protected PrintWatch(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			Init();
			clsPerformerSerializer helper = new clsPerformerSerializer(this);
			helper.Load(info, context);
			int nVer = helper.VERSION;
		}

		///////////////////////////////////////////////////////
		private static void InitUIRes()
		{
			//
			objUIType = new CyvoLix.clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);
			//
			objUIProperty = new CyvoLix.clsUIMessages(PropertyCount, CatID, TYPENAME, 100, "Properties");
			objUIPropertyDesc = new CyvoLix.clsUIMessages(PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
			for (ushort i=0; i<PropertyCount; i++)
			{	// get default text here
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}
			//
			objUIEvent = new CyvoLix.clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new CyvoLix.clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");
			// Uses eventCount for the loop and for the sizes, so the event tables and these
			// resources stay the same length.
			for (ushort i=0; i<eventCount; i++)
			{	// get default text here
				objUIEvent.SetDefault(i, EventNames[i]);
				objUIEventDesc.SetDefault(i, EventDescs[i]);
			}
			//
			objUIMethod = new CyvoLix.clsUIMessages(MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new CyvoLix.clsUIMessages(MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
			for (ushort i=0; i<MethodCount; i++)
			{	// get default text here
				// Method text defaults are taken from objMethods, so every slot must be filled
				// before this loop runs.
				objUIMethod.SetDefault(i, objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
			}
		}
		//
		#region IUIResource Members
		public CyvoLix.IUIText[] GetUITexts()
		{
			// Returns the seven resource groups built in InitUIRes, type first and then
			// properties, events and methods, each followed by its descriptions.
			IUIText[] arrRes = {
								  objUIType,
								  objUIProperty, objUIPropertyDesc, objUIEvent, objUIEventDesc,
								  objUIMethod, objUIMethodDesc };
			return arrRes;
		}
		#endregion
		public string DistributionFiles()
		{
			// Returns a fixed string naming the files this performer needs deployed with it. The
			// text after the bar is passed on unchanged.
			return "Interop.PRNADMINLib.dll,PrnMan.dll,stdole.dll,prnadmin.dll|R{6531A750-6E91-11D2-BDC7-00C04F8EC633}";
		}
	}
}
