using System;
using System.Collections;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// A text with one version per language. The value read and set is the text of the current
	/// language (clsAppGlobals.objUIText.CurrentLangID); a language without its own text gives
	/// the text of language 0.
	/// </summary>
	[Serializable]
	public class clsPropMultiLangString : clsProperty
	{
		private Hashtable texts = new Hashtable();

		public clsPropMultiLangString() : base("") { }
		protected clsPropMultiLangString(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			texts = (Hashtable)info.GetValue("t", typeof(Hashtable));
			if (texts == null)
				texts = new Hashtable();
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("t", texts, typeof(Hashtable));
		}
		static ushort lang
		{
			get { return clsAppGlobals.objUIText == null ? (ushort)0 : clsAppGlobals.objUIText.CurrentLangID; }
		}
		public string GetText(ushort langID)
		{
			if (langID != 0)
			{
				string s = texts[langID] as string;
				if (s != null)
					return s;
			}
			return ToString(oValue);
		}
		public void SetText(ushort langID, string s)
		{
			if (langID == 0)
				oValue = s;
			else
				texts[langID] = s;
		}
		public override object getValue()
		{
			return GetText(lang);
		}
		public override object getCoreValue()
		{
			return GetText(lang);
		}
		public override void setTypeAndValue(object v)
		{
			SetText(lang, ToString(v));
		}
		public override bool setProperty(object v)
		{
			string s = ToString(v);
			if (s == GetText(lang))
				return false;
			SetText(lang, s);
			return true;
		}
		public override string ToDispString()
		{
			return GetText(lang);
		}
		public override clsProperty Clone2()
		{
			clsPropMultiLangString p = (clsPropMultiLangString)MemberwiseClone();
			p.texts = (Hashtable)texts.Clone();
			return p;
		}
	}
	public class clsPropMultiLangStringDesc : clsPropertyDesc
	{
		public clsPropMultiLangStringDesc() { clsInit(); }
		public clsPropMultiLangStringDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropMultiLangString();
		}
	}

	/// <summary>
	/// A text that the property window does not show (it shows "***").
	/// </summary>
	public class clsPropPasswordDesc : clsPropertyDesc
	{
		public clsPropPasswordDesc() { clsInit(); }
		public clsPropPasswordDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsProperty("");
		}
	}

	/// <summary>
	/// A fraction between 0 and 1 (held as a float), shown and typed as a percentage: "50%" or
	/// "50" is 0.5; a number above 1 set by code is taken as a percentage too.
	/// </summary>
	[Serializable]
	public class clsPropPercent : clsProperty
	{
		public clsPropPercent() : base(1f) { }
		protected clsPropPercent(SerializationInfo info, StreamingContext context) : base(info, context) { }
		static float toFraction(object v)
		{
			string s = v as string;
			float f;
			if (s != null)
			{
				s = s.Trim().TrimEnd('%').Trim();
				f = ToFloat(s) / 100f;
			}
			else
			{
				f = ToFloat(v);
				if (f > 1f)
					f /= 100f;
			}
			return Math.Max(0f, Math.Min(1f, f));
		}
		public override void setTypeAndValue(object v)
		{
			oValue = toFraction(v);
		}
		public override bool setProperty(object v)
		{
			float f = toFraction(v);
			if (oValue is float && (float)oValue == f)
				return false;
			oValue = f;
			return true;
		}
		public override string ToDispString()
		{
			return Math.Round(ToFloat(oValue) * 100).ToString() + "%";
		}
	}
	public class clsPropPercentDesc : clsPropertyDesc
	{
		public clsPropPercentDesc() { clsInit(); }
		public clsPropPercentDesc(int idx, bool common, object sample) : base(idx, common, sample) { }
		protected override void clsInit()
		{
			objProperty = new clsPropPercent();
		}
	}
}
