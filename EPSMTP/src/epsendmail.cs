/*
 * Wraps the inherited SMTP sender as a framework performer that exposes numbered properties,
 * methods and events through index tables. The static constructor builds the shared name,
 * description and method tables, and from them the UI text tables that all name and description
 * lookups read. Each instance's constructor builds its own property descriptors and event slots.
 * DO dispatches an action by method ID, and a send copies the property values into inherited
 * fields and sends on the caller's thread or on a worker thread. The outcome fires Sent or Failed,
 * marshalled to the page's form when one can be found.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Threading;
using CyvoLix;

namespace EPSMTP
{
    /// <summary>
    /// The class fills seven interfaces from the same tables, so every IDM_ and ID_ value must stay
    /// an index into them.
    /// </summary>
    [Serializable]
    public class EPSendMail : clsSMTP,IPerformer,Iepid,IProperties, ISerializable,IUIResource
    {
        /// <summary>
        /// Returned by the Version property.
        /// </summary>
        const short VERSION = 2;

        //version 2 param
        const int IDE_Sent = 200;
        /// <summary>
        /// Event IDs are consecutive from IDE_Sent, which EventIDtoIndex relies on to turn an ID
        /// into an array slot.
        /// </summary>
        const int IDE_Failed = 201;

        /// <summary>
        /// Each method ID is also that method's index in objMethods and in the method UI tables,
        /// and DO switches on it.
        /// </summary>
        const int IDM_SetProp = 0;
        const int IDM_Send = 1;
        const int IDM_AssignActs = 2;

        //version 2
        const int IDM_AttachUI = 3;
        const int IDM_AddFile = 4;
        const int IDM_DelFiles = 5;
        const int IDM_AddRCV = 6;
        const int IDM_ClearRCV = 7;

        /// <summary>
        /// Sizes objMethods and both method text tables, so it must equal the number of method IDs
        /// (0 to 7).
        /// </summary>
        const int MethodCount = 8;

        /// <summary>
        /// Each property ID indexes propDescs, PROPNames, PROPDescs and both property text tables.
        /// </summary>
        const int ID_Name = 0;
        const int ID_SMTP = 1;
        const int ID_Port = 2;
        const int ID_Domain = 3;
        const int ID_Timeout = 4;
        const int ID_From = 5;
        const int ID_To = 6;
        const int ID_CC = 7;
        const int ID_BCC = 8;
        const int ID_Subject = 9;
        const int ID_Body = 10;
        const int ID_Attaches = 11;
        const int ID_MailPath = 12;
        const int ID_Block = 13;

        const int ID_Error = 14;
        const int ID_ErrorFlag = 15;

        //version 2
        const int ID_AttachDir = 16;

        const int ID_LibReady = 17;

        /// <summary>
        /// Sizes every property array and table, so it must be one more than the highest property
        /// ID, here 17 + 1 = 18.
        /// </summary>
        const int PropertyCount = 18;

        /// <summary>
        /// Passed to each clsUIMessages table built in InitUIRes.
        /// </summary>
        const ushort CatID = 82;

        /// <summary>
        /// Set in the static constructor before InitUIRes uses it as the type's default text.
        /// </summary>
        static string TYPENAME = null;
        static string sDesc = null;
        /// <summary>
        /// Worker of the most recent non-blocking send, joined by the next send and compared in
        /// raise to detect the worker thread.
        /// </summary>
        private Thread thWork = null;
        /// <summary>
        /// Form looked up at send time so raise can marshal events onto its thread; null when no
        /// lookup is available.
        /// </summary>
        private Form frmOwner = null;
        
        /// <summary>
        /// ID of the parent page, used to look up its form for dialogs and event marshalling.
        /// </summary>
        private int nParentID = 0;
        /// <summary>
        /// Shared icon loaded from resources, used whenever no per-instance image is set.
        /// </summary>
        private static Image DefImg = null;
        private Image instImg = null;
        private int nID = 0;
        
        /// <summary>
        /// Static field initializers run before the static constructor, so the arrays sized by
        /// eventCount exist when names are filled in.
        /// </summary>
        private static short eventCount = 2;
        /// <summary>
        /// Slots follow EventIDtoIndex order: 0 holds Sent and 1 holds Failed.
        /// </summary>
        private IEvent[] EPevents = new IEvent[eventCount];
        private static string[] EventNames = new string[eventCount];
        private static string[] EventDescs = new string[eventCount];
        /// <summary>
        /// raise always fires these two objects directly, so a replacement put in EPevents by
        /// SetEventObject changes only what the getters return.
        /// </summary>
        clsEPEvent eSent = new clsEPEvent(IDE_Sent);
        clsEPEvent eFailed = new clsEPEvent(IDE_Failed);

        /// <summary>
        /// Shared by every instance; getMethod rebinds the owner of the returned entry each time it
        /// is fetched.
        /// </summary>
        private static clsMethod[] objMethods = new clsMethod[MethodCount];

        private IEPUIDesigner grpOwner = null;
        
        /// <summary>
        /// Dirty flag behind Changed; writes are ignored in run mode.
        /// </summary>
        private bool bDirty = false;

        /// <summary>
        /// Default texts only; lookups at run time read the UI tables built from them.
        /// </summary>
        private static string[] PROPNames = new string[PropertyCount];
        private static string[] PROPDescs = new string[PropertyCount];
        /// <summary>
        /// Per-instance descriptors whose objProperty holds each property's current value.
        /// </summary>
        private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];
        
        /// <summary>
        /// Order matters: TYPENAME, sDesc, the property names and the method and event tables must
        /// be filled before InitUIRes copies them into the UI text tables.
        /// </summary>
        static EPSendMail()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EPSendMail));
            DefImg = (System.Drawing.Image)(resources.GetObject("picSendMail.Image"));
            TYPENAME = "Send Mail";
            sDesc = "Sends emails through an SMTP mail server.";
            initPropertyNames();
            initMethodEventNames();
            InitUIRes();
        }

        /// <summary>
        /// Serialization uses a separate constructor that also calls Init before loading.
        /// </summary>
        public EPSendMail()
        {
            Init();
        }

        /// <summary>
        /// Builds the per-instance state that both constructors need before any property or event
        /// is touched.
        /// </summary>
        private void Init() 
        {
            initPropertyTypes();
            initEvents();
        }

        /// <summary>
        /// Each objMethods index must equal the method's IDM_ value, since DO and the UI tables are
        /// keyed by position.
        /// </summary>
        static private void initMethodEventNames() 
        {
            //Event0
            EventNames[0] = "Sent";
            // These default texts only feed InitUIRes; getEventNameByID and getEventDescByID
            // return the UI table entries.
            EventDescs[0] = "Occurs when the email is sent to the SMTP mail server to start internet delivering process.";

            EventNames[1] = "Failed";
            EventDescs[1] = "Occurs when the email is failed to send to the SMTP mail server or the mail server rejected the mail for invalid email address or other reasons.";

            //Method0
            objMethods[0] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
            // Parameter 0 picks a performer property, and parameter 1 carries the value that DO
            // passes to setProperty.
            objMethods[0].setParamDesc(0, "Property", "The property to change");
            // Descriptor for the property-picker parameter; getMethod later sets its owner to the
            // fetching instance.
            clsPropPerformerPropDesc paramDesc = new clsPropPerformerPropDesc();
            paramDesc.bRestrictToOwner = true;
            paramDesc.nAttributes = 2;
            paramDesc.bAllowInPlaceEdit = false;

            objMethods[0].setParameterType(0, paramDesc);
            objMethods[0].setParamDesc(1, "Value", "The value to set the property to");
            objMethods[0].setParameterType(1, new clsPropertyDesc());

            //Method1
            objMethods[1] = new clsMethod("Send", "Send the mail.", IDM_Send, 0);

            //Method2
            objMethods[2] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
            // Parameter 0 is an event reference whose default points at IDE_Sent; DO reads it back
            // as clsEventID.
            objMethods[2].setParamDesc(0, "Event", "The event to assign the actions to.");
            clsEventID ev1 = new clsEventID();
            clsPerformer owner = new clsPerformer();
            owner.ControlID = 0;
            owner.PageID = 0;
            ev1.EventID = IDE_Sent;
            ev1.EventOwner = owner;
            // The event parameter is marked not writable through bWritableEvent.
            clsPropEventDesc paramDesc1 = new clsPropEventDesc(0, false, ev1);
            paramDesc1.bWritableEvent = false;
            objMethods[2].setParameterType(0, paramDesc1);
            objMethods[2].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
            // DO reads this parameter back as clsPerformerActions.
            objMethods[2].setParameterType(1, new clsPropActionsDesc(1, false, null));

            //version 2
            //IDM_AttachUI
            objMethods[3] = new clsMethod("ShowAddAttachments", "Show a dialogue box for the user to add/delete attachments to this email.", IDM_AttachUI, 0);

            //IDM_AddFile
            objMethods[4] = new clsMethod("AddAttachment", "Add a file to the attachments to this email.", IDM_AddFile, 1);
            // DO reads this value as a string path and ignores it when empty.
            objMethods[4].setParamDesc(0, "File", "The file to be added to the attachments.");
            objMethods[4].setParameterType(0, new clsPropFileDesc(0, false, ""));

            //IDM_DelFiles
            objMethods[5] = new clsMethod("RemoveAttachments", "Remove all attachment files.", IDM_DelFiles, 0);
            
            //IDM_AddRCV
            objMethods[6] = new clsMethod("AddReceiver", "Add a receiver to this email.", IDM_AddRCV, 1);
            // DO passes a non-empty value straight to SMTP_addOtherRcv.
            objMethods[6].DefineParameter(0, "Receiver", "The email address to be added",new clsPropertyDesc());

            //IDM_ClearRCV
            objMethods[7] = new clsMethod("ClearReceivers", "Remove all receivers to this email.", IDM_ClearRCV, 0);

        }

        /// <summary>
        /// Maps an event ID to its EPevents index, or -1 when the ID is too high.
        /// </summary>
        public static int EventIDtoIndex(int eventID) 
        {
            // For example, 200 gives 0 and 201 gives 1, while 205 gives 5, which is not below 2,
            // so -1. IDs below 200 come out negative, and every caller rejects those with its own
            // nIndex >= 0 check.
            int nIndex = eventID - IDE_Sent;
            if (nIndex >= eventCount)
                nIndex = -1;
            return nIndex;
        }

        /// <summary>
        /// Must run after the event fields are created, which field initializers guarantee.
        /// </summary>
        private void initEvents() 
        {
            EPevents[0] = eSent;
            EPevents[1] = eFailed;
        }

        /// <summary>
        /// No bounds check: index must be 0 or 1.
        /// </summary>
        public void SetEventObject(int index, IEvent ev) 
        {
            EPevents[index] = ev;
        }

        /// <summary>
        /// Invoked only from DO for IDM_Send, so any exception on the caller's thread is reported
        /// there.
        /// </summary>
        protected void send()
        {
            // A send still running on its worker thread reads these fields, so it is waited for.
            if (thWork != null && thWork.IsAlive)
                thWork.Join();
            // Each property's current value is copied into inherited fields that SMTP_send reads.
            m_sHost = clsProperty.ToString(propDescs[ID_SMTP].objProperty.getCoreValue());
            m_sDomain = clsProperty.ToString(propDescs[ID_Domain].objProperty.getCoreValue());
            m_nPort = clsProperty.ToInt(propDescs[ID_Port].objProperty.getCoreValue());
            m_nTimeout = clsProperty.ToInt(propDescs[ID_Timeout].objProperty.getCoreValue());
            m_sTo = clsProperty.ToString(propDescs[ID_To].objProperty.getCoreValue());
            m_sFrom = clsProperty.ToString(propDescs[ID_From].objProperty.getCoreValue());
            m_sSubject = clsProperty.ToString(propDescs[ID_Subject].objProperty.getCoreValue());
            m_sCC = clsProperty.ToString(propDescs[ID_CC].objProperty.getCoreValue());
            m_sBCC = clsProperty.ToString(propDescs[ID_BCC].objProperty.getCoreValue());
            // The attachment list becomes a string array of paths, or null when empty, so an empty
            // list sends no files.
            clsFileList fileList = clsPropFileList.ToFileList(propDescs[ID_Attaches].objProperty.getCoreValue());
            if (fileList.Count > 0)
            {
                // Each list entry is a clsProperty whose core value is the file path.
                m_sFiles = new string[fileList.Count];
                for (int i = 0; i < fileList.Count; i++)
                    m_sFiles[i] = (string)((clsProperty)fileList[i]).getCoreValue();
            }
            else
                m_sFiles = null;
            m_sMailPath = clsProperty.ToString(propDescs[ID_MailPath].objProperty.getCoreValue());
            m_sMessage = clsProperty.ToString(propDescs[ID_Body].objProperty.getCoreValue());
            // Reset before sending so ErrorFlag describes only this send; sendThread sets it back
            // to true on failure.
            propDescs[ID_ErrorFlag].objProperty.setProperty(false);
            // With Block set to true, the send runs on the caller's thread and both events fire
            // before DO returns. With Block false, a new thread sends the mail and the events fire
            // on the thread of the page holding this performer.
            if (clsProperty.ToBool(propDescs[ID_Block].objProperty.getCoreValue()))
            {
                sendThread();
                return;
            }
            // Without a lookup delegate frmOwner stays null, and raise then runs handlers on the
            // worker thread.
            frmOwner = clsAppGlobals.RequestFindPerformer == null ? null : clsAppGlobals.RequestFindPerformer(nParentID, (int)PerformerType.FORM, false, false) as Form;
            // thWork is assigned before Start, so the worker sees itself as thWork when raise
            // checks the current thread.
            thWork = new Thread(new ThreadStart(sendThread));
            thWork.Start();
        }

        /// <summary>
        /// Runs on the caller's thread when Block is true, otherwise on thWork.
        /// </summary>
        private void sendThread()
        {
            // Success raises Sent and leaves ErrorFlag false as send set it.
            if (this.SMTP_send())
            {
                raise(eSent);
                return;
            }
            // Set before Failed is raised so handlers already see ErrorFlag as true; the message
            // itself is read through the Error property.
            propDescs[ID_ErrorFlag].objProperty.setProperty(true);
            raise(eFailed);
        }

        /// <summary>
        /// Raises ev on the page's thread when the mail is sent on the worker thread.
        /// </summary>
        private void raise(clsEPEvent ev)
        {
            // All three conditions must hold to marshal. BeginInvoke queues the handler, so the
            // worker ends without waiting for it. In a blocking send, or with no usable form, the
            // handler runs synchronously on the current thread.
            if (Thread.CurrentThread == thWork && frmOwner != null && frmOwner.IsHandleCreated)
                frmOwner.BeginInvoke(new EventHandler(ev.epHandler), new object[] { this, null });
            else
                ev.epHandler(this, null);
        }

        #region IPerformer Members

        public short Version 
        {
            get { return VERSION; }
        }
		
		/// <summary>
		/// Set by the host and used as the page ID when looking up the owning form.
		/// </summary>
		public int ParentID
		{
			get { return nParentID; }
			set { nParentID = value; }
		}

        public void OnLanguageChange() { }

        /// <summary>
        /// Initializes a new instance: the name is written back through the Name property, and
        /// Ready records whether SMTP_Init succeeded.
        /// </summary>
        public void setDefault() 
        {
            // InstanceName returns an empty string when the stored name is null.
            string strName = this.InstanceName;
            propDescs[ID_Name].objProperty.setProperty(strName);

            //initialize Ready property
            propDescs[ID_LibReady].objProperty.setProperty(this.SMTP_Init());
        }

        /// <summary>
        /// Restores runtime state after loading: the library is reinitialized and each property
        /// change is replayed. Any exception is swallowed so a bad value cannot stop loading.
        /// </summary>
        public void OnDeserialize() 
        {
            try
            {
                //initialize Ready property
                bool bReload=this.SMTP_Init();
                // Ready is refreshed here because a stored value does not reflect whether the
                // library initialized in this session.
                propDescs[ID_LibReady].objProperty.setProperty(bReload);

                // Starts at 1, skipping Name. The replay rebuilds derived state such as the
                // attachment folder restriction from AttachFolder.
                for (int i = 1; i < PropertyCount; i++)
                    ((IProperties)this).OnPropertyChange(i, propDescs[i].objProperty.getCoreValue(), ref bReload);
            }
            catch
            {
            }
        }
        
        public void setRunData(string dataName, object data) { }

        public object getRunData(string dataName) { return null; }

        public void OnModeChange(bool bRun) { }

        /// <summary>
        /// Releases what SMTP_Init set up in setDefault or OnDeserialize.
        /// </summary>
        public void OnClosing() 
        {
            this.SMTP_Deinit();
        }

        /// <summary>
        /// Stored for the host; not otherwise used in this class.
        /// </summary>
        public IEPUIDesigner GroupOwner
        {
            get { return grpOwner; }
            set { grpOwner = value; }
        }

        public void OnRebindData() { }

        #region Methods

        /// <summary>
        /// Fixed at eight, matching objMethods.
        /// </summary>
        public int getMethodCount() { return MethodCount; }

        /// <summary>
        /// Returns null outside 0 to 7. Because objMethods is shared, each call repoints the entry
        /// and its parameter descriptors at this instance.
        /// </summary>
        public clsMethod getMethod(int index) 
        {
            // Parameter descriptors may be null, so each is checked before SetOwner.
            if(index>=0 && index<MethodCount) {
                objMethods[index].owner = this;
                for(int i=0;i<objMethods[index].ParamCount;i++)
                {
                    clsPropertyDesc objDesc=objMethods[index].getParameterType(i);
                    if(objDesc!=null)
                        objDesc.SetOwner(this);
                }
                // The name and description are refreshed from the UI tables on every fetch, so
                // they follow language changes.
                objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index), clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)index));
                return objMethods[index];
            }
            return null;
        }
        
        /// <summary>
        /// Always returns DialogResult.Retry.
        /// </summary>
        public DialogResult SetActionParameters(clsMethod Method, clsAction objAct) 
        {
            return DialogResult.Retry;
        }
        
        public void OnSetMethodParameter(clsMethod Method) { }

        /// <summary>
        /// Runs one action by method ID. Any exception from the cases is passed to NotifyException
        /// instead of propagating to the caller.
        /// </summary>
        public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
        {
            try
            {
                string strValue = null;

                // Method IDs outside 0 to 7 match no case and do nothing.
                switch (objAction.nMethodID)
                {
                    case IDM_SetProp:
                        // Both the parameter descriptor and its value must have the expected
                        // types; otherwise the action does nothing.
                        clsPropPerformerProp propDesc = objAction.methodParams[0] as clsPropPerformerProp;
                        clsPerformerProp pprop = objAction.methodParams[0].getValue() as clsPerformerProp;
                        // Goes through setProperty, so multi-valued properties use AdditionalID as
                        // the key and a real change triggers OnPropertyChange.
                        if (pprop != null && propDesc != null)
                            ((IProperties)this).setProperty(pprop.PropertyID, pprop.AdditionalID, objAction.methodParams[1].getCoreValue());
                        break;

                    // Returns at once for a non-blocking send; Sent or Failed arrives later.
                    case IDM_Send:
                        send();
                        break;

                    case IDM_AssignActs:
                        // The event ID, the action list, the event object and the loader delegate
                        // must all be present, or nothing is assigned.
                        clsEventID ev = objAction.methodParams[0].getCoreValue() as clsEventID;
                        if (ev != null)
                        {
                            clsPerformerActions acts = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
                            if (acts != null)
                            {
                                // Resolved through getEventByID, so only IDs 200 and 201 find an
                                // event.
                                IEvent ievent = ((IPerformer)this).getEventByID(ev.EventID);
                                if (ievent != null && clsAppGlobals.OnLoadEventHandler != null)
                                {
                                    // The first argument is the negation of acts.bIsTask.
                                    clsTask task = clsAppGlobals.OnLoadEventHandler((!acts.bIsTask), acts.ActionID);
                                    ievent.getBaseEvent().setTask(task);
                                }
                            }
                        }
                        break;

                    case IDM_AttachUI:
                        // Opens the dialog with the page's form as its owner.
                        Form frmOwner = clsAppGlobals.RequestFindPerformer(nParentID, (int)PerformerType.FORM, false, false) as Form;
                        object objCoreValue = propDescs[ID_Attaches].objProperty.getCoreValue();
                        // The current attachment list is passed by reference into the descriptor's
                        // selection dialog.
                        propDescs[ID_Attaches].showSelectionDialog(frmOwner, ref objCoreValue);
                        break;

                    case IDM_AddFile:
                        strValue = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
                        // An empty path adds nothing.
                        if (strValue.Length > 0)
                        {
                            // A missing or non-list value is replaced with a new empty list before
                            // the file is added.
                            clsFileList fileList = propDescs[ID_Attaches].objProperty.getCoreValue() as clsFileList;
                            if (fileList == null)
                                fileList = new clsFileList();
                            fileList.AddFile(strValue);
                            // Stores the list back so the property holds the updated value.
                            propDescs[ID_Attaches].objProperty.setTypeAndValue(fileList);
                        }

                        break;

                    // Leaves an empty list in the property even when it had no list before.
                    case IDM_DelFiles:
                        clsFileList fileList1 = propDescs[ID_Attaches].objProperty.getCoreValue() as clsFileList;
                        if (fileList1 == null)
                            fileList1 = new clsFileList();
                        fileList1.Clear();
                        
                        propDescs[ID_Attaches].objProperty.setTypeAndValue(fileList1);

                        break;

                    case IDM_AddRCV:
                        strValue = clsProperty.ToString(objAction.methodParams[0].getCoreValue());
                        // Extra receivers go to the inherited SMTP state, separate from the To
                        // property; an empty address is skipped.
                        if (strValue.Length > 0)
                            this.SMTP_addOtherRcv(strValue);

                        break;

                    // Clears only receivers added through AddReceiver; To, CC and BCC are
                    // unchanged.
                    case IDM_ClearRCV:
                        this.SMTP_removeAllotherRcv();

                        break;

                }
            }
            catch (Exception e1)
            {
                // Failures are reported to the host instead of thrown, so the next action still
                // runs.
                clsAppGlobals.NotifyException(this, e1);
            }

        }

        #endregion

        #region Events

        /// <summary>
        /// Fixed at two: Sent and Failed.
        /// </summary>
        public int getEventCount() { return eventCount; }

        /// <summary>
        /// Returns null outside 0 and 1.
        /// </summary>
        public IEvent getEventByIndex(int Index) 
        {
            if(Index>=0 && Index<EPevents.Length)
                return EPevents[Index];
            return null;
        }

        /// <summary>
        /// Returns null for any ID other than 200 or 201.
        /// </summary>
        public IEvent getEventByID(int eventID) 
        {
            int nIndex = EventIDtoIndex(eventID);
            if (nIndex >= 0 && nIndex < EPevents.Length)
                return EPevents[nIndex];
            return null;
        }
        
        /// <summary>
        /// The name arrays only bound the index; the text returned comes from objUIEvent and
        /// follows the current language.
        /// </summary>
        public string getEventNameByID(int eventID) 
        {
            int nIndex = EventIDtoIndex(eventID);
            if (nIndex >= 0 && nIndex < EventNames.Length)
                return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)nIndex);
            return "";
        }
        
        /// <summary>
        /// Returns an empty string for an unknown ID.
        /// </summary>
        public string getEventDescByID(int eventID) 
        {
            int nIndex = EventIDtoIndex(eventID);
            if (nIndex >= 0 && nIndex < EventDescs.Length)
                return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)nIndex);
            return "";
        }

        #endregion

        /// <summary>
        /// The getter reads entry 0 of objUIType, and the setter writes TYPENAME.
        /// </summary>
        public string StaticTypeName
        {
            get { return clsAppGlobals.objUIText.GetText(objUIType, 0); }
            set { TYPENAME = value; }
        }

        /// <summary>
        /// Entry 1 of ep.objCtrlTypes.
        /// </summary>
        public string StaticCategory
        {
            get { return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 1);
            }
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

        /// <summary>
        /// A per-instance image overrides the shared default; setting null restores the default.
        /// </summary>
        public Image ImageIcon
        {
            get
            {
                if (instImg != null)
                    return instImg;
                return DefImg;
            }
            set { instImg = value; }
        }

        /// <summary>
        /// Backed by the Name property rather than a field.
        /// </summary>
        public string InstanceName
        {
            // A null value reads as an empty string.
            get
            {
                object oName = propDescs[ID_Name].objProperty.getCoreValue();
                if (oName == null)
                    return "";
                return oName.ToString();
            }
            set
            {
                // Setting the name marks the object changed, which only takes effect in design
                // mode.
                propDescs[ID_Name].objProperty.setProperty(value);
                ((IProperties)this).Changed = true;
            }
        }

        /// <summary>
        /// Held for the host; nothing in this class reads it.
        /// </summary>
        public int ID
        {
            get { return nID; }
            set { nID = value; }
        }
  
        #endregion

        #region IProperties Members

        /// <summary>
        /// Fills default texts by property ID; InitUIRes copies them into the UI tables.
        /// </summary>
        static private void initPropertyNames() 
        {
            PROPNames[ID_Name] = "Name";
            PROPDescs[ID_Name] = "SendMail performer name.";

            PROPNames[ID_SMTP] = "MailServer";
            PROPDescs[ID_SMTP] = "The SMTP server name.";

            PROPNames[ID_Port] = "Port";
            PROPDescs[ID_Port] = "The port number for connecting to SMTP server.";
            
            PROPNames[ID_Domain] = "Domain";
            PROPDescs[ID_Domain] = "The domain for contacting SMTP server. If it is blank then the part of SMTP name after dot will be used as the domain. If the SMTP name does not contain a dot then the whole SMTP name will be used as the domain.";
            
            PROPNames[ID_Timeout] = "Timeout";
            PROPDescs[ID_Timeout] = "The timeout value (in seconds) for connecting to the SMTP server.";
            
            PROPNames[ID_From] = "From";
            PROPDescs[ID_From] = "Sender email address";
            
            PROPNames[ID_To] = "To";
            PROPDescs[ID_To] = "Receiver email addresses.";

            PROPNames[ID_CC] = "CC";
            PROPDescs[ID_CC] = "Carbon copy.";

            PROPNames[ID_BCC] = "BCC";
            PROPDescs[ID_BCC] = "Blind carbon copy.";

            PROPNames[ID_Subject] = "Subject";
            PROPDescs[ID_Subject] = "Email subject";

            PROPNames[ID_Body] = "Body";
            PROPDescs[ID_Body] = "Email body";

            PROPNames[ID_Attaches] = "Attaches";
            PROPDescs[ID_Attaches] = "Attachments.";

            PROPNames[ID_MailPath] = "MailPath";
            PROPDescs[ID_MailPath] = "Work Folder for receiving emails.";

            PROPNames[ID_Block] = "Block";
            // Block defaults to true in initPropertyTypes, so sends wait unless it is changed.
            PROPDescs[ID_Block] = "If it is set to True, the program will wait for the Send action to finish before executing the next action. For sending small emails or sending many emails, it is recommended to set it to True. If you are sending one large email, then you may set it to False so that your program can do other things while that large email is being sent.";

            PROPNames[ID_Error] = "Error";
            PROPDescs[ID_Error] = "Error message when Failed event occurs";

            PROPNames[ID_ErrorFlag] = "ErrorFlag";
            PROPDescs[ID_ErrorFlag] = "Error Flag for last sending operation. True: sending email failed; False: sending email succeeded.";

            //version 2
            PROPNames[ID_AttachDir] = "AttachFolder";
            PROPDescs[ID_AttachDir] = "If this property is set to a folder then the user may only select attachment files from this folder.";

            PROPNames[ID_LibReady] = "Ready";
            PROPDescs[ID_LibReady] = "This property indicates whether this performer is ready to send out emails.";
        }

        /// <summary>
        /// Builds a fresh descriptor for every property ID; propDescs must be full before anything
        /// reads a property.
        /// </summary>
        private void initPropertyTypes() 
        {
            //name
            this.propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "Sendmail");
            // Name may be edited in design mode but not at run time.
            this.propDescs[ID_Name].bRuntimeReadOnly = true;
            this.propDescs[ID_Name].nAttributes = 1;
            //server
            this.propDescs[ID_SMTP] = new clsPropRunData1Desc(ID_SMTP, false, "");
            // Defaults: port 25, and the timeout of 60 is in seconds according to its description.
            this.propDescs[ID_Port] = new clsPropertyDesc(ID_Port, false, 25);
            this.propDescs[ID_Domain] = new clsPropertyDesc(ID_Domain, false, "");
            this.propDescs[ID_Timeout] = new clsPropertyDesc(ID_Timeout, false, 60);
            this.propDescs[ID_From] = new clsPropRunData1Desc(ID_From, false, "");
            this.propDescs[ID_To] = new clsPropRunData1Desc(ID_To, false, "");
            this.propDescs[ID_CC] = new clsPropRunData1Desc(ID_CC, false, "");
            this.propDescs[ID_BCC] = new clsPropRunData1Desc(ID_BCC, false, "");
            this.propDescs[ID_Subject] = new clsPropRunData1Desc(ID_Subject, false, "");
            this.propDescs[ID_Body] = new clsPropRunData1Desc(ID_Body, false, "");

            // Starts with a null list; IDM_AddFile and IDM_DelFiles create a clsFileList when
            // needed.
            clsPropFileListDesc fileDesc = new clsPropFileListDesc(ID_Attaches, false, null);
            this.propDescs[ID_Attaches] = fileDesc;

            this.propDescs[ID_MailPath] = new clsPropertyDesc(ID_MailPath, false, "");
            
            // Default true, so send runs synchronously unless changed.
            this.propDescs[ID_Block] = new clsPropBoolDesc(ID_Block, false, true);

            this.propDescs[ID_Error] = new clsPropertyDesc(ID_Error, false, "");
            // Error, ErrorFlag and Ready are read-only in both modes; only this class writes them,
            // through objProperty.
            this.propDescs[ID_Error].bReadOnly = true;
            this.propDescs[ID_Error].bRuntimeReadOnly = true;
            
            this.propDescs[ID_ErrorFlag] = new clsPropBoolDesc(ID_ErrorFlag, false, false);
            this.propDescs[ID_ErrorFlag].bReadOnly = true;
            this.propDescs[ID_ErrorFlag].bRuntimeReadOnly = true;

            //version 2
            this.propDescs[ID_AttachDir] = new clsPropertyDesc(ID_AttachDir, false, "");

            // Starts false until setDefault or OnDeserialize records the SMTP_Init result.
            this.propDescs[ID_LibReady] = new clsPropBoolDesc(ID_LibReady, false, false);
            this.propDescs[ID_LibReady].bReadOnly = true;
            this.propDescs[ID_LibReady].bRuntimeReadOnly = true;

            // Called last, after every descriptor exists.
            clsProperty.AssignOwner(this);
        }

        /// <summary>
        /// Number of property IDs, 18.
        /// </summary>
        public int Count
        {
            get { return PropertyCount; }
        }

        /// <summary>
        /// Returns the localized name, or an empty string for an index outside 0 to 17.
        /// </summary>
        public string GetPropertyName(int index)
        {
            if(index>=0 && index<PROPNames.Length)
                return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
            return "";
        }

        public string GetPropertyDesc(int index) 
        {
            if(index>=0 && index<PROPDescs.Length)
                return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
            return "";
        }

        /// <summary>
        /// Returns null for an index out of range.
        /// </summary>
        public clsPropertyDesc this[int index] 
        {
            get 
            {
                clsPropertyDesc rtnProperty = null;
                if (index >= 0 && index < propDescs.Length)
                {
                    rtnProperty = propDescs[index];
                    switch (index)
                    {
                        // Error is refreshed from strLastErr on every read, so it shows the latest
                        // failure message; GetDescObject skips this refresh.
                        case ID_Error:
                            rtnProperty.objProperty.setProperty(strLastErr);
                            break;
                    }                                        
                }

                return rtnProperty;
            }
        }
        
        /// <summary>
        /// Returns the raw descriptor without the Error refresh the indexer does.
        /// </summary>
        public clsPropertyDesc GetDescObject(int index) 
        {
            if(propDescs!=null && index>=0 && index<propDescs.Length)
                return propDescs[index];
            return null;
        }

        /// <summary>
        /// Reacts to a change already stored in the descriptor. rawData is ignored, and bReload is
        /// never changed here.
        /// </summary>
        public void OnPropertyChange(int index, object rawData, ref bool bReload)
        {
            if (index >= 0 && index < PropertyCount) 
            {
                try
                {
                    // The stored value is read instead of rawData, so a replay from OnDeserialize
                    // sees the loaded value.
                    object oRawData = propDescs[index].objProperty.getCoreValue();
                    // A null value leaves Changed untouched and skips the folder update.
                    if (oRawData != null)
                    {
                        if (index == ID_AttachDir)
                        {
                            clsPropFileListDesc fileDesc = propDescs[ID_Attaches] as clsPropFileListDesc;
                            // Pushes the AttachFolder value into the attachment descriptor so
                            // later file selection is limited to that folder.
                            fileDesc.RestrictToFolder = clsProperty.ToString(oRawData);
                        }

                        ((IProperties)this).Changed = true;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Reading works in any mode; writes only take effect in design mode.
        /// </summary>
        public bool Changed 
        {
            get { return bDirty; }
            set 
            {
                // Run-mode changes never mark the object as needing to be saved.
                if(!clsAppGlobals.RunMode)
                    bDirty = value;
            }
        }

        //Extra properties
        public void setProperty(int index, object key, object oValue)
        {
            // An out-of-range index is ignored.
            if (index >= 0 && index < propDescs.Length)
            {
                bool bChange = false;
                // Multi-valued properties store the value under key; others ignore key.
                if (propDescs[index].objProperty.IsMultipleValued())
                    bChange = propDescs[index].objProperty.setProperty(key, oValue);
                else
                    bChange = propDescs[index].objProperty.setProperty(oValue);

                // OnPropertyChange runs only when the descriptor reports that the value changed,
                // so setting an equal value does not mark the object dirty.
                if (bChange)
                {
                    // The reload flag is local and discarded after the call.
                    bool bReload = false;
                    ((IProperties)this).OnPropertyChange(index, oValue, ref bReload);
                }
            }
        }

        /// <summary>
        /// Returns null for an index out of range; otherwise the value is read through the indexer,
        /// so Error is current.
        /// </summary>
        public object getProperty(int index, object key)
        {
            // Going through the indexer refreshes Error from strLastErr first.
            clsPropertyDesc desc = ((IProperties)this)[index];
            if (desc != null)
            {
                if (desc.objProperty.IsMultipleValued())
                    return desc.objProperty.getCoreValue(key);
                return desc.objProperty.getCoreValue();
            }

            return null;
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Saving is delegated to clsPerformerSerializer, which uses the IProperties view of this
        /// object.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context) 
        {
            clsPerformerSerializer s = new clsPerformerSerializer(this);
            s.Save(info, context);
        }

        /// <summary>
        /// Deserialization constructor: Init must come first so descriptors and events exist before
        /// Load writes values into them.
        /// </summary>
        protected EPSendMail(SerializationInfo info, StreamingContext context)
        {
            Init();
            clsPerformerSerializer s = new clsPerformerSerializer(this);
            s.Load(info, context);
            short version = s.VERSION;
        }
        
        #endregion

        #region IUIResource

        /// <summary>
        /// Builds seven localized text tables from the defaults; the static constructor calls it
        /// only after every default array is filled.
        /// </summary>
        static private void InitUIRes()
        {
            // Entry 0 holds the type name and entry 1 the description, read by StaticTypeName and
            // StaticDescription.
            objUIType = new clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);
            objUIType.SetDefault(0, TYPENAME);
            objUIType.SetDefault(1, sDesc);
            // Property name and description tables, each with one entry per property ID.
            objUIProperty = new clsUIMessages(PropertyCount, CatID, TYPENAME, 100, "Properties");
            objUIPropertyDesc = new clsUIMessages(PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
            // Uses ushort to match the SetDefault index type; it stays below 18.
            for (ushort i = 0; i < PropertyCount; i++)
            {
                objUIProperty.SetDefault(i, PROPNames[i]);
                objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
            }
            // The event tables are sized by eventCount, so a new event needs a larger count and a
            // matching name.
            objUIEvent = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
            objUIEventDesc = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");
            for (ushort i = 0; i < eventCount; i++)
            {
                objUIEvent.SetDefault(i, EventNames[i]);
                objUIEventDesc.SetDefault(i, EventDescs[i]);
            }
            // Method text defaults come from objMethods, which must already be filled.
            objUIMethod = new clsUIMessages(MethodCount, CatID, TYPENAME, 1000, "Method");
            objUIMethodDesc = new clsUIMessages(MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
            for (ushort i = 0; i < MethodCount; i++)
            {
                objUIMethod.SetDefault(i, objMethods[i].MethodName);
                objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
            }

        }

        /// <summary>
        /// Filled once by InitUIRes; getMethod and the property and event getters read these
        /// instead of the default arrays.
        /// </summary>
        static private clsUIMessages objUIType;
        static private clsUIMessages objUIProperty;
        static private clsUIMessages objUIPropertyDesc;
        static private clsUIMessages objUIEvent;
        static private clsUIMessages objUIEventDesc;
        static private clsUIMessages objUIMethod;
        static private clsUIMessages objUIMethodDesc;

        #region IUIResource Members

        /// <summary>
        /// Returns a new array on each call in a fixed order: type, properties, property
        /// descriptions, events, event descriptions, methods, method descriptions.
        /// </summary>
        public IUIText[] GetUITexts()
        {
            IUIText[] aUIText = new IUIText[7];
            aUIText[0] = objUIType;
            aUIText[1] = objUIProperty;
            aUIText[2] = objUIPropertyDesc;
            aUIText[3] = objUIEvent;
            aUIText[4] = objUIEventDesc;
            aUIText[5] = objUIMethod;
            aUIText[6] = objUIMethodDesc;
            return aUIText;
        }

        /// <summary>
        /// Returns a fixed comma-separated list of two file names.
        /// </summary>
        public string DistributionFiles()
        {
            return "CSMTPL32.DLL,CSMSGL32.DLL";
        }

        #endregion
        #endregion

    }
}
