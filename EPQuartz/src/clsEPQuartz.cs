/*
 * Turns a clsQz media player into a performer that the designer and runtime can drive. The static
 * constructor builds shared tables, once for all instances: 13 properties, 11 methods, 2 events
 * and their localizable texts. Each instance keeps its own property descriptors. An edit goes
 * through setProperty into OnPropertyChange, which reads the stored value and copies it into the
 * player's playback fields or opens the file. Deserialization restores selected property objects
 * over the defaults that Init builds. OnDeserialize then finds or creates the owner form, replays
 * the property changes, applies the run mode, and applies FileName last. DO runs script actions by
 * dispatching on their method ID.
 */
namespace EPQuartz {
  using CyvoLix;
  using QuartzTypeLib;
  using System;
  using System.Data;
  using System.Diagnostics;
  using System.Drawing;
  using System.IO;
  using System.Runtime.Serialization;
  using System.Windows.Forms;

  [Serializable]
  public class clsEPQuartz : clsQz, IPerformer, Iepid, IProperties, ISerializable, IUIResource
  {
    /// <summary>
    /// Compared with the "VER" entry when deserializing, and the stored fields are read only when
    /// the two match.
    /// </summary>
    private const short VERSION = 1;
    /// <summary>
    /// Category number passed to all seven clsUIMessages tables this class creates.
    /// </summary>
    private const ushort CatID = 0x11;
    /// <summary>
    /// Property IDs. Each one is also the slot in propDescs and the index into PROPNames, PROPDescs
    /// and the property text tables, so the order here must match those arrays.
    /// </summary>
    private const int ID_Name = 0;
    private const int ID_Filename = 1;
    private const int ID_VideoWin = 2;
    private const int ID_Allign = 3;
    private const int ID_ManualPos = 4;
    private const int ID_UseManPos = 5;
    private const int ID_ManualSize = 6;
    private const int ID_UseManSize = 7;
    private const int ID_Duration = 8;
    private const int ID_CurPos = 9;
    private const int ID_AutoPlay = 10;
    private const int ID_Loop = 11;
    private const int ID_DataBind = 12;
    /// <summary>
    /// Sizes propDescs and both property text tables, and it is the upper bound of the replay loop
    /// in OnDeserialize.
    /// </summary>
    private const int PropertyCount = 13;
    /// <summary>
    /// Method IDs. Each one is also the index into objMethods and the method text tables, and DO
    /// switches on the value stored in clsAction.nMethodID.
    /// </summary>
    private const int IDM_SetProp = 0;
    private const int IDM_Open = 1;
    private const int IDM_Play = 2;
    private const int IDM_Stop = 3;
    private const int IDM_Next = 4;
    private const int IDM_Back = 5;
    private const int IDM_Pause = 6;
    private const int IDM_Begin = 7;
    private const int IDM_End = 8;
    private const int IDM_AssignActs = 9;
    private const int IDM_Refresh = 10;
    private const int MethodCount = 11;
    /// <summary>
    /// These two IDs must stay one apart (0xc9 is 201) and in the same order as EventNames. Any
    /// other ID maps outside 0..1, and the lookups then return null or "".
    /// </summary>
    private const int IDE_Finish = 200;
    private const int IDE_Error = 0xc9;
    /// <summary>
    /// Default icon loaded from the FRMRes resources, and returned by ImageIcon whenever no
    /// instance image has been set.
    /// </summary>
    private static System.Drawing.Image DefImg;
    /// <summary>
    /// Static, so a value set through the Iepid setters is shared by every instance.
    /// </summary>
    private static string TYPENAME;
    private static string sDesc;
    /// <summary>
    /// ID of the parent performer, which OnDeserialize uses to look up the owning form.
    /// </summary>
    private int nParentID = 0;
    /// <summary>
    /// Dirty flag, which the Changed setter updates only outside run mode.
    /// </summary>
    private bool bChanged = false;
    /// <summary>
    /// -1 means no field, and saveToDatabase writes only when this is 0 or more.
    /// </summary>
    private int nDataFieldIndex = -1;
    private CyvoLix.IEPUIDesigner grpOwner = null;
    /// <summary>
    /// Sized from eventCount, which the static constructor sets to 2 before any instance exists.
    /// Init then puts eFinish in slot 0 and eError in slot 1.
    /// </summary>
    private CyvoLix.IEvent[] EPevents = new CyvoLix.IEvent[eventCount];
    /// <summary>
    /// Static text tables, one per kind of UI string, each seeded with default texts by the static
    /// constructor. GetUITexts hands all seven out, and the getters fetch localized text from them
    /// by index.
    /// </summary>
    private static CyvoLix.clsUIMessages objUIType;
    private static CyvoLix.clsUIMessages objUIProperty;
    private static CyvoLix.clsUIMessages objUIPropertyDesc;
    private static CyvoLix.clsUIMessages objUIEvent;
    private static CyvoLix.clsUIMessages objUIEventDesc;
    private static CyvoLix.clsUIMessages objUIMethod;
    private static CyvoLix.clsUIMessages objUIMethodDesc;
    /// <summary>
    /// True when OnDeserialize had to create its own form, so OnClosing knows to close and drop it.
    /// </summary>
    private bool bNoOwner = false;
    private System.Drawing.Image instImg = null;
    /// <summary>
    /// Instance ID, saved as "ID" and exposed through Iepid.ID.
    /// </summary>
    private int nID = 0;
    /// <summary>
    /// Holds one descriptor per property ID, and each slot
    /// index equals its ID_ constant.
    /// </summary>
    private CyvoLix.clsPropertyDesc[] propDescs = new CyvoLix.clsPropertyDesc[PropertyCount];
    /// <summary>
    /// EventIDtoIndex subtracts IDE_Finish, which gives
    /// Finish 0 and Error 1, the same order Init uses for EPevents.
    /// </summary>
    private CyvoLix.clsEPEvent eFinish = new CyvoLix.clsEPEvent(IDE_Finish);
    private CyvoLix.clsEPEvent eError = new CyvoLix.clsEPEvent(IDE_Error);
    private static string[] PROPNames;
    private static string[] PROPDescs;
    /// <summary>
    /// Shared by every instance. getMethod points owner and each parameter's owner at the calling
    /// instance every time, so a returned clsMethod belongs to the latest caller.
    /// </summary>
    private static clsMethod[] objMethods;
    private static short eventCount;
    private static string[] EventNames;
    private static string[] EventDescs;
	
    /// <summary>
    /// Fills the name and description arrays before the text tables, because the loops at the end
    /// copy those arrays in as defaults. objMethods must likewise be complete before the method
    /// loop reads MethodName.
    /// </summary>
    static clsEPQuartz()
    {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRes));
      DefImg = (System.Drawing.Image) resources.GetObject("picMCI.Image");
      PROPNames = new string[] { "Name", "FileName", "VideoWindow", "Alignment", "ManualPosition", "UseManualPosition", "ManualSize", "UseManualSize", "Duration", "CurrentPos", "AutoPlay", "Loop", "DataBind" };
      PROPDescs = new string[] { "The name", "The media file to play", "The performer the video is shown in", "Where the video is placed in its window", "Position of the video when UseManualPosition is true", "Place the video at ManualPosition", "Size of the video when UseManualSize is true", "Show the video at ManualSize", "Length of the media in seconds", "Current position in seconds", "Play the file as soon as it is opened", "Play repeatedly", "Link the FileName to a database field." };
      eventCount = 2;
      EventNames = new string[] { "Finish", "Error" };
      EventDescs = new string[] { "Finished playing.", "An error occurred; its parameter is the error message." };
      objMethods = new clsMethod[MethodCount];
      // Parameter 0 picks a property of this performer only, and parameter 1 is a generic value.
      // DO reads the value with the chosen property's AdditionalID as key.
      objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
      objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");
      clsPropPerformerPropDesc pp = new clsPropPerformerPropDesc();
      pp.bRestrictToOwner = true;
      pp.nAttributes = 2;
      pp.bAllowInPlaceEdit = false;
      objMethods[IDM_SetProp].setParameterType(0, pp);
      objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
      objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());
      objMethods[IDM_Open] = new clsMethod("Open", "Open a media file.", IDM_Open, 1);
      objMethods[IDM_Open].setParamDesc(0, "FileName", "The media file to open.");
      objMethods[IDM_Open].setParameterType(0, new clsPropFileDesc(0, false, ""));
      objMethods[IDM_Play] = new clsMethod("Play", "Start playing.", IDM_Play, 0);
      objMethods[IDM_Stop] = new clsMethod("Stop", "Stop playing and go back to the beginning.", IDM_Stop, 0);
      objMethods[IDM_Next] = new clsMethod("Next", "Move forward a tenth of the length.", IDM_Next, 0);
      objMethods[IDM_Back] = new clsMethod("Back", "Move back a tenth of the length.", IDM_Back, 0);
      objMethods[IDM_Pause] = new clsMethod("Pause", "Pause playing.", IDM_Pause, 0);
      objMethods[IDM_Begin] = new clsMethod("Begin", "Go to the beginning.", IDM_Begin, 0);
      objMethods[IDM_End] = new clsMethod("End", "Go to the end.", IDM_End, 0);
      objMethods[IDM_AssignActs] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
      objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
      // The Event parameter starts out pointing at Finish, owned by a new clsPerformer. getMethod
      // later calls SetOwner on parameter types with the real instance.
      clsEventID id = new clsEventID();
      id.EventID = IDE_Finish;
      id.EventOwner = new clsPerformer();
      clsPropEventDesc peid = new clsPropEventDesc(0, false, id);
      peid.bWritableEvent = false;
      objMethods[IDM_AssignActs].setParameterType(0, peid);
      objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
      objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(1, false, null));
      objMethods[IDM_Refresh] = new clsMethod("Refresh", "Refresh file name from database.", IDM_Refresh, 0);
      // Two entries: 0 is the type name read by StaticTypeName, and 1 is the description read by
      // StaticDescription.
      objUIType = new clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);
      objUIType.SetDefault(0, TYPENAME);
      objUIType.SetDefault(1, sDesc);
      objUIProperty = new clsUIMessages(PropertyCount, CatID, TYPENAME, 100, "Properties");
      objUIPropertyDesc = new clsUIMessages(PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
      // i is both the property ID and the text index, so text i describes propDescs[i].
      for (int i = 0; i < PropertyCount; i++)
      {
        objUIProperty.SetDefault(i, PROPNames[i]);
        objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
      }
      objUIEvent = new clsUIMessages(eventCount, CatID, TYPENAME, 600, "Events");
      objUIEventDesc = new clsUIMessages(eventCount, CatID, TYPENAME, 800, "Event descriptions");
      for (int i = 0; i < eventCount; i++)
      {
        objUIEvent.SetDefault(i, EventNames[i]);
        objUIEventDesc.SetDefault(i, EventDescs[i]);
      }
      objUIMethod = new clsUIMessages(MethodCount, CatID, TYPENAME, 1000, "Method");
      objUIMethodDesc = new clsUIMessages(MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
      for (int i = 0; i < MethodCount; i++)
      {
        objUIMethod.SetDefault(i, objMethods[i].MethodName);
        objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
      }
    }

    public clsEPQuartz()
    {
      this.Init();
    }

    /// <summary>
    /// Builds a fresh descriptor with its default value for every property ID, then assigns
    /// ownership, then wires the two events. The deserializing constructor calls this first and
    /// replaces some objProperty entries afterwards.
    /// </summary>
    private void Init()
    {
      this.propDescs[ID_Name] = new CyvoLix.clsPropertyDesc(ID_Name, false, "");
      // The name can't be edited in run mode.
      this.propDescs[ID_Name].bRuntimeReadOnly = true;
      this.propDescs[ID_Name].nAttributes = 1;
      this.propDescs[ID_Filename] = new CyvoLix.clsPropFileDesc(ID_Filename, false, "");
      CyvoLix.clsPropPerformerDesc desc1 = new CyvoLix.clsPropPerformerDesc(ID_VideoWin, false, "");
      // Only performers whose type is a Control can be picked, matching the Control cast
      // OnPropertyChange makes when it calls SetOwner.
      desc1.tpPerformer = typeof(System.Windows.Forms.Control);
      this.propDescs[ID_VideoWin] = desc1;
      this.propDescs[ID_Allign] = new CyvoLix.clsPropTextAlignDesc(ID_Allign, false, System.Drawing.ContentAlignment.MiddleCenter);
      this.propDescs[ID_ManualPos] = new CyvoLix.clsPropPointDesc(ID_ManualPos, false, null);
      this.propDescs[ID_UseManPos] = new CyvoLix.clsPropBoolDesc(ID_UseManPos, false, false);
      this.propDescs[ID_ManualSize] = new CyvoLix.clsPropSizeDesc(ID_ManualSize, false, new System.Drawing.Size(100, 100));
      this.propDescs[ID_UseManSize] = new CyvoLix.clsPropBoolDesc(ID_UseManSize, false, false);
      // Duration and CurPos default to 0.0 seconds. The indexer overwrites both on every read.
      this.propDescs[ID_Duration] = new CyvoLix.clsPropertyDesc(ID_Duration, false, 0.0);
      this.propDescs[ID_Duration].bRuntimeReadOnly = true;
      this.propDescs[ID_Duration].bReadOnly = true;
      this.propDescs[ID_CurPos] = new CyvoLix.clsPropertyDesc(ID_CurPos, false, 0.0);
      this.propDescs[ID_AutoPlay] = new CyvoLix.clsPropBoolDesc(ID_AutoPlay, false, false);
      this.propDescs[ID_Loop] = new CyvoLix.clsPropBoolDesc(ID_Loop, false, false);
      this.propDescs[ID_DataBind] = new CyvoLix.PropDataBindDesc(ID_DataBind, false, null);
      // Runs after every slot is filled. The deserializing constructor calls it again after
      // replacing property objects.
      CyvoLix.clsProperty.AssignOwner(this);
      this.EPevents[0] = this.eFinish;
      this.EPevents[1] = this.eError;
      // Hooks the base player's OnError and OnFinish events to the handlers of the matching event
      // objects in EPevents.
      this.OnError += new EventHandler(this.eError.epHandler);
      this.OnFinish += new EventHandler(this.eFinish.epHandler);
    }

    /// <summary>
    /// Writes the version, ID and name, then property objects for file, video window, alignment,
    /// position and size, and plain bools for the four flags, plus the DataBind. Duration and
    /// CurPos are not saved, since the indexer reads them live. Any failure is rethrown as a new
    /// Exception whose message carries the original message and stack trace.
    /// </summary>
    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      try
      {
        info.AddValue("VER", (short)1);
        info.AddValue("ID", this.nID);
        // A null name is stored as "", so the reader's GetString always finds a string.
        string str = this.propDescs[ID_Name].objProperty.getCoreValue() as string;
        if (str == null)
        {
          str = "";
        }
        info.AddValue("Name", str);
        info.AddValue("f", this.propDescs[ID_Filename].objProperty, typeof(CyvoLix.clsPropFile));
        info.AddValue("vw", this.propDescs[ID_VideoWin].objProperty, typeof(CyvoLix.clsPropPerformer));
        info.AddValue("va", this.propDescs[ID_Allign].objProperty, typeof(CyvoLix.clsPropTextAlign));
        info.AddValue("vp", this.propDescs[ID_ManualPos].objProperty, typeof(CyvoLix.clsPropPoint));
        // Flags are saved as bools via ToBool, and the reader restores them with setProperty on
        // the default objects Init created.
        info.AddValue("mp", CyvoLix.clsProperty.ToBool(this.propDescs[ID_UseManPos].objProperty.getCoreValue()));
        info.AddValue("vs", this.propDescs[ID_ManualSize].objProperty, typeof(CyvoLix.clsPropSize));
        info.AddValue("ms", CyvoLix.clsProperty.ToBool(this.propDescs[ID_UseManSize].objProperty.getCoreValue()));
        info.AddValue("ap", CyvoLix.clsProperty.ToBool(this.propDescs[ID_AutoPlay].objProperty.getCoreValue()));
        info.AddValue("lp", CyvoLix.clsProperty.ToBool(this.propDescs[ID_Loop].objProperty.getCoreValue()));
        info.AddValue("db", CyvoLix.PropDataBind.ToDataBind(this.propDescs[ID_DataBind].objProperty.getCoreValue()), typeof(CyvoLix.DataBind));
      }
      catch (Exception ex)
      {
        throw new Exception(ex.Message + "\r\n" + ex.StackTrace);
      }
    }

    /// <summary>
    /// Init runs first so every slot holds a default. When VER differs, nothing else is read and
    /// all defaults remain. A failure is reported, not thrown, so slots replaced before the error
    /// keep their loaded values. AssignOwner runs last because several objProperty instances were
    /// just replaced.
    /// </summary>
    protected clsEPQuartz(SerializationInfo info, StreamingContext context)
    {
      this.Init();
      try
      {
        if (info.GetInt16("VER") == VERSION)
        {
          this.nID = info.GetInt32("ID");
          ((Iepid) this).InstanceName = info.GetString("Name");
          this.propDescs[ID_Filename].objProperty = (CyvoLix.clsPropFile) info.GetValue("f", typeof(CyvoLix.clsPropFile));
          this.propDescs[ID_VideoWin].objProperty = (CyvoLix.clsPropPerformer) info.GetValue("vw", typeof(CyvoLix.clsPropPerformer));
          this.propDescs[ID_Allign].objProperty = (CyvoLix.clsPropTextAlign) info.GetValue("va", typeof(CyvoLix.clsPropTextAlign));
          this.propDescs[ID_ManualPos].objProperty = (CyvoLix.clsPropPoint) info.GetValue("vp", typeof(CyvoLix.clsPropPoint));
          this.propDescs[ID_UseManPos].objProperty.setProperty(info.GetBoolean("mp"));
          this.propDescs[ID_ManualSize].objProperty = (CyvoLix.clsPropSize) info.GetValue("vs", typeof(CyvoLix.clsPropSize));
          this.propDescs[ID_UseManSize].objProperty.setProperty(info.GetBoolean("ms"));
          this.propDescs[ID_AutoPlay].objProperty.setProperty(info.GetBoolean("ap"));
          this.propDescs[ID_Loop].objProperty.setProperty(info.GetBoolean("lp"));
          this.propDescs[ID_DataBind].objProperty.setProperty(info.GetValue("db", typeof(CyvoLix.DataBind)));
        }
      }
      catch (Exception ex)
      {
        clsAppGlobals.NotifyException(this, ex);
      }
      CyvoLix.clsProperty.AssignOwner(this);
    }

    #region IPerformer Members

    short CyvoLix.IPerformer.Version
    {
      get { return VERSION; }
    }

    int CyvoLix.IPerformer.ParentID
    {
      get { return this.nParentID; }
      set { this.nParentID = value; }
    }

    IEPUIDesigner CyvoLix.IPerformer.GroupOwner
    {
      get { return (this.grpOwner); }
      set { this.grpOwner = value; }
    }

    /// <summary>
    /// Re-runs the DataBind change handling, which re-registers the row-change callback and marks
    /// the bound field as a file. rawData is null because OnPropertyChange reads the stored value
    /// instead.
    /// </summary>
    void CyvoLix.IPerformer.OnRebindData()
    {
      bool bReload = false;
      ((IProperties) this).OnPropertyChange(ID_DataBind, null, ref bReload);
    }

    /// <summary>
    /// Re-applies FileName, which reopens the file in run mode.
    /// </summary>
    void CyvoLix.IPerformer.OnLanguageChange()
    {
      bool bReload = false;
      ((IProperties) this).OnPropertyChange(ID_Filename, null, ref bReload);
    }

    /// <summary>
    /// InstanceName reads this same Name property, so this writes the current name back through
    /// setProperty instead of setTypeAndValue.
    /// </summary>
    void CyvoLix.IPerformer.setDefault()
    {
      string instName = ((Iepid) this).InstanceName;
      this.propDescs[ID_Name].objProperty.setProperty(instName);
    }

    /// <summary>
    /// Always stops playback first. In run mode the AutoPlay property decides bAutorun, and in
    /// design mode autorun is off.
    /// </summary>
    void CyvoLix.IPerformer.OnModeChange(bool bRun)
    {
      this.Stop();
      if (bRun)
      {
        this.bAutorun = CyvoLix.clsProperty.ToBool(this.propDescs[ID_AutoPlay].objProperty.getCoreValue());
      }
      else
      {
        this.bAutorun = false;
      }
    }

    void CyvoLix.IPerformer.OnDeserialize()
    {
      // Expects the parent performer to be an EPForm. Anything else, or no match, leads to a
      // private form.
      this.frmOwner = clsAppGlobals.RequestFindPerformer(((IPerformer) this).ParentID, 0, true, false) as CyvoLix.EPForm;
      if (this.frmOwner == null)
      {
        this.bNoOwner = true;
        // Show then Hide forces the form's window handle to exist, which clsQZRun needs to
        // BeginInvoke its finish and error callbacks onto it.
        this.frmOwner = new CyvoLix.FRMRES();
        this.frmOwner.Show();
        this.frmOwner.Hide();
      }
      else
      {
        this.bNoOwner = false;
      }
      bool bReload = false;
      // Starts at ID_VideoWin, skipping Name and FileName, so that every playback field matches
      // the loaded values. FileName is applied last, after the mode change has set bAutorun, so
      // opening the file in run mode sees the final AutoPlay setting.
      for (int i = ID_VideoWin; i < PropertyCount; i++)
      {
        ((IProperties) this).OnPropertyChange(i, this.propDescs[i].objProperty.getCoreValue(), ref bReload);
      }
      ((IPerformer) this).OnModeChange(clsAppGlobals.RunMode);
      ((IProperties) this).OnPropertyChange(ID_Filename, this.propDescs[ID_Filename].objProperty.getCoreValue(), ref bReload);
    }

    /// <summary>
    /// Stops and closes the media and clears bLoaded. The form is closed only if OnDeserialize
    /// created it.
    /// </summary>
    void CyvoLix.IPerformer.OnClosing()
    {
      this.Stop();
      this.Close();
      this.bLoaded = false;
      if (this.bNoOwner)
      {
        this.frmOwner.Close();
        this.frmOwner = null;
      }
    }

    /// <summary>
    /// This performer keeps no run data: set ignores its input and get returns null.
    /// </summary>
    void CyvoLix.IPerformer.setRunData(string dataName, object data)
    {
    }

    object CyvoLix.IPerformer.getRunData(string dataName)
    {
      return null;
    }

    int CyvoLix.IPerformer.getMethodCount()
    {
      return MethodCount;
    }

    /// <summary>
    /// An out-of-range index returns null. Otherwise the shared method object is rebound to this
    /// instance and given localized name and description text before being returned.
    /// </summary>
    clsMethod IPerformer.getMethod(int index)
    {
      if ((index < 0) || (index >= MethodCount))
      {
        return null;
      }
      objMethods[index].owner = this;
      for (int i = 0; i < objMethods[index].ParamCount; i++)
      {
        clsPropertyDesc parameterType = objMethods[index].getParameterType(i);
        if (parameterType != null)
        {
          parameterType.SetOwner(this);
        }
      }
      objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, ((ushort) index)), clsAppGlobals.objUIText.GetText(objUIMethodDesc, ((ushort) index)));
      return objMethods[index];
    }

    void CyvoLix.IPerformer.OnSetMethodParameter(clsMethod Method)
    {
    }

    /// <summary>
    /// Only Open gets a file dialog. OK stores the chosen path in parameter 0 and returns OK, while
    /// cancel, or any other method, returns Retry.
    /// </summary>
    DialogResult CyvoLix.IPerformer.SetActionParameters(clsMethod Method, clsAction objAct)
    {
      OpenFileDialog state;
      if (objAct.nMethodID == IDM_Open)
      {
        state = new OpenFileDialog {
          Filter = "Video|*.avi|Audio|*.wav;*.mid",
          Title = ((Iepid) this).InstanceName
        };
        if (clsAppGlobals.ShowModule(state, null) == DialogResult.OK)
        {
          objAct.methodParams[0].setProperty(state.FileName);
          return DialogResult.OK;
        }
      }
      return DialogResult.Retry;
    }

    /// <summary>
    /// Dispatches an action by method ID. Any exception is reported through NotifyException instead
    /// of propagating to the caller.
    /// </summary>
    void CyvoLix.IPerformer.DO(clsAction objAction, object sender, CyvoLix.EPSTDEventArgs e)
    {
      try
      {
        switch (objAction.nMethodID)
        {
          case IDM_SetProp:
          {
            // Both views of parameter 0 must be non-null. The new value goes through
            // IProperties.setProperty, so OnPropertyChange applies it.
            clsPropPerformerProp prop = objAction.methodParams[0] as clsPropPerformerProp;
            clsPerformerProp p = objAction.methodParams[0].getValue() as CyvoLix.clsPerformerProp;
            if ((p != null) && (prop != null))
            {
              ((IProperties) this).setProperty(p.PropertyID, p.AdditionalID, objAction.methodParams[1].getCoreValue(p.AdditionalID));
            }
            break;
          }
          case IDM_Open:
          {
            // A null or empty path does nothing. Otherwise the stored path is resolved with
            // GetFilePath before opening.
            string filePath = objAction.methodParams[0].getCoreValue() as string;
            if ((filePath != null) && (filePath.Length > 0))
            {
              filePath = clsPropFile.GetFilePath(filePath);
              this.Open(filePath);
            }
            break;
          }
          case IDM_Play:
            this.Play();
            break;

          case IDM_Stop:
            this.Stop();
            break;

          case IDM_Next:
            this.Next();
            break;

          case IDM_Back:
            this.Back();
            break;

          case IDM_Pause:
            this.Pause();
            break;

          case IDM_Begin:
            this.ToBeginPos();
            break;

          case IDM_End:
            this.ToEndPos();
            break;

          case IDM_AssignActs:
          {
            // Parameter 0 must be an event ID of this performer and parameter 1 a
            // clsPerformerActions. The task comes from the application-wide OnLoadEventHandler and
            // is attached to the event's base event, and nothing happens if that handler is unset
            // or the ID maps to no event.
            clsEventID cid = objAction.methodParams[0].getCoreValue() as clsEventID;
            if (cid != null)
            {
              clsPerformerActions actions = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
              if (actions != null)
              {
                IEvent @event = ((IPerformer) this).getEventByID(cid.EventID);
                if ((@event != null) && (clsAppGlobals.OnLoadEventHandler != null))
                {
                  clsTask task = clsAppGlobals.OnLoadEventHandler(!actions.bIsTask, actions.ActionID);
                  @event.getBaseEvent().setTask(task);
                }
              }
            }
            break;
          }
          // Same as OnRebindData: reapplies the data binding.
          case IDM_Refresh:
            ((IPerformer) this).OnRebindData();
            break;
        }
      }
      catch (Exception exception)
      {
        clsAppGlobals.NotifyException(this, exception);
      }
    }

    int CyvoLix.IPerformer.getEventCount()
    {
      return eventCount;
    }

    IEvent IPerformer.getEventByIndex(int Index)
    {
      if ((Index >= 0) && (Index < eventCount))
      {
        return this.EPevents[Index];
      }
      return null;
    }

    /// <summary>
    /// For example, 201 gives 1 (Error) and 5 gives -195, which the callers treat as no event.
    /// </summary>
    private int EventIDtoIndex(int eventID)
    {
      return (eventID - IDE_Finish);
    }

    IEvent IPerformer.getEventByID(int eventID)
    {
      return ((IPerformer) this).getEventByIndex(this.EventIDtoIndex(eventID));
    }

    string CyvoLix.IPerformer.getEventNameByID(int ID)
    {
      int index = this.EventIDtoIndex(ID);
      if ((index >= 0) && (index < eventCount))
      {
        return clsAppGlobals.objUIText.GetText(objUIEvent, ((ushort) index));
      }
      return "";
    }

    string CyvoLix.IPerformer.getEventDescByID(int ID)
    {
      int index = this.EventIDtoIndex(ID);
      if ((index >= 0) && (index < eventCount))
      {
        return clsAppGlobals.objUIText.GetText(objUIEventDesc, ((ushort) index));
      }
      return "";
    }
    #endregion

    #region IProperties Members

    int CyvoLix.IProperties.Count
    {
      get { return PropertyCount; }
    }

    /// <summary>
    /// PROPNames.Length equals PropertyCount, so the bound matches the text table.
    /// </summary>
    string CyvoLix.IProperties.GetPropertyName(int index)
    {
      if ((index >= 0) && (index < PROPNames.Length))
      {
        return clsAppGlobals.objUIText.GetText(objUIProperty, ((ushort) index));
      }
      return "";
    }

    string CyvoLix.IProperties.GetPropertyDesc(int index)
    {
      if ((index >= 0) && (index < PROPDescs.Length))
      {
        return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, ((ushort) index));
      }
      return "";
    }

    clsPropertyDesc CyvoLix.IProperties.GetDescObject(int index)
    {
      if ((this.propDescs != null) && ((index >= 0) && (index < this.propDescs.Length)))
      {
        return this.propDescs[index];
      }
      return null;
    }

    /// <summary>
    /// Reading Duration or CurPos first writes a fresh value into the descriptor: the player's
    /// value in run mode, or 0 otherwise. Other indexes return the descriptor unchanged, and an
    /// out-of-range index returns null.
    /// </summary>
    clsPropertyDesc CyvoLix.IProperties.this[int index]
    {
      get
      {
        clsPropertyDesc desc = null;
        if ((index >= 0) && (index < this.propDescs.Length))
        {
          desc = this.propDescs[index];
          switch (index)
          {
            case ID_Duration:
              if (clsAppGlobals.RunMode)
              {
                desc.objProperty.setProperty(this.Duration());
                return desc;
              }
              desc.objProperty.setProperty(0);
              return desc;

            case ID_CurPos:
              if (clsAppGlobals.RunMode)
              {
                desc.objProperty.setProperty(this.CurrentPosition());
                return desc;
              }
              desc.objProperty.setProperty(0);
              return desc;
          }
        }
        return desc;
      }
    }

    /// <summary>
    /// rawData is ignored: the value already stored in the descriptor is applied, so callers must
    /// set it first, as setProperty does. A null stored value changes nothing and leaves Changed
    /// alone. Any exception is swallowed.
    /// </summary>
    void CyvoLix.IProperties.OnPropertyChange(int index, object rawData, ref bool bReload)
    {
      if ((index >= 0) && (index < PropertyCount))
      {
        try
        {
          object coreValue = this.propDescs[index].objProperty.getCoreValue();
          if (coreValue != null)
          {
            switch (index)
            {
              case ID_Filename:
              {
                string str = coreValue.ToString();
                // In design mode a new file name is only stored, not opened.
                if ((str.Length > 0) && clsAppGlobals.RunMode)
                {
                  this.Open(str);
                }
                break;
              }
              case ID_VideoWin:
              {
                clsPerformer performer = coreValue as clsPerformer;
                if (performer != null)
                {
                  // A performer whose Owner is not a Control, or no performer at all, clears the
                  // video window.
                  this.SetOwner(performer.Owner as Control);
                }
                else
                {
                  this.SetOwner(null);
                }
                break;
              }
              case ID_Allign:
                this.allign = clsPropTextAlign.ToContentAlignment(coreValue);
                break;

              case ID_ManualPos:
                // A value that isn't a Point throws here. The empty catch swallows it and pt keeps
                // its previous value. The Size cast below works the same way.
                this.pt = (Point) coreValue;
                break;

              case ID_UseManPos:
                this.bUseManualPoint = clsProperty.ToBool(coreValue);
                break;

              case ID_ManualSize:
                this.sz = (Size) coreValue;
                break;

              case ID_UseManSize:
                this.bUseManualSize = clsProperty.ToBool(coreValue);
                break;

              case ID_AutoPlay:
                this.bAutorun = clsProperty.ToBool(coreValue);
                break;

              case ID_Loop:
                this.bLoop = clsProperty.ToBool(coreValue);
                break;

              case ID_DataBind:
              {
                // Registers onRowIndexChange so row moves load a new file. When a data source and
                // a bound field name exist, the field is also marked as holding a file.
                DataBind bind = this.propDescs[ID_DataBind].objProperty.getCoreValue() as DataBind;
                if (bind != null)
                {
                  bind.SetOnRowChange(new fnOnRowIndexChange(this.onRowIndexChange));
                  DataSet dataSource = bind.DataSource;
                  if (dataSource != null)
                  {
                    string dataMember1 = bind.BoundField;
                    if (dataMember1.Length > 0)
                    {
                      bind.SetFieldAsFile(dataMember1);
                    }
                  }
                }
                break;
              }
            }
            ((IProperties) this).Changed = true;
          }
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Dirty tracking happens only while designing, because the setter ignores writes in run mode.
    /// </summary>
    bool CyvoLix.IProperties.Changed
    {
      get { return this.bChanged; }
      set
      {
        if (!clsAppGlobals.RunMode)
        {
          this.bChanged = value;
        }
      }
    }

    /// <summary>
    /// Null values and out-of-range indexes are ignored. OnPropertyChange runs only when the
    /// descriptor's setProperty reports success for that key and value.
    /// </summary>
    void CyvoLix.IProperties.setProperty(int index, object key, object oValue)
    {
      if (oValue != null)
      {
        if (((index >= 0) && (index < this.propDescs.Length)) && this.propDescs[index].objProperty.setProperty(key, oValue))
        {
          bool bReload = false;
          ((IProperties) this).OnPropertyChange(index, oValue, ref bReload);
        }
      }
    }

    /// <summary>
    /// Goes through the indexer, so reading Duration or CurPos returns a freshly refreshed value.
    /// </summary>
    object CyvoLix.IProperties.getProperty(int index, object key)
    {
      clsPropertyDesc desc = ((IProperties) this)[index];
      if ((desc != null) && (desc.objProperty != null))
      {
        return desc.objProperty.getCoreValue(key);
      }
      return null;
    }
    #endregion

    #region Iepid Members

    string CyvoLix.Iepid.StaticTypeName
    {
      get
      {
        return clsAppGlobals.objUIText.GetText(objUIType, 0);
      }
      set
      {
        TYPENAME = value;
      }
    }

    string CyvoLix.Iepid.StaticParentCategory
    {
      get { return ""; }
    }

    string CyvoLix.Iepid.StaticCategory
    {
      get
      {
        return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 2);
      }
    }

    string CyvoLix.Iepid.StaticDescription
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

    System.Drawing.Image CyvoLix.Iepid.ImageIcon
    {
      // Falls back to the shared DefImg until an instance image is set.
      get { return (this.instImg == null) ? DefImg : this.instImg; }
      set { this.instImg = value; }
    }

    string CyvoLix.Iepid.InstanceName
    {
      get
      {
        return (this.propDescs[ID_Name].objProperty.getCoreValue() as string);
      }
      set
      {
        this.propDescs[ID_Name].objProperty.setTypeAndValue(value);
      }
    }

    int CyvoLix.Iepid.ID
    {
      get { return (this.nID); }
      set { this.nID = value; }
    }
    #endregion

    #region IUIResource Members

    /// <summary>
    /// Returns the seven shared text tables: type, property names, property descriptions, methods,
    /// method descriptions, events, event descriptions.
    /// </summary>
    public IUIText[] GetUITexts()
    {
      IUIText[] texts = new IUIText[7];
      texts[0] = objUIType;
      texts[1] = objUIProperty;
      texts[2] = objUIPropertyDesc;
      texts[3] = objUIMethod;
      texts[4] = objUIMethodDesc;
      texts[5] = objUIEvent;
      texts[6] = objUIEventDesc;
      return texts;
    }
    #endregion

    #region private functions

    /// <summary>
    /// Writes the FileName text into the bound table's field, but only when a DataBind is set,
    /// nDataFieldIndex is 0 or more, and the bind has a table.
    /// </summary>
    private void saveToDatabase()
    {
      DataBind bind = (DataBind)this.propDescs[ID_DataBind].objProperty.getCoreValue();
      if ((bind != null) && (this.nDataFieldIndex >= 0))
      {
        EPTable table1 = bind.Table;
        if (table1 != null)
        {
          table1.SaveField(this.nDataFieldIndex, this.propDescs[ID_Filename].objProperty.getCoreValue().ToString());
        }
      }
    }

    /// <summary>
    /// Stops the current playback, swallowing any error, then reads the file path from the bound
    /// field of the new row. Only a path that resolves to an existing file is used: in run mode it
    /// is opened and played. In both modes it is stored in FileName directly on the property
    /// object, so OnPropertyChange does not open it a second time.
    /// </summary>
    private void onRowIndexChange(object sender, DataRow row, BLOBRow blobRow)
    {
      try
      {
        this.Stop();
      }
      catch
      {
      }
      DataBind coreValue = this.propDescs[ID_DataBind].objProperty.getCoreValue() as DataBind;
      if (((coreValue != null) && (row != null)) && (row.ItemArray != null))
      {
        string boundField = coreValue.BoundField;
        if (boundField.Length > 0)
        {
          string filePath = CyvoLix.clsProperty.ToString(row[boundField]);
          if (filePath.Length > 0)
          {
            filePath = clsPropFile.GetFilePath(filePath);
            if (File.Exists(filePath))
            {
              try
              {
                if (CyvoLix.clsAppGlobals.RunMode)
                {
                  this.Open(filePath);
                  this.Play();
                }
                this.propDescs[ID_Filename].objProperty.setProperty(filePath);
              }
              catch
              {
              }
            }
          }
        }
      }
    }
    #endregion

    /// <summary>
    /// Names the interop library that must ship with this performer.
    /// </summary>
    public string DistributionFiles()
    {
      return "QuartzTypeLib.dll";
    }
  }
}
