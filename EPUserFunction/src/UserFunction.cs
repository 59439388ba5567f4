/*
 * Implements a performer whose behaviour comes from a class compiled from its Code property. The
 * fixed members come first: properties Name (0) and Code (1), and methods Set property (0) and
 * AssignActions (1). The compiled class's public properties and methods follow from index 2, and
 * its events get IDs from 100 up. Once bLoaded is set, changing Code recompiles and rebuilds these
 * user arrays, and each user property value is copied between its descriptor and the live instance
 * through SourceCode. The UI texts, default image and the two fixed methods are built once in the
 * static constructor and shared by all instances.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;

using CyvoLix;

namespace EPUserFunction
{
    /// <summary>
    /// VB is 0 and CSharp is 1; SourceCode serializes lang as this integer.
    /// </summary>
    public enum enumLang { VB, CSharp }

    [Serializable]
    public class UserFunction : IPerformer, Iepid, IProperties, ISerializable, IUIResource
    {
        private const short VERSION = 2;
        private const int IDM_SetProp = 0;
        private const int IDM_AssignActs = 1;
        private const int MethodCount = 2;
        private const short ID_Name = 0;
        private const short ID_Code = 1;
        private const short PropertyCount = 2;

        /// <summary>
        /// Order matters: InitUIRes reads TYPENAME, sDesc, the property names and objMethods, so it
        /// must run after they are filled.
        /// </summary>
        static UserFunction()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UserFunction));
            DefImg = (Image)resources.GetObject("picUserFunction.Image");
            TYPENAME = "User function";
            sDesc = "A performer made of a class you write in C# or VB.NET: its public properties, methods and EventHandler events become the performer's.";
            PROPNames = new string[PropertyCount];
            PROPDescs = new string[PropertyCount];
            objMethods = new clsMethod[MethodCount];
            initPropertyNames();
            initMethodEventNames();
            InitUIRes();
        }
        public UserFunction()
        {
            // The descriptors must exist before anything reads or sets properties, including the
            // serializer in the deserialization constructor.
            Init();
        }
        private void Init()
        {
            initPropertyTypes();
            initEvents();
        }
        /// <summary>
        /// After a Compile this is the same object the Code property holds, so the compiled state
        /// lives in that property's value.
        /// </summary>
        private SourceCode code = new SourceCode();
        private void Compile()
        {
            try
            {
                // ToSourceCode makes this non-null even when the property holds something else.
                code = PropCode.ToSourceCode(propDescs[ID_Code].objProperty.getCoreValue());
                if (code.Compile())
                {
                    // The instance is created once, by the first call below that touches it.

                    int pCnt = code.PropertyCount;
                    // User property i is registered with base index PROPNames.Length (2), so it
                    // sits at overall property index 2 + i.
                    PROPNamesUser = new string[pCnt];
                    PROPDescsUser = new string[pCnt];
                    propDescsUser = new clsPropertyDesc[pCnt];
                    for (int i = 0; i < pCnt; i++)
                    {
                        PropertyInfo pi = code.PropRec(i);
                        PROPNamesUser[i] = pi.Name;
                        PROPDescsUser[i] = pi.Name;
                        propDescsUser[i] = code.CreatePropertyDesc(PROPNames.Length, i);
                    }

                    eventCount = (short)code.EventCount;
                    EventNames = new string[eventCount];
                    EventDescs = new string[eventCount];
                    EPevents = new IEvent[eventCount];

                    // Event i gets a clsEPEvent with ID 100 + i, the inverse of EventIDtoIndex,
                    // and that event's handler is attached to the compiled event of the same name.
                    for (int i = 0; i < eventCount; i++)
                    {
                        EventInfo ei = code.EventRec(i);
                        EventNames[i] = ei.Name;
                        EventDescs[i] = ei.Name;
                        EPevents[i] = new clsEPEvent(100 + i);
                        code.AddEvent(ei.Name, new EventHandler(((clsEPEvent)(EPevents[i])).epHandler));
                    }
                    pCnt = code.MethodCount;
                    userFunctions = new clsMethod[pCnt];
                    for (int i = 0; i < pCnt; i++)
                    {
                        // User methods are created with base index MethodCount, so user method i
                        // is performer method 2 + i.
                        userFunctions[i] = code.CreateMethod(MethodCount, i);
                    }
                }
                else
                {
                    // A failed compile is reported through NotifyException and leaves the user
                    // arrays from the last successful compile in place.
                    throw new Exception(code.ErrorMessage);
                }
            }
            catch(Exception x)
            {
                clsAppGlobals.NotifyException(this, x);
            }
        }
        /**************** Serializable support *****************/
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Performer methods
            clsPerformerSerializer ser = new clsPerformerSerializer(this);
            
            // Handle basic data
            ser.Save(info, context);
        }
        protected UserFunction(SerializationInfo info, StreamingContext context)
        {
            // Init runs before loading so the descriptors exist, and onload is attached before
            // Load runs so it can compile when the code arrives.
            Init();
            clsPerformerSerializer ser = new clsPerformerSerializer(this);
            ser.OnLoad += new EventHandler(onload);
            ser.Load(info, context);
            short ver = ser.VERSION;
        }
        protected void onload(object sender, EventArgs e)
        {
            int ID = -100;
            try
            {
                // sender is read as a property index; only the Code property (1) triggers a
                // compile, and any failure is ignored.
                ID = Convert.ToInt32(sender);
                if (ID == ID_Code)
                {
                    Compile();
                }
            }
            catch
            {
            }
        }
        /*************************************************/
        private int nParentID = 0;

        private static string TYPENAME;
        private static string sDesc;
        private Image instImg = null;
                
        private int nID = 0;

        /// <summary>
        /// Gates compiling in OnPropertyChange; setDefault and OnDeserialize set it.
        /// </summary>
        private bool bLoaded = false;
        private short eventCount = 0;

        /// <summary>
        /// EventNames, EventDescs and EPevents are parallel arrays indexed by event position and
        /// are replaced together on each successful compile.
        /// </summary>
        private string[] EventNames = new string[0];
        private string[] EventDescs = new string[0];
        private IEvent[] EPevents = new IEvent[0];

        /// <summary>
        /// Null until the first successful compile; holds the compiled class's methods in the order
        /// of their MethodCount-offset indices.
        /// </summary>
        private clsMethod[] userFunctions = null;

        private IEPUIDesigner grpOwner = null;

        private const ushort CatID = 86;
        private bool bDirty = false;
        /*****Public properties******************************************/
        //  General info
        public short Version { get { return VERSION; } }
        public int ParentID
        {
            get { return nParentID; }
            set { nParentID = value; }
        }
        public void OnLanguageChange() { }
        //  Initialization & run mode
        public void setDefault()
        {
            // Writes the current instance name back into the Name property, then sets bLoaded so
            // later Code changes compile.
            string nm = ((Iepid)this).InstanceName;
            propDescs[ID_Name].objProperty.setProperty(nm);
            bLoaded = true;
        }
        public void OnDeserialize()
        {
            try
            {
                bool bTmp = false;
                int cnt = ((IProperties)this).Count;
                // Starts at 1 to skip Name; if bLoaded is still false, the Code index does not
                // recompile, and each user property's stored value is pushed into the compiled
                // instance before bLoaded is set.
                for (int i = 1; i < cnt; i++)
                {
                    ((IProperties)this).OnPropertyChange(i, null, ref bTmp);
                }
                bLoaded = true;
            }
            catch
            {
            }
        }
        public void setRunData(string dataName, object data) { ;}
        public object getRunData(string dataName) { return null; }
        public void OnModeChange(bool bRun) { }
        public void OnClosing() { }
        public void OnRebindData() { }
        //  Class info
        public IEPUIDesigner GroupOwner { get { return grpOwner; } set { grpOwner = value; } }

        /*************** Performer methods**********************/
        private static clsMethod[] objMethods;
        /**********************************/
        public int getMethodCount()
        {
            // Two fixed methods plus one per compiled method; only the fixed two before any
            // successful compile.
            if (userFunctions != null) return MethodCount + userFunctions.Length;
            return MethodCount;
        }
        public clsMethod getMethod(int index)
        {
            int cnt = this.getMethodCount();
            if (index >= 0 && index < cnt)
            {
                clsMethod md;
                // The fixed methods get localized descriptions; any other index maps into the user
                // methods, so index 3 gives userFunctions[1].
                if (index < MethodCount)
                {
                    md = objMethods[index];
                    md.SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index), clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
                }
                else
                {
                    md = userFunctions[index - MethodCount];
                }
                // The fixed methods are static and shared, so the owner of the method and of each
                // parameter type is set to this instance on every call.
                md.owner = this;
                for (int i = 0; i < md.ParamCount; i++)
                {
                    md.getParameterType(i).SetOwner(this);
                }
                return md;
            }
            return null;
        }
        public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
        {
            return DialogResult.Retry;
        }
        public void OnSetMethodParameter(clsMethod Method) { }
        /// <summary>
        /// Runs an action by its method ID: 0 and 1 are the fixed methods, and any other ID is a
        /// user method.
        /// </summary>
        public void DO(clsAction objAction,object sender,EPSTDEventArgs e)
        {
            try
            {
                switch (objAction.nMethodID)
                {
                    case IDM_SetProp: //Set property
                        // The first parameter names the target property and key; the second
                        // supplies the value, read with that same key. Going through setProperty
                        // runs the usual change handling.
                        clsPropPerformerProp pp0 = objAction.methodParams[0] as clsPropPerformerProp;
                        clsPerformerProp cpp0 = objAction.methodParams[0].getValue() as clsPerformerProp;
                        if(cpp0 != null && pp0 != null)
                        {
                            ((IProperties)this).setProperty(cpp0.PropertyID, cpp0.AdditionalID, objAction.methodParams[1].getCoreValue(cpp0.AdditionalID));
                        }
                        break;
                    case IDM_AssignActs:    //Assign actions
                        clsEventID eventID0 = objAction.methodParams[0].getCoreValue() as clsEventID;
                        if (eventID0 != null)
                        {
                            clsPerformerActions pa0 = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
                            if (pa0 != null)
                            {
                                // The event is looked up by ID, so only IDs from 100 up can match
                                // a compiled event.
                                IEvent myEvent = ((IPerformer)this).getEventByID(eventID0.EventID);
                                if(myEvent != null)
                                {
                                    // The task comes from the global OnLoadEventHandler and is
                                    // skipped when that handler is not set; the task is then
                                    // attached to the chosen event's base event.
                                    if (clsAppGlobals.OnLoadEventHandler != null)
                                    {
                                        clsTask tk = clsAppGlobals.OnLoadEventHandler(!pa0.bIsTask, pa0.ActionID);
                                        myEvent.getBaseEvent().setTask( tk );
                                    }
                                }
                            }
                        }
                        break;
                    default:
                        if (userFunctions != null)
                        {
                            // nMethodID 4, for example, calls user method 2; each parameter is
                            // unwrapped to its core value, and ps stays null when the action has
                            // no parameters.
                            int i = objAction.nMethodID - MethodCount;
                            if (i >= 0 && i < userFunctions.Length)
                            {
                                object[] ps = null;
                                if (objAction.methodParams != null)
                                {
                                    ps = new object[objAction.methodParams.Length];
                                    for (int j = 0; j < objAction.methodParams.Length; j++)
                                    {
                                        ps[j] = objAction.methodParams[j].getCoreValue();
                                    }
                                }
                                code.Invoke(i, ps);
                            }
                        }
                        break;
                }
            }
            catch(Exception x)
            {
                // Failures in any branch, including those thrown by the user's code, are reported
                // through NotifyException instead of propagating.
                clsAppGlobals.NotifyException(this, x);
            }
        }
        public int getEventCount()
        {
            return eventCount;
        }

        public IEvent getEventByIndex(int Index)
        {
            // getEventByIndex takes a position in EPevents, while the ByID lookups first convert
            // an ID with EventIDtoIndex.
            if (Index >= 0 && Index < EPevents.Length)
                return EPevents[Index];
            return null;
        }
        public IEvent getEventByID(int eventID)
        {
            int idx = EventIDtoIndex(eventID);
            if (idx >= 0 && idx < EPevents.Length)
                return EPevents[idx];
            return null;
        }
        public string getEventNameByID(int eventID)
        {
            int idx = EventIDtoIndex(eventID);
            if (idx >= 0 && idx < this.EventNames.Length)
                return EventNames[idx];
            return "";
        }
        public string getEventDescByID(int eventID)
        {
            int idx = EventIDtoIndex(eventID);
            if (idx >= 0 && idx < this.EventDescs.Length)
                return EventDescs[idx];
            return "";
        }

        /*************** static properties **********************/
        public string StaticTypeName
        {
            // The getter returns entry 0 of objUIType as localized text; the setter changes only
            // the static TYPENAME field.
            get { return clsAppGlobals.objUIText.GetText(objUIType,0); }
            set { TYPENAME = value;}
        }
        public string StaticCategory
        {
            get { return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 8); }
        }
        public string StaticParentCategory
        {
            get { return ""; }
        }
        public string StaticDescription
        {
            get { return clsAppGlobals.objUIText.GetText(objUIType, 1); }
            set { sDesc = value; }
        }
        public Image ImageIcon
        {
            get {
                // An image set on this instance overrides the shared default loaded from
                // resources.
                if (instImg != null) return instImg;
                return DefImg;
            }
            set {
                instImg = value;
            }
        }
        public string InstanceName
        {
            get
            {
                object v = propDescs[ID_Name].objProperty.getCoreValue();
                if (v == null) return "";
                return v.ToString();
            }
            set
            {
                // Changed is set after the Name property, but it takes effect only outside run
                // mode.
                propDescs[ID_Name].objProperty.setProperty(value);
                ((IProperties)this).Changed = true;
            }
        }
        public int ID
        {
            get { return nID; }
            set { nID = value; }
        }
        /******** Attribute Support **********/
        private static Image DefImg;
        
        private static string[] PROPNames;
        private static string[] PROPDescs;
        /**********************************/

        private static clsUIMessages objUIType;
        private static clsUIMessages objUIProperty;
        private static clsUIMessages objUIPropertyDesc;
        private static clsUIMessages objUIEvent;
        private static clsUIMessages objUIEventDesc;
        private static clsUIMessages objUIMethod;
        private static clsUIMessages objUIMethodDesc;
        public IUIText[] GetUITexts()
        {
            // Order: type, property names and descriptions, event names and descriptions, method
            // names and descriptions.
            IUIText[] uiarr = new IUIText[7];

            uiarr[0] = objUIType;

            uiarr[1] = objUIProperty;
            uiarr[2] = objUIPropertyDesc;

            uiarr[3] = objUIEvent;
            uiarr[4] = objUIEventDesc;

            uiarr[5] = objUIMethod;
            uiarr[6] = objUIMethodDesc;

            return uiarr;
        }
        public string DistributionFiles()
        {
            return "MemParser.dll";
        }

        private static void InitUIRes()
        {
            /******************************/
            objUIType = new clsUIMessages((ushort)2, CatID, TYPENAME, 0, TYPENAME);
            // The type block has two entries: 0 for the type name and 1 for the description, read
            // back by StaticTypeName and StaticDescription.
            objUIType.SetDefault(0, TYPENAME);
            objUIType.SetDefault(1, sDesc);
            //  Properties
            objUIProperty = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 100, "Properties");
            objUIPropertyDesc = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
            ushort j;
            for (ushort i = 0; i < PropertyCount; i++)
            {
                j = i;
                objUIProperty.SetDefault(j, PROPNames[i]);
                objUIPropertyDesc.SetDefault(j, PROPDescs[i]);
            }
            //-----------------------------
            objUIEvent = new clsUIMessages((ushort)0, CatID, TYPENAME, 600, "Events");
            // Both event blocks have zero entries, since event names are served from EventNames,
            // which is filled by Compile.
            objUIEventDesc = new clsUIMessages((ushort)0, CatID, TYPENAME, 800, "Event descriptions");
            //  Methods
            objUIMethod = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1000, "Method");
            objUIMethodDesc = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
            // Default method texts come from the shared objMethods, so initMethodEventNames must
            // have run first.
            for (ushort i = 0; i < MethodCount; i++)
            {
                objUIMethod.SetDefault(i, objMethods[i].MethodName);
                objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
            }
        }

        /*************** private functions **********************/
        private static void initPropertyNames()
        {
            PROPNames[ID_Name] = "Name";
            PROPDescs[ID_Name] = "The name";
            PROPNames[ID_Code] = "Code";
            PROPDescs[ID_Code] = "This property is the code you write.";
        }
        private static void initMethodEventNames()
        {
            //-----
            objMethods[0] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
            // The property parameter is limited to this performer's own properties and cannot be
            // edited in place.
            objMethods[0].setParamDesc(0, "Property", "The property to change");
            clsPropPerformerPropDesc pp0 = new clsPropPerformerPropDesc();
            pp0.bRestrictToOwner = true;
            pp0.nAttributes = 2;
            pp0.bAllowInPlaceEdit = false;
            objMethods[0].setParameterType(0, pp0 );

            objMethods[0].setParamDesc(1, "Value", "The value to set the property to");
            objMethods[0].setParameterType(1, new clsPropertyDesc());

            //-----
            objMethods[1] = new clsMethod("AssignActions", "Assign actions to an event.",  IDM_AssignActs, 2);
            objMethods[1].setParamDesc(0, "Event", "The event to assign the actions to.");
            // The event parameter's sample event has ID 0 on control 0 of page 0 and is not
            // writable.
            clsEventID ev=new clsEventID();
            clsPerformer pf=new clsPerformer();
            pf.ControlID=0;
            pf.PageID=0;
            ev.EventID=0;
            ev.EventOwner=pf;
            clsPropEventDesc eventdesc=new clsPropEventDesc(0,false,ev);
            eventdesc.bWritableEvent=false;
            objMethods[1].setParameterType(0, eventdesc);
            objMethods[1].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
            objMethods[1].setParameterType(1, new clsPropActionsDesc(1, false, null));
        }
        public int EventIDtoIndex(int ID) {
            // Event IDs start at 100: with three events, ID 101 gives 1 and ID 103 gives -1; IDs
            // below 100 give negative results, which the callers reject with their idx >= 0 check.
            int i = ID - 100;
            if (i >= eventCount) i = -1;
            return i;
        }
        private void initEvents()
        {
        }
        public void SetEventObject(int index, IEvent ev)
        {
            // index is a position in EPevents, not an event ID.
            EPevents[index] = ev;
        }
        private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount]; //The first on is the name by default.
        /// <summary>
        /// Descriptors for the compiled class's properties, at overall index PropertyCount + i;
        /// null before the first successful compile.
        /// </summary>
        private clsPropertyDesc[] propDescsUser = null;

        private string[] PROPNamesUser = new string[0];
        private string[] PROPDescsUser = new string[0];

        private void initPropertyTypes()
        {
            // Name is read-only at run time; Code uses PropCodeDesc, so it is edited through the
            // coding dialog.
            propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "");
            propDescs[ID_Name].bRuntimeReadOnly = true;
            propDescs[ID_Name].nAttributes = 1;
            propDescs[ID_Code] = new PropCodeDesc(ID_Code, false, null);

            clsProperty.AssignOwner(this);
        }
        /***************** properties ******************/
        public int Count
        {
            get { 
                if(propDescsUser != null) return propDescsUser.Length + PropertyCount;
                return PropertyCount;
            }
        }
        public string GetPropertyName(int index)
        {
            if (index >= 0)
            {
                if (index < PROPNames.Length)
                    return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
                // Indices past the fixed ones map into the user arrays: index 3 returns
                // PROPNamesUser[1], and anything out of range gives an empty string.
                index -= PROPNames.Length;
                if (PROPNamesUser != null) if (index >= 0 && index < PROPNamesUser.Length) return PROPNamesUser[index];
            }
            return "";
        }
        /// <summary>
        /// Uses the same mapping as GetPropertyName; a user property's description is its name.
        /// </summary>
        public string GetPropertyDesc(int index)
        {
            if (index >= 0)
            {
                if (index < PROPDescs.Length)
                    return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
                index -= PROPNames.Length;
                if (PROPDescsUser != null) if (index >= 0 && index < PROPDescsUser.Length) return PROPDescsUser[index];
            }
            return "";
        }
        public clsPropertyDesc this[int index]
        {
            get
            {
                clsPropertyDesc ret = null;
                if (index >= 0)
                {
                    if (index < propDescs.Length)
                        ret = propDescs[index];
                    else
                    {
                        index -= propDescs.Length;
                        if (propDescsUser != null)
                        {
                            if (index >= 0 && index < propDescsUser.Length)
                            {
                                // A user property's descriptor is refreshed from the live instance
                                // before it is returned, so reads through this indexer see current
                                // values; GetDescObject returns the descriptor without this
                                // refresh.
                                object o = code.GetProperty(PROPNamesUser[index]);
                                propDescsUser[index].objProperty.setProperty(o);
                                ret = propDescsUser[index];
                            }
                        }
                    }
                }
                return ret;
            }
        }
        public clsPropertyDesc GetDescObject(int index)
        {
            if (propDescs != null)
            {
                if (index >= 0)
                {
                    if (index < propDescs.Length)
                        return propDescs[index];
                    /*****/
                    index -= propDescs.Length;
                    if (propDescsUser != null && index >= 0 && index < propDescsUser.Length)
                    {
                        return propDescsUser[index];
                    }
                }
            }
            return null;
        }
        public void OnPropertyChange(int index, object rawData, ref bool bReload)
        {
            int cnt = ((IProperties)this).Count;
            if (index >= 0 && index < cnt)
            {
                try
                {
                    switch (index)
                    {
                        case ID_Code:  //code change
                            // Code compiles only once bLoaded is set; bReload tells the caller to
                            // reload, since a recompile rebuilds the property list.
                            if (bLoaded)
                            {
                                Compile();
                                bReload = true;
                            }
                            break;
                        // Name (index 0) also lands here, where i is negative, so only bReload is
                        // set; for a user property, the descriptor's value is copied into the
                        // compiled instance.
                        default:   //User properties
                            if (propDescsUser != null)
                            {
                                int i = index - PropertyCount;
                                if (i >= 0 && i < propDescsUser.Length)
                                {
                                    object o = propDescsUser[i].objProperty.getCoreValue();
                                    code.SetProperty(PROPNamesUser[i], o);
                                }
                            }
                            bReload = true;
                            break;
                    }
                    // Reached only when the switch did not throw, because exceptions are swallowed
                    // below.
                    Changed = true;
                }
                catch
                {
                }
            }
        }
        public bool Changed
        {
            get { return bDirty; }
            set
            {
                // In run mode the dirty flag is left unchanged.
                if (!clsAppGlobals.RunMode) bDirty = value;
            }
        }
        public void setProperty(int index, object key, object oValue)
        {
            if (index >= 0)
            {
                bool bRet = false;
                clsProperty objProp=null;
                if (index < propDescs.Length)
                {
                    objProp = propDescs[index].objProperty;
                }
                else if (propDescsUser != null)
                {
                    int j = index - propDescs.Length;
                    if (j >= 0 && j < propDescsUser.Length)
                    {
                        objProp = propDescsUser[j].objProperty;
                    }
                }
                if (objProp != null)
                {
                    // A multi-valued property takes the key; only a successful set triggers
                    // OnPropertyChange, which compiles or pushes the value into the instance as
                    // needed.
                    if (objProp.IsMultipleValued())
                    {
                        bRet = objProp.setProperty(key, oValue);
                    }
                    else
                    {
                        bRet = objProp.setProperty(oValue);
                    }
                }
                if (bRet)
                {
                    bool bTmp = false;
                    ((IProperties)this).OnPropertyChange(index, oValue, ref bTmp);
                }
            }
        }
        public object getProperty(int index, object key)
        {
            // Goes through the indexer, so a user property's value is first refreshed from the
            // compiled instance.
            clsPropertyDesc pd = ((IProperties)this)[index];
            if (pd != null)
            {
                if (pd.objProperty.IsMultipleValued())
                {
                    return pd.objProperty.getCoreValue(key);
                }
                else
                {
                    return pd.objProperty.getCoreValue();
                }
            }
            else
                return null;
        }
    }
}
