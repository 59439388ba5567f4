using System;
using System.Collections.Generic;

namespace CyvoLix
{
	/// <summary>
	/// One language of the user interface: its ID, name and code (e.g. "en"), and the texts
	/// translated into it, keyed by the category and text ID of the table entry.
	/// </summary>
	[Serializable]
	public class clsLanguage
	{
		public ushort ID;
		public string Name;
		public string Code;
		Dictionary<uint, string> texts = new Dictionary<uint, string>();

		public clsLanguage(ushort id, string name, string code)
		{
			ID = id;
			Name = name;
			Code = code;
		}
		static uint Key(ushort categoryID, ushort textID)
		{
			return ((uint)categoryID << 16) | textID;
		}
		/// <summary>
		/// The translated text, or null if the entry has none.
		/// </summary>
		public string GetText(ushort categoryID, ushort textID)
		{
			string s;
			return texts.TryGetValue(Key(categoryID, textID), out s) ? s : null;
		}
		/// <summary>
		/// Sets the translation of an entry; null removes it, so the default text shows again.
		/// </summary>
		public void SetText(ushort categoryID, ushort textID, string text)
		{
			if (text == null)
				texts.Remove(Key(categoryID, textID));
			else
				texts[Key(categoryID, textID)] = text;
		}
		public int Count
		{
			get { return texts.Count; }
		}
		public override string ToString()
		{
			return Name;
		}
	}
}
