using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A named value kept while the application runs (a variable of a performer). As the value
	/// of a clsPropRunData1 property with a name set, it refers to that variable of the performer
	/// PageID/PerformerID (PerformerID 0 is the page itself).
	/// </summary>
	[Serializable]
	public class clsRunData : ICloneable
	{
		public string sDataName = "";
		public object data = null;
		public int PageID = 0;
		public int PerformerID = 0;
		[NonSerialized]
		public IPerformer owner = null;

		public clsRunData()
		{
		}
		public clsRunData(string name, object v)
		{
			sDataName = name;
			data = v;
		}
		public bool IsVariable
		{
			get { return !string.IsNullOrEmpty(sDataName); }
		}
		/// <summary>
		/// The performer holding the variable: the owner, else the one the host finds by ID.
		/// </summary>
		public IPerformer FindHolder()
		{
			if (owner != null)
				return owner;
			if (PageID != 0 && clsAppGlobals.RequestFindPerformer != null)
				return clsAppGlobals.RequestFindPerformer(PageID, PerformerID, false, false);
			return null;
		}
		public object Clone()
		{
			clsRunData r = (clsRunData)MemberwiseClone();
			ICloneable c = data as ICloneable;
			if (c != null && !(data is string))
				r.data = c.Clone();
			return r;
		}
		public override string ToString()
		{
			return sDataName;
		}
	}

	/// <summary>
	/// The variables of a performer, set and read by name (the key of the multi-valued
	/// property).
	/// </summary>
	[Serializable]
	public class clsPropRunData : clsProperty, IPropertyIndexer
	{
		public clsPropRunData() : base(new clsRunData[0]) { }
		protected clsPropRunData(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			if (!(oValue is clsRunData[]))
				oValue = new clsRunData[0];
		}
		clsRunData[] items
		{
			get { return (clsRunData[])oValue; }
		}
		public override void setTypeAndValue(object v)
		{
			if (v is clsRunData[])
				oValue = v;
		}
		public clsRunData Find(string name)
		{
			foreach (clsRunData r in items)
			{
				if (string.Compare(r.sDataName, name, StringComparison.OrdinalIgnoreCase) == 0)
					return r;
			}
			return null;
		}
		/// <summary>
		/// Sets a variable, creating it when there is none of that name.
		/// </summary>
		public void SetRunData(string name, object v)
		{
			if (name == null)
				name = "";
			clsRunData r = Find(name);
			if (r == null)
			{
				r = new clsRunData(name, v);
				r.owner = owner;
				clsRunData[] a = new clsRunData[items.Length + 1];
				items.CopyTo(a, 0);
				a[items.Length] = r;
				oValue = a;
			}
			else
				r.data = v;
		}
		public object GetRunData(string name)
		{
			clsRunData r = Find(name == null ? "" : name);
			return r == null ? null : r.data;
		}
		public override bool IsMultipleValued()
		{
			return true;
		}
		public override object getCoreValue(object key)
		{
			return GetRunData(ToString(key));
		}
		/// <summary>
		/// With a clsRunData[] all variables are replaced; with a key the variable of that name is
		/// set.
		/// </summary>
		public override bool setProperty(object v)
		{
			if (!(v is clsRunData[]))
				return false;
			oValue = v;
			return true;
		}
		public override bool setProperty(object key, object v)
		{
			if (key == null)
				return setProperty(v);
			SetRunData(ToString(key), v);
			return true;
		}
		public string[] GetIndexNames()
		{
			string[] names = new string[items.Length];
			for (int i = 0; i < names.Length; i++)
				names[i] = items[i].sDataName;
			return names;
		}
		public override clsProperty Clone2()
		{
			clsPropRunData p = (clsPropRunData)MemberwiseClone();
			clsRunData[] a = new clsRunData[items.Length];
			for (int i = 0; i < a.Length; i++)
				a[i] = (clsRunData)items[i].Clone();
			p.oValue = a;
			return p;
		}
		public override string ToDispString()
		{
			return string.Join(", ", GetIndexNames());
		}
	}
	public class clsPropRunDataDesc : clsPropertyDesc
	{
		public clsPropRunDataDesc() { clsInit(); }
		public clsPropRunDataDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropRunData();
		}
		/// <summary>
		/// Variables are made by the SetVariable method, not typed here.
		/// </summary>
		public override bool allowInPlaceEditing()
		{
			return false;
		}
	}

	/// <summary>
	/// A value that is either a constant or a variable of a performer (a clsRunData with a
	/// name). getValue gives the clsRunData; getCoreValue the constant or the variable's current
	/// value (null when its performer cannot be found).
	/// </summary>
	[Serializable]
	public class clsPropRunData1 : clsProperty
	{
		public clsPropRunData1() : base(new clsRunData()) { }
		protected clsPropRunData1(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			if (!(oValue is clsRunData))
				oValue = new clsRunData();
		}
		clsRunData rd
		{
			get { return (clsRunData)oValue; }
		}
		public override void setTypeAndValue(object v)
		{
			if (v is clsRunData)
				oValue = v;
			else
			{
				rd.sDataName = "";
				rd.data = v;
			}
		}
		/// <summary>
		/// A clsRunData replaces the value. Anything else is written to the variable while the
		/// application runs (when its performer is found), else becomes the constant.
		/// </summary>
		public override bool setProperty(object v)
		{
			if (v is clsRunData)
			{
				oValue = v;
				return true;
			}
			if (rd.IsVariable && clsAppGlobals.RunMode)
			{
				IPerformer p = rd.FindHolder();
				if (p != null)
				{
					p.setRunData(rd.sDataName, v);
					return true;
				}
			}
			if (!rd.IsVariable && Equals(rd.data, v))
				return false;
			rd.sDataName = "";
			rd.data = v;
			return true;
		}
		public override object getCoreValue()
		{
			if (!rd.IsVariable)
				return rd.data;
			IPerformer p = rd.FindHolder();
			return p == null ? null : p.getRunData(rd.sDataName);
		}
		public override string ToDispString()
		{
			if (rd.IsVariable)
				return "[" + rd.sDataName + "]";
			return ToString(rd.data);
		}
		public override clsProperty Clone2()
		{
			clsPropRunData1 p = (clsPropRunData1)MemberwiseClone();
			p.oValue = rd.Clone();
			return p;
		}
	}
	/// <summary>
	/// Typing gives a constant; the "..." button picks a variable of an open page instead.
	/// </summary>
	public class clsPropRunData1Desc : clsPropertyDesc
	{
		public clsPropRunData1Desc() { clsInit(); }
		public clsPropRunData1Desc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropRunData1();
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		public override bool showSelectionDialog(Form owner, ref object newVal)
		{
			ArrayList vars = new ArrayList();
			ArrayList names = new ArrayList();
			names.Add("(constant)");
			vars.Add(null);
			clsRunData cur = (clsRunData)objProperty.getValue();
			int sel = cur.IsVariable ? -1 : 0;
			foreach (Form f in Application.OpenForms)
			{
				EPForm page = f as EPForm;
				if (page == null)
					continue;
				clsPropertyDesc d = ((IProperties)page)[EPForm.ID_RunData];
				clsPropRunData pr = d == null ? null : d.objProperty as clsPropRunData;
				if (pr == null)
					continue;
				foreach (string s in pr.GetIndexNames())
				{
					clsRunData r = new clsRunData(s, null);
					r.PageID = ((Iepid)page).ID;
					r.owner = page;
					if (cur.IsVariable && cur.PageID == r.PageID && cur.PerformerID == 0 && cur.sDataName == s)
						sel = vars.Count;
					vars.Add(r);
					names.Add(page.Text + "." + s);
				}
			}
			dlgPropSelect dlg = new dlgPropSelect();
			dlg.LoadData("Select variable", (string[])names.ToArray(typeof(string)), sel);
			if (clsAppGlobals.ShowModule(dlg, owner) != DialogResult.OK)
				return false;
			clsRunData rv = vars[dlg.nRet] as clsRunData;
			if (rv == null)
			{
				rv = new clsRunData();
				rv.data = cur.IsVariable ? null : cur.data;
			}
			objProperty.setProperty(rv);
			newVal = objProperty.getValue();
			return true;
		}
	}

	/// <summary>
	/// The name of a variable; the names the selector holds are offered in a list, and a new
	/// name may be typed.
	/// </summary>
	public class PropVariableNameDesc : clsPropertyDesc
	{
		public IPropertyIndexer selector = null;
		public PropVariableNameDesc() { clsInit(); }
		public PropVariableNameDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsProperty("");
		}
		public override stPropertySelection[] GetSelectionList()
		{
			if (selector == null)
				return null;
			string[] names = selector.GetIndexNames();
			if (names == null || names.Length == 0)
				return null;
			stPropertySelection[] ss = new stPropertySelection[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				ss[i] = new stPropertySelection();
				ss[i].DisplayText = names[i];
				ss[i].Value = names[i];
			}
			return ss;
		}
		public override int SelectIndex()
		{
			if (selector == null)
				return -1;
			return Array.IndexOf(selector.GetIndexNames(), clsProperty.ToString(objProperty.getCoreValue()));
		}
	}
}
