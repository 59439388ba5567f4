#region system
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using AxShockwaveFlashObjects;
#endregion

#region ep
using CyvoLix;
#endregion

namespace EPFlash
{
    #region
	/// <summary>
	/// Summary description for clsEPFlash
	/// </summary>
	#endregion
	[Serializable]public class clsEPFlash : System.Windows.Forms.UserControl, IPerformer, Iepid, IProperties, ISerializable, IUIResource, IEPDesign, IControlAttributes
	{
        #region data
        /// <summary>
        /// Written as "VER" when saving; the deserializing constructor reads the other fields only
        /// when the stored value equals this one, otherwise every property keeps its default.
        /// </summary>
        private const short VERSION=1;
        /// <summary>
        /// The control's own event IDs run consecutively from 100 to IDE_Finish (104).
        /// GetEventIndexByID turns them into indices 0–4 by subtracting IDE_MouseIn, so this order
        /// must match EPevents, EventNames and EventDescs. The mouse and key events use the
        /// separate IDs 0–4.
        /// </summary>
        private const int IDE_MouseIn=100;
        private const int IDE_MouseOut=IDE_MouseIn+1;
        private const int IDE_ReadyState=IDE_MouseOut+1;
        private const int IDE_Progress=IDE_ReadyState+1;
        private const int IDE_Finish=IDE_Progress+1;
        #region indices of the methods
        /// <summary>
        /// Method IDs serve as indices into objMethods and the UI method text tables, and as the
        /// case labels in DO. They must stay consecutive from 0 so that MethodCount covers each of
        /// them.
        /// </summary>
        private const int IDM_SetProp=0;
		private const int IDM_Move=IDM_SetProp+1;
		private const int IDM_Back=IDM_Move+1;
        private const int IDM_Forward=IDM_Back+1;
        private const int IDM_Rewind=IDM_Forward+1;
        private const int IDM_Play=IDM_Rewind+1;
        private const int IDM_Stop=IDM_Play+1;
        private const int IDM_StopPlay=IDM_Stop+1;
        private const int IDM_Goto=IDM_StopPlay+1;
        private const int IDM_LoadMovie=IDM_Goto+1;
        private const int IDM_AssignActs=IDM_LoadMovie+1;
        private const int IDM_Refresh = IDM_AssignActs + 1;
        private const int IDM_BringUp = IDM_Refresh + 1;
        #region  Methods
        /// <summary>
        /// IDM_BringUp is 12, so MethodCount is 13; it sizes objMethods and the two method text
        /// tables.
        /// </summary>
        private const int MethodCount = IDM_BringUp+ 1;
        #endregion
        #endregion
        /// <summary>
        /// Property IDs index propDescs, PROPNames, PROPDescs and the UI property tables,
        /// consecutively from 0. OnDeserialize loops from ID_AlignMode up to but not including
        /// ID_PlayPercent, so it relies on AlignMode, BGColor, Loop and ScaleMode staying in this
        /// order just before PlayPercent.
        /// </summary>
        private const short ID_Name=0;
                private const short ID_Left=ID_Name+1;
                private const short ID_Top=ID_Left+1;
                private const short ID_Width=ID_Top+1;
                private const short ID_Height=ID_Width+1;
                private const short ID_Enabled=ID_Height+1;
                private const short ID_Visible=ID_Enabled+1;
                private const short ID_TabOrder=ID_Visible+1;
                private const short ID_Filename=ID_TabOrder+1;
                private const short ID_AlignMode=ID_Filename+1;
                private const short ID_BGColor=ID_AlignMode+1;
                private const short ID_Loop=ID_BGColor+1;
                private const short ID_ScaleMode=ID_Loop+1;
                private const short ID_PlayPercent=ID_ScaleMode+1;
                private const short ID_ReadyState=ID_PlayPercent+1;
                private const short ID_CurFrame=ID_ReadyState+1;
                private const short ID_DataBind = ID_CurFrame + 1;
                private const short ID_ZOrder = ID_DataBind + 1;
                #region Properties
                /// <summary>
                /// ID_ZOrder is 17, so there are 18 properties; InitUIRes reads every PROPNames and
                /// PROPDescs entry up to this count.
                /// </summary>
                private const short PropertyCount=ID_ZOrder+1;
                #endregion


                /// <summary>
                /// Set by OnPropertyChange only in design mode, cleared at the end of
                /// OnDeserialize, and exposed through IProperties.Changed.
                /// </summary>
                private bool bDirty=false;
                private string sName="FlashPlayer0";
                public AxShockwaveFlashObjects.AxShockwaveFlash axShockwaveFlash1;
                /// <summary>
                /// Once true, DO, OnPropertyChange and onRowIndexChange return at once and the
                /// indexer stops refreshing values. OnAppClosing sets it, and no shown code clears
                /// it again.
                /// </summary>
                public bool bClosing=false;
                /// <summary>
                /// Latest values reported by the Flash control's ready-state and progress events;
                /// the indexer copies them into the ReadyState and PlayPercent descriptors when
                /// read in run mode.
                /// </summary>
                private int nReady=0;
                private int nProgress=0;
        /// <summary>
        /// saveToDatabase writes only when this index is zero or greater; the initial -1 makes it
        /// skip the write.
        /// </summary>
        private int nDataFieldIndex = -1;
        /// <summary>
        /// Timer state: bPlayed turns true once playback has passed half of TotalFrames
        /// (nHalfFrames). After that, a frame number below the half mark is taken to mean the movie
        /// wrapped back to its start.
        /// </summary>
        private bool bPlayed = false;
        private int nHalfFrames = 0;

                private System.ComponentModel.IContainer components;
                private System.Windows.Forms.Timer timer1;
                private frmDesign designer=null;
                /// <summary>
                /// Shared type name and description; InitUIRes passes them as defaults, and the
                /// Iepid setters assign them.
                /// </summary>
                private static string TYPENAME;
                private static string sDesc;
                private static Image DefImg;
                private Image instImg = null;
        		private int nParentID=0;
				private int nID=0;
                private IEPUIDesigner grpOwner = null;
                /// <summary>
                /// One descriptor per property ID, owned by this instance and filled by
                /// initPropertyTypes; the order must follow the ID constants.
                /// </summary>
                private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];

                /// <summary>
                /// Method definitions shared by every instance; getMethod re-points their owner to
                /// whichever instance asks last.
                /// </summary>
                private static clsMethod[] objMethods;
                private static string[] PROPNames;
                private static string[] PROPDescs;
                private static ushort CatID;
                private static clsUIMessages objUIType;
                private static clsUIMessages objUIProperty;
                private static clsUIMessages objUIPropertyDesc;
                private static clsUIMessages objUIEvent;
                private static clsUIMessages objUIEventDesc;
                private static clsUIMessages objUIMethod;
                private static clsUIMessages objUIMethodDesc;

                #region ep Events
                #region defs
                /// <summary>
                /// Sizes EPevents, the name arrays and the UI event tables, and must equal
                /// IDE_Finish - IDE_MouseIn + 1 (5). The mouse and key events below are not
                /// counted.
                /// </summary>
                private static short eventCount=5;
                IEvent[] EPevents = new IEvent[eventCount];
                private static string [] EventNames = new string[eventCount];
                private static string [] EventDescs = new string[eventCount];

                /// <summary>
                /// Mouse and key events with IDs 0–4. OnModeChange wires them to the designer
                /// window, and they can only be reached through getEventByID, never by index.
                /// </summary>
                private clsEPMouseEvent eMouseDown = new clsEPMouseEvent(0);
                private clsEPMouseEvent eMouseMove = new clsEPMouseEvent(1);
                private clsEPMouseEvent eMouseUp = new clsEPMouseEvent(2);
                private clsEPKeyEvent eKeyDown = new clsEPKeyEvent(3);
                private clsEPKeyEvent eKeyUp = new clsEPKeyEvent(4);
                /// <summary>
                /// The five events exposed by this control, IDs 100–104; initEvents stores them in
                /// EPevents in this same order.
                /// </summary>
                private clsEPEvent eMouseEnter=new clsEPEvent(IDE_MouseIn);
                private clsEPEvent eMouseLeave=new clsEPEvent(IDE_MouseOut);
                private clsEPEvent eReadyState=new clsEPEvent(IDE_ReadyState);
                private clsEPEvent eProgress=new clsEPEvent(IDE_Progress);
                private clsEPEvent eFinish=new clsEPEvent(IDE_Finish);

                #endregion
                #endregion
                #endregion
                #region helpers
                /// <summary>
                /// Set by setDefault or OnDeserialize. Until then a ZOrder change does not ask the
                /// form to re-sort its controls.
                /// </summary>
                private bool bLoaded=false;
                /// <summary>
                /// Runs on the global app-closing event, and from IPerformer.OnClosing with null
                /// arguments. It closes the designer while ignoring errors, then stops the movie
                /// and sets bClosing, but only the first time.
                /// </summary>
                private void OnAppClosing(object sender, System.EventArgs e)
                {
                    if (null!=designer)
                    {
                        try
                        {
                            designer.Close();
                        }
                        catch
                        {}
                        designer=null;
                    }
                    if (!bClosing)
                    {
                        bClosing=true;
                        try
                        {
                            axShockwaveFlash1.Stop();
                        }
                        catch{}
                    }

                }
                /// <summary>
                /// Turns the global design/run switch into OnModeChange with the current mode.
                /// </summary>
                private void OnDesignModeChange(object sender, System.EventArgs e)
                {
                    ((IPerformer) this).OnModeChange(clsAppGlobals.RunMode);
                }
				/// <summary>
				/// Fires when any ancestor moves, so the designer window stays on top of this
				/// control's bounds.
				/// </summary>
				private void ctrl_Move(object sender, System.EventArgs e)
				{
					OnMoveSize();
				}
        #endregion

                #region Properties
                /// <summary>
                /// The getter returns the stored core value as a string. The setter stores the
                /// value and loads the movie at once in either mode, ignoring player errors; this
                /// differs from OnPropertyChange, which loads only in run mode.
                /// </summary>
                public string Filename
        {
            get
            {
                return propDescs[ID_Filename].objProperty.getCoreValue().ToString();
            }
            set
            {
                propDescs[ID_Filename].objProperty.setProperty(value);
                try
                {
                    this.axShockwaveFlash1.LoadMovie(0, value);
                }
                catch{}
            }
        }
        #endregion

        /// <summary>
        /// Registered through DataBind.SetOnRowChange in OnPropertyChange. When the bound row
        /// changes, it unloads the current movie and reads the bound field from the new row. It
        /// resolves that value through clsPropFile.GetFilePath and loads it only if the file
        /// exists, saving the resolved path into Filename. It then plays in run mode or calls
        /// StopPlay in design mode. An empty field, an empty bound-field name or a missing file
        /// leaves the player empty.
        /// </summary>
        private void onRowIndexChange(object sender, DataRow row, BLOBRow blobRow)
        {
            if (!bClosing)
            {
                try
                {
                    this.axShockwaveFlash1.Stop();
                    // The old movie is unloaded before the new row is examined, so a row with no
                    // usable file shows nothing instead of the previous movie.
                    this.axShockwaveFlash1.LoadMovie(0, "");
                    this.axShockwaveFlash1.Movie = "";
                }
                catch { }
                DataBind d = PropDataBind.ToDataBind(propDescs[ID_DataBind].objProperty.getCoreValue());
                if (null != d && null != row && null != row.ItemArray)
                {
                    String s = "";
                    String fn = d.BoundField;
                    if (fn.Length > 0)
                    {
                        s = row[fn].ToString();
                    }
                    if (s.Length > 0)
                    {
                        s = clsPropFile.GetFilePath(s);
                        if (System.IO.File.Exists(s))
                        {
                            try
                            {
                                axShockwaveFlash1.LoadMovie(0, s);
                                propDescs[ID_Filename].objProperty.setProperty(s);
                                if (clsAppGlobals.RunMode)
                                {
                                    axShockwaveFlash1.Play();
                                }
                                else
                                {
                                    axShockwaveFlash1.StopPlay();
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Copies the Filename string into field nDataFieldIndex of the bound table, but only when
        /// a binding, a table and a non-negative index are all present.
        /// </summary>
        private void saveToDatabase()
        {
            DataBind d = (DataBind)propDescs[ID_DataBind].objProperty.getCoreValue();
            if (null != d && nDataFieldIndex >= 0)
            {
                EPTable t = d.Table;
                if (null != t)
                {
                    String x = propDescs[ID_Filename].objProperty.getCoreValue().ToString();
                    t.SaveField(nDataFieldIndex, x);
                }
            }
        }

        /// <summary>
        /// Runs every 1000 ms while a non-looping play is being watched. Example with TotalFrames
        /// 100: reaching frame 99 or higher stops playback and raises Finish. Otherwise frame 60
        /// first sets bPlayed, since 60 is at least 50, and a later tick that finds frame 10 means
        /// the movie wrapped. The wrap check catches an end that fell between two one-second ticks.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            if (axShockwaveFlash1.FrameNum >= axShockwaveFlash1.TotalFrames - 1)
            {
                timer1.Enabled = false;
                bPlayed = false;
                axShockwaveFlash1.Stop();
                eFinish.epHandler(sender, e);
            }
            else if (bPlayed)
            {
                // A frame number below half after the second half was seen means playback passed
                // the end and restarted.
                if (axShockwaveFlash1.FrameNum < nHalfFrames)
                {
                    timer1.Enabled = false;
                    bPlayed = false;
                    axShockwaveFlash1.Stop();
                    eFinish.epHandler(sender, e);
                }
            }
            else if (!bPlayed)
            {
                // Recomputed on each tick until half is reached, so a TotalFrames that changes
                // after loading is picked up.
                nHalfFrames = axShockwaveFlash1.TotalFrames / 2;
                if (axShockwaveFlash1.FrameNum >= nHalfFrames)
                {
                    bPlayed= true;
                }
            }
        }

        #region IDisposable implementation
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			// components holds timer1; base.Dispose disposes the child controls, including the
			// Flash control.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
        #endregion

        /// <summary>
        /// Caches percentDone, then raises Progress with null arguments; handlers read the value
        /// back through the PlayPercent property.
        /// </summary>
        private void axShockwaveFlash1_OnProgress(object sender, AxShockwaveFlashObjects._IShockwaveFlashEvents_OnProgressEvent e)
        {
            nProgress = e.percentDone;
            eProgress.epHandler(sender, null);
        }
        /// <summary>
        /// Caches the new state for the ReadyState property, then raises the ReadyState event.
        /// </summary>
        private void axShockwaveFlash1_OnReadyStateChange(object sender, AxShockwaveFlashObjects._IShockwaveFlashEvents_OnReadyStateChangeEvent e)
        {
            nReady = e.newState;
            eReadyState.epHandler(sender, null);
        }

        /// <summary>
        /// The arrays must be allocated before initPropertyNames and initMethodEventNames fill
        /// them. InitUIRes must run last because it reads PROPNames, EventNames and objMethods for
        /// its defaults.
        /// </summary>
        static clsEPFlash()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(clsEPFlash));
            DefImg = (System.Drawing.Image)(resources.GetObject("picFlash.Image"));
            objMethods = new clsMethod[MethodCount];
            PROPNames = new string[PropertyCount];
            PROPDescs = new string[PropertyCount];
            initPropertyNames();
            initMethodEventNames();
            InitUIRes();
        }
        /// <summary>
        /// Regular construction; serialization uses the protected constructor, which also calls
        /// Init.
        /// </summary>
        public clsEPFlash()
        {
            Init();
        }
        #region init
        /// <summary>
        /// InitializeComponent must run first because it creates axShockwaveFlash1 and timer1,
        /// which the later steps hook into. The descriptors and EPevents are built before any event
        /// can fire. Finally the instance subscribes to the static mode-change and app-closing
        /// events of clsAppGlobals.
        /// </summary>
        private void Init()
        {
            InitializeComponent();
            this.Visible=true;
            initPropertyTypes();
            initEvents();
            // Mouse enter and leave on the Flash control are forwarded straight to the MouseEnter
            // and MouseLeave event objects.
            axShockwaveFlash1.MouseEnter+=new EventHandler(eMouseEnter.epHandler);
            axShockwaveFlash1.MouseLeave+=new EventHandler(eMouseLeave.epHandler);
            axShockwaveFlash1.OnProgress +=new AxShockwaveFlashObjects._IShockwaveFlashEvents_OnProgressEventHandler(axShockwaveFlash1_OnProgress);
            axShockwaveFlash1.OnReadyStateChange+=new AxShockwaveFlashObjects._IShockwaveFlashEvents_OnReadyStateChangeEventHandler(axShockwaveFlash1_OnReadyStateChange);
            clsAppGlobals.OnDesignRunChange+=new EventHandler(OnDesignModeChange);
            clsAppGlobals.OnAppClosing+=new EventHandler(OnAppClosing);
        }
        #region Iep id
        /// <summary>
        /// Entry 2 of the shared control-type texts.
        /// </summary>
        string Iepid.StaticCategory
        {
            get
            {
                return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 2);		
            }
        }
    	/// <summary>
    	/// The getter returns localized entry 0 of objUIType and never reads TYPENAME. The setter
    	/// only updates the static field, which InitUIRes has already consumed in the static
    	/// constructor.
    	/// </summary>
    	string Iepid.StaticTypeName
    	{
    		get
    		{
    		      return clsAppGlobals.objUIText.GetText(objUIType, 0);
    		}
    		set
    		{
    		    TYPENAME=value;
    		}
        }
        string Iepid.StaticParentCategory
        {
            get{return "";}
        }
        #region InstanceName
        string Iepid.InstanceName
        {
            get
            {
                return sName;
            }
            set
            {
                sName=value;
            }
        }
        #endregion
        /// <summary>
        /// Returns the per-instance image when one was set, otherwise the shared DefImg loaded from
        /// resources.
        /// </summary>
        Image Iepid.ImageIcon
        {
            get
            {
                if (null != instImg)
                {
                    return instImg;
                }
                return DefImg;
            }
            set
            {
                instImg = value;
            }
        }
        /// <summary>
        /// Localized entry 1 of objUIType; as with StaticTypeName, the setter only updates the
        /// static field.
        /// </summary>
        string Iepid.StaticDescription
        {
            get
            {
                return clsAppGlobals.objUIText.GetText(objUIType, 1);		
            }
            set
            {
                sDesc=value;
            }
        }
        int Iepid.ID
        {
            get{return nID;}
            set{nID=value;}
        }
        #endregion
        #endregion

        #region IPerformer impl.			   
        /// <summary>
        /// Event names at indices 0–4 follow the EPevents order. Each method is stored at its IDM
        /// index with its parameter count as the last constructor argument. Each parameter then
        /// gets a name, a description and a descriptor type that decides how its value is edited.
        /// </summary>
        private static void initMethodEventNames()
		{
            //events
            EventNames[0]="MouseEnter";
            EventDescs[0]="Mouse enters the object";

            EventNames[1]="MouseLeave";
            EventDescs[1]="Mouse leaves the object";
            EventNames[2]="ReadyState";
            EventDescs[2]="Ready-State changed.";
            EventNames[3]="Progress";
            EventDescs[3]="Playing in progress.";
            EventNames[4]="Finish";
            EventDescs[4]="Finished playing.";
            //methods
            objMethods[IDM_SetProp]=new clsMethodSetProp("Set property","Change the property of this object",IDM_SetProp, 2);
            objMethods[IDM_SetProp].setParamDesc(0,"Property","The property to change");
			clsPropPerformerPropDesc pp=new clsPropPerformerPropDesc();
			pp.bRestrictToOwner=true;
			pp.nAttributes=2;
			pp.bAllowInPlaceEdit=false;
            objMethods[IDM_SetProp].setParameterType(0, pp);
            objMethods[IDM_SetProp].setParamDesc(1,"Value","The value to set the property to");
            objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());
            //===========
            objMethods[IDM_Move]=new clsMethod("Move", "Move it to a new position.", IDM_Move, 1);
            objMethods[IDM_Move].setParamDesc(0, "Point", "The new location.");
            // The default new location is (0, 0).
            objMethods[IDM_Move].setParameterType(0, new clsPropPointDesc(0, false, new Point(0, 0)));
            //===================
            objMethods[IDM_Back]=new clsMethod("Back","Go back one frame.", IDM_Back, 0);
            objMethods[IDM_Forward]=new clsMethod("Forward","Go forward one frame.",IDM_Forward,0);
            objMethods[IDM_Rewind]=new clsMethod("Rewind","Rewind.",IDM_Rewind, 0);
            objMethods[IDM_Play]=new clsMethod("Play","Start playing.",IDM_Play, 0);
            objMethods[IDM_Stop]=new clsMethod("Stop","Stop.",IDM_Stop, 0);
            objMethods[IDM_StopPlay]=new clsMethod("StopPlay","Stop play.",IDM_StopPlay, 0);
            objMethods[IDM_Goto]=new clsMethod("Goto","Go to the specified frame. ",IDM_Goto, 1);
            objMethods[IDM_Goto].setParamDesc(0,"FrameNumber","The number of the frame to go to.");
            // The frame number is held as a double; DO converts it with clsProperty.ToInt before
            // calling GotoFrame.
            objMethods[IDM_Goto].setParameterType(0, new clsPropertyDesc(0,false, (double)0));
            objMethods[IDM_LoadMovie]=new clsMethod("LoadMovie","Load a movie file.",IDM_LoadMovie, 1);
            objMethods[IDM_LoadMovie].setParamDesc(0,"MovieFile","The movie file to be loaded.");
            objMethods[IDM_LoadMovie].setParameterType(0, new clsPropFileDesc(0,false,""));
            objMethods[IDM_AssignActs]=new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
            objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
            // The default event for AssignActions is MouseIn on a performer with ControlID and
            // PageID set to 0, and the event parameter is marked as not writable.
            clsEventID id = new clsEventID();
            clsPerformer perfm = new clsPerformer();
            perfm.ControlID = 0;
            perfm.PageID = 0;
            id.EventID = IDE_MouseIn;
            id.EventOwner = perfm;
            clsPropEventDesc peid = new clsPropEventDesc(0, false, id);
            peid.bWritableEvent = false;
            objMethods[IDM_AssignActs].setParameterType(0, peid);
            objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
            objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(1, false, null));
            objMethods[IDM_Refresh]=new clsMethod("Refresh","Refresh file name from database.",IDM_Refresh, 0);
            objMethods[IDM_BringUp] = new clsMethod("BringToFront", "Bring this control to the front of all other controls.", IDM_BringUp, 0);

		}
        #region events
        /// <summary>
        /// The order must match the IDE_* offsets, because getEventByID and getEventByIndex use
        /// them as indices.
        /// </summary>
        private void initEvents()
        {
            EPevents[0]=eMouseEnter;
            EPevents[1]=eMouseLeave;
            EPevents[2]=eReadyState;
            EPevents[3]=eProgress;
            EPevents[4]=eFinish;
        }
        /// <summary>
        /// Dispatches on nMethodID. Unknown IDs do nothing, and nothing runs once closing has
        /// started. Any exception not caught inside a case goes to clsAppGlobals.NotifyException
        /// instead of reaching the caller.
        /// </summary>
        void IPerformer.DO(clsAction objAction, Object sender, EPSTDEventArgs e)
			{
				if (bClosing) return;
				try
				{
					switch (objAction.nMethodID)
					{
						//=========
						case IDM_Move: //move
							try
							{
                                // If parameter 0 is not a Point the cast throws and the inner
                                // catch ignores it, so the control stays put and no exception is
                                // reported.
                                Point p = (Point)objAction.methodParams[0].getCoreValue();
								this.Location=p;
                                Refresh();
							}
                            catch { }
							break;
						case IDM_SetProp:
							// Parameter 0 must be a clsPropPerformerProp whose value is a
							// clsPerformerProp. The value is read with its AdditionalID as the key
							// and routed through IProperties.setProperty, so OnPropertyChange
							// applies it.
							clsPropPerformerProp p1=objAction.methodParams[0] as clsPropPerformerProp;
							clsPerformerProp po1=objAction.methodParams[0].getValue() as clsPerformerProp;
							if (null!=po1 && null!=p1)
							{
                                ((IProperties)this).setProperty(po1.PropertyID, po1.AdditionalID, objAction.methodParams[1].getCoreValue(po1.AdditionalID));
							}
							break;
                        case IDM_Back://back
                            this.axShockwaveFlash1.Back();
                            break;
                        case IDM_Forward://forward
                            this.axShockwaveFlash1.Forward();
                            break;
                        case IDM_Rewind://rewind
                            this.axShockwaveFlash1.Rewind();
                            break;
                        // Resetting bPlayed restarts the half-way detection. A looping movie never
                        // finishes, so the timer is turned off for it; otherwise the timer is
                        // turned on to watch for the end.
                        case IDM_Play://play
                            bPlayed = false;
                            this.axShockwaveFlash1.Play();
                            if (clsProperty.ToBool(propDescs[ID_Loop].objProperty.getCoreValue()))
							{
								this.axShockwaveFlash1.Loop=true;
								timer1.Enabled=false;
							}
                            else
                            {
                                this.axShockwaveFlash1.Loop = false;
                                timer1.Enabled = true;
                            }
                            break;
                        // Disabling the timer here means a stopped movie never raises Finish.
                        case IDM_Stop://stop
                            this.axShockwaveFlash1.Stop();
                            timer1.Enabled = false;
                            break;
                        case IDM_StopPlay://stop play
                            this.axShockwaveFlash1.StopPlay();
                            timer1.Enabled = false;
                            break;
                        case IDM_Goto://goto
                        {
                            // For example, a stored 12.0 becomes 12 before it reaches GotoFrame.
                            int n = clsProperty.ToInt(objAction.methodParams[0].getCoreValue());
                            this.axShockwaveFlash1.GotoFrame(n);
                        }
                            break;
                        // The path is resolved through clsPropFile.GetFilePath, and the Filename
                        // property is left unchanged. With Loop on, the movie is loaded and the
                        // timer is off. With Loop off, it is stopped, set not to loop, watched by
                        // the timer and played. A null parameter does nothing.
                        case IDM_LoadMovie://loadmovie
                        {
                            bPlayed=false;
                            object o=objAction.methodParams[0].getCoreValue();
                            if(null!=o)
							{
								this.axShockwaveFlash1.LoadMovie(0, clsPropFile.GetFilePath(o.ToString()));
							    if (clsProperty.ToBool(propDescs[ID_Loop].objProperty.getCoreValue()))
							    {
                                  this.axShockwaveFlash1.Loop=true;
                                  timer1.Enabled=false;
							    }
							    else
							    {
                                    this.axShockwaveFlash1.Stop();
                                    this.axShockwaveFlash1.Loop=false;
                                    timer1.Enabled=true;
								    this.axShockwaveFlash1.Play();
							    }
                            }
                        }
                            break;
                        case IDM_AssignActs:
                        {
                            // The target event can be one of the own events (100–104) or a
                            // mouse/key event (0–4). The task is built by the global
                            // OnLoadEventHandler callback, given !bIsTask and the ActionID, and
                            // nothing is assigned if that callback is not set.
                            clsEventID eid = objAction.methodParams[0].getCoreValue() as clsEventID;
                            if (null != eid)
                            {
                                clsPerformerActions acts = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
                                if (null != acts)
                                {
                                    IEvent e1 = ((IPerformer)this).getEventByID(eid.EventID);
                                    if (null != e1 && null!=clsAppGlobals.OnLoadEventHandler)
                                    {
                                        clsTask o= clsAppGlobals.OnLoadEventHandler(!acts.bIsTask, acts.ActionID);
                                        e1.getBaseEvent().setTask(o);
                                    }
                                }
                            }
                        }
                            break;
                        case IDM_Refresh:
                            ((IPerformer)this).OnRebindData();
                            break;
                        case IDM_BringUp:
                            this.BringToFront();
                            break;
                    }
				}
				catch (Exception ex)
				{
					clsAppGlobals.NotifyException(this, ex);
				}
			}
        #endregion
        #region version
        /// <summary>
        /// The same constant that GetObjectData writes as "VER".
        /// </summary>
        short IPerformer.Version
        {
            get
            {
                return VERSION;
            }
        }

        #endregion
        #region parentID
        int IPerformer.ParentID
        {
            get
            {
                return nParentID;
            }
            set
            {
                this.nParentID=value;
            }
        }
        #endregion
        void IPerformer.OnClosing()
        {
            OnAppClosing(null, null);
        }
		/// <summary>
		/// Re-applies the DataBind property without changing its stored value.
		/// </summary>
		void IPerformer.OnRebindData()
		{
            bool b = false;
            ((IProperties)this).OnPropertyChange(ID_DataBind, null, ref b);
		}
        /// <summary>
        /// Re-applies Filename. In run mode this reloads and restarts the movie; in design mode it
        /// only marks the control dirty.
        /// </summary>
        void IPerformer.OnLanguageChange()
        {
            bool b = false;
            ((IProperties)this).OnPropertyChange(ID_Filename, null, ref b);
        }
        #region runtime data
        /// <summary>
        /// Runtime data is not kept: values set here are discarded and getRunData always returns
        /// null.
        /// </summary>
        void IPerformer.setRunData(string dataName, object oValue)
        {
        }
        object IPerformer.getRunData(string dataName)
        {
            return null;
        }
        #endregion
        //owner-->the designGroup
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
		/// <summary>
		/// For a newly placed control: copies the instance name into the Name descriptor, applies
		/// the current mode and marks the control as loaded.
		/// </summary>
		void IPerformer.setDefault()
        {
            String s = ((Iepid)this).InstanceName;
            propDescs[ID_Name].objProperty.setProperty(s);
            ((IPerformer)this).OnModeChange(clsAppGlobals.RunMode);
            bLoaded=true;
		}
		/// <summary>
		/// In run mode the real control is shown and any designer is closed. In design mode a
		/// designer is created if none exists, with its mouse and key input wired to the five
		/// mouse/key event objects. The Move event of every ancestor is then hooked, and finally
		/// the designer is shown and this control hidden.
		/// </summary>
		void IPerformer.OnModeChange(bool bRun)
		{
			if (bRun)
			{
				this.Show();
				if (null!=this.designer)
				{
					this.designer.Close();
					this.designer=null;
				}
            }
            else
            {
                if (null == this.designer)
                {
                    this.designer = new frmDesign();
                    this.designer.SetOwner(this);
                    this.designer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.eMouseDown.epMouseHandler);
                    this.designer.MouseMove += new System.Windows.Forms.MouseEventHandler(this.eMouseMove.epMouseHandler);
                    this.designer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.eMouseUp.epMouseHandler);
                    this.designer.KeyDown += new System.Windows.Forms.KeyEventHandler(this.eKeyDown.epKeyHandler);
                    this.designer.KeyUp += new System.Windows.Forms.KeyEventHandler(this.eKeyUp.epKeyHandler);
					// Hooking every ancestor, not just the direct parent, keeps the designer
					// aligned when an outer container moves.
					Control p=this.Parent;
					while(null!=p)
					{
						p.Move+=new System.EventHandler(ctrl_Move);
						p=p.Parent;
					}
					
				}
				this.designer.Show();
				this.Hide();
            }
        }
		/// <summary>
		/// The deserializing constructor only stored values, so each one is replayed here to reach
		/// the Flash control and the form. The loop runs over IDs 9–12 (AlignMode, BGColor, Loop,
		/// ScaleMode), followed by Visible, Enabled, Filename and DataBind. Position and size were
		/// already set directly on the control.
		/// </summary>
		void IPerformer.OnDeserialize()
		{
            bool b = false;
            for (int i = ID_AlignMode; i < ID_PlayPercent; i++)
            {
                ((IProperties)this).OnPropertyChange(i, null, ref b);
            }
            ((IProperties)this).OnPropertyChange(ID_Visible, null, ref b);
            ((IProperties)this).OnPropertyChange(ID_Enabled, null, ref b);
            ((IProperties)this).OnPropertyChange(ID_Filename, null, ref b);
			((IProperties)this).OnPropertyChange(ID_DataBind, null, ref b);
            // The constructor resized only this control, so the Flash child is stretched to fill
            // it here.
            this.axShockwaveFlash1.Left=0;
            this.axShockwaveFlash1.Top=0;
            this.axShockwaveFlash1.Height=this.Height;
            this.axShockwaveFlash1.Width=this.Width;
            ((IPerformer)this).OnModeChange(clsAppGlobals.RunMode);
            // Replaying properties in design mode set bDirty, so it is cleared because nothing has
            // been edited by the user.
            bDirty=false;
            bLoaded=true;
        }
        #region Methods
        int IPerformer.getMethodCount()
        {
            //return number of supported methods
            return MethodCount;
        }
        /// <summary>
        /// Only LoadMovie has its own parameter UI: a file dialog filtered to .swf files and titled
        /// with the instance name, shown through clsAppGlobals.ShowModule. OK stores the chosen
        /// path in parameter 0. Cancel, and every other method, returns Cancel.
        /// </summary>
        DialogResult IPerformer.SetActionParameters(clsMethod Method, clsAction objAct)
        {
            switch(objAct.nMethodID)
            {
				case IDM_LoadMovie://loadmovie
                    {
                        OpenFileDialog d = new OpenFileDialog();
                        d.Filter = "Flash|*.swf";
                        d.Title = sName;
                        if (DialogResult.OK == clsAppGlobals.ShowModule(d, null))
                        {
                            objAct.methodParams[0].setProperty(d.FileName);
                            return DialogResult.OK;
                        }
                    }
                break;
                default:
                    return DialogResult.Cancel;
            }
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Returns the shared definition after pointing it and its parameter types at this instance
        /// and refreshing its localized name and description. An index outside 0–12 returns null.
        /// </summary>
        clsMethod IPerformer.getMethod(int index)
        {
            if (index >= 0 && index < MethodCount)
            {
                objMethods[index].owner = this;
                for (int i = 0; i < objMethods[index].ParamCount; i++)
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

        void IPerformer.OnSetMethodParameter(clsMethod Method)
        {
        }
        #endregion

        #region helper
        /// <summary>
        /// Maps IDs 100–104 to indices 0–4; for example 103 gives 3, the Progress event. mainID is
        /// always set to 0. For any other ID it returns false and leaves index unchanged.
        /// </summary>
        protected static bool GetEventIndexByID(int eventID, ref int mainID, ref int index)
        {
            bool b = false;
            mainID = 0;
            if (eventID >= IDE_MouseIn &&
                eventID <= IDE_Finish)
            {
                index = eventID - IDE_MouseIn;
                b = true;
            }
            return b;
        }
        #endregion
        #region Event
        /// <summary>
        /// The name is looked up by the mapped index. The mouse/key IDs 0–4 and any unknown ID give
        /// an empty string.
        /// </summary>
        string IPerformer.getEventNameByID(int eventID)
        {
            int index = -1;
            int mainID=-1;
            if (GetEventIndexByID(eventID, ref mainID, ref index))
            {
                return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)index);
            }
            return "";
        }
        string IPerformer.getEventDescByID(int eventID)
        {
            int index = -1;
            int mainID = -1;
            if (GetEventIndexByID(eventID, ref mainID, ref index))
            {
                return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)index);
            }
            return "";
        }
        /// <summary>
        /// Counts only the five exposed events, not the mouse/key events.
        /// </summary>
        int IPerformer.getEventCount()
        {
            return eventCount;
        }
        IEvent IPerformer.getEventByIndex(int index)
        {
            if (index >= 0 && index < eventCount)
            {
                return EPevents[index];
            }
            return null;
        }
        /// <summary>
        /// The own events are checked first, then the mouse/key IDs: for example 102 gives
        /// eReadyState and 2 gives eMouseUp. Any other ID returns null.
        /// </summary>
        IEvent IPerformer.getEventByID(int eventID)
        {
            int index = -1;
            int mainID = -1;
            if (GetEventIndexByID(eventID, ref mainID, ref index))
            {
                return EPevents[index];
            }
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
        #endregion
        #endregion

        #region Properties

        /// <summary>
        /// Every ID from 0 to 17 must be given a name and description, because InitUIRes reads the
        /// full PropertyCount range.
        /// </summary>
        private static void initPropertyNames()
        {
            PROPNames[ID_Name]="Name";
            PROPDescs[ID_Name]="Flash player name";
            PROPNames[ID_Filename]="Filename";
            PROPDescs[ID_Filename]="The movie/flash file name";
            PROPNames[ID_Left]="Left";
            PROPDescs[ID_Left]="Left side position";
            PROPNames[ID_Top]="Top";
            PROPDescs[ID_Top]="Top side position";
            PROPNames[ID_Width]="Width";
            PROPDescs[ID_Width]="Width";
            PROPNames[ID_Height]="Height";
            PROPDescs[ID_Height]="Height";
            PROPNames[ID_Enabled]="Enabled";
            PROPDescs[ID_Enabled]="Indicates whether it is enabled.";
            PROPNames[ID_Visible]="Visible";
            PROPDescs[ID_Visible]="Determines whether it is visible or hidden";
            PROPNames[ID_TabOrder]="TabOrder";
            PROPDescs[ID_TabOrder]="Determines the order it gets focus when the user press TAB key.";
            PROPNames[ID_AlignMode]="AlignMode";
            PROPDescs[ID_AlignMode]="Alignment mode.";
            PROPNames[ID_BGColor]="BackgroundColor";
            PROPDescs[ID_BGColor]="Background color.";
            PROPNames[ID_Loop]="Loop";
            PROPDescs[ID_Loop]="Play repeatedly.";
            PROPNames[ID_ScaleMode]="ScaleMode";
            PROPDescs[ID_ScaleMode]="Scale mode.";
            PROPNames[ID_PlayPercent]="PlayPercent";
            PROPDescs[ID_PlayPercent]="Percent of playing.";
            PROPNames[ID_ReadyState]="ReadyState";
            PROPDescs[ID_ReadyState]="Ready state.";
            PROPNames[ID_CurFrame]="CurrentFrame";
            PROPDescs[ID_CurFrame]="Current frame.";
            PROPNames[ID_DataBind] = "DataBind";
            PROPDescs[ID_DataBind] = "Link the Flash to a database field.";
            PROPNames[ID_ZOrder] = "Z-Order";
            PROPDescs[ID_ZOrder] = "Z-position of this control. The control with larger z-order number is on the front of other controls with smaller z-order numbers.";
        }

        /// <summary>
        /// Defaults: Width and Height 100, Loop true (so the end-of-movie timer stays off unless
        /// Loop is changed), and empty Name and Filename. Name is read-only at runtime. AssignOwner
        /// runs after the array is filled.
        /// </summary>
        private void initPropertyTypes()
        {
            propDescs[ID_Name]=new clsPropertyDesc(ID_Name, false, "");
            this.propDescs[ID_Name].bRuntimeReadOnly=true;
            this.propDescs[ID_Name].nAttributes=1;
            propDescs[ID_Filename]=new clsPropFileDesc(ID_Filename, false, "");
            propDescs[ID_Left]=new clsPropertyDesc(ID_Left, true, 0);
            propDescs[ID_Top]=new clsPropertyDesc(ID_Top, true, 0);
            propDescs[ID_Width]=new clsPropertyDesc(ID_Width, true, 100);
            propDescs[ID_Height]=new clsPropertyDesc(ID_Height, true, 100);
            propDescs[ID_Enabled]=new clsPropBoolDesc(ID_Enabled, true, true);
            propDescs[ID_Visible]=new clsPropBoolDesc(ID_Visible, true, true);
            propDescs[ID_TabOrder]=new clsPropertyDesc(ID_TabOrder, true, 0);
            propDescs[ID_AlignMode]=new clsPropertyDesc(ID_AlignMode, false, 0);
            propDescs[ID_BGColor]=new clsEPcolorDesc(ID_BGColor, false, -1);
            propDescs[ID_Loop]=new clsPropBoolDesc(ID_Loop, false, true);
            propDescs[ID_ScaleMode]=new clsPropertyDesc(ID_ScaleMode, false, 0);
            propDescs[ID_PlayPercent]=new clsPropertyDesc(ID_PlayPercent, false, 0);
            propDescs[ID_ReadyState]=new clsPropertyDesc(ID_ReadyState, false, 0);
            propDescs[ID_CurFrame]=new clsPropertyDesc(ID_CurFrame, false, 0);
            propDescs[ID_DataBind] = new PropDataBindDesc(ID_DataBind, false, null);
            propDescs[ID_ZOrder]=new clsPropertyDesc(ID_ZOrder,false,0);
            clsProperty.AssignOwner(this);
        }
        #region IProperties impl.
        /// <summary>
        /// In run mode the flag can only be cleared, never set; in design mode any value is stored.
        /// </summary>
        bool IProperties.Changed
        {
            get
            {
                return bDirty;
            }
            set
            {
                if (clsAppGlobals.RunMode)
                {
                    if (false == value)
                    {
                        bDirty = false;
                    }
                }
                else
                {
                    bDirty=value;
                }
            }
        }
        int IProperties.Count
        {
            get
            {
                return PropertyCount;
            }
        }
        /// <summary>
        /// The index is checked against the name array, then the localized text at that index is
        /// returned; out of range gives an empty string.
        /// </summary>
        string IProperties.GetPropertyName(int index)
        {
            if (index >= 0 && index < PROPNames.Length)
            {
                return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
            }
            return "";
        }
        string IProperties.GetPropertyDesc(int index)
        {
            if (index >= 0 && index < PROPDescs.Length)
            {
                return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
            }
            return "";
        }
		clsPropertyDesc IProperties.GetDescObject(int index)
		{
			if (null != propDescs && index>=0 && index<propDescs.Length)
			{
				return propDescs[index];
			}
			return null;
		}
        /// <summary>
        /// Before returning a descriptor, refreshes it from the control's live state. Name,
        /// position, size, Enabled and TabIndex are always refreshed; ready state, play percent and
        /// current frame only in run mode. The other descriptors return their last stored value,
        /// and an out-of-range index gives null.
        /// </summary>
        clsPropertyDesc IProperties.this[int index]
        {
            get
            {
                clsPropertyDesc c = null;
                if (0 <= index && index < propDescs.Length)
                {
                    c = propDescs[index];
                    // While closing, no live value is read, so the Flash control is not touched.
                    if (bClosing)
                    {
                        return c;
                    }
                    switch (index)
                    {
                        case ID_Name:
                            c.objProperty.setProperty(sName);
                            break;
                        case ID_Left:
                            c.objProperty.setProperty(this.Location.X);
                            break;
                        case ID_Top:
                            c.objProperty.setProperty(this.Location.Y);
                            break;
                        case ID_ReadyState:
                            if (clsAppGlobals.RunMode)
                            {
                                c.objProperty.setProperty(nReady);
                            }
                            break;
                        case ID_PlayPercent:
                            if (clsAppGlobals.RunMode)
                            {
                                c.objProperty.setProperty(nProgress);
                            }
                            break;
                        case ID_Width:
                            c.objProperty.setProperty(this.Size.Width);
                            break;
                        case ID_Height:
                            c.objProperty.setProperty(this.Size.Height);
                            break;
                        case ID_CurFrame:
                            if (clsAppGlobals.RunMode)
                            {
                                c.objProperty.setProperty(axShockwaveFlash1.CurrentFrame());
                            }
                            break;
                        case ID_Enabled:
                            c.objProperty.setProperty(this.Enabled);
                            break;
                        case ID_TabOrder:
                            c.objProperty.setProperty(this.TabIndex);
                            break;
                    }
                }
                return c;
            }
        }
        /// <summary>
        /// Applies the value already stored in the descriptor; rawData is not read and bReload is
        /// not changed. A null stored value means nothing is applied and the control is not marked
        /// dirty. Errors are reported through NotifyException.
        /// </summary>
        void IProperties.OnPropertyChange(int index, object rawData, ref bool bReload)
        {
            if (bClosing) return;
            try
            {
                if (index>=0 && index<PropertyCount)
				{
					Object o=propDescs[index].objProperty.getCoreValue();
					if (null!=o)
					{
						switch(index)
						{
							case ID_Name:
								sName=o.ToString();
								break;
							case ID_Left:
								this.Left=clsProperty.ToInt(o);
								break;
							case ID_Top:
								this.Top=clsProperty.ToInt(o);
								break;
							// Values of zero or less are ignored. When a value is accepted the
							// Flash child is resized too, so it keeps filling the control; for
							// example 0 leaves the width unchanged.
							case ID_Width:
							{
								int n=clsProperty.ToInt(o);
								if (n>0)
								{
									this.Width=n;
                                    this.axShockwaveFlash1.Width=n;
								}
							}
								break;
							case ID_Height:
							{
								int n=clsProperty.ToInt(o);
								if (n>0)
								{
									this.Height=n;
                                    this.axShockwaveFlash1.Height=n;
								}
							}
								break;
							// Applied only in run mode, because in design mode this control is
							// hidden and the designer is shown in its place.
							case ID_Visible:
							if (clsAppGlobals.RunMode)
							{
								this.Visible=clsProperty.ToBool(o);
                            }
								break;
							case ID_Enabled:
								this.Enabled=clsProperty.ToBool(o);
								break;
							case ID_TabOrder:
								this.TabIndex=clsProperty.ToInt(o);
								break;
							// In design mode the file is only stored. In run mode an empty name is
							// ignored; otherwise the movie is loaded, Playing is cleared, Loop
							// decides whether the timer watches for the end, and playback starts.
							// Player errors are ignored.
							case ID_Filename:
                                // load flash filename
                                if (clsAppGlobals.RunMode)
                                {
                                    String s = o.ToString();
                                    if (s.Length > 0)
                                    {
                                        bPlayed = false;
                                        try
                                        {
                                            s = clsPropFile.GetFilePath(s);
                                            axShockwaveFlash1.LoadMovie(0, s);
                                            axShockwaveFlash1.Playing = false;
                                            if (clsAppGlobals.RunMode)
                                            {
                                                if (clsProperty.ToBool(propDescs[ID_Loop].objProperty.getCoreValue()))
                                                {
                                                    axShockwaveFlash1.Loop = true;
                                                    timer1.Enabled = false;
                                                }
                                                else
                                                {
                                                    axShockwaveFlash1.Loop = false;
                                                    timer1.Enabled = true;
                                                }
                                                axShockwaveFlash1.Play();
                                            }
                                            else
                                            {
                                                axShockwaveFlash1.StopPlay();
                                                timer1.Enabled = false;
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                break;
							case ID_AlignMode:
								axShockwaveFlash1.AlignMode=clsProperty.ToInt(o);
								break;
							case ID_BGColor:
								this.axShockwaveFlash1.BackgroundColor=clsProperty.ToColor(o).ToArgb();
								break;
							case ID_Loop:
								this.axShockwaveFlash1.Loop=clsProperty.ToBool(o);
								break;
							case ID_ScaleMode:
								this.axShockwaveFlash1.ScaleMode=clsProperty.ToInt(o);
								break;
                            // Registers onRowIndexChange on the binding. When the binding has a
                            // data source and a field name, that field is marked as holding a
                            // file.
                            case ID_DataBind:
                            {
                                DataBind d = (DataBind)propDescs[ID_DataBind].objProperty.getCoreValue();
                                if (null != d)
                                {
									d.SetOnRowChange(onRowIndexChange);
                                    DataSet t = d.DataSource;
                                    if (null != t)
                                    {
                                        String fn = d.BoundField;
                                        if (fn.Length > 0)
                                        {
                                            d.SetFieldAsFile(fn);
                                        }
                                    }
                                }
                            }
                                break;
                            // Copies the stored value into ZOrder. Once the control is loaded, the
                            // hosting EPForm re-sorts its controls, unless the form is missing or
                            // disposed.
                            case ID_ZOrder:
                                this.ZOrder = clsProperty.ToInt(propDescs[ID_ZOrder].objProperty.getCoreValue());
                                if (bLoaded)
                                {
                                    EPForm e = FindForm() as EPForm;
                                    if (null != e && !e.IsDisposed)
                                    {
                                        e.SetZOrders();
                                    }
                                }
                                break;
						}

						// The dirty flag reflects design-time edits only.
						if (!clsAppGlobals.RunMode)
						{
							bDirty=true;
						}
					}
				}
            }
            catch (Exception ex)
            {
                clsAppGlobals.NotifyException(this, ex);
            }
        }
        /// <summary>
        /// A null value is ignored. OnPropertyChange runs only when the descriptor accepted the
        /// value, which its setProperty reports by returning true; the key selects a sub-value.
        /// </summary>
        void IProperties.setProperty(int index, object key, object oValue)
        {
            if (null == oValue) return;
			if (index >= 0 && index < propDescs.Length && 
				propDescs[index].objProperty.setProperty(key, oValue))
			{
				bool b = false;
				((IProperties)this).OnPropertyChange(index, oValue, ref b);
			}
		}
        /// <summary>
        /// Goes through the indexer, so live values such as position or current frame are refreshed
        /// before they are read.
        /// </summary>
        object IProperties.getProperty(int index, object key)
        {
            clsPropertyDesc d = ((IProperties)this)[index];
            if (null != d && null != d.objProperty)
            {
                return d.objProperty.getCoreValue(key);
            }
            return null;
        }

        #endregion
        #endregion

        #region serialize
        /// <summary>
        /// Writes fixed key names that the deserializing constructor reads back. Position, size and
        /// TabIndex come from the control itself, and the other values from the descriptors. The
        /// background colour and file name are stored as whole property objects.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("VER", VERSION);
            info.AddValue("ID", nID);
            // A null name is replaced by an empty string, so "Name" always holds a string.
            if (null == sName)
            {
                sName = "";
            }
            info.AddValue("Name", sName);        // Name - alphanumeric
            info.AddValue("Left", this.Left);
            info.AddValue("Top", this.Top);
            info.AddValue("Width", this.Width);
            info.AddValue("Height", this.Height);
            info.AddValue("Visible", clsProperty.ToBool(propDescs[ID_Visible].objProperty.getCoreValue()));
            info.AddValue("enable", clsProperty.ToBool(propDescs[ID_Enabled].objProperty.getCoreValue()));
            info.AddValue("tabOrder", this.TabIndex);
            info.AddValue("align", clsProperty.ToInt(propDescs[ID_AlignMode].objProperty.getCoreValue()));
            info.AddValue("bgcolor", propDescs[ID_BGColor].objProperty, typeof(clsEPcolor));
            info.AddValue("loop", clsProperty.ToBool(propDescs[ID_Loop].objProperty.getCoreValue()));
            info.AddValue("scalemode", clsProperty.ToInt(propDescs[ID_ScaleMode].objProperty.getCoreValue()));
            info.AddValue("f", propDescs[ID_Filename].objProperty, typeof(clsPropFile));
            DataBind d = PropDataBind.ToDataBind(propDescs[ID_DataBind].objProperty.getCoreValue());
            info.AddValue("db", d, typeof(DataBind));
            info.AddValue("zorder", clsProperty.ToInt(propDescs[ID_ZOrder].objProperty.getCoreValue()));

        }
        /// <summary>
        /// Init runs first so the descriptors exist to receive values. A missing key throws, which
        /// is reported, and the fields read so far are kept. The stored values are not applied
        /// here; OnDeserialize does that later.
        /// </summary>
        protected clsEPFlash(SerializationInfo info, StreamingContext context)
        {
            Init();
            try
            {
                short ver = info.GetInt16("VER");
                if (ver == VERSION)
                {
                    nID = info.GetInt32("ID");
                    sName = info.GetString("Name");
                    this.Left = info.GetInt32("Left");
                    this.Top = info.GetInt32("Top");
                    this.Width = info.GetInt32("Width");
                    this.Height = info.GetInt32("Height");
                    propDescs[ID_Visible].objProperty.setProperty(info.GetBoolean("Visible"));
                    propDescs[ID_Enabled].objProperty.setProperty(info.GetBoolean("enable"));
                    this.TabIndex = info.GetInt32("tabOrder");
                    propDescs[ID_AlignMode].objProperty.setProperty(info.GetInt32("align"));
                    // The colour and file property objects are replaced whole rather than set, so
                    // AssignOwner runs again at the end to give the new objects their owner.
                    propDescs[ID_BGColor].objProperty = (clsEPcolor)info.GetValue("bgcolor", typeof(clsEPcolor));
                    propDescs[ID_Loop].objProperty.setProperty(info.GetBoolean("loop"));
                    propDescs[ID_ScaleMode].objProperty.setProperty(info.GetInt32("scalemode"));
                    propDescs[ID_Filename].objProperty = (clsPropFile)info.GetValue("f", typeof(clsPropFile));
                    propDescs[ID_DataBind].objProperty.setProperty(info.GetValue("db", typeof(DataBind)));
                    propDescs[ID_ZOrder].objProperty.setProperty(info.GetInt32("zorder"));
                }
            }
            catch (Exception ex)
            {
                clsAppGlobals.NotifyException(this, ex);
            }
            clsProperty.AssignOwner(this);
        }
        #endregion

        #region UIResources
        /// <summary>
        /// Builds seven UI text tables, each with its count, CatID, TYPENAME, a different number
        /// and a label. Each table's defaults come from the static name arrays and method
        /// definitions.
        /// </summary>
        private static void InitUIRes()
        {
            // ============= type names ============
            objUIType = new clsUIMessages((ushort)2, CatID, TYPENAME, 0, TYPENAME);
            objUIType.SetDefault(0, TYPENAME);
            objUIType.SetDefault(1, sDesc);
            // ============= properties ============
            objUIProperty =
                new clsUIMessages(
                    (ushort)PropertyCount, CatID, TYPENAME, 100, "Properties");
            objUIPropertyDesc =
                new clsUIMessages(
                    (ushort)PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
            for (ushort i = 0; i < PropertyCount; i++)
            {
                objUIProperty.SetDefault(i, PROPNames[i]);
                objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
            }

            //================ events
            objUIEvent=new clsUIMessages((ushort)eventCount, CatID, TYPENAME,
                600, "Events");
            objUIEventDesc=new clsUIMessages((ushort)eventCount, CatID, TYPENAME,
                 800, "Event descriptions");
            for (ushort i=0; i<eventCount; i++)
            {
                objUIEvent.SetDefault(i, EventNames[i]);
                objUIEventDesc.SetDefault(i, EventDescs[i]);
            }
            //================ methods
            objUIMethod =
                new clsUIMessages(
                    (ushort)MethodCount, CatID, TYPENAME, 1000, "Method");
            objUIMethodDesc =
                new clsUIMessages(
                    (ushort)MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
            for (ushort i = 0; i < MethodCount; i++)
            {
                objUIMethod.SetDefault(i, objMethods[i].MethodName);
                objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
            }
        }
        /// <summary>
        /// Returns a new array on each call, holding the same seven shared tables in a fixed order:
        /// type, property names, property descriptions, events, event descriptions, methods and
        /// method descriptions.
        /// </summary>
        public IUIText[] GetUITexts()
        {
            IUIText[] objUITexts = new IUIText[7];
            // type
            objUITexts[0] = objUIType;
            // properties
            objUITexts[1] = objUIProperty;
            objUITexts[2] = objUIPropertyDesc;
            // event
            objUITexts[3] = objUIEvent;
            objUITexts[4] = objUIEventDesc;
            // methods
            objUITexts[5] = objUIMethod;
            objUITexts[6] = objUIMethodDesc;
            return objUITexts;
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(clsEPFlash));
            this.axShockwaveFlash1 = new AxShockwaveFlashObjects.AxShockwaveFlash();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.axShockwaveFlash1)).BeginInit();
            this.SuspendLayout();
            // 
            // axShockwaveFlash1
            // 
            this.axShockwaveFlash1.Enabled = true;
            this.axShockwaveFlash1.Location = new System.Drawing.Point(0, 0);
            this.axShockwaveFlash1.Name = "axShockwaveFlash1";
            this.axShockwaveFlash1.Size = new System.Drawing.Size(600, 600);
            this.axShockwaveFlash1.TabIndex = 0;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // clsEPFlash
            // 
            this.Controls.Add(this.axShockwaveFlash1);
            this.Name = "clsEPFlash";
            ((System.ComponentModel.ISupportInitialize)(this.axShockwaveFlash1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region IEPDesign partner
        /// <summary>
        /// The current designer window, or null when it has not been created or has been closed.
        /// </summary>
        public Control desiner
        {
            get
            {
                return designer;
            }
        }
		/// <summary>
		/// The designer is placed at this control's location and size; after OnChangeContainer it
		/// shares the same parent, so the coordinates match.
		/// </summary>
		public void OnMoveSize()
		{
			if (null!=this.designer)
			{
				this.designer.SetBounds(Location.X, Location.Y, Size.Width, Size.Height);
			}
		}
		/// <summary>
		/// After this control is moved to another container in design mode, the new ancestors' Move
		/// events are hooked. The designer is then moved into the same parent and realigned.
		/// Nothing happens when there is no designer.
		/// </summary>
		public void OnChangeContainer()
		{
			if (null!=this.designer)
			{
				//add move event
				Control p=this.Parent;
				while(null!=p)
				{
					p.Move+=new System.EventHandler(ctrl_Move);
					p=p.Parent;
				}

				this.designer.Parent=this.Parent;
				OnMoveSize();
			}
		}
        /// <summary>
        /// Only a designer that exists and is not disposed is shown or hidden.
        /// </summary>
        public void OnHostVisibleChange(bool bVisible)
        {
            if (null != designer && !designer.IsDisposed)
            {
                this.designer.Visible = bVisible;
            }
        }
		#endregion

        #region IControlAttributes implementation
        /// <summary>
        /// Backing field for ZOrder. OnPropertyChange copies the descriptor value into it, and
        /// serialization saves the descriptor, not this field.
        /// </summary>
        int zorder = 0;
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
        
        /// <summary>
        /// Returns a fixed comma-separated list of the files that must ship with a project using
        /// this control.
        /// </summary>
        public string DistributionFiles()
        {
            return "AxInterop.ShockwaveFlashObjects.dll,Interop.ShockwaveFlashObjects.dll,system32\\Macromed\\Flash\\Flash.ocx|R{1171A62F-05D2-11D1-83FC-00A0C9089C5A},stdole.dll";
        }
    }
}
