/*
 * Wraps a TWAIN scanning ActiveX control as a host-designer performer that is configured through
 * numbered properties, invoked through numbered methods and bound to actions through numbered
 * events. The static constructor builds shared name, description and method tables once and
 * registers them as localizable text blocks. Each instance keeps its own property descriptors:
 * OnPropertyChange pushes their values into the scan control, and the indexer refreshes some of
 * them from it. Scan requests arrive through DO, which links the chosen ImageBox and prepares the
 * output file before the control scans, then hands the file name to the ImageBox. Control events
 * are relayed to the host's event objects.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.Serialization;
using AxScanLibCtl;
using CyvoLix;
using TalveNex;

namespace EPScanner
{
	/// <summary>
	/// Because the class implements ISerializable, a formatter saves and loads it through
	/// GetObjectData and the protected constructor, and both delegate to the host's performer
	/// serializer.
	/// </summary>
	[Serializable()]
	public class Scanner : System.Windows.Forms.UserControl, CyvoLix.IPerformer, CyvoLix.Iepid, CyvoLix.IProperties, ISerializable, IUIResource
	{
		#region const
		private const short VERSION = 1;
		// Method IDs
		private const int IDM_SetProp = 0;
		private const int IDM_AssignActs = 1;
		private const int IDM_NewScan = 2;
		private const int IDM_PageScan = 3;
		private const int IDM_SelScanner = 4;
		private const int IDM_StartScan = 5;
		private const int IDM_CancelScan = 6;
		private const int IDM_SetAttr = 7;

		/// <summary>
		/// Sizes objMethods and the method text blocks. The IDM values 0 to 7 index both, so a new
		/// method needs the next ID and this count raised by one.
		/// </summary>
		private const int MethodCount = 8;

		/// <summary>
		/// Event IDs must stay consecutive from IDE_PageDone, because EventIDtoIndex subtracts 100
		/// to get the slot in EPevents, EventNames and the event text blocks. For example,
		/// IDE_ScanStarted 102 maps to slot 2.
		/// </summary>
		private const int IDE_PageDone = 100;
		private const int IDE_ScanDone = 101;
		private const int IDE_ScanStarted = 102;
		private const int IDE_ScanUIDone = 103;

		// Property IDs
		private const short ID_Name = 0; // runtime readonly
		private const short ID_Left = 1;
		private const short ID_Top = 2;
		private const short ID_Width = 3; // readonly
		private const short ID_Height = 4; // readonly
		private const short ID_Visible = 5; // readonly
		private const short ID_Enabled = 6; // runtime
		private const short ID_Available = 7;
		// These are the specific properties
		private const short ID_CompType = 8;
		private const short ID_Display = 9;
		private const short ID_FileType = 10;
		private const short ID_FileName = 11;
		private const short ID_MultiPage = 12;
		private const short ID_PageCount = 13;
		private const short ID_PageNumber = 14;
		private const short ID_PageOption = 15;
		private const short ID_ScanTo = 16;
		private const short ID_Scroll = 17;
		private const short ID_SetupScan = 18;
		private const short ID_Status = 19;
		private const short ID_CanCancel = 20;
		private const short ID_Zoom = 21;
		private const short ID_Override = 22;


		/// <summary>
		/// Property IDs 0 to 22 index propDescs, PROPNames, PROPDescs and the property text blocks,
		/// so this count must equal the highest ID plus one. OnDeserialize and InitUIRes also loop
		/// up to it.
		/// </summary>
		private const short PropertyCount = 23;

		// establish the IDs (first created performer is 57, and increment any new one by 1).
		private const ushort CatID = 57;
		#endregion
		
		#region variable
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Every property, method and event of this performer is forwarded to this scan control. It
		/// is created in InitializeComponent, so nothing may touch it before Init runs.
		/// </summary>
		private AxScanLibCtl.AxImgScan axImgScan1;
		private int nParentID = 0;	// The ID of previous instance: for example, during design time, this
		// is the parent ID of the ClassWork;  at runtime, this is the IterationDone ID
		private int nID = 0;
		/// <summary>
		/// Per-instance icon. When it is null, ImageIcon falls back to the shared DefImg loaded in
		/// the static constructor.
		/// </summary>
		private System.Drawing.Image instImg = null;
		private static string TYPENAME;		// Name of the object type. This is an internal fixed name and can not be changed.
		private static string sDesc;		// Description of this object type.    
		private static System.Drawing.Image DefImg;

		/// <summary>
		/// Counts only the four scan events. The mouse and key events are reachable through
		/// getEventByID but are neither counted nor indexed.
		/// </summary>
		private static short eventCount;				// Number of events this object generates
		/// <summary>
		/// Sized from the static eventCount, which the static constructor sets to 4 before any
		/// instance field initializer runs, so this array has four slots.
		/// </summary>
		private CyvoLix.IEvent[] EPevents = new CyvoLix.IEvent[eventCount];	// All events from this object

		/// <summary>
		/// Host event objects for the scan events, each tagged with its IDE value. initEvents
		/// stores them in EPevents in ID order.
		/// </summary>
		private CyvoLix.clsEPEvent ePageDone = new CyvoLix.clsEPEvent(IDE_PageDone);
		private CyvoLix.clsEPEvent eScanDone = new CyvoLix.clsEPEvent(IDE_ScanDone);
		private CyvoLix.clsEPEvent eScanStarted = new CyvoLix.clsEPEvent(IDE_ScanStarted);
		private CyvoLix.clsEPEvent eScanUIDone = new CyvoLix.clsEPEvent(IDE_ScanUIDone);
		/// <summary>
		/// The mouse and key event objects take IDs 0 to 4, the same values getEventByID switches
		/// on when EventIDtoIndex yields a negative slot.
		/// </summary>
		private CyvoLix.clsEPMouseEvent eMouseDown = new CyvoLix.clsEPMouseEvent(0);
		private CyvoLix.clsEPMouseEvent eMouseMove = new CyvoLix.clsEPMouseEvent(1);
		private CyvoLix.clsEPMouseEvent eMouseUp = new CyvoLix.clsEPMouseEvent(2);
		private CyvoLix.clsEPKeyEvent eKeyDown = new CyvoLix.clsEPKeyEvent(3);
		private CyvoLix.clsEPKeyEvent eKeyUp = new CyvoLix.clsEPKeyEvent(4);

		// property list
		private CyvoLix.IEPUIDesigner grpOwner = null;
		/// <summary>
		/// Backing field of Changed; it is only written in design mode.
		/// </summary>
		private bool bDirty = false;
		/// <summary>
		/// The scanner attributes the user set through SetAttributes.
		/// </summary>
		private ScannerAttributes objAttributes = new ScannerAttributes();
		/// <summary>
		/// Shared by every instance. getMethod re-points a method's owner at the calling instance
		/// before returning it.
		/// </summary>
		private static CyvoLix.clsMethod[] objMethods;
		private static string[] EventNames;
		private static string[] EventDescs;
		/// <summary>
		/// Per-instance descriptors holding the current values, while the names and descriptions
		/// stay in the static arrays.
		/// </summary>
		private CyvoLix.clsPropertyDesc[] propDescs = new CyvoLix.clsPropertyDesc[PropertyCount];

		private static string[] PROPNames;
		private static string[] PROPDescs;

		/// <summary>
		/// Localizable text blocks built once in InitUIRes. GetUITexts hands them out in a fixed
		/// order.
		/// </summary>
		private static CyvoLix.clsUIMessages objUIType;
		private static CyvoLix.clsUIMessages objUIProperty;
		private static CyvoLix.clsUIMessages objUIPropertyDesc;
		private static CyvoLix.clsUIMessages objUIEvent;
		private static CyvoLix.clsUIMessages objUIEventDesc;
		private static CyvoLix.clsUIMessages objUIMethod;
		private static CyvoLix.clsUIMessages objUIMethodDesc;
		#endregion

		/// <summary>
		/// Order matters here. TYPENAME and sDesc must be set and the name arrays filled before
		/// InitUIRes copies them as defaults, and eventCount must be 4 before the event arrays are
		/// sized from it.
		/// </summary>
		static Scanner()
		{
			// Loads the default icon from the resources tied to FRMRES; the icon is shared by
			// every instance.
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			DefImg = (System.Drawing.Image)(resources.GetObject("picScanner.Image"));
			TYPENAME = "Scanner";
			sDesc = "Scans pages from a scanner into image files and shows them in an ImageBox.";
			eventCount = 4;
			EventNames = new string[eventCount];
			EventDescs = new string[eventCount];
			objMethods = new CyvoLix.clsMethod[MethodCount];
			PROPNames = new string[PropertyCount];
			PROPDescs = new string[PropertyCount];
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}

		public Scanner()
		{
			Init();
		}

		protected override void Dispose( bool disposing )
		{
			// Any exception raised during disposal, including one from the base class, is
			// swallowed.
			try
			{
				if( disposing )
				{
					if(components != null)
					{
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}
			catch
			{
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// InitializeComponent must run first, because initEvents subscribes to axImgScan1, which
		/// InitializeComponent creates. initPropertyTypes fills propDescs before any property
		/// access.
		/// </summary>
		private void Init()
		{	// initialize the base class (CyvoLix.IObject) our instance data
			InitializeComponent();
			initPropertyTypes();
			initEvents();
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Scanner));
			this.axImgScan1 = new AxScanLibCtl.AxImgScan();
			((System.ComponentModel.ISupportInitialize)(this.axImgScan1)).BeginInit();
			this.SuspendLayout();
			// 
			// axImgScan1
			// 
			this.axImgScan1.Enabled = true;
			this.axImgScan1.Location = new System.Drawing.Point(0, 0);
			this.axImgScan1.Name = "axImgScan1";
			this.axImgScan1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axImgScan1.OcxState")));
			this.axImgScan1.Size = new System.Drawing.Size(32, 32);
			this.axImgScan1.TabIndex = 0;
			// 
			// Scanner
			// 
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.axImgScan1);
			this.Name = "Scanner";
			this.Size = new System.Drawing.Size(34, 30);
			((System.ComponentModel.ISupportInitialize)(this.axImgScan1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Pins the control to 32 by 32 whatever size is requested. Assigning Width or Height
		/// raises another resize, which finds the size already at 32 and stops there. The 34 by 30
		/// size set in InitializeComponent is snapped to 32 by 32 this way.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
            base.OnResize(e);
            if (Width != 32)
            {
                Width = 32;
            }
            if (Height != 32)
            {
                Height = 32;
            }
			
		}
		public ScannerCapability GetScannerCapability()
		{
			ScannerCapability objRet = null;
			axImgScan1.ScannerAvailable();
			return objRet;
		}
		/// <summary>
		/// Runs before every scanning method in DO. If Display holds a performer whose owner is an
		/// ImageBox, the scan control is pointed at that box by its link name, and the box takes
		/// the control's current zoom.
		/// </summary>
		private void prepareScanLink()
		{
			clsPerformer objP = propDescs[ID_Display].objProperty.getCoreValue() as clsPerformer;
			if (objP != null)
			{
				ImageBox objIB = objP.Owner as ImageBox;
				if (objIB != null)
				{
					axImgScan1.DestImageControl = objIB.GetLinkName();
					objIB.SetZoom(axImgScan1.Zoom);
				}
			}

			// now prepare the image name.
			// An unset or empty Image, a bare file name and a root folder all skip the creation
			// step.
			string sDir = String.IsNullOrEmpty(axImgScan1.Image) ? null : System.IO.Path.GetDirectoryName(axImgScan1.Image);
			// For example, an Image of C:\scan\a.tif gives C:\scan, which is created here if it is
			// missing. A failure to create the folder is ignored.
			if (!String.IsNullOrEmpty(sDir) && !System.IO.Directory.Exists(sDir))
			{
				try
				{
					System.IO.Directory.CreateDirectory(sDir);
				}
				catch
				{
				}
			}
			// With Override true, which is its default, an existing target file is deleted before
			// scanning. If the deletion fails, the message is shown and the scan call in DO still
			// goes ahead.
			if (clsProperty.ToBool(propDescs[ID_Override].objProperty.getCoreValue()) && System.IO.File.Exists(axImgScan1.Image))
			{
				try
				{
					System.IO.File.Delete(axImgScan1.Image);
				}
				catch (Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message);
				}
			}

		}
		/// <summary>
		/// Runs after the scan call returns and tells the linked ImageBox to load the file named by
		/// the control's Image property. With no ImageBox linked it does nothing.
		/// </summary>
		private void finishScanLink()
		{
			CyvoLix.clsPerformer objP = propDescs[ID_Display].objProperty.getCoreValue() as CyvoLix.clsPerformer;
			if (objP != null)
			{
				ImageBox objIB = objP.Owner as ImageBox;
				if (objIB != null)
				{
					objIB.SetFilename(axImgScan1.Image);
				}
			}
		}



		/// <summary>
		/// Stores the finished page number in the PageNumber descriptor before raising PageDone, so
		/// handlers that read PageNumber see it. The descriptor is written directly rather than
		/// through setProperty, so OnPropertyChange does not run and the control's Page is not
		/// reassigned.
		/// </summary>
		private void axImgScan1_PageDone(object sender, AxScanLibCtl._DImgScanEvents_PageDoneEvent e)
		{
			propDescs[ID_PageNumber].objProperty.setProperty(e.pageNumber);
			ePageDone.epHandler(this, new EventArgs());
		}

		/// <summary>
		/// The other three control events are relayed unchanged, with this performer as the sender.
		/// </summary>
		private void axImgScan1_ScanDone(object sender, System.EventArgs e)
		{
			eScanDone.epHandler(this, e);
		}

		private void axImgScan1_ScanStarted(object sender, System.EventArgs e)
		{
			eScanStarted.epHandler(this, e);
		}

		private void axImgScan1_ScanUIDone(object sender, System.EventArgs e)
		{
			eScanUIDone.epHandler(this, e);
		}

        #region initMethodEventNames
        /// <summary>
        /// Event slots 0 to 3 follow the IDE order from 100, matching EventIDtoIndex and
        /// initEvents. Method slots follow the IDM constants.
        /// </summary>
        private static void initMethodEventNames()
		{	//	Event Names
			EventNames[0] = "PageDone";
            EventDescs[0] = "Signals the completion of each scanned page.";
            EventNames[1] = "ScanDone";
            EventDescs[1] = "Signals the end of a scanning operation.";
			EventNames[2] = "ScanStarted";
            EventDescs[2] = "Signals the start of a scanning operation.";
			EventNames[3] = "ScanUIDone";
            EventDescs[3] = "Signals that the TWAIN user interface is about to come down.";
			// Methods
			// SetProperty
			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this object",
				IDM_SetProp, 2);
			// DO expects parameter 0 to yield a clsPerformerProp naming the property and its key,
			// and parameter 1 to yield the value for that key.
			objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");
			clsPropPerformerPropDesc propID = new clsPropPerformerPropDesc();
			propID.bRestrictToOwner = true;
			propID.nAttributes = 2;
			propID.bAllowInPlaceEdit = false;
			objMethods[IDM_SetProp].setParameterType(0, propID);
			objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());

			// AssignActions
			objMethods[IDM_AssignActs] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
			objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
			// The event parameter's default points at PageDone on a performer whose control and
			// page IDs are 0.
			CyvoLix.clsEventID theID = new CyvoLix.clsEventID();
			CyvoLix.clsPerformer p = new CyvoLix.clsPerformer();
			p.ControlID = 0; p.PageID = 0;
			theID.EventID = IDE_PageDone;
			theID.EventOwner = p;
			CyvoLix.clsPropEventDesc ID = new CyvoLix.clsPropEventDesc(0, false, theID);
			ID.bWritableEvent = false;
			objMethods[IDM_AssignActs].setParameterType(0, ID);
			objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
			objMethods[IDM_AssignActs].setParameterType(1, new CyvoLix.clsPropActionsDesc(1, false, null));

			// Method
			objMethods[IDM_NewScan] = new clsMethod("ScanNew", "Displays the Scan New dialog box from which the user can change options and before scanning. ",  IDM_NewScan, 0);
			// Method
			objMethods[IDM_PageScan] = new clsMethod("ScanPage", "Displays the Scan Page dialog box from which you can change options before scanning.", IDM_PageScan, 0);
			// Method
			objMethods[IDM_SelScanner] = new clsMethod("SelectScanner", "Displays a dialog box that shows the installed TWAIN scanners. The user selects a scanner from this list.", IDM_SelScanner,0);
			// Method
			objMethods[IDM_StartScan] = new clsMethod("StartScan", "Starts the scanning process.", IDM_StartScan,0);
			// Method
			objMethods[IDM_CancelScan] = new clsMethod("CancelScan", "Stops a scanning operation in progress.", IDM_CancelScan,0);
			// IDM_SetAttr
			objMethods[IDM_SetAttr] = new clsMethod("SetAttributes", "Show a dialog for the user to set scanner attributes.", IDM_SetAttr,0);
		}
		#endregion

		/// <summary>
		/// Subtracts 100 to map scan event IDs to slots: 101 gives 1, while 104 gives 4, which is
		/// not below 4 and so becomes -1. IDs below 100 come back negative unchanged; mouse ID 0
		/// gives -100, which callers treat as having no slot.
		/// </summary>
		public static int EventIDtoIndex( int ID )
		{
			int Ret = -1;
			Ret = ID - IDE_PageDone;
			if (Ret < eventCount)
				return Ret;
			else
				return -1;
		}	
		/// <summary>
		/// The EPevents order must match the EventIDtoIndex slots. The mouse, key and control event
		/// handlers are attached here, so this must run after InitializeComponent has created
		/// axImgScan1.
		/// </summary>
		private void initEvents()
		{	
			// Events
			EPevents[0] = ePageDone;
			EPevents[1] = eScanDone;
			EPevents[2] = eScanStarted;
			EPevents[3] = eScanUIDone;
			// these should be the last
			MouseDown += new MouseEventHandler(eMouseDown.epMouseHandler);
			MouseMove += new MouseEventHandler(eMouseMove.epMouseHandler);
			MouseUp += new MouseEventHandler(eMouseUp.epMouseHandler);

			KeyDown += new KeyEventHandler(eKeyDown.epKeyHandler);
			KeyUp += new KeyEventHandler(eKeyUp.epKeyHandler);
			// Active X events
			axImgScan1.PageDone += new AxScanLibCtl._DImgScanEvents_PageDoneEventHandler(this.axImgScan1_PageDone);
			axImgScan1.ScanDone += new EventHandler(this.axImgScan1_ScanDone);
			axImgScan1.ScanStarted += new EventHandler(this.axImgScan1_ScanStarted);
			axImgScan1.ScanUIDone += new EventHandler(this.axImgScan1_ScanUIDone);
		}
		/// ======== IPerformer ========
		public void SetEventObject( int index, CyvoLix.IEvent ev )
		{
			// Lets the host swap in its own event object for a slot. The index uses the same slot
			// order as EventIDtoIndex.
			EPevents[index] = ev;
		}

		/// ======== IObject ========
		public short Version
		{
			get { return VERSION; }
		}
		public int ParentID
		{
			get	{ return nParentID; } 		    
			set	{ nParentID = value; }
		}

		public void OnLanguageChange()
		{
		}
		/// <summary>
		/// Writes the current name back through the InstanceName getter, which turns a null name
		/// into an empty string, so Name is stored as a string.
		/// </summary>
		public void setDefault()
		{
			string s = this.InstanceName;
			propDescs[ID_Name].objProperty.setProperty(s);
		}
		/// <summary>
		/// Replays OnPropertyChange for indexes 1 to 22, pushing every stored property except Name
		/// into the form and scan control. OnPropertyChange swallows failures per index, so one bad
		/// value does not stop the rest.
		/// </summary>
		public void OnDeserialize()
		{
			try
			{
				bool bOut = false;
				for (int i=1; i<PropertyCount; i++)
				{
					OnPropertyChange( i, null, ref bOut );
				}
			}
			catch
			{
			}
		}	// OnDeserialize
		public void setRunData(string dataName, object data)
		{
		}
		public object getRunData(string dataName)
		{
			return null;
		}
		public void OnModeChange( bool bRun )
		{
		}
		/// <summary>
		/// Releases the scanner when the host closes; a failure to close it is ignored.
		/// </summary>
		public void OnClosing()
		{
			try
			{
				axImgScan1.CloseScanner();
			}
			catch
			{
			}
		}
		public void OnRebindData()
		{
		}
		public CyvoLix.IEPUIDesigner GroupOwner
		{
			get	{ return grpOwner; }
			set { grpOwner = value; }
		}

		/// ======== IMethods ========
		public int getMethodCount()
		{	return MethodCount; }
		/// <summary>
		/// Methods are static and shared, so each call re-points the method and each of its
		/// parameter types at this instance, and refreshes the localized name and description. A
		/// method already held from an earlier call on another instance changes too. Out-of-range
		/// indexes give null.
		/// </summary>
		public CyvoLix.clsMethod getMethod( int index)
		{ 
			if (index >= 0 && index < MethodCount)
			{
				objMethods[index].owner = this;
				for (int i=0; i<objMethods[index].ParamCount; i++)
				{
					objMethods[index].getParameterType(i).SetOwner(this);
				}
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index),
					clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
				return objMethods[index];
			}
			return null;
		}	// getMethod
		/// <summary>
		/// Returns Retry without showing any UI.
		/// </summary>
		public DialogResult SetActionParameters( CyvoLix.clsMethod Method, CyvoLix.clsAction objAct)
		{	// Optionally change the value in the parameter for UI interface;
			// Then call the action function to fill in the descriptional part of the parameters in the method.
			return DialogResult.Retry;
		}
		public void OnSetMethodParameter( CyvoLix.clsMethod Method)
		{	// this method will be called after SetActionParameters.
		}

		/// <summary>
		/// Dispatches an action by its method ID, and unknown IDs do nothing. Any exception from a
		/// case goes to NotifyException instead of reaching the caller.
		/// </summary>
		public void DO( CyvoLix.clsAction objAction, object sender, CyvoLix.EPSTDEventArgs e)
		{
			try
			{
				switch (objAction.nMethodID)
				{
					case IDM_SetProp:
						// set another objects property.	
						CyvoLix.clsPropPerformerProp propDesc = 
							objAction.methodParams[0] as CyvoLix.clsPropPerformerProp;
						CyvoLix.clsPerformerProp prop = objAction.methodParams[0].getValue() 
							as CyvoLix.clsPerformerProp;
						if (prop != null && propDesc != null)
						{
							// Parameter 1 is read with the property's AdditionalID as key and
							// applied through this instance's setProperty, which stores the value
							// and pushes it to the control.
							setProperty( prop.PropertyID, prop.AdditionalID, 
								objAction.methodParams[1].getCoreValue(prop.AdditionalID) ); 
						}
						break;
					case IDM_AssignActs:        
						// change the actions assigned to a specific event at runtime.
						CyvoLix.clsEventID id = objAction.methodParams[0].getCoreValue() as CyvoLix.clsEventID;
						if (id != null)
						{
							CyvoLix.clsPerformerActions defActs = objAction.methodParams[1].getCoreValue() 
								as CyvoLix.clsPerformerActions;
							if (defActs != null)
							{
								// Only an event this performer knows by ID gets a new task, and
								// only when the host has registered a loader. The loader receives
								// the inverse of bIsTask together with the action ID.
								CyvoLix.IEvent locEvent = getEventByID(id.EventID);
								if (locEvent != null && clsAppGlobals.OnLoadEventHandler != null)
								{
									clsTask objNewTask = clsAppGlobals.OnLoadEventHandler( ! defActs.bIsTask, defActs.ActionID );
									locEvent.getBaseEvent().setTask( objNewTask );
								}
							}
						}
						break;
					case IDM_NewScan:
						// ShowScanNew and ShowScanPage are passed true. As for StartScan, the file
						// is prepared before the call and handed to the linked ImageBox after it.
						prepareScanLink();
						axImgScan1.ShowScanNew(true);   // TRUE same as clicking OK
						finishScanLink();
						break;
					case IDM_PageScan:
						prepareScanLink();
						axImgScan1.ShowScanPage(true);   // TRUE same as clicking OK
						finishScanLink();
						break;
					case IDM_SelScanner:
						// Selecting a scanner and stopping a scan need no file or display
						// preparation.
						axImgScan1.ShowSelectScanner();
						break;
					case IDM_StartScan:
						prepareScanLink();
						axImgScan1.StartScan();
						finishScanLink();
						break;
					case IDM_CancelScan:
						axImgScan1.StopScan();
						break;
					case IDM_SetAttr:
						// The attributes dialog starts from the current objAttributes. Only an OK
						// result replaces them, so a cancelled dialog leaves the old attributes in
						// place.
						dlgScannerAttributes dlg = new dlgScannerAttributes();
						dlg.LoadData(objAttributes, GetScannerCapability());
						if (clsAppGlobals.ShowModule(dlg, null) == DialogResult.OK)
						{
							objAttributes = dlg.objRet;
						}
						break;
				}
			}
			catch (Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
		}	// DO

		public int getEventCount()
		{	return eventCount; }
		public CyvoLix.IEvent getEventByIndex( int Index )
		{
			if (Index >= 0 && Index < EPevents.Length) 
				return EPevents[Index]; 
			return null; 
		}
		/// <summary>
		/// Scan event IDs 100 to 103 map to EPevents. Any other ID falls through to the switch,
		/// where 0 to 4 select the mouse and key events; anything else, such as 104 or 50, gives
		/// null.
		/// </summary>
		public CyvoLix.IEvent getEventByID( int eventID )
		{
			int i = EventIDtoIndex(eventID);
			if (i >= 0)
				return getEventByIndex(i);

			switch (eventID)
			{
				case 0:
					return eMouseDown;
				case 1:
					return eMouseMove;
				case 2:
					return eMouseUp;
				case 3:
					return eKeyDown;
				case 4:
					return eKeyUp;
			}
			return null;
		}
		public string getEventNameByID( int eventID )
		{	
			// Only scan events have localized names. Mouse and key IDs map to negative slots and
			// so return an empty string, and getEventDescByID behaves the same way.
			int i = EventIDtoIndex(eventID);
			if (i >= 0 && i < EventNames.Length)
				return clsAppGlobals.objUIText.GetText( objUIEvent, (ushort)i );

			return "";
		}
		public string getEventDescByID( int eventID )
		{
			int i = EventIDtoIndex(eventID);
			if (i >= 0 && i < EventDescs.Length)
				return clsAppGlobals.objUIText.GetText( objUIEventDesc, (ushort)i);

			return "";
		}

		/// ======== IObject ========
		public string StaticTypeName
		{
			// Reads entry 0 of the type text block, whose default InitUIRes set from TYPENAME.
			// Entry 1 holds the description that StaticDescription reads.
			get	{ return clsAppGlobals.objUIText.GetText( objUIType, 0); } 
			set	{ TYPENAME = value; }
		}
		public string StaticCategory
		{
			get	{ return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 2); }
		}
		public string StaticParentCategory
		{
			get	{ return ""; }
		}
		public string StaticDescription
		{
			get	{ return clsAppGlobals.objUIText.GetText( objUIType, 1); } 
			set	{ sDesc = value; }
		}
		public Image ImageIcon
		{
	        get
			{
	            if(instImg!= null)
	                return instImg;
	            else
	                return DefImg;
			}
	        set
			{
	            instImg = value;
			} 
		}
		public string InstanceName
		{	// The instance name 
			// A null Name reads as an empty string. Setting the name marks the performer changed,
			// which only takes effect in design mode.
			get { object oVal = propDescs[ID_Name].objProperty.getCoreValue();
				  return oVal == null ? "" : oVal.ToString(); }
			set { propDescs[ID_Name].objProperty.setProperty(value); Changed = true; }
		}
		public int ID
		{	// The unique ID
			get { return nID; }
			set { nID = value; }
		}

		#region initPropertyNames
		/// <summary>
		/// Fills the default English texts that InitUIRes registers. The array slots are the ID_
		/// constants, so the order of assignments here does not matter.
		/// </summary>
		private static void initPropertyNames()
		{
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "The name";
			PROPNames[ID_Left] = "Left";
			PROPDescs[ID_Left] = "Left side position";
			PROPNames[ID_Top] = "Top";
			PROPDescs[ID_Top] = "Top side position";
			PROPNames[ID_Width] = "Width";
			PROPDescs[ID_Width] = "Width";
			PROPNames[ID_Height] = "Height";
			PROPDescs[ID_Height] = "Height";
			PROPNames[ID_Visible] = "Visible";
			PROPDescs[ID_Visible] = "Determines whether it is visible or hidden. This property is not used by the Scanner performer. At design time, it is always visible. At runtime, it is always invisible.";
			PROPNames[ID_Enabled] = "Enabled";
			PROPDescs[ID_Enabled] = "Indicates whether it is enabled.";
			PROPNames[ID_Available] = "ScannerAvailable";
			PROPDescs[ID_Available] = "Indicates if a scanner is available or not.";
			PROPNames[ID_CompType] = "Compression";
			PROPDescs[ID_CompType] = "Sets or Gets the compression type.";
			PROPNames[ID_FileType] = "FileType";
			PROPDescs[ID_FileType] = "Returns or sets the type of image file that will be created. Set this value to the file type you want to create when scanning.";
			PROPNames[ID_Display] = "Display";
			PROPDescs[ID_Display] = "Returns or sets the destination image/edit control. This property links the Image Scan control to a specified Image Edit control, displaying the image that is being scanned.";
			PROPNames[ID_FileName] = "FileName";
			PROPDescs[ID_FileName] = "Returns or sets the name of the object to which you are scanning. The object you scan to a file or template must be set in the ScanTo property. If you point to a file template, image files are generated and incremented as you scan to them. For example, if you use a template named img, you must specify a path, such as c:\\scan\\images\\img. The template img will generate files named img00001.xxx, img00002.xxx, and so on. ";
			PROPNames[ID_MultiPage] = "MultiPage";
			PROPDescs[ID_MultiPage] = "Determines if one or more image pages will be scanned to an image file. Use this property when appending or inserting pages into an image file. This property interacts with the PageCount property when you scan to a template or scan to a file.";
			PROPNames[ID_PageCount] = "PageCount";
			PROPDescs[ID_PageCount] = "Returns or sets the number of pages per image file. Valid values are 0 (zero) to 32767. The default value is 32767. This property interacts with the MultiPage property when you scan to a template or scan to a file.";
			PROPNames[ID_PageNumber] = "PageNumber";
			PROPDescs[ID_PageNumber] = "Returns or sets the starting page for a scanning session. Set this property to the current page number. To append to a file, set the page number to 0 (zero). Also, the PageOption property must be set to AppendPages. To insert one or more pages, set the page number to the number of the page you are inserting before, less 1. For example, to insert before page 5, enter page number 4.";
			PROPNames[ID_PageOption] = "PageOption";
			PROPDescs[ID_PageOption] = "Indicates or sets if a scanned page will be Appended or Inserted, or if a page will be overwritten with or without a prompt at scan time. If you are appending or inserting pages (Settings 2 and 3), you must set the MultiPage property to True. Otherwise, the error message \"File already exists\" is returned. If settings CreateNewFile, PromptToCreateNewFile, AppendPages, or OverwriteAllPages are chosen, a new file is created if the file specified in the Filename property does not exist.";
			PROPNames[ID_ScanTo] = "ScanTo";
			PROPDescs[ID_ScanTo] = "Returns or sets the destination of the image being scanned. Ensure that the Image Scan controls Image property is set correctly.\r\nSettings DisplayAndFile, FileOnly, DisplayAndUseFileTemplate, and UseFileTemplateOnly: you cannot write a file directly to an optical disk. You must write to a magnetic drive first, and then copy the file to the optical drive.\r\nSettings DisplayAndFile, FileOnly, and FaxOnly require a file name.\r\nSettings DisplayAndUseFileTemplate or UseFileTemplateOnly require that the Filename property points to a file template. Image files are then generated and incremented as you scan to them. For example, if you use a template named img, you must specify a path, such as c:\\scan\\images\\img. The template img will generate files named img00001.xxx, img00002.xxx, and so on. If a valid path is not provided, an error will be returned. This property interacts with other properties, depending on the value set: scan to a template or scan to a file.";
			PROPNames[ID_Scroll] = "Scroll";
			PROPDescs[ID_Scroll] = "Sets or indicates if a displayed image will be scrolled while it is being scanned. Works only if \"Memory\" was set as the TWAIN transfer mode.";
			PROPNames[ID_SetupScan] = "SetupBeforeScan";
			PROPDescs[ID_SetupScan] = "Displays the scanners user interface before starting a scan. Used to set up the scanner before the first scan, and then bypass the setup dialog box for subsequent scans. Some TWAIN scanner data sources require that a user interface dialog box be displayed before each scan, because settings from the previous scan are not saved.";
			PROPNames[ID_Status] = "StatusCode";
			PROPDescs[ID_Status] = "Returns a status code, which identifies the error that occurred when the last property was set or read, or the last method was invoked.  A status code of 0 indicates that no error has occurred.";
			PROPNames[ID_CanCancel] = "ShowCancelBox";
			PROPDescs[ID_CanCancel] = "Sets or indicates if the Stop Scan dialog box will be displayed. The Stop Scan dialog box enables the user to stop the scanning process.";
			PROPNames[ID_Zoom] = "Zoom";
			PROPDescs[ID_Zoom] = "Returns or sets the scale at which scanned pages are displayed. At scan time, the zoom value set is rounded to one of the following values: 6.25%, 12.5%, 25%, 50%, 100%, 200%, 400%, or 800%.";
			PROPNames[ID_Override] = "Override";
			PROPDescs[ID_Override] = "If it it True, a new scan will override the existing file; if it is False, it will not start scanning.";
		}
		#endregion

		private void initPropertyTypes()
		{
			// Creates one descriptor per property ID with its default value. The second
			// constructor argument is true for Left, Top, Width, Height, Visible and Enabled, and
			// false for the rest.
			propDescs[ID_Name] = new CyvoLix.clsPropertyDesc(ID_Name, false, "");
			propDescs[ID_Name].bRuntimeReadOnly = true;			// Name is readonly 
			propDescs[ID_Name].nAttributes = 1;
			propDescs[ID_Left] = new CyvoLix.clsPropertyDesc(ID_Left, true, 0 );
			propDescs[ID_Top] = new CyvoLix.clsPropertyDesc(ID_Top, true, 0);
			// OnResize holds the control at 32 by 32, and the indexer overwrites this default with
			// the real size on every read.
			propDescs[ID_Width] = new CyvoLix.clsPropertyDesc(ID_Width, true, 100);
			propDescs[ID_Width].bReadOnly = true;
			propDescs[ID_Width].bRuntimeReadOnly = true;
			propDescs[ID_Height] = new CyvoLix.clsPropertyDesc(ID_Height, true, 100);
			propDescs[ID_Height].bReadOnly = true;
			propDescs[ID_Height].bRuntimeReadOnly = true;
			propDescs[ID_Visible] = new CyvoLix.clsPropBoolDesc(ID_Visible, true, true);
			propDescs[ID_Visible].bReadOnly = true;			// Visible is readonly 
			propDescs[ID_Visible].bRuntimeReadOnly = true;	// Visible is readonly runtime
			propDescs[ID_Enabled] = new CyvoLix.clsPropBoolDesc(ID_Enabled, true, true);

			propDescs[ID_Available] = new CyvoLix.clsPropBoolDesc(ID_Available, false, false);
			propDescs[ID_Available].bReadOnly = true;
			propDescs[ID_Available].bRuntimeReadOnly = true;

			propDescs[ID_CompType] = new PropCompTypeDesc(ID_CompType, false, 0);
			propDescs[ID_FileType] = new PropFileTypeDesc(ID_FileType, false, 0);
			propDescs[ID_FileName] = new CyvoLix.clsPropertyDesc(ID_FileName, false, "");

			// Display is typed to ImageBox performers. prepareScanLink, finishScanLink and
			// OnPropertyChange each look for an ImageBox owner.
			CyvoLix.clsPropPerformerDesc ob = new CyvoLix.clsPropPerformerDesc(ID_Display, false, null);
			ob.tpPerformer = typeof(TalveNex.ImageBox);
			propDescs[ID_Display] = ob;
			propDescs[ID_MultiPage] = new CyvoLix.clsPropBoolDesc(ID_MultiPage, false, false);
			// PageCount and PageNumber hold short values, matching the ToInt16 conversion in
			// OnPropertyChange. Zoom holds a double that is converted with ToFloat.
			propDescs[ID_PageCount] = new CyvoLix.clsPropertyDesc(ID_PageCount, false, (short)0);
			propDescs[ID_PageNumber] = new CyvoLix.clsPropertyDesc(ID_PageNumber, false, (short)1);
			propDescs[ID_PageOption] = new PropPageOptionDesc(ID_PageOption, false, 0);
			propDescs[ID_ScanTo] = new PropScanDestDesc(ID_ScanTo, false, 0);
			propDescs[ID_Scroll] = new CyvoLix.clsPropBoolDesc(ID_Scroll, false, false);
			propDescs[ID_SetupScan] = new CyvoLix.clsPropBoolDesc(ID_SetupScan, false, false);
			propDescs[ID_Status] = new CyvoLix.clsPropertyDesc(ID_Status, false, 0);
			propDescs[ID_Status].bReadOnly = true;

			propDescs[ID_CanCancel] = new CyvoLix.clsPropBoolDesc(ID_CanCancel, false, true);
			propDescs[ID_Zoom] = new CyvoLix.clsPropertyDesc(ID_Zoom, false, 100.0);
			// Override defaults to true, so prepareScanLink deletes an existing target file unless
			// Override is switched off.
			propDescs[ID_Override] = new CyvoLix.clsPropBoolDesc(ID_Override, false, true);

			CyvoLix.clsProperty.AssignOwner(this);
		}
		/// ======== IProperties ========
		public int Count
		{
			get { return PropertyCount; }
		}
		public string GetPropertyName( int index )
		{
			if (index >= 0 && index < PROPNames.Length)
			{
				return clsAppGlobals.objUIText.GetText( objUIProperty, (ushort)index); 
			}
			return "";
		}
		public string GetPropertyDesc( int index )
		{
			if (index >= 0 && index < PROPDescs.Length)
			{
				return clsAppGlobals.objUIText.GetText( objUIPropertyDesc, (ushort)index); 
			}
			return "";
		}

		/// <summary>
		/// Before returning, refreshes the live values of Left, Top, Width, Height,
		/// ScannerAvailable, FileName and StatusCode from the form and scan control. GetDescObject
		/// returns the stored descriptor without this refresh. Out-of-range indexes give null.
		/// </summary>
		public CyvoLix.clsPropertyDesc this[int index] 
		{ 
			get 
			{
				CyvoLix.clsPropertyDesc ret = null;
				if (index >= 0 && index < propDescs.Length)
				{
					ret = propDescs[index];
					switch (index)
					{
						case ID_Left:
                            ret.objProperty.setProperty(Location.X);
							break;
						case ID_Top:
                            ret.objProperty.setProperty(Location.Y);
							break;
						case ID_Width:
                            ret.objProperty.setProperty(Size.Width);
							break;
						case ID_Height:
                            ret.objProperty.setProperty(Size.Height);
							break;
						case ID_Available:
                            ret.objProperty.setProperty(axImgScan1.ScannerAvailable());
							break;
						case ID_FileName:
                            // FileName reads back the control's Image, which holds the value
                            // OnPropertyChange passed through GetFilePath rather than the text
                            // first stored.
                            ret.objProperty.setProperty(axImgScan1.Image);
							break;
						case ID_Status:
                            ret.objProperty.setProperty(axImgScan1.StatusCode);
							break;
					}
				}
				return ret; 
			}
		}
		public CyvoLix.clsPropertyDesc GetDescObject( int index)
		{
			if (propDescs != null && index >= 0 && index < propDescs.Length)
				return propDescs[index];
			else
				return null;
		}

		/// <summary>
		/// Applies the stored value of one property to the form or scan control. Name, Width,
		/// Height, ScannerAvailable, StatusCode and Override have no case here; Override is read
		/// only at scan time. Any in-range index marks the performer changed, unless a conversion
		/// throws, in which case the error is swallowed and Changed is left alone.
		/// </summary>
		public void OnPropertyChange( int index, object rawData, ref bool bReload )
		{
			if (index >= 0 && index < PropertyCount)
			{
				try
				{
					object objVal = propDescs[index].objProperty.getCoreValue();
					string sDir;
					
					switch (index)
					{ 
						case ID_Left:
							Left = CyvoLix.clsProperty.ToInt(objVal);
							break;
						case ID_Top:
							Top = CyvoLix.clsProperty.ToInt(objVal);
							break;
						case ID_Visible: // redesigned
							// Visible ignores the stored value: the control shows in design mode
							// and hides in run mode.
							Visible = ( ! CyvoLix.clsAppGlobals.RunMode);
							break;
						case ID_Enabled:
							// In design mode the stored Enabled value is kept but not applied.
							if (CyvoLix.clsAppGlobals.RunMode)
							{
								Enabled = CyvoLix.clsProperty.ToBool(objVal);
							}
							break;
						case ID_CompType:
							axImgScan1.CompressionType = PropCompType.ToCompType(objVal);
							break;
						case ID_FileType:
							axImgScan1.FileType = PropFileType.ToFileType(objVal);
							break;
						case ID_FileName:
							// An empty name passes to the control as an empty string, while a
							// non-empty one goes through GetFilePath first.
							sDir = CyvoLix.clsProperty.ToString(objVal);
							if (sDir.Length > 0)
								sDir = CyvoLix.clsPropFile.GetFilePath(sDir);
							axImgScan1.Image = sDir;
							break;
						case ID_Display:
							// Only an ImageBox owner is linked. Any other performer, or none,
							// leaves DestImageControl as it was.
							clsPerformer p = objVal as clsPerformer;
							if (p != null)
							{
								ImageBox objIB = p.Owner as ImageBox;
								if (objIB != null)
								{
									axImgScan1.DestImageControl = objIB.GetLinkName();
								}
							}
							break;
						case ID_MultiPage:
							axImgScan1.MultiPage = CyvoLix.clsProperty.ToBool(objVal);
							break;
						case ID_PageCount:
							axImgScan1.PageCount = CyvoLix.clsProperty.ToInt16(objVal);
							break;
						case ID_PageNumber:
							axImgScan1.Page = CyvoLix.clsProperty.ToInt16(objVal);
							break;
						case ID_PageOption:
							axImgScan1.PageOption = PropPageOption.ToPageOption(objVal);
							break;
						case ID_ScanTo:
							axImgScan1.ScanTo = PropScanDest.ToScanDest(objVal);
							break;
						case ID_Scroll:
							axImgScan1.Scroll = CyvoLix.clsProperty.ToBool(objVal);
							break;
						case ID_SetupScan:
							axImgScan1.ShowSetupBeforeScan = CyvoLix.clsProperty.ToBool(objVal);
							break;
						case ID_CanCancel:
							axImgScan1.StopScanBox = CyvoLix.clsProperty.ToBool(objVal);
							break;
						case ID_Zoom:
							axImgScan1.Zoom = CyvoLix.clsProperty.ToFloat(objVal);
							break;
						default:
							break;
					}
					this.Changed = true;
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Writes are ignored in run mode, so changes made at runtime never mark the performer
		/// dirty, and reads return the last design-mode value.
		/// </summary>
		public bool Changed
		{
	        get
			{
	            //This object will be dirty if its properties change
	            return bDirty;
			}
	        set
			{
	            if (!CyvoLix.clsAppGlobals.RunMode)
				{
	                bDirty = value;
				}
			}
		}		
		/// <summary>
		/// Multi-valued properties store the value under key, and other properties ignore key. Only
		/// a successful store triggers OnPropertyChange, which pushes the value to the control.
		/// Out-of-range indexes do nothing.
		/// </summary>
		public void setProperty( int index, object key, object oValue )
		{
			if (index >= 0 && index < propDescs.Length)
			{
				bool bDone;
				if (propDescs[index].objProperty.IsMultipleValued())
					bDone = propDescs[index].objProperty.setProperty( key, oValue );
				else
					bDone = propDescs[index].objProperty.setProperty( oValue );

				if (bDone)
				{// need to tell the environment that values have been changed, and a reload is needed
					bool bReload = false;
					OnPropertyChange( index, oValue, ref bReload );
				}
			}
		}
		
		/// <summary>
		/// Goes through the indexer, so live values are refreshed first. An out-of-range index
		/// gives null.
		/// </summary>
		public object getProperty( int index, object key )
		{
			CyvoLix.clsPropertyDesc pDesc = this[index] ;
			if (pDesc != null)
				if (pDesc.objProperty.IsMultipleValued())
					return pDesc.objProperty.getCoreValue(key);
				else
					return pDesc.objProperty.getCoreValue();
			return null;
		}

		/// ======== ISerialization ========
		public void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			CyvoLix.clsPerformerSerializer objS = new CyvoLix.clsPerformerSerializer(this);
			objS.Save(info, context);
		}

		// The special constructor is used to deserialize values.
		protected Scanner(SerializationInfo info, StreamingContext context)
		{
			// Init must run before Load, so that propDescs and the scan control exist for the
			// loaded values. OnDeserialize is what replays those values into the control.
			Init();
			CyvoLix.clsPerformerSerializer objS = new CyvoLix.clsPerformerSerializer(this);
			objS.Load(info, context);
		}

		/// ======== IUIResource ========
		private static void InitUIRes()
		{
			// The type block has two entries: 0 for the name and 1 for the description, read by
			// StaticTypeName and StaticDescription.
			objUIType = new CyvoLix.clsUIMessages((ushort)2, CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault( 0, TYPENAME);
			objUIType.SetDefault( 1, sDesc);

			// The starting resource number for property names is 100. Property
			// descriptions start at 300, event names at 600, event descriptions at 800, method
			// names at 1000 and method descriptions at 1200. Each block must stay below the next,
			// so at most 200 properties fit before they collide with the descriptions.
			objUIProperty = new CyvoLix.clsUIMessages(PropertyCount, CatID, TYPENAME, 100, "Properties");
			objUIPropertyDesc = new CyvoLix.clsUIMessages(PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
			for (ushort i=0; i<PropertyCount; i++)					 
			{
				objUIProperty.SetDefault( i, PROPNames[i]);				 
				objUIPropertyDesc.SetDefault( i, PROPDescs[i]);				 
			}
			// Events
			objUIEvent = new CyvoLix.clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new CyvoLix.clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");
			for (ushort i=0; i<eventCount; i++)					 
			{
				objUIEvent.SetDefault( i, EventNames[i]);				 
				objUIEventDesc.SetDefault( i, EventDescs[i]);				 
			}
			// Methods
			objUIMethod = new CyvoLix.clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new CyvoLix.clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
			for (ushort i=0; i<MethodCount; i++)					 
			{
				objUIMethod.SetDefault( i, objMethods[i].MethodName);				 
				objUIMethodDesc.SetDefault( i, objMethods[i].MethodDesc);				 
			}
		}
		/// <summary>
		/// Returns the seven text blocks in a fixed order: type, property names, property
		/// descriptions, event names, event descriptions, method names, then method descriptions.
		/// </summary>
		public CyvoLix.IUIText[] GetUITexts()
		{
			CyvoLix.IUIText[] objRet = new CyvoLix.IUIText[7];
			objRet[0] = objUIType;
			objRet[1] = objUIProperty;
			objRet[2] = objUIPropertyDesc;
			objRet[3] = objUIEvent;
			objRet[4] = objUIEventDesc;
			objRet[5] = objUIMethod;
			objRet[6] = objUIMethodDesc;
			return objRet;
		}

		/// ======== IDistribute ========
		public string DistributionFiles()
		{
			// Returns one fixed comma-separated list of file entries, some of which carry an extra
			// part after a vertical bar.
			return "AxInterop.ImgeditLibCtl.dll,Interop.ImgeditLibCtl.dll,IMGADMIN.OCX|R{009541A0-3B81-101C-92F3-040224009C02},IMGCMN.DLL,IMGEDIT.OCX|R{6D940280-9F11-11CE-83FD-02608C3EC08A},IMGSCAN.OCX|R{84926CA0-2941-101C-816F-0E6013114B7F},IMGSHL.DLL,JPEG1X32.DLL,JPEG2X32.DLL,OIENG400.DLL,OIPRT400.DLL,OISLB400.DLL,OISSQ400.DLL,OITWA400.DLL,OIUI400.DLL,TIFFLT.DLL,XIFFR3_0.DLL,AxInterop.ScanLibCtl.dll,TalveNex.dll,Interop.ScanLibCtl.dll,stdole.dll";
		}
		
	}
}
