using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// Gives the text of an entry of a text table in the current language; with no language
	/// table loaded, or with UseDefault set, that is the entry's default text.
	/// </summary>
	public class clsUIText
	{
		public static bool UseDefault = false;
		clsLanguage language = new clsLanguage(0, "English", "en");
		bool bReadOnly = false;

		public string GetText(IUIText table, int index)
		{
			if (table == null || index < 0 || index >= table.Count)
				return "";
			string s = null;
			if (!UseDefault && language != null)
				s = language.GetText(table.CategoryID, table.TextID((ushort)index));
			if (s == null)
				s = table.DefaultText((ushort)index);
			return s == null ? "" : s;
		}
		/// <summary>
		/// The language the texts are given in; forms take it when they are set up.
		/// </summary>
		public clsLanguage Language
		{
			get { return language; }
			set { language = value; }
		}
		public ushort CurrentLangID
		{
			get { return language == null ? (ushort)0 : language.ID; }
		}
		public string GetLangCode()
		{
			return language == null || string.IsNullOrEmpty(language.Code) ? "en" : language.Code;
		}
		/// <summary>
		/// True when the texts may not be edited through the menus of CreateUIMenu.
		/// </summary>
		public bool ReadOnly
		{
			get { return bReadOnly || language == null; }
			set { bReadOnly = value; }
		}
		/// <summary>
		/// Makes a form its own text table: txtUI[0] is the form's caption and txtUI[n] the text of
		/// each control whose Tag is n. If the current language has texts, the form's SetUIText then
		/// puts them on the form.
		/// </summary>
		public void SetupMultiUI(IUIText ui, ref string[] txtUI)
		{
			Control frm = ui as Control;
			if (frm == null)
			{
				if (txtUI == null)
					txtUI = new string[0];
				return;
			}
			List<Control> tagged = new List<Control>();
			int max = 0;
			CollectTagged(frm, tagged);
			foreach (Control c in tagged)
				max = Math.Max(max, TagIndex(c));
			txtUI = new string[max + 1];
			txtUI[0] = frm.Text;
			foreach (Control c in tagged)
				txtUI[TagIndex(c)] = c.Text;
			if (!UseDefault && language != null && language.Count > 0)
				ui.SetUIText(this, EventArgs.Empty);
		}
		/// <summary>
		/// Sets the text of every control of frm whose Tag is an index of frm's text table.
		/// </summary>
		public void SetUIText(Control frm)
		{
			IUIText ui = frm as IUIText;
			if (ui == null)
				return;
			List<Control> tagged = new List<Control>();
			CollectTagged(frm, tagged);
			foreach (Control c in tagged)
			{
				int n = TagIndex(c);
				if (n < ui.Count)
					c.Text = GetText(ui, n);
			}
		}
		static int TagIndex(Control c)
		{
			int n;
			string s = c.Tag as string;
			return s != null && int.TryParse(s, out n) && n > 0 && n < 0x10000 ? n : 0;
		}
		static void CollectTagged(Control parent, List<Control> list)
		{
			foreach (Control c in parent.Controls)
			{
				if (TagIndex(c) > 0)
					list.Add(c);
				CollectTagged(c, list);
			}
		}
		/// <summary>
		/// A menu with an item for each text table of the given ones, opening the editor of its texts
		/// in the current language. After an edit, the tables' texts are set again.
		/// </summary>
		public ContextMenu CreateUIMenu(IUIText[] tables, Control owner)
		{
			ContextMenu menu = new ContextMenu();
			if (tables == null)
				return menu;
			foreach (IUIText t in tables)
			{
				if (t == null)
					continue;
				IUIText[] all = t.GetAllUI();
				if (all == null)
					all = new IUIText[] { t };
				foreach (IUIText u in all)
				{
					if (u == null || u.Count == 0)
						continue;
					IUIText table = u;
					MenuItem item = new MenuItem(GetText(ep.objMenus, 18) + ": " + table.SubsetName);
					item.Click += delegate(object sender, EventArgs e)
					{
						dlgUIText dlg = new dlgUIText();
						dlg.LoadData(this, table);
						if (clsAppGlobals.ShowModule(dlg, owner == null ? null : owner.FindForm()) == DialogResult.OK)
						{
							foreach (IUIText x in all)
								if (x != null)
									x.SetUIText(this, EventArgs.Empty);
						}
						dlg.Dispose();
					};
					menu.MenuItems.Add(item);
				}
			}
			return menu;
		}
	}

	/// <summary>
	/// A text table of a performer or form: count entries of category cat, with IDs from
	/// baseID on.
	/// </summary>
	public class clsUIMessages : IUIText
	{
		string[] texts;
		ushort nCategoryID;
		ushort nSubsetID;
		string sCategoryName;
		string sSubsetName;

		public clsUIMessages(ushort count, ushort cat, string typeName, ushort baseID, string subset)
		{
			texts = new string[count];
			nCategoryID = cat;
			sCategoryName = typeName;
			nSubsetID = baseID;
			sSubsetName = subset;
		}
		/// <summary>
		/// A table given inline: ids[i] is {category, text ID} of entry i, the IDs following on from
		/// the first, and texts[i] its texts by language, the first (English) being the default.
		/// </summary>
		public clsUIMessages(ushort[][] ids, string[][] texts)
			: this(ids.Length, ids.Length > 0 ? ids[0][0] : (ushort)0, "", ids.Length > 0 ? ids[0][1] : (ushort)0, "")
		{
			for (int i = 0; i < texts.Length && i < this.texts.Length; i++)
				this.texts[i] = texts[i].Length > 0 ? texts[i][0] : "";
		}
		/// <summary>
		/// For counts held in short or int constants.
		/// </summary>
		public clsUIMessages(int count, ushort cat, string typeName, ushort baseID, string subset)
			: this((ushort)count, cat, typeName, baseID, subset)
		{
		}
		/// <summary>
		/// The host program's own texts (its menus), given in ui's language; the host sets each
		/// text with SetDefault, and the table grows to hold it.
		/// </summary>
		public clsUIMessages(clsUIText ui)
			: this(0, 2, "Program", 500, "Menus")
		{
			bGrow = true;
		}
		bool bGrow = false;
		public void SetDefault(int index, string text)
		{
			if (bGrow && index >= texts.Length)
				Array.Resize(ref texts, index + 1);
			if (index >= 0 && index < texts.Length)
				texts[index] = text;
		}
		public IUIText[] GetAllUI()
		{
			return new IUIText[] { this };
		}
		public void SetUIText(object sender, EventArgs e)
		{
		}
		public string SubsetName
		{
			get { return sSubsetName; }
		}
		public string CategoryName
		{
			get { return sCategoryName; }
		}
		public ushort Count
		{
			get { return (ushort)texts.Length; }
		}
		public ushort CategoryID
		{
			get { return nCategoryID; }
		}
		public ushort SubsetID
		{
			get { return nSubsetID; }
		}
		public string DefaultText(ushort index)
		{
			return index < texts.Length ? texts[index] : "";
		}
		public ushort TextID(ushort index)
		{
			return (ushort)(nSubsetID + index);
		}
	}
}

namespace CyvoLix
{
	/// <summary>
	/// The text table of the parameter names of a performer's methods, slot 7 of GetUITexts.
	/// </summary>
	public class clsUIMethodParam : clsUIMessages
	{
		/// <summary>
		/// Parameter p of method m is entry m * ParamsPerMethod + p.
		/// </summary>
		public ushort ParamsPerMethod = 10;
		public clsUIMethodParam(ushort count, ushort cat, string typeName, ushort baseID, string subset)
			: base(count, cat, typeName, baseID, subset)
		{
		}
	}
}
