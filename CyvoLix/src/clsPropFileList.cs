using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// A property whose value is a clsFileList.
	/// </summary>
	[Serializable]
	public class clsPropFileList : clsProperty
	{
		public clsPropFileList() : base(new clsFileList()) { }
		protected clsPropFileList(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			if (!(oValue is clsFileList))
				oValue = new clsFileList();
		}
		/// <summary>
		/// The list v is, else an empty list.
		/// </summary>
		public static clsFileList ToFileList(object v)
		{
			clsFileList l = v as clsFileList;
			return l == null ? new clsFileList() : l;
		}
		public override string ToDispString()
		{
			clsFileList l = ToFileList(oValue);
			string[] a = new string[l.Count];
			for (int i = 0; i < a.Length; i++)
				a[i] = ToString(l[i].getCoreValue());
			return string.Join("; ", a);
		}
	}
	/// <summary>
	/// The files are added and removed in dlgFileList; with RestrictToFolder set, only files of that
	/// folder may be added.
	/// </summary>
	public class clsPropFileListDesc : clsPropertyDesc
	{
		public string RestrictToFolder = "";
		public clsPropFileListDesc() { clsInit(); }
		public clsPropFileListDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropFileList();
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override bool useSelectionDialog()
		{
			return true;
		}
		public override bool showSelectionDialog(Form owner, ref object newVal)
		{
			dlgFileList dlg = new dlgFileList();
			dlg.LoadData(clsPropFileList.ToFileList(objProperty.getCoreValue()), RestrictToFolder);
			if (clsAppGlobals.ShowModule(dlg, owner) != DialogResult.OK)
				return false;
			objProperty.setTypeAndValue(dlg.objRet);
			newVal = dlg.objRet;
			return true;
		}
	}
}
