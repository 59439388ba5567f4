/*
 * Wraps an ActiveX player control in a UserControl that plugs into the host framework as a
 * performer with numbered properties, events and methods. The static constructor builds the shared
 * name tables, method definitions and UI text catalogs once, and each instance then builds its own
 * property descriptors and event slots. Property writes go through setProperty into a descriptor
 * and then through OnPropertyChange, which pushes the stored value onto the control or the ActiveX
 * player. Reads through the indexer first refresh the geometry values from the live control. In
 * design mode a translucent frmDesign overlay sits on top of the control to catch mouse and
 * keyboard input, and move handlers on every ancestor keep it aligned.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CyvoLix;
using System.Runtime.Serialization;
using System.Resources;


namespace EPAuthorware
{
    /// <summary>
    /// Instances are also rebuilt through the serialization constructor, which runs the same Init
    /// as the default constructor before loading saved values.
    /// </summary>
    [Serializable] public class EPAuthorwarePlayer: UserControl, IPerformer, Iepid, IProperties, ISerializable, IUIResource, IEPDesign, IControlAttributes
    {
        #region Constants
        private const short VERSION = 2;
        /// <summary>
        /// Event ID for PlayStateChange.
        /// </summary>
        private const int IDE_PlayState = 100;

        // methods' ids
        private const int IDM_SetProp = 0;
        /// <summary>
        /// These ids are also indexes into objMethods and the method UI catalogs, and DO dispatches
        /// on them; MethodCount sizes those arrays, so a new method needs the next id and a raised
        /// count.
        /// </summary>
        private const int IDM_AssignActs = 1;
        private const int IDM_BringUp = 2;
        private const int MethodCount = 3;

        // properties
        private const short ID_Name = 0;
        /// <summary>
        /// Property ids index propDescs, PROPNames, PROPDescs and the property UI catalogs, all
        /// sized by PropertyCount (12), so the ids must stay contiguous from 0.
        /// </summary>
        private const short ID_Left = 1;
        private const short ID_Top = 2;
        private const short ID_Width = 3;
        private const short ID_Height = 4;
        private const short ID_Enabled = 5;
        private const short ID_Visible = 6;
        private const short ID_TabOrder = 7;
        private const short ID_SRC = 8;
        private const short ID_DockType = 9;
        private const short ID_PlayState = 10;
        private const short ID_ZOrder = 11;

        private const short PropertyCount = 12;
        #endregion

        #region Properties & Variables
        /// <summary>
        /// The hosted ActiveX player: SRC and DockType are forwarded to it, and its ready-state
        /// event drives the PlayState property.
        /// </summary>
        private AxAWSWAXLib.AxAuthorwareShockwaveControl axAuthorwareShockwaveControl1;
        /// <summary>
        /// Set once the host form's VisibleChanged and GotFocus handlers are attached, so later
        /// switches into design mode do not attach them again.
        /// </summary>
        private bool bLinked = false;
        private const ushort CatID = 85;

        private System.ComponentModel.Container components = null;

        private int nParentID = 0;

        /// <summary>
        /// Static, so the setters of StaticTypeName and StaticDescription change them for every
        /// instance; InitUIRes reads them only once, inside the static constructor.
        /// </summary>
        private static string TYPENAME;
        private static string sDesc;

        /// <summary>
        /// Per-instance icon override; ImageIcon falls back to the shared DefImg loaded from
        /// FRMRESAW's resources while this is null.
        /// </summary>
        private System.Drawing.Image instImg = null;
        private static System.Drawing.Image DefImg;

        private int nID = 0;

        /// <summary>
        /// Only PlayStateChange is counted; the mouse and keyboard events below are reachable
        /// through getEventByID but not through getEventByIndex or getEventCount.
        /// </summary>
        private static short eventCount = 1;
        private IEvent[] EPevents = new IEvent[eventCount];
        clsEPEvent ePlayState = new clsEPEvent(IDE_PlayState);

        /// <summary>
        /// OnModeChange wires these to the design overlay's mouse and key events.
        /// </summary>
        clsEPMouseEvent eMouseDown = new clsEPMouseEvent(clsEPMouseEvent.MOUSEDOWN);	// mouse events
        clsEPMouseEvent eMouseMove = new clsEPMouseEvent(clsEPMouseEvent.MOUSEMOVE);
        clsEPMouseEvent eMouseUp = new clsEPMouseEvent(clsEPMouseEvent.MOUSEUP);

        clsEPKeyEvent eKeyDown = new clsEPKeyEvent(clsEPKeyEvent.KEYDOWN);			// keyboard events
        clsEPKeyEvent eKeyUp = new clsEPKeyEvent(clsEPKeyEvent.KEYUP);
		
        private static string[] EventNames = new string[eventCount];
        private static string[] EventDescs = new string[eventCount];

        /// <summary>
        /// Shared by all instances; getMethod points the entry's owner and parameter owners at the
        /// calling instance before returning it.
        /// </summary>
        static clsMethod[] objMethods = new clsMethod[MethodCount];

        private IEPUIDesigner grpOwner = null;
        /// <summary>
        /// Backing field for Changed, whose setter ignores writes outside design mode.
        /// </summary>
        private bool bDirty = false;

        static string[] PROPNames = new string[PropertyCount];
        static string[] PROPDescs = new string[PropertyCount];
        /// <summary>
        /// Set at the end of setDefault and OnDeserialize; until then a Z-Order change does not ask
        /// the host form to reorder its controls.
        /// </summary>
        private bool bLoaded = false;
        /// <summary>
        /// Per-instance descriptors that hold each property's current value; initPropertyTypes
        /// builds them, so every access depends on Init having run.
        /// </summary>
        clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];

        /// <summary>
        /// Built once in InitUIRes; GetUITexts returns all seven, and the name and description
        /// getters look texts up in them by index.
        /// </summary>
        static clsUIMessages objUIType;
        static clsUIMessages objUIProperty;
        static clsUIMessages objUIPropertyDesc;
        static clsUIMessages objUIEvent;
        static clsUIMessages objUIEventDesc;
        static clsUIMessages objUIMethod;
        static clsUIMessages objUIMethodDesc;

        /// <summary>
        /// The translucent design overlay; it is null in run mode and after OnClosing.
        /// </summary>
        frmDesign designer = null;
        int zorder = 0;

        #endregion

        #region Constructor and general call backs

        /// <summary>
        /// Order matters here: InitUIRes copies its default texts from PROPNames, EventNames and
        /// objMethods, so those tables must be filled first.
        /// </summary>
        static EPAuthorwarePlayer()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRESAW));
            DefImg = (System.Drawing.Image)(resources.GetObject("picAuthorwarePlayer.Image"));
            initPropertyNames();
            initMethodEventNames();
            InitUIRes();
        }

        public EPAuthorwarePlayer()
        {
            Init();
        }

        /// <summary>
        /// Shared by both constructors; InitializeComponent must run first because initEvents
        /// subscribes to the ActiveX control it creates.
        /// </summary>
        private void Init()
        {
            InitializeComponent();
            initPropertyTypes();
            initEvents();
        }

        static void initMethodEventNames()
        {
            EventNames[0] = "PlayStateChange";
            EventDescs[0] = "Occurs when the play state changes.";

            // Parameter 0 picks a property of this performer and parameter 1 holds the value to
            // assign; DO reads them in that order.
            objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
            objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");

            clsPropPerformerPropDesc desc = new clsPropPerformerPropDesc();
            desc.bRestrictToOwner = true;
            desc.nAttributes = (2);
            desc.bAllowInPlaceEdit = false;

            objMethods[IDM_SetProp].setParameterType(0, desc);


            objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
            objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());

            objMethods[IDM_AssignActs] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
            objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
            // The event parameter is preset to PlayStateChange, with page and control ids of zero,
            // and it is marked not writable.
            clsEventID eid = new clsEventID();
            clsPerformer p = new clsPerformer();
            p.ControlID = 0;
            p.PageID = 0;
            eid.EventID = IDE_PlayState;
            eid.EventOwner = p;
            
            clsPropEventDesc pe = new clsPropEventDesc(0, false, eid);
            pe.bWritableEvent = false;

            objMethods[IDM_AssignActs].setParameterType(0, pe);
            objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
            objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(1, false, null));

            // BringToFront takes no parameters.
            objMethods[IDM_BringUp] = new clsMethod("BringToFront", "Bring this control to the front of all other controls.", IDM_BringUp, 0);
        }

        /// <summary>
        /// Maps an event id to its slot in EPevents, EventNames and EventDescs; for example, 100
        /// gives 0 and 101 gives -1, and -1 makes callers fall back or return empty.
        /// </summary>
        public static int EventIDtoIndex(int ID)
        {
            int index = -1;

            switch(ID)
            {
                case IDE_PlayState:
                    index = 0;
                    break;
                default:
                    break;
            }

            return index;
        }
        private void initEvents()
        {
            // Slot 0 holds PlayStateChange until SetEventObject replaces it; the ready-state
            // subscription updates PlayState and raises this event.
            EPevents[0] = this.ePlayState;
            


            axAuthorwareShockwaveControl1.OnReadyStateChange += new AxAWSWAXLib._AuthorwareShockwaveControlEvents_OnReadyStateChangeEventHandler(this.axAuthorwareShockwaveControl1_OnReadyStateChange);
        }

        /// <summary>
        /// The index must lie within EPevents, which currently means 0 only, or the array access
        /// throws.
        /// </summary>
        public void SetEventObject(int index, IEvent ev)
        {
            EPevents[index] = ev;
        }

        public short Version 
        {
            get {return VERSION;}
        }

        public int ParentID
        {
            get { return nParentID;}
            set { nParentID = value;}
        }

        public void OnLanguageChange()
        {
        }
        
        /// <summary>
        /// Initialises a newly placed control: it copies the name into the Name descriptor, applies
        /// the current mode, aligns the overlay and marks the instance as loaded.
        /// </summary>
        public void setDefault()
        {
            string sName = this.InstanceName;
            propDescs[ID_Name].objProperty.setProperty(sName);

            ((IPerformer)this).OnModeChange(clsAppGlobals.RunMode);
            OnMoveSize();
            bLoaded = true;
        }
        
        /// <summary>
        /// Replays every property except Name (indexes 1 to 11) through OnPropertyChange, so values
        /// loaded by the serializer reach the live control and player; an exception stops the
        /// replay and leaves bLoaded false.
        /// </summary>
        public void OnDeserialize()
        {
            try
            {
                bool bRel = false;
                for( int i=1; i<PropertyCount; i++ )
                    ((IProperties)this).OnPropertyChange(i, null, ref bRel);
                
                ((IPerformer)this).OnModeChange(clsAppGlobals.RunMode);
                bLoaded = true;
            }
            catch(Exception)
            {}
        }
        
        public void setRunData(string dataName, object data)
        {}

        public object getRunData(string dataName)
        {
            return null;
        }

        /// <summary>
        /// Run mode shows the control and closes the overlay. Design mode creates the overlay when
        /// there is none, hooks its input to the mouse and key events, and then shows it at 30%
        /// opacity.
        /// </summary>
        public void OnModeChange(bool bRun)
        {
            if( bRun )
            {
                base.Show();
                if( designer!=null )
                {
                    designer.Close();
                    designer = null;
                }
                
                
            }else
            {
                if( designer==null )
                {
                    designer = new frmDesign();
                    designer.SetOwner2(this);
                    
                    designer.MouseDown += new MouseEventHandler(eMouseDown.epMouseHandler);
                    designer.MouseMove += new MouseEventHandler(eMouseMove.epMouseHandler);
                    designer.MouseUp += new MouseEventHandler(eMouseUp.epMouseHandler);
                    designer.KeyDown += new KeyEventHandler(eKeyDown.epKeyHandler);
                    designer.KeyUp += new KeyEventHandler(eKeyUp.epKeyHandler);

                    // Each ancestor's Move is watched because moving any container shifts the
                    // control's screen position, which the overlay must match.
                    for( Control p=Parent ; p!=null ; p=p.Parent )
                        p.Move += new EventHandler(ctrl_Move);

                
                }



                // FindForm must return a form at this point or the next line throws; the flag
                // stops the handlers from being added again.
                if( bLinked==false )
                {
                    bLinked = true;
                    this.FindForm().VisibleChanged += new EventHandler(Hotspots_VisibleChanged);
                    this.FindForm().GotFocus += new EventHandler(Hotspots_GotFocus);
                }
                

                designer.Opacity = 0.3;
                designer.Show();
            }
            
        }
        
        /// <summary>
        /// Close errors are ignored and the field is cleared either way, so a later switch to
        /// design mode builds a fresh overlay.
        /// </summary>
        public void OnClosing()
        {
            if( designer!=null )
            {
                try
                {
                    designer.Close();
                }catch(Exception){}
                designer = null;
            }
        }

        public void OnRebindData()
        {
 	        
        }

        public IEPUIDesigner GroupOwner
        {
            get { return grpOwner;}
            set { grpOwner = value;}
        }

        public int getMethodCount()
        {
            return MethodCount;
        }
        /// <summary>
        /// Out-of-range indexes return null. Because objMethods is static, the owner and the
        /// localized texts are reset on each call; for example, getMethod(2) returns the
        /// BringToFront entry owned by this instance.
        /// </summary>
        public clsMethod getMethod(int index)
        {
            if(index<0 || index>=MethodCount)
                return null;
            
            objMethods[index].owner = this;
            for( int i=0; i<objMethods[index].ParamCount; i++)
                objMethods[index].getParameterType(i).SetOwner(this);

            objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index), clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
            return objMethods[index];
        }

        public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
        {
            return DialogResult.Retry;
        }


        public void OnSetMethodParameter(clsMethod Method)
        {}

        /// <summary>
        /// Runs an action's method on this control; any exception goes to
        /// clsAppGlobals.NotifyException and is not raised to the caller.
        /// </summary>
        public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
        {
            try
            {
                switch(objAction.nMethodID)
                {
                    case IDM_SetProp:
                    {
                        // SetProp needs both the picker parameter and the performer property it
                        // holds; the value is read with AdditionalID as its key, so multi-valued
                        // properties get their keyed entry.
                        clsPropPerformerProp sp = objAction.methodParams[0] as clsPropPerformerProp;
                        clsPerformerProp perfProp = objAction.methodParams[0].getValue() as clsPerformerProp;
                        if( perfProp!=null && sp!=null )
                            ((IProperties)this).setProperty(perfProp.PropertyID, perfProp.AdditionalID, objAction.methodParams[1].getCoreValue(perfProp.AdditionalID));
                        break;
                    }
                    case IDM_AssignActs:
                    {
                        // AssignActions does nothing when either parameter is missing or has the
                        // wrong type.
                        clsEventID evID = objAction.methodParams[0].getCoreValue() as clsEventID;
                        if( evID==null )
                            break;
                        
                        clsPerformerActions objActs = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
                        if( objActs==null )
                            break;

                        IEvent ev = ((IPerformer)this).getEventByID(evID.EventID);
                        if(ev!=null && clsAppGlobals.OnLoadEventHandler!=null)
                        {
                            // The loader receives the negation of bIsTask together with the action
                            // id, and the task it returns becomes the target event's task.
                            clsTask task = clsAppGlobals.OnLoadEventHandler(!objActs.bIsTask, objActs.ActionID);
                            ev.getBaseEvent().setTask(task);
                        
                        }
                        break; 
                    }
                    case IDM_BringUp:
                    {
                        this.BringToFront();
                        break;
                    }
                }
            }catch(Exception ex)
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
            if(Index<0 || Index>=EPevents.Length)
                return null;

            return EPevents[Index];
        }

        /// <summary>
        /// PlayStateChange comes from EPevents; mouse and key ids fall through to the per-instance
        /// fields, and any other id yields null.
        /// </summary>
        public IEvent getEventByID(int eventID)
        {
            int index = EventIDtoIndex(eventID);
            if( index>=0 && index <EPevents.Length )
                return EPevents[index];

            switch(eventID)
            {
                case clsEPMouseEvent.MOUSEDOWN:
                    return this.eMouseDown;
                case clsEPMouseEvent.MOUSEMOVE:
                    return this.eMouseMove;
                case clsEPMouseEvent.MOUSEUP:
                    return this.eMouseUp;
                case clsEPKeyEvent.KEYDOWN:
                    return this.eKeyDown;
                case clsEPKeyEvent.KEYUP:
                    return this.eKeyUp;
                default:
                    break;
            }
            return null;
        }
        
        /// <summary>
        /// The text comes from the localized event catalog by slot; EventNames only bounds the
        /// index. Unknown ids give an empty string.
        /// </summary>
        public string getEventNameByID(int eventID)
        {
            int index = EventIDtoIndex(eventID);
            if(index>=0 && index<EventNames.Length )
                return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)index);

            return "";
        }

        public string getEventDescByID(int eventID)
        {        
            int index = EventIDtoIndex(eventID);
            if(index>=0 && index<EventDescs.Length )
                return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)index);

            return "";
        }

        #region IControlAttributes
        /// <summary>
        /// The setter only updates the static TYPENAME; the getter reads entry 0 of the type
        /// catalog.
        /// </summary>
        public string StaticTypeName 
        { 
            get { return clsAppGlobals.objUIText.GetText(objUIType, 0);}
            set { TYPENAME = value;}
        }

        public string StaticCategory
        {
            get { return clsAppGlobals.objUIText.GetText(CyvoLix.ep.objCtrlTypes, 2);}
        }

        public string StaticParentCategory
        {
            get { return "";}
        }

        public string StaticDescription
        {
            get { return clsAppGlobals.objUIText.GetText(objUIType, 1);}
            set{ sDesc = value;}
        }
        
        public System.Drawing.Image ImageIcon 
        { 
            get { 
                    if( instImg!=null ) return instImg; 
                    return DefImg;
                }
            set { instImg = value;}
        }
        #endregion

        /// <summary>
        /// Stored in the Name descriptor, where a null value reads as an empty string; setting it
        /// marks the control changed, which only takes effect in design mode.
        /// </summary>
        public string InstanceName 
        {
            get { 
                object val =propDescs[ID_Name].objProperty.getCoreValue();

                if( val == null )
                    return "";

                return val.ToString();
                }
            set {
                    propDescs[ID_Name].objProperty.setProperty(value);
                    ((IProperties)this).Changed = true;
                }
        }

        public int ID
        {
            get {return nID;}
            set {nID = value;}
        }

        #endregion

        #region Property Descriptors

		/// <summary>
		/// Fills the default English texts that InitUIRes copies into the catalogs, so every id
		/// below PropertyCount needs an entry here.
		/// </summary>
		private static void initPropertyNames()
		{
            PROPNames[ID_Name]		= "Name";		PROPDescs[ID_Name]		= "The name";
            PROPNames[ID_Left]		= "Left";		PROPDescs[ID_Left]		= "Left side position";
            PROPNames[ID_Top]		= "Top";		PROPDescs[ID_Top]		= "Top side position";
            PROPNames[ID_Width]		= "Width";		PROPDescs[ID_Width]		= "Width";
            PROPNames[ID_Height]	= "Height";		PROPDescs[ID_Height]	= "Height";
            PROPNames[ID_Visible]	= "Visible";	PROPDescs[ID_Visible]	= "Determines whether it is visible or hidden";
            PROPNames[ID_Enabled]	= "Enabled";	PROPDescs[ID_Enabled]	= "Indicates whether it is enabled.";
            PROPNames[ID_TabOrder]	= "TabOrder";	PROPDescs[ID_TabOrder]	= "Determines the order it gets focus when the user press TAB key.";
            PROPNames[ID_SRC]		= "SRC";		PROPDescs[ID_SRC]		= "Source file.";
            PROPNames[ID_DockType]	= "DockType";	PROPDescs[ID_DockType]  = "The dock type.";
            PROPNames[ID_PlayState] = "PlayState";  PROPDescs[ID_PlayState] = "The play state.";
            PROPNames[ID_ZOrder] = "Z-Order";  PROPDescs[ID_ZOrder] = "Z-position of this control. The control with larger z-order number is on the front of other controls with smaller z-order numbers.";
		}

        /// <summary>
        /// Determines the type an their initial values of each properties.
        /// </summary>
        private void initPropertyTypes()
        {
            propDescs[ID_Name]		= new clsPropertyDesc(ID_Name, false, "");
            propDescs[ID_Name].bRuntimeReadOnly = true;
            propDescs[ID_Name].nAttributes = (1);

            propDescs[ID_Left]		= new clsPropertyDesc(ID_Left, true, 0);
            propDescs[ID_Top]		= new clsPropertyDesc(ID_Top, true, 0);
            propDescs[ID_Width]		= new clsPropertyDesc(ID_Width, true, 100);
            propDescs[ID_Height]	= new clsPropertyDesc(ID_Height, true, 100);
            propDescs[ID_Visible]	= new clsPropBoolDesc(ID_Visible, true, true);
            propDescs[ID_Enabled]	= new clsPropBoolDesc(ID_Enabled, true, true);

            propDescs[ID_TabOrder]	= new clsPropertyDesc(ID_TabOrder, true, 0);
            propDescs[ID_SRC]		= new clsPropFileDesc(ID_SRC, false, "");
            // Docking defaults to Fill, which docks the ActiveX player over this control's whole
            // client area.
            propDescs[ID_DockType]	= new clsPropDockStyleDesc(ID_DockType, false, DockStyle.Fill);
            // PlayState is read-only in both modes; the ready-state handler updates it.
            propDescs[ID_PlayState]	= new clsPropertyDesc(ID_PlayState, false, 0);
            propDescs[ID_PlayState].bReadOnly = true;
            propDescs[ID_PlayState].bRuntimeReadOnly = true;
            propDescs[ID_ZOrder] = new clsPropertyDesc(ID_ZOrder, false, 0);

            clsProperty.AssignOwner(this);
        }
        #endregion
        #region IProperties Members
        public int Count
        {
            get
            {
                return PropertyCount;
            }
        }

        public String GetPropertyName(int index)
        {
            if(index<0 || index>=PROPNames.Length)
                return "";

            return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
        }

        public String GetPropertyDesc(int index)
        {
            if(index<0 || index>=PROPDescs.Length)
                return "";

            return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
        }
        /// <summary>
        /// Refreshes position, size and tab order from the live control before returning the
        /// descriptor, so reads reflect moves made outside the property system. Visible and Enabled
        /// are refreshed only in run mode, matching OnPropertyChange, and out-of-range indexes
        /// return null.
        /// </summary>
        public clsPropertyDesc this[int index]
        {
            get
            {
                clsPropertyDesc desc = null;
                if(index>=0 && index<propDescs.Length)
                {
                    desc = propDescs[index];
                    switch (index)
                    {
                        case ID_Left:
                            desc.objProperty.setProperty(this.Location.X);
                            break;
                        case ID_Top:
                            desc.objProperty.setProperty(this.Location.Y);
                            break;
                        case ID_Width:
                            desc.objProperty.setProperty(this.Size.Width);
                            break;
                        case ID_Height:
                            desc.objProperty.setProperty(this.Size.Height);
                            break;
                        case ID_Visible:
                            if( clsAppGlobals.RunMode==false )
                                break;
                            desc.objProperty.setProperty(this.Visible);
                            break;
                        
                        case ID_Enabled:
                            if( clsAppGlobals.RunMode==false )
                                break;
                            desc.objProperty.setProperty(this.Enabled);
                            break;
                        case ID_TabOrder:
                            desc.objProperty.setProperty(this.TabIndex);
                            break;
                        default:
                            break;
                    }
                }
                        
                return desc;
            }
        }

        
        public clsPropertyDesc GetDescObject(int index)
        {
            if(propDescs!=null && index>=0 && index<propDescs.Length)
                return propDescs[index];

            return null;
        }

        /// <summary>
        /// Ignores rawData and applies the value already stored in the descriptor, so callers must
        /// store it first, as setProperty does. A null stored value, or an exception, leaves
        /// Changed untouched.
        /// </summary>
        public void OnPropertyChange(int index, object rawData, ref bool bReload)
        {
            if(index<0 || index>=PropertyCount)
                return;

            try
            {
                object value = propDescs[index].objProperty.getCoreValue();
                if( value == null )
                    return;

                switch(index)
                {
                    case ID_Left:
                        this.Left = clsProperty.ToInt(value);
                        break;
                    case ID_Top:
                        this.Top = clsProperty.ToInt(value);
                        break;
                    case ID_Width:
                        if( value!=null )
                        {
                            int val = clsProperty.ToInt(value);
                            // Non-positive sizes are ignored; for example, a stored 0 keeps the
                            // current width.
                            if( val>0 )
                                this.Width = val;
                        }
                        break;
                    case ID_Height:
                        if( value!=null )
                        {
                            int val = clsProperty.ToInt(value);
                            if( val>0 )
                                this.Height = val;
                        }
                        break;
                    case ID_Visible:
                        // Visible and Enabled reach the control only in run mode.
                        if( clsAppGlobals.RunMode)
                            this.Visible = clsProperty.ToBool(value);
                        break;
                    case ID_Enabled:
                        if( clsAppGlobals.RunMode)
                            this.Enabled = clsProperty.ToBool(value);
                        break;
                    case ID_TabOrder:
                        this.TabIndex = clsProperty.ToInt(value);
                        break;
                    case ID_SRC:
                    {
                        string path = clsProperty.ToString(value);
                        // An empty path keeps the player's current source; otherwise the stored
                        // name is resolved through clsPropFile.GetFilePath before being handed to
                        // the player.
                        if( path.Length>0 )
                        {
                            path = clsPropFile.GetFilePath(path);
                            this.axAuthorwareShockwaveControl1.SRC = path;
                        }
                        break;
                    }
                    case ID_DockType:
                        this.axAuthorwareShockwaveControl1.Dock = clsPropDockStyle.ToDockStyle(value);
                        break;
                    case ID_ZOrder:
                    {
                        // Once loaded, the host EPForm re-sorts its controls; during the
                        // OnDeserialize replay bLoaded is still false, so the form is not asked.
                        this.ZOrder = clsProperty.ToInt(propDescs[ID_ZOrder].objProperty.getCoreValue());
                        if( bLoaded )
                        {
                            EPForm hostForm = this.FindForm() as EPForm;
                            if( hostForm!=null && hostForm.IsDisposed==false )
                            {
                                hostForm.SetZOrders();
                            }
                        }
                        break;
                    }
                    default:
                        break;
                }
                Changed = true;
            }catch{}
        }

        public bool Changed
        {
            get { return bDirty;}
            // Writes are dropped in run mode, so run-time changes never set bDirty through this
            // setter.
            set {if( clsAppGlobals.RunMode==false ) bDirty = value;}
        }
        /// <summary>
        /// Multi-valued properties store oValue under key. OnPropertyChange runs only when the
        /// descriptor's setProperty returns true.
        /// </summary>
        public void setProperty(int index, object key, object oValue)
        {
            if(index<0 || index >= propDescs.Length)
                return;

            bool bSetBack;
            if(propDescs[index].objProperty.IsMultipleValued())
                bSetBack = propDescs[index].objProperty.setProperty(key, oValue);
            else
                bSetBack = propDescs[index].objProperty.setProperty(oValue);

            if( bSetBack )
            {
                bool bReload = false;
                ((IProperties)this).OnPropertyChange(index, oValue, ref bReload);
            }
        }

        /// <summary>
        /// Goes through the indexer so geometry values are refreshed first; out-of-range indexes
        /// return null.
        /// </summary>
        public object getProperty(int index, object key)
        {
            clsPropertyDesc propdesc = ((IProperties)this)[index];
            if(propdesc!=null)
            {
                if(propdesc.objProperty.IsMultipleValued())
                    return propdesc.objProperty.getCoreValue(key);
                else
                    return propdesc.objProperty.getCoreValue();
            }
            
            return null;
        }
        
        #endregion

        #region ISerializable Members

        /// <summary>
        /// Saving and loading are both delegated to clsPerformerSerializer.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            clsPerformerSerializer ps = new clsPerformerSerializer(this);
            ps.Save(info, context);
        }

        /// <summary>
        /// Init must run before Load so the descriptors exist to receive values; OnDeserialize is
        /// what later applies them to the control.
        /// </summary>
        protected EPAuthorwarePlayer( SerializationInfo info, StreamingContext context )
        {
            Init();
            
            clsPerformerSerializer ps = new clsPerformerSerializer(this);
            ps.Load(info, context);
        }

        #endregion

        #region UI text resource

        /// <summary>
        /// Each catalog gets its entry count, CatID, TYPENAME, a base number and a label, and is
        /// then filled with defaults from the static tables, which must already be populated.
        /// </summary>
        static void InitUIRes()
        {
            objUIType = new clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);
            objUIType.SetDefault(0, TYPENAME);
            objUIType.SetDefault(1, sDesc);

            objUIProperty = new clsUIMessages(PropertyCount, CatID, TYPENAME, 100, "Properties");
            objUIPropertyDesc = new clsUIMessages(PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
            for( ushort i=0; i<PropertyCount; i++)
            {
                objUIProperty.SetDefault(i, PROPNames[i]);
                objUIPropertyDesc.SetDefault(i, PROPDescs[i]); 
            }

            objUIEvent  = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
            objUIEventDesc  = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");

            for( ushort i=0; i<eventCount; i++)
            {
                objUIEvent.SetDefault(i, EventNames[i]);
                objUIEventDesc.SetDefault(i, EventDescs[i]);
            }

            objUIMethod  = new clsUIMessages(MethodCount, CatID, TYPENAME, 1000, "Method");
            objUIMethodDesc  = new clsUIMessages(MethodCount, CatID, TYPENAME, 1200, "Method descriptions");

            for( ushort i=0; i<MethodCount; i++)
            {
                objUIMethod.SetDefault(i, objMethods[i].MethodName);
                objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
            }

        }

        public IUIText[] GetUITexts()
        {
            IUIText[] objUIs = new IUIText[7];
            objUIs[0] = objUIType;
            objUIs[1] = objUIProperty;
            objUIs[2] = objUIPropertyDesc;
            objUIs[3] = objUIEvent;
            objUIs[4] = objUIEventDesc;
            objUIs[5] = objUIMethod;
            objUIs[6] = objUIMethodDesc;
            return objUIs;
        }
        #endregion

        
        #region IEPDesign members

        /// <summary>
        /// Exposes the overlay, which is null outside design mode.
        /// </summary>
        public System.Windows.Forms.Control desiner
        {
            get {return designer;}
        }

        #endregion

        #region Event handlers


        /// <summary>
        /// Places the overlay in screen coordinates. Left and Top are in the parent's client space,
        /// so the parent converts them: a control at (10,20) in a parent whose client origin is at
        /// screen (100,200) puts the overlay at (110,220). Parent must be non-null while the
        /// overlay exists.
        /// </summary>
        public void OnMoveSize()
        {
            if( designer!=null )
            {
                Point ptScr = this.Parent.PointToScreen(new Point(this.Left, this.Top));
            
                designer.SetBounds( ptScr.X, ptScr.Y, this.Width, this.Height );
            }
        } 

        /// <summary>
        /// After reparenting, the new ancestor chain is hooked so the overlay follows it, and the
        /// overlay is realigned at once.
        /// </summary>
        public void OnChangeContainer()
        {
            if( designer!=null )
            {
                for( Control p=Parent ; p!=null ; p=p.Parent )
                    p.Move += new EventHandler(ctrl_Move);

                OnMoveSize();
            }

            
        }

        private void ctrl_Move(object sender, EventArgs e)
        {
            OnMoveSize();
        }

        public void OnHostVisibleChange(bool bVisible)
        {
            if( designer!=null && designer.IsDisposed==false )
                designer.Visible = bVisible;
        }

        /// <summary>
        /// Keeps the overlay's visibility in step with the host form.
        /// </summary>
        private void Hotspots_VisibleChanged(object sender, EventArgs e)
        {
            if( designer!=null && designer.IsDisposed==false )
            {
                designer.Visible = this.FindForm().Visible;
            }

        }

        private void Hotspots_GotFocus(object sender, EventArgs e)
        {
            if( designer!=null && designer.IsDisposed==false )
            {
            }
        }


        #endregion

        #region IZOrderedPerformer



        /// <summary>
        /// A plain stored value; OnPropertyChange copies the Z-Order property into it.
        /// </summary>
        public int ZOrder
        {
            get
            {
                return zorder;
            }

            set
            {
                zorder = value;
            }
        }

        #endregion

        #region IEPDistributable members
        /// <summary>
        /// Returns, as one comma- and bar-delimited string, the interop assemblies and ActiveX
        /// files this control needs when deployed.
        /// </summary>
        public string DistributionFiles()
        {
            return "AxInterop.AWSWAXLib.dll,Interop.AWSWAXLib.dll,awswax.ocx|"+ 
                "R{15B782AF-55D8-11D1-B477-006097098764}," +   	// awswax.ocx  15B782AF-55D8-11D1-B477-006097098764
                "stdole.dll";
        }

        #endregion

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if ( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// Stores the ready state before raising PlayStateChange, so actions run by the event
        /// already read the new value.
        /// </summary>
        private void axAuthorwareShockwaveControl1_OnReadyStateChange(object sender, AxAWSWAXLib._AuthorwareShockwaveControlEvents_OnReadyStateChangeEvent e)
        {
            this.propDescs[ID_PlayState].objProperty.setProperty(e.lReadyState);

            this.ePlayState.epHandler(this, new EventArgs());
        }
        /// <summary>
        /// Resizes the ActiveX control to the client area each time this control is resized.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize (e);
            axAuthorwareShockwaveControl1.Size = this.ClientSize;

        }
        /// <summary>
        /// Creates the ActiveX control between BeginInit and EndInit with layout suspended, at 192
        /// by 192 until OnResize or docking sizes it.
        /// </summary>
        private void InitializeComponent()
        {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EPAuthorwarePlayer));
            this.axAuthorwareShockwaveControl1 = new AxAWSWAXLib.AxAuthorwareShockwaveControl();
            ((System.ComponentModel.ISupportInitialize)(this.axAuthorwareShockwaveControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // axAuthorwareShockwaveControl1
            // 
            this.axAuthorwareShockwaveControl1.Enabled = true;
            this.axAuthorwareShockwaveControl1.Location = new System.Drawing.Point(0, 0);
            this.axAuthorwareShockwaveControl1.Name = "axAuthorwareShockwaveControl1";
            this.axAuthorwareShockwaveControl1.Size = new System.Drawing.Size(192, 192);
            this.axAuthorwareShockwaveControl1.TabIndex = 0;
            // 
            // EPAuthorwarePlayer
            // 
            this.Controls.Add(this.axAuthorwareShockwaveControl1);
            this.Name = "EPAuthorwarePlayer";
            ((System.ComponentModel.ISupportInitialize)(this.axAuthorwareShockwaveControl1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
