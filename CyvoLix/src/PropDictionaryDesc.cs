using System;
using System.Collections;
using System.Collections.Specialized;

namespace CyvoLix
{
	/// <summary>
	/// A property whose value is a dictionary of named values (a ListDictionary), shown as
	/// "name=value" pairs.
	/// </summary>
	public class PropDictionaryDesc : clsPropertyDesc
	{
		public PropDictionaryDesc() { clsInit(); }
		public PropDictionaryDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsProperty(new ListDictionary());
		}
		public override string ToDispString()
		{
			IDictionary d = objProperty.getCoreValue() as IDictionary;
			if (sDispString != null || d == null)
				return base.ToDispString();
			string s = "";
			foreach (DictionaryEntry e in d)
				s += (s.Length > 0 ? "; " : "") + e.Key + "=" + clsProperty.ToString(e.Value);
			return s;
		}
	}
}
