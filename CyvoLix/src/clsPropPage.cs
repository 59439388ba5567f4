using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A page chosen by its ID. For a page instance (bTemplate false) the core value is the
	/// EPForm of that ID, given by the host or found among the open pages; for a template it is
	/// the ID itself.
	/// </summary>
	[Serializable]
	public class clsPropPage : clsProperty
	{
		public bool bTemplate = true;
		public clsPropPage() : base(0) { }
		protected clsPropPage(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			bTemplate = info.GetBoolean("t");
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("t", bTemplate);
		}
		public int PageID
		{
			get { return ToInt(oValue); }
		}
		public override void setTypeAndValue(object v)
		{
			oValue = toID(v);
		}
		public override bool setProperty(object v)
		{
			int id = toID(v);
			if (id == PageID)
				return false;
			oValue = id;
			return true;
		}
		int toID(object v)
		{
			EPForm f = v as EPForm;
			if (f != null)
				return bTemplate ? f.PageTemplateID : ((Iepid)f).ID;
			return ToInt(v);
		}
		public override object getCoreValue()
		{
			if (bTemplate)
				return PageID;
			return FindPage(PageID);
		}
		/// <summary>
		/// The page instance of an ID: asked of the host, else looked for among the open pages.
		/// </summary>
		public static EPForm FindPage(int id)
		{
			if (id == 0)
				return null;
			if (clsAppGlobals.GetPageByID != null)
				return clsAppGlobals.GetPageByID(id);
			foreach (Form f in Application.OpenForms)
			{
				EPForm p = f as EPForm;
				if (p != null && ((Iepid)p).ID == id)
					return p;
			}
			return null;
		}
		public override string ToDispString()
		{
			int id = PageID;
			if (id == 0)
				return "";
			foreach (Form f in Application.OpenForms)
			{
				EPForm p = f as EPForm;
				if (p != null && toID(p) == id)
					return PageName(p);
			}
			return "Page " + id.ToString();
		}
		internal string PageName(EPForm p)
		{
			if (bTemplate)
				return ToString(((IProperties)p).getProperty(EPForm.ID_Name, null));
			return p.Text;
		}
	}

	public class clsPropPageDesc : clsPropertyDesc
	{
		public clsPropPageDesc() { clsInit(); }
		public clsPropPageDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropPage();
		}
		/// <summary>
		/// True: a page template is chosen; false: a page instance.
		/// </summary>
		public bool bTemplate
		{
			get { return ((clsPropPage)objProperty).bTemplate; }
			set { ((clsPropPage)objProperty).bTemplate = value; }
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
		/// The host picks the page when it has a hook for it; otherwise one of the open pages is
		/// picked from a list.
		/// </summary>
		public override bool showSelectionDialog(Form owner, ref object newVal)
		{
			clsPropPage p = (clsPropPage)objProperty;
			if (clsAppGlobals.OnRequestPage != null)
			{
				object v = newVal;
				if (!clsAppGlobals.OnRequestPage(owner, this, ref v))
					return false;
				p.setProperty(v);
				newVal = p.getValue();
				return true;
			}
			ArrayList pages = new ArrayList();
			ArrayList names = new ArrayList();
			int sel = -1;
			foreach (Form f in Application.OpenForms)
			{
				EPForm pg = f as EPForm;
				if (pg == null)
					continue;
				clsPropPage t = new clsPropPage();
				t.bTemplate = p.bTemplate;
				t.setProperty(pg);
				if (t.PageID == 0 || pages.Contains(t.PageID))
					continue;
				if (t.PageID == p.PageID)
					sel = pages.Count;
				pages.Add(t.PageID);
				names.Add(t.PageName(pg));
			}
			dlgPropSelect dlg = new dlgPropSelect();
			dlg.LoadData(p.bTemplate ? "Select page template" : "Select page", (string[])names.ToArray(typeof(string)), sel);
			if (clsAppGlobals.ShowModule(dlg, owner) != DialogResult.OK)
				return false;
			p.setProperty(pages[dlg.nRet]);
			newVal = p.getValue();
			return true;
		}
	}
}
