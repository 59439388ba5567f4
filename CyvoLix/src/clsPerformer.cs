using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A performer named by its page ID and its ID on the page.
	/// </summary>
	[Serializable]
	public class clsPerformer
	{
		public int PageID = 0;
		public int ControlID = 0;
		/// <summary>
		/// The performer named, found through the host; null when it is not found.
		/// </summary>
		public IPerformer Owner
		{
			get { return clsAppGlobals.RequestFindPerformer == null ? null : clsAppGlobals.RequestFindPerformer(PageID, ControlID, true, false); }
		}
		public object Clone()
		{
			return MemberwiseClone();
		}
	}

	/// <summary>
	/// A property of a performer: page, performer and property index, and the key of a
	/// multi-valued property.
	/// </summary>
	[Serializable]
	public class clsPerformerProp
	{
		public int PageID = 0;
		public int PerformerID = 0;
		public int PropertyID = 0;
		public object AdditionalID = null;
	}

	/// <summary>
	/// An event of a performer.
	/// </summary>
	[Serializable]
	public class clsEventID
	{
		public int EventID = 0;
		public clsPerformer EventOwner = null;
	}

	[Serializable]
	public class clsPropPerformer : clsProperty
	{
		public clsPropPerformer() : base(new clsPerformer()) { }
		protected clsPropPerformer(SerializationInfo info, StreamingContext context) : base(info, context) { }
		/// <summary>
		/// The performer the value names, found through the host.
		/// </summary>
		public IPerformer Performer
		{
			get
			{
				clsPerformer p = oValue as clsPerformer;
				if (p == null || clsAppGlobals.RequestFindPerformer == null)
					return null;
				return clsAppGlobals.RequestFindPerformer(p.PageID, p.ControlID, true, false);
			}
		}
	}
	public class clsPropPerformerDesc : clsPropertyDesc
	{
		/// <summary>
		/// The type of performer that may be chosen; null allows any.
		/// </summary>
		public Type tpPerformer = null;
		public clsPropPerformerDesc() { clsInit(); }
		public clsPropPerformerDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropPerformer();
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		/// <summary>
		/// The name of the performer chosen.
		/// </summary>
		public override string ToDispString()
		{
			IPerformer p = ((clsPropPerformer)objProperty).Performer;
			if (p != null)
				return p.InstanceName;
			clsPerformer v = objProperty.getValue() as clsPerformer;
			return v == null || v.ControlID == 0 ? "" : "Performer " + v.ControlID.ToString();
		}
		/// <summary>
		/// The page of a performer: the page itself, the form a control is on, else the page of
		/// its ParentID.
		/// </summary>
		public static EPForm OwnerPage(IPerformer p)
		{
			EPForm page = p as EPForm;
			if (page == null && p is Control)
				page = ((Control)p).FindForm() as EPForm;
			if (page == null && p != null)
				page = clsPropPage.FindPage(p.ParentID);
			return page;
		}
		/// <summary>
		/// Adds the performers among the controls of ctrl, and those within them, to lst.
		/// </summary>
		public static void AddPerformers(Control ctrl, List<IPerformer> lst)
		{
			foreach (Control c in ctrl.Controls)
			{
				if (c is IPerformer)
					lst.Add((IPerformer)c);
				AddPerformers(c, lst);
			}
		}
		/// <summary>
		/// "(none)", then the performers that fit tpPerformer (null: any): the project's pages
		/// where tpPerformer is a page type, else the owner's page, its controls and its
		/// performers without a window.
		/// </summary>
		public override stPropertySelection[] GetSelectionList()
		{
			List<IPerformer> ps = new List<IPerformer>();
			EPForm page = null;
			if (tpPerformer != null && typeof(EPForm).IsAssignableFrom(tpPerformer))
			{
				if (clsAppGlobals.GetProjectPages != null)
				{
					foreach (clsPerformer pg in clsAppGlobals.GetProjectPages(null))
						ps.Add(pg.Owner);
				}
			}
			else if ((page = OwnerPage(objProperty.owner)) != null)
			{
				ps.Add(page);
				AddPerformers(page, ps);
				if (page.Children != null)
					ps.AddRange(page.Children);
			}
			List<stPropertySelection> lst = new List<stPropertySelection>();
			stPropertySelection none = new stPropertySelection();
			none.DisplayText = "(none)";
			none.Value = new clsPerformer();
			lst.Add(none);
			foreach (IPerformer p in ps)
			{
				if (p == null || tpPerformer != null && !tpPerformer.IsInstanceOfType(p))
					continue;
				clsPerformer v = new clsPerformer();
				v.PageID = p is EPForm ? p.ID : ((Iepid)page).ID;
				v.ControlID = p is EPForm ? 0 : p.ID;
				stPropertySelection s = new stPropertySelection();
				s.DisplayText = p.InstanceName;
				s.Value = v;
				lst.Add(s);
			}
			return lst.ToArray();
		}
		/// <summary>
		/// The host picks the performer when it has a hook for it; otherwise one of the selection
		/// list is picked, or none.
		/// </summary>
		public override bool showSelectionDialog(Form owner, ref object newVal)
		{
			if (clsAppGlobals.OnRequestPerformer != null)
			{
				object v = newVal;
				if (!clsAppGlobals.OnRequestPerformer(owner, this, tpPerformer, ref v))
					return false;
				objProperty.setProperty(v);
				newVal = objProperty.getValue();
				return true;
			}
			stPropertySelection[] ss = GetSelectionList();
			string[] names = new string[ss.Length];
			int sel = 0;
			clsPerformer cur = objProperty.getValue() as clsPerformer;
			for (int i = 0; i < ss.Length; i++)
			{
				names[i] = ss[i].DisplayText;
				clsPerformer v = (clsPerformer)ss[i].Value;
				if (cur != null && i > 0 && cur.PageID == v.PageID && cur.ControlID == v.ControlID)
					sel = i;
			}
			dlgPropSelect dlg = new dlgPropSelect();
			dlg.LoadData("Select performer", names, sel);
			if (clsAppGlobals.ShowModule(dlg, owner) != DialogResult.OK)
				return false;
			objProperty.setProperty(ss[dlg.nRet].Value);
			newVal = ss[dlg.nRet].Value;
			return true;
		}
	}

	[Serializable]
	public class clsPropPerformerProp : clsProperty
	{
		[NonSerialized]
		public IPerformer Owner = null;
		public clsPropPerformerProp() : base(new clsPerformerProp()) { }
		protected clsPropPerformerProp(SerializationInfo info, StreamingContext context) : base(info, context) { }
		/// <summary>
		/// Sets the property this value names, on its performer, to v.
		/// </summary>
		public void SetOwnerProperty(object v)
		{
			clsPerformerProp pp = oValue as clsPerformerProp;
			IPerformer p = (pp == null || clsAppGlobals.RequestFindPerformer == null) ? null : clsAppGlobals.RequestFindPerformer(pp.PageID, pp.PerformerID, true, false);
			if (p != null)
				p.setProperty(pp.PropertyID, pp.AdditionalID, v);
		}
	}
	public class clsPropPerformerPropDesc : clsPropertyDesc
	{
		/// <summary>
		/// Only the properties of the owner may be chosen.
		/// </summary>
		public bool bRestrictToOwner = false;
		public bool bAllowInPlaceEdit = true;
		public clsPropPerformerPropDesc() { clsInit(); }
		public clsPropPerformerPropDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropPerformerProp();
		}
		public override bool allowInPlaceEditing()
		{
			return bAllowInPlaceEdit && base.allowInPlaceEditing();
		}
		/// <summary>
		/// With bRestrictToOwner, the properties of the owner as a drop-down; nAttributes 2 leaves
		/// out those a running page cannot set.
		/// </summary>
		public override stPropertySelection[] GetSelectionList()
		{
			IPerformer p = objProperty.owner;
			if (!bRestrictToOwner || p == null)
				return null;
			List<stPropertySelection> lst = new List<stPropertySelection>();
			for (int i = 0; i < p.Count; i++)
			{
				clsPropertyDesc d = p.GetDescObject(i);
				if (d == null || nAttributes == 2 && d.RunTimeReadOnly())
					continue;
				clsPerformerProp pp = new clsPerformerProp();
				pp.PageID = p.ParentID;
				pp.PerformerID = p.ID;
				pp.PropertyID = i;
				stPropertySelection s = new stPropertySelection();
				s.DisplayText = p.GetPropertyName(i);
				s.Value = pp;
				lst.Add(s);
			}
			return lst.ToArray();
		}
		/// <summary>
		/// The name of the property chosen.
		/// </summary>
		public override string ToDispString()
		{
			clsPerformerProp pp = objProperty.getValue() as clsPerformerProp;
			if (pp != null && objProperty.owner != null)
				return objProperty.owner.GetPropertyName(pp.PropertyID);
			return base.ToDispString();
		}
	}

	[Serializable]
	public class clsPropEvent : clsProperty
	{
		public clsPropEvent() : base(new clsEventID()) { }
		protected clsPropEvent(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
	public class clsPropEventDesc : clsPropertyDesc
	{
		/// <summary>
		/// The event may be changed in the action editor.
		/// </summary>
		public bool bWritableEvent = true;
		public clsPropEventDesc() { clsInit(); }
		public clsPropEventDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropEvent();
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		/// <summary>
		/// The name of the event, an event of the owner.
		/// </summary>
		public override string ToDispString()
		{
			clsEventID v = objProperty.getValue() as clsEventID;
			IPerformer p = objProperty.owner;
			return v == null || p == null ? base.ToDispString() : p.getEventNameByID(v.EventID);
		}
		/// <summary>
		/// The owner's events by name, when the event may be changed.
		/// </summary>
		public override stPropertySelection[] GetSelectionList()
		{
			IPerformer p = objProperty.owner;
			if (!bWritableEvent || p == null)
				return null;
			clsEventID cur = objProperty.getValue() as clsEventID;
			stPropertySelection[] lst = new stPropertySelection[p.getEventCount()];
			for (int i = 0; i < lst.Length; i++)
			{
				clsEventID v = new clsEventID();
				v.EventID = p.getEventByIndex(i).ID;
				v.EventOwner = cur == null ? null : cur.EventOwner;
				lst[i].DisplayText = p.getEventNameByID(v.EventID);
				lst[i].Value = v;
			}
			return lst;
		}
	}

	[Serializable]
	public class clsPropActions : clsProperty
	{
		/// <summary>
		/// The performer whose actions may be chosen.
		/// </summary>
		[NonSerialized]
		public IPerformer objOwner = null;
		public clsPropActions() : base(new clsPerformerActions()) { }
		protected clsPropActions(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
	public class clsPropActionsDesc : clsPropertyDesc
	{
		public clsPropActionsDesc() { clsInit(); }
		public clsPropActionsDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropActions();
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		/// <summary>
		/// The name of the action or task chosen, as the host loads it.
		/// </summary>
		public override string ToDispString()
		{
			clsPerformerActions v = objProperty.getValue() as clsPerformerActions;
			clsTask t = v == null || v.ActionID == 0 || clsAppGlobals.OnLoadEventHandler == null ? null : clsAppGlobals.OnLoadEventHandler(!v.bIsTask, v.ActionID);
			return t == null ? "" : t.sTaskName;
		}
		/// <summary>
		/// The host picks an action or a task of the project.
		/// </summary>
		public override bool showSelectionDialog(Form owner, ref object newVal)
		{
			object v = newVal;
			if (clsAppGlobals.OnRequestActions == null || !clsAppGlobals.OnRequestActions(owner, this, ref v))
				return false;
			objProperty.setProperty(v);
			newVal = objProperty.getValue();
			return true;
		}
	}

	/// <summary>
	/// An action of a performer, chosen by its index.
	/// </summary>
	public class clsPropActionIndexDesc : clsPropertyDesc
	{
		public IPerformer objOwner = null;
		public clsPropActionIndexDesc() { clsInit(); }
		public clsPropActionIndexDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
	}

	/// <summary>
	/// A parameter of the arguments of an event, chosen by its index.
	/// </summary>
	[Serializable]
	public class clsPropEventData : clsProperty
	{
		[NonSerialized]
		public EPSTDEventArgs er = null;
		public clsPropEventData() : base(0) { }
		protected clsPropEventData(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public override string ToDispString()
		{
			int i = ToInt(oValue);
			if (er != null && i >= 0 && i < er.getParameterCount())
				return er.GetParameterName(i);
			return "";
		}
	}
	public class clsPropEventDataDesc : clsPropertyDesc
	{
		public bool bWritableEvent = true;
		stPropertySelection[] selection = null;
		public clsPropEventDataDesc() { clsInit(); }
		public clsPropEventDataDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropEventData();
		}
		/// <summary>
		/// Makes the drop-down list of the event's parameters.
		/// </summary>
		public void BuildSelection()
		{
			EPSTDEventArgs er = ((clsPropEventData)objProperty).er;
			int n = er == null ? 0 : er.getParameterCount();
			selection = new stPropertySelection[n];
			for (int i = 0; i < n; i++)
			{
				selection[i] = new stPropertySelection();
				selection[i].DisplayText = er.GetParameterName(i);
				selection[i].Value = i.ToString();
			}
		}
		public override stPropertySelection[] GetSelectionList()
		{
			return selection;
		}
	}

	public class clsPropBoolDesc : clsPropertyDesc
	{
		static stPropertySelection[] selection;
		static clsPropBoolDesc()
		{
			selection = new stPropertySelection[2];
			selection[0] = new stPropertySelection();
			selection[0].DisplayText = "True";
			selection[0].Value = "True";
			selection[1] = new stPropertySelection();
			selection[1].DisplayText = "False";
			selection[1].Value = "False";
		}
		public clsPropBoolDesc() { clsInit(); }
		public clsPropBoolDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsProperty(false);
		}
		public override stPropertySelection[] GetSelectionList()
		{
			return selection;
		}
		public override int SelectIndex()
		{
			return clsProperty.ToBool(objProperty.getCoreValue()) ? 0 : 1;
		}
	}

	[Serializable]
	public class clsPropFile : clsProperty
	{
		public clsPropFile() : base("") { }
		protected clsPropFile(SerializationInfo info, StreamingContext context) : base(info, context) { }
		/// <summary>
		/// When set, getCoreValue gives the file as a reference to compile against: the full path of
		/// a file found from the program's folder, else the name as it is (a framework assembly).
		/// </summary>
		public bool bForDLL = false;
		public override object getCoreValue()
		{
			string s = clsProperty.ToString(oValue);
			if (bForDLL && s.Length > 0 && System.IO.File.Exists(GetFilePath(s)))
				return GetFilePath(s);
			return oValue;
		}
		/// <summary>
		/// The full path of a file name; a relative name is taken from the program's folder.
		/// </summary>
		public static string GetFilePath(string sFile)
		{
			if (string.IsNullOrEmpty(sFile) || System.IO.Path.IsPathRooted(sFile))
				return sFile;
			return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sFile);
		}
		/// <summary>
		/// The picture of a value: a picture as it is, else the picture file it names; null when
		/// there is none.
		/// </summary>
		public static System.Drawing.Image ToImage(object v)
		{
			if (v is System.Drawing.Image)
				return (System.Drawing.Image)v;
			string s = GetFilePath(ToString(v));
			return string.IsNullOrEmpty(s) || !System.IO.File.Exists(s) ? null : System.Drawing.Image.FromFile(s);
		}
	}
	public class clsPropFileDesc : clsPropertyDesc
	{
		/// <summary>
		/// The file is chosen to be written, so it need not exist.
		/// </summary>
		public bool bForSave = false;
		public string sFilter = "All files|*.*";
		/// <summary>
		/// The caption of the file dialog; empty for the dialog's own.
		/// </summary>
		public string sTitle = "";
		public clsPropFileDesc() { clsInit(); }
		public clsPropFileDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropFile();
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		public override bool showSelectionDialog(Form owner, ref object newVal)
		{
			FileDialog dlg = bForSave ? (FileDialog)new SaveFileDialog() : new OpenFileDialog();
			dlg.Filter = sFilter;
			dlg.FileName = clsProperty.ToString(objProperty.getCoreValue());
			if (sTitle.Length > 0)
				dlg.Title = sTitle;
			if (dlg.ShowDialog(owner) == DialogResult.OK)
			{
				// The property window only reports the change, so the value is stored here.
				objProperty.setProperty(dlg.FileName);
				newVal = dlg.FileName;
				return true;
			}
			return false;
		}
	}
}
