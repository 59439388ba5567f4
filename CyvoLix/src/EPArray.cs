/*
 * The Array performer keeps a list of strings that other performers fill through IEPArray, either
 * by replacing the whole list or by appending one item at a time. Its three properties are Name,
 * Count and Items. Count and Items are read-only at design time and at run time, and the property
 * indexer rebuilds them from the list each time it is read. The performer has no events and no
 * methods. Its type, property, event and method texts are created once per type in the static
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The Array performer: holds the strings other performers give it (IEPArray, such as the FTP
	/// browser's file and folder names) and shows them as its read-only Count and Items.
	/// </summary>
	[Serializable]
	public class EPArray : IPerformer, Iepid, IProperties, ISerializable, IUIResource, IEPArray
	{
		const short VERSION = 1;
		const int MethodCount = 0;
		public const short ID_Name = 0;
		public const short ID_Count = 1;
		/// <summary>
		/// The items, one a line.
		/// </summary>
		public const short ID_Items = 2;
		const short PropertyCount = 3;
		const ushort CatID = 14;

		static string TYPENAME = "Array";
		static string sDesc = "Holds a list of strings that other performers fill, such as the file names of the FTP browser.";
		static Image DefImg;
		static short eventCount = 0;
		static string[] PROPNames = { "Name", "Count", "Items" };
		static string[] PROPDescs = { "The name", "The number of items.", "The items, one a line." };
		/// <summary>
		/// Seven text tables; GetUITexts returns them in this order.
		/// </summary>
		static clsUIMessages objUIType, objUIProperty, objUIPropertyDesc, objUIEvent, objUIEventDesc, objUIMethod, objUIMethodDesc;

		/// <summary>
		/// One descriptor per property, indexed by the ID_ constants.
		/// </summary>
		clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];
		List<string> items = new List<string>();
		IEPUIDesigner grpOwner = null;
		Image instImg = null;
		int nParentID = 0;
		int nID = 0;
		/// <summary>
		/// Set through Changed, which ignores writes in run mode.
		/// </summary>
		bool bDirty = false;

		/// <summary>
		/// Runs once per type: it loads the default icon and builds the shared text tables before
		/// any instance reads them.
		/// </summary>
		static EPArray()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			DefImg = (Image)resources.GetObject("picArray.Image");
			InitUIRes();
		}
		public EPArray()
		{
			Init();
		}
		protected EPArray(SerializationInfo info, StreamingContext context)
		{
			// Init must run before Load so the descriptors exist for the saved values to fill.
			Init();
			new clsPerformerSerializer(this).Load(info, context);
		}
		void Init()
		{
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "");
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = 1;
			propDescs[ID_Count] = new clsPropertyDesc(ID_Count, false, 0);
			propDescs[ID_Items] = new clsPropertyDesc(ID_Items, false, "");
			// Marks every property after Name read-only, both at design time and at run time.
			for (int i = ID_Count; i < PropertyCount; i++)
			{
				propDescs[i].bReadOnly = true;
				propDescs[i].bRuntimeReadOnly = true;
			}
			clsProperty.AssignOwner(this);
		}
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			new clsPerformerSerializer(this).Save(info, context);
		}
		static void InitUIRes()
		{
			// Each table gets its own numbered range in the category. Its defaults come from the
			// English names and descriptions above, used when no other text is found.
			objUIType = new clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);
			objUIProperty = new clsUIMessages(PropertyCount, CatID, TYPENAME, 100, "Properties");
			objUIPropertyDesc = new clsUIMessages(PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
			for (ushort i = 0; i < PropertyCount; i++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}
			objUIEvent = new clsUIMessages(eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new clsUIMessages(eventCount, CatID, TYPENAME, 800, "Event descriptions");
			objUIMethod = new clsUIMessages(MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new clsUIMessages(MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
		}

		#region IEPArray
		public void MakeStringArray(string[] items)
		{
			// Copies the array into a new list; null gives an empty list.
			this.items = items == null ? new List<string>() : new List<string>(items);
		}
		public void AppendItem(object item)
		{
			// Each item is stored as text, converted by clsProperty.ToString.
			items.Add(clsProperty.ToString(item));
		}
		#endregion

		#region IProperties
		public int Count
		{
			get { return PropertyCount; }
		}
		public bool Changed
		{
			get { return bDirty; }
			set
			{
				// Changes are tracked only at design time.
				if (!clsAppGlobals.RunMode)
					bDirty = value;
			}
		}
		/// <summary>
		/// Count and Items are read from the items held.
		/// </summary>
		public clsPropertyDesc this[int index]
		{
			get
			{
				if (index < 0 || index >= PropertyCount)
					return null;
				// Count and Items are refreshed here, so any read through the indexer sees the
				// current list. Items joins the entries with newlines, so three items give three
				// lines.
				if (index == ID_Count)
					propDescs[index].objProperty.setProperty(items.Count);
				else if (index == ID_Items)
					propDescs[index].objProperty.setProperty(string.Join(Environment.NewLine, items.ToArray()));
				return propDescs[index];
			}
		}
		public string GetPropertyName(int index)
		{
			if (index >= 0 && index < PropertyCount)
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
			return "";
		}
		public string GetPropertyDesc(int index)
		{
			if (index >= 0 && index < PropertyCount)
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
			return "";
		}
		public clsPropertyDesc GetDescObject(int index)
		{
			if (index >= 0 && index < PropertyCount)
				return propDescs[index];
			return null;
		}
		public void setProperty(int index, object key, object oValue)
		{
			// OnPropertyChange runs only when the property reports that its value actually
			// changed.
			if (index >= 0 && index < PropertyCount && propDescs[index].objProperty.setProperty(oValue))
			{
				bool bReload = false;
				OnPropertyChange(index, oValue, ref bReload);
			}
		}
		public object getProperty(int index, object key)
		{
			// Goes through the indexer so Count and Items are current.
			clsPropertyDesc pd = this[index];
			return pd == null ? null : pd.objProperty.getCoreValue();
		}
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if (index >= 0 && index < PropertyCount)
				Changed = true;
		}
		#endregion

		#region IPerformer
		public short Version
		{
			get { return VERSION; }
		}
		public int ParentID
		{
			get { return nParentID; }
			set { nParentID = value; }
		}
		public IEPUIDesigner GroupOwner
		{
			get { return grpOwner; }
			set { grpOwner = value; }
		}
		public void OnLanguageChange()
		{
		}
		public void setDefault()
		{
			propDescs[ID_Name].objProperty.setProperty(InstanceName);
		}
		public void OnDeserialize()
		{
		}
		public void OnModeChange(bool bRun)
		{
		}
		public void OnClosing()
		{
		}
		public void OnRebindData()
		{
		}
		public void setRunData(string dataName, object data)
		{
		}
		public object getRunData(string dataName)
		{
			return null;
		}
		public int getMethodCount()
		{
			return MethodCount;
		}
		public clsMethod getMethod(int index)
		{
			return null;
		}
		public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			// The performer has no methods, so there are no action parameters to set.
			return DialogResult.Retry;
		}
		public void OnSetMethodParameter(clsMethod Method)
		{
		}
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
		}
		public int getEventCount()
		{
			return eventCount;
		}
		public IEvent getEventByIndex(int index)
		{
			return null;
		}
		public IEvent getEventByID(int eventID)
		{
			return null;
		}
		public string getEventNameByID(int eventID)
		{
			return "";
		}
		public string getEventDescByID(int eventID)
		{
			return "";
		}
		public string DistributionFiles()
		{
			return "";
		}
		#endregion

		#region Iepid
		public string StaticTypeName
		{
			get { return clsAppGlobals.objUIText.GetText(objUIType, 0); }
			// The setter replaces the static name shared by all instances; the getter reads the
			// text table built at type initialization.
			set { TYPENAME = value; }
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
			get { return instImg != null ? instImg : DefImg; }
			set { instImg = value; }
		}
		public string InstanceName
		{
			get
			{
				object o = propDescs[ID_Name].objProperty.getCoreValue();
				return o == null ? "" : o.ToString();
			}
			set
			{
				propDescs[ID_Name].objProperty.setProperty(value);
				Changed = true;
			}
		}
		public int ID
		{
			get { return nID; }
			set { nID = value; }
		}
		#endregion

		public IUIText[] GetUITexts()
		{
			return new IUIText[] { objUIType, objUIProperty, objUIPropertyDesc, objUIEvent, objUIEventDesc, objUIMethod, objUIMethodDesc };
		}
	}
}
