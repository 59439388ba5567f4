/*
 * Implements a menu performer that holds a tree of clsEPMenuItem entries, exposes its name and
 * menu contents as two properties, saves them through custom serialization, and presents every
 * menu item as an event. The static constructor loads a default icon and builds three text tables
 * shared by all instances, while each instance builds its two property descriptors in Init before
 * anything else. Reading a property pushes the current name or item array into its descriptor, and
 * a property change copies the value back and raises OnMenuChange. Event lookups walk the item
 * tree depth-first in pre-order, and CreateMenus turns the top-level items into a WinForms
 * MainMenu or ContextMenu.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;



/** \ingroup MenuPerformer */
namespace CyvoLix
{
    [Serializable()]
    public class clsMenuPerformer : IPerformer, Iepid, IProperties, ISerializable, IUIResource, IMenu
    {
        #region  define variable

        /// <summary>
        /// Written under "VER" and compared exactly when deserializing; a stream with any other
        /// value leaves the name at its default and the menu empty.
        /// </summary>
        private const short VERSION = 1;
        private const ushort CatID = 15;
        /// <summary>
        /// Kept as a static field rather than a constant because the Iepid.StaticTypeName setter
        /// assigns it; the text tables built from it in the static constructor keep the value they
        /// were built with.
        /// </summary>
        private static string TYPENAME = "Menu";
        /// <summary>
        /// ID_Name and ID_Menu index PROPNames, PROPDescs, propDescs and the property text tables,
        /// so PropertyCount must equal the number of these IDs.
        /// </summary>
        private const short ID_Name = 0;
        private const short ID_Menu = 1;

        private const short PropertyCount = 2;
        /// <summary>
        /// No methods are offered, so getMethod always returns null.
        /// </summary>
        private const int MethodCount = 0;

        protected static string sDesc = "Menu performer may be used as a page's main menu, which is displayed on top of the page. "
                                       + "It can also be used as a context menu of a performer. When it is used as a context menu, "
                                       + "right-click on the hosting performer will bring up the menu. You link the menu performer to its host "
                                       + "by assign the menu performer to its host's menu property.";

        private static Image DefImg;
        private int nParentID = 0;
        private Image instImg = null;
        private string sName = "Menu1";

        private int nID = 0;

        private bool bDirty = false;

        private static clsUIMessages objUIType = null;
        private static clsUIMessages objUIProperty = null;
        private static clsUIMessages objUIPropertyDesc = null;


        /// <summary>
        /// Filled once in the static constructor; they supply the default texts and the bounds used
        /// by the property index checks.
        /// </summary>
        private static string[] PROPNames = new string[PropertyCount];
        private static string[] PROPDescs = new string[PropertyCount];

        private IEPUIDesigner grpOwner = null;

        /// <summary>
        /// Per-instance descriptors; Init fills both slots, and every IProperties member relies on
        /// that.
        /// </summary>
        private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];

        /// <summary>
        /// Top-level items only, each of which may carry SubItems; null and a zero-length array
        /// both mean an empty menu.
        /// </summary>
        protected clsEPMenuItem[] epMenuItems = null;

        /// <summary>
        /// Runs once before first use. The type table gets two entries, 0 for the type name and 1
        /// for the description, and the two property tables get one entry per property ID.
        /// GetUITexts hands out these same three tables.
        /// </summary>
        static clsMenuPerformer()
        {
            System.Resources.ResourceManager res = new System.Resources.ResourceManager(typeof(FRMRES));

            DefImg = (System.Drawing.Bitmap)res.GetObject("picMenu.Image");


            PROPNames[ID_Name] = "Name";
            PROPDescs[ID_Name] = "Menu name";
            PROPNames[ID_Menu] = "Menu";
            PROPDescs[ID_Menu] = "Menu contents";


            
            // create a new UI message object
            objUIType = new clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);

            objUIType.SetDefault(0, TYPENAME);
            objUIType.SetDefault(1, sDesc);

            objUIProperty = new clsUIMessages(PropertyCount, CatID, TYPENAME, 80, "Properties");
            objUIPropertyDesc = new clsUIMessages(PropertyCount, CatID, TYPENAME, 160, "Property descriptions");

            for (ushort tmp = 0; tmp < PropertyCount; tmp++)
            {
                objUIProperty.SetDefault(tmp, PROPNames[tmp]);
                objUIPropertyDesc.SetDefault(tmp, PROPDescs[tmp]);
            }
        }


        /// <summary>
        /// Called first by both constructors so that the descriptors exist even if deserialization
        /// fails. The Menu slot gets a clsPropMenuDesc because the Menu code later reads that
        /// slot's objProperty as clsPropMenu.
        /// </summary>
        private void Init()
        {
            propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "");

            // make this property read only at runtime
            propDescs[ID_Name].nAttributes = 1;


            propDescs[ID_Menu] = new clsPropMenuDesc(ID_Menu, true, "");

            // tell properties this object is the owner
            clsProperty.AssignOwner(this);

        }
        #endregion


        #region IPerformer members
        public clsMenuPerformer()
        {
            Init();
        }




        #region serialization stuff
        /// <summary>
        /// Backing delegate for the OnMenuChange event; it is raised with null event args when the
        /// Menu property changes.
        /// </summary>
        private EventHandler OnMenuChangeEvent = null;

        short IPerformer.Version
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

        void IPerformer.OnClosing()
        {
        }

        void IPerformer.OnRebindData()
        {
        }


        void IPerformer.OnLanguageChange()
        {
        }

        /// <summary>
        /// Writes version, ID and name, then the item count and each top-level item under the keys
        /// "mn0", "mn1" and so on. A null name is replaced by "" on the instance itself before it
        /// is written.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("VER", VERSION);
            info.AddValue("ID", nID);

            if (sName == null)
            {
                sName = "";
            }
            info.AddValue("Name", sName);


            int i;
            // Count is 0 while epMenuItems is null, so the loop below only indexes the array when
            // it exists.
            int nMax = Count;
            info.AddValue("count", nMax);

            for (i = 0; i < nMax; i++)
            {
                info.AddValue("mn" + i.ToString(), epMenuItems[i], typeof(clsEPMenuItem));
            }

        }

        /// <summary>
        /// Init runs before reading, so a failed read still leaves usable descriptors. Any
        /// exception is passed to NotifyException, and fields read before the failure are kept.
        /// AssignOwner is then called again after reading.
        /// </summary>
        protected clsMenuPerformer(SerializationInfo info, StreamingContext context)
        {
            Init();

            try
            {
                short ver = info.GetInt16("VER");
                if (ver == VERSION)
                {

                    nID = info.GetInt32("ID");

                    sName = info.GetString("Name");

                    int nCount = info.GetInt32("count");

                    // The stored count is clamped to between 0 and 300; a stored 500, for example,
                    // reads only mn0 through mn299.
                    if (nCount < 0)
                    {
                        nCount = 0;
                    }
                    if (nCount > 300)
                    {
                        nCount = 300;
                    }

                    epMenuItems = new clsEPMenuItem[nCount];

                    for (int i = 0; i < nCount; i++)
                    {
                        epMenuItems[i] = (clsEPMenuItem)info.GetValue("mn" + i.ToString(), typeof(clsEPMenuItem));
                    }

               }
            }
            catch (Exception ex)
            {
                clsAppGlobals.NotifyException(this, ex);
            }

            clsProperty.AssignOwner(this);

        }
        #endregion



        string Iepid.StaticTypeName
        {
            get
            {
                // Returns the current-language text of entry 0 of the type table, not the TYPENAME
                // field.
                return clsAppGlobals.objUIText.GetText(objUIType, 0);

            }
            set
            {
                TYPENAME = value;
            }
        }

        string Iepid.StaticParentCategory
        {
            get
            {
                return "";
            }
        }

        string Iepid.StaticCategory
        {
            get
            {
                return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 0);
            }
        }

        string Iepid.InstanceName
        {
            get
            {
                return sName;
            }
            set
            {
                sName = value;
            }
        }


        Image Iepid.ImageIcon
        {
            get
            {
                // Falls back to the shared default icon; setting null restores the default.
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



        string Iepid.StaticDescription
        {
            get
            {
                // Reads entry 1 of the type table; the setter below changes only the static sDesc
                // field.
                return clsAppGlobals.objUIText.GetText(objUIType, 1);
            }
            set
            {
                sDesc = value;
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

        void IPerformer.setDefault()
        {

            // Pushes the current name into the Name descriptor so that the descriptor and the
            // field agree.
            sName = ((Iepid)this).InstanceName;

            // initialize property descriptors
            propDescs[ID_Name].objProperty.setProperty(sName);

        }

        void IPerformer.OnDeserialize()
        {
            
        }

        void IPerformer.OnModeChange(bool bRun)
        {
        }



        void IPerformer.setRunData(string dataName, object oValue)
        {
        }

        object IPerformer.getRunData(string dataName)
        {
            return null;
        }

        public string DistributionFiles()
        {
          return "";
        }
        #endregion

        #region IProperies members
        int IProperties.Count
        {
            get
            {
                // Always PropertyCount, which is 2.
                return PROPNames.Length;
            }
        }

        string IProperties.GetPropertyName(int index)
        {
            // An index outside 0 to 1 yields "" rather than throwing; an in-range index is cast to
            // ushort to address the text table.
            if (index >= 0 && index < PROPNames.Length)
            {
                return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
            }
            else
            {
                return "";
            }
        }

        string IProperties.GetPropertyDesc(int index)
        {
            if (index >= 0 && index < PROPDescs.Length)
            {
                return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
            }
            else
            {
                return "";
            }

        }

        clsPropertyDesc IProperties.GetDescObject(int index)
        {

            if (propDescs != null && index >= 0 && index < propDescs.Length)
            {
                return propDescs[index];
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Refreshes the descriptor from the live fields before returning it, so callers always see
        /// current values. An out-of-range index gives null.
        /// </summary>
        clsPropertyDesc IProperties.this[int index]
        {
            get
            {
                if (index >= 0 && index < PROPNames.Length)
                {
                    // initialize property descriptors

                    switch (index)
                    {
                        case ID_Name:
                            propDescs[index].objProperty.setProperty(sName);

                            break;

                        case ID_Menu:
                            clsPropMenu objStr = propDescs[index].objProperty as clsPropMenu;
                            // Replacing null with an empty array gives the editor a value to show;
                            // Count still reports 0 afterwards.
                            if (epMenuItems == null)
                            {
                                epMenuItems = new clsEPMenuItem[0];
                            }
                            objStr.setTypeAndValue(epMenuItems);

                            break;
                    }

                    return propDescs[index];
                }
                else
                {
                    return null;
                }
            }
        }


        /// <summary>
        /// Copies an edited value back from the descriptor into the fields. Any exception is
        /// swallowed, including the one a null rawData causes at GetType, so a failed change leaves
        /// the fields as they were at that point and bDirty unchanged.
        /// </summary>
        void IProperties.OnPropertyChange(int index, object rawData, ref bool bReload)
        {
            clsPropMenu objIL;

            try
            {
                switch (index)
                {
                    case ID_Name:

                        // A value-type rawData is converted with ToString; otherwise the name is
                        // read back from the Name descriptor.
                        if (rawData.GetType().IsValueType)
                        {
                            sName = rawData.ToString();
                        }
                        else
                        {
                            sName = propDescs[ID_Name].objProperty.getValue().ToString();
                        }

                        break;

                    case ID_Menu:



                        objIL = propDescs[index].objProperty as clsPropMenu;


                        // The new items come from the descriptor, not from rawData; if the value
                        // is not a clsEPMenuItem[], the cast gives null and the menu becomes
                        // empty.
                        epMenuItems = objIL.getValue() as clsEPMenuItem[];

                        if (OnMenuChangeEvent != null)
                        {
                            OnMenuChangeEvent(this, null);
                        }

                        // Refreshes events because the item set is the performer's event list.
                        clsEPDesignTools.RefreshEvents();

                        break;
                }

                // Only design-time edits mark the performer as changed.
                if (!clsAppGlobals.RunMode)
                {
                    bDirty = true;
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Null values are ignored. For Name, a non-string value throws InvalidCastException, and
        /// nothing here catches it. For Menu, a value that is not a clsEPMenuItem[] is ignored.
        /// </summary>
        void IProperties.setProperty(int index, object key, object oValue)
        {

            if (oValue == null)
            {
                return;
            }

            switch (index)
            {
                case ID_Name:

                    sName = (string)oValue;

                    // initialize property descriptors
                    propDescs[ID_Name].objProperty.setProperty(sName);

                    break;



                case ID_Menu:


                    clsEPMenuItem[] val = oValue as clsEPMenuItem[];

                    if (val != null)
                    {
                        epMenuItems = val;

                        clsPropMenu objIL = propDescs[index].objProperty as clsPropMenu;
                        objIL.setTypeAndValue(val);
                    }

                    break;


            }

        }

        object IProperties.getProperty(int index, object key)
        {
            // Goes through the indexer, so the descriptor is refreshed before its value is read.
            clsPropertyDesc desc = ((IProperties)this)[index];
            if (desc != null && desc.objProperty != null)
            {
                return desc.objProperty.getValue();
            }
            else
            {
                return null;
            }
        }


        bool IProperties.Changed
        {
            get
            {
                return bDirty;
            }
            set
            {
                // At run time the setter does nothing, so the flag changes only in design mode.
                if (!clsAppGlobals.RunMode)
                {
                    bDirty = value;
                }
            }
        }

        #endregion

        #region  IPerformer methods

        int IPerformer.getMethodCount()
        {
            return MethodCount;
        }


        void IPerformer.OnSetMethodParameter(clsMethod Method)
        {
        }

        DialogResult IPerformer.SetActionParameters(clsMethod Method, clsAction objAct)
        {
            return DialogResult.Retry;
        }

        void IPerformer.DO(clsAction objAction, object sender, EPSTDEventArgs e)
        {

        }

        clsMethod IPerformer.getMethod(int index)
        {
            return null;
        }
        #endregion

        #region events
        #region object counting & iteration
        /// <summary>
        /// Depth-first pre-order search. idx counts every visited item across the whole tree and is
        /// never reset, while level is the depth, with top-level items at 0 and restored on exit.
        /// The match gets its index and level written onto it. For top items A (children B and C)
        /// and D, the indexes are A 0, B 1, C 2, D 3, and B has level 1.
        /// </summary>
        private clsEPMenuItem getMenuItemByID(int id, ref int level, ref int idx, clsEPMenuItem[] items)
        {
            level++;

            clsEPMenuItem item = null;
            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    idx++;
                    if (id == items[i].ID)
                    {
                        item = items[i];
                        item.index = idx;
                        item.level = level;
                        break;
                    }
                    else
                    {
                        // Only items that report children are searched further, and the child
                        // array is passed as SubItems.
                        if (items[i].Count > 0)
                        {
                            item = getMenuItemByID(id, ref level, ref idx, items[i].SubItems);
                            if (item != null)
                            {
                                break;
                            }
                        }

                    }
                }
            }

            level = level - 1;
            return item;
        }
        private clsEPMenuItem getMenuItemByID(int id)
        {
            clsEPMenuItem objR = null;
            if (epMenuItems != null)
            {
                // Both counters start at -1 so that the first increments make the top level 0 and
                // the first item index 0.
                int level = -1;
                int i = -1;
                objR = getMenuItemByID(id, ref level, ref i, epMenuItems);
            }

            return objR;
        }

        /// <summary>
        /// The same walk as the ID search, but it matches on pre-order position, so its numbering
        /// agrees with countItems; in the A, B, C, D example, index 3 gives D.
        /// </summary>
        private clsEPMenuItem getMenuItemByIndex(int index, ref int level, ref int idx, clsEPMenuItem[] items)
        {
            level++;

            clsEPMenuItem item = null;
            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    idx++;
                    if (idx == index)
                    {
                        item = items[i];
                        item.index = idx;
                        item.level = level;
                        break;
                    }
                    else
                    {
                        if (items[i].Count > 0)
                        {
                            item = getMenuItemByIndex(index, ref level, ref idx, items[i].SubItems);
                            if (item != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            level = level - 1;

            return item;
        }
        private clsEPMenuItem getMenuItemByIndex(int index)
        {
            clsEPMenuItem objR = null;
            if (epMenuItems != null)
            {
                int level = -1;
                int idx = -1;
                objR = getMenuItemByIndex(index, ref level, ref idx, epMenuItems);
            }

            return objR;
        }
        #endregion

        string IPerformer.getEventNameByID(int eventID)
        {

            string sName = "";
            clsEPMenuItem item = getMenuItemByID(eventID);
            if (item != null)
            {
                // Indents by two spaces per level, which the ID lookup has just stored; for
                // example, a level-2 item named "Open" comes back as four spaces followed by
                // "Open".
                for (int i = 0; i < item.level; i++)
                {
                    sName += "  ";
                }
                sName += item.Name;
            }

            return sName;
        }

        string IPerformer.getEventDescByID(int eventID)
        {
            // This local hides the static description field, which is left untouched.
            string sDesc = "";
            clsEPMenuItem item = getMenuItemByID(eventID);
            if (item != null)
            {
                for (int i = 0; i < item.level; i++)
                {
                    sDesc += "  ";
                }
                sDesc += item.Description;
            }
            return sDesc;
        }

        #region event enumeration, etc
        /// <summary>
        /// Adds each array's length and then recurses into every child array; in the A, B, C, D
        /// example this gives 2 + 2 = 4.
        /// </summary>
        private void countItems(ref int count, clsEPMenuItem[] items)
        {
            if (items != null)
            {
                count += items.Length;
                for (int i = 0; i < items.Length; i++)
                {
                    countItems(ref count, items[i].SubItems);
                }
            }
        }

        int IPerformer.getEventCount()
        {
            int r = 0;

            countItems(ref r, epMenuItems);

            return r;
        }

        IEvent IPerformer.getEventByIndex(int index)
        {
            // Valid indexes run from 0 to getEventCount() - 1; any other index gives null.
            clsEPMenuItem mi = getMenuItemByIndex(index);

            if (mi != null)
            {
                return mi.EventObject;
            }

            return null;
        }

        IEvent IPerformer.getEventByID(int eventID)
        {
            clsEPMenuItem mi = getMenuItemByID(eventID);

            if (mi != null)
            {
                return mi.EventObject;
            }

            return null;
        }
        #endregion

        /// <summary>
        /// Counts top-level items only, unlike getEventCount, which counts the whole tree.
        /// </summary>
        public int Count
        {
            get
            {
                if (epMenuItems == null)
                {
                    return 0;
                }
                else
                {
                    return epMenuItems.Length;
                }

            }
        }

        /// <summary>
        /// Raises maxID to one past the largest ID anywhere in the tree; for example, IDs 1, 5 and
        /// 3 give 6.
        /// </summary>
        private void getMaxID(ref int maxID, clsEPMenuItem[] items)
        {
            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    if (items[i].ID >= maxID)
                    {
                        maxID = items[i].ID + 1;
                    }

                    getMaxID(ref maxID, items[i].SubItems);
                }
            }
        }
        private int getNewID()
        {
            // Starting at 1 keeps new IDs at 1 or above even for an empty menu; gaps left by
            // deleted IDs are not reused.
            int nID = 1;
            getMaxID(ref nID, epMenuItems);
            return nID;
        }

        /// <summary>
        /// Searches only the top-level array by ID and removes the first match, so a nested item is
        /// not found and nothing changes. Removing the only remaining item sets the array to null.
        /// </summary>
        public void DeleteItem(clsEPMenuItem item)
        {
            if (epMenuItems != null)
            {
                for (int i = 0; i < epMenuItems.Length; i++)
                {
                    if (epMenuItems[i].ID == item.ID)
                    {
                        if (epMenuItems.Length <= 1)
                        {
                            epMenuItems = null;
                            return;
                        }

                        clsEPMenuItem[] newitems = new clsEPMenuItem[epMenuItems.Length - 1];
                        int k = 0;
                        for (int j = 0; j < epMenuItems.Length; j++)
                        {
                            if (j != i)
                            {
                                newitems[k] = epMenuItems[j];
                                k++;
                            }
                        }

                        epMenuItems = newitems;

                        break;
                    }
                }
            }

            return;
        }
        /// <summary>
        /// Gets an ID that is unused anywhere in the tree. A null parent appends the item to the
        /// top-level array, growing it by one; otherwise the parent adds it as a child. Neither
        /// OnMenuChange nor bDirty is touched here.
        /// </summary>
        public clsEPMenuItem AddNewItem(clsEPMenuItem parent, string name)
        {
            int nID = getNewID();
            clsEPMenuItem item = new clsEPMenuItem(nID);
            item.Name = name;

            item.SetText(name);


            if (parent == null)
            {
                int i = 0;
                if (epMenuItems == null)
                {
                    epMenuItems = new clsEPMenuItem[1];
                }
                else
                {
                    i = epMenuItems.Length;
                    clsEPMenuItem[] newitems = new clsEPMenuItem[i + 1];
                    for (int j = 0; j < i; j++)
                    {
                        newitems[j] = epMenuItems[j];
                    }

                    epMenuItems = newitems;
                }

                epMenuItems[i] = item;
            }
            else
            {
                parent.AddSubItem(item);
            }

            return item;
        }
        #endregion

        #region  optional notify events
        public event System.EventHandler OnMenuChange
        {
            add
            {
                // Handlers live only in the private delegate, which GetObjectData does not write,
                // so a deserialized menu starts with no handlers.
                OnMenuChangeEvent += value;
            }
            remove
            {
                OnMenuChangeEvent -= value;
            }
        }

        #endregion

        #region UITexts
        public IUIText[] GetUITexts()
        {
            // Returns a new array each time, but the three entries are the shared static tables in
            // a fixed order: type, property names, property descriptions.
            IUIText[] results = new IUIText[3];
            results[0] = objUIType;
            results[1] = objUIProperty;
            results[2] = objUIPropertyDesc;

            return results;

        }
        #endregion

        #region form
        /// <summary>
        /// Returns null when there are no top-level items. Any type other than ContextMenu produces
        /// a MainMenu, and each top-level item adds its own entries to the new menu's item
        /// collection.
        /// </summary>
        public Menu CreateMenus(MenuType type)
        {
            Menu main = null;
            int nMax = Count;
            if (nMax > 0)
            {

                if (type == MenuType.ContextMenu)
                {
                    main = new ContextMenu();
                }
                else
                {
                    main = new MainMenu();
                }

                for (int i = 0; i < nMax; i++)
                {
                    epMenuItems[i].CreateMenus(main.MenuItems);
                }
            }

            return main;
        }
        #endregion
    }
}
