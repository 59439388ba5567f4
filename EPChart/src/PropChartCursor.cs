/*
 * Stores and lists a chart's mouse pointer. PropChartCursor keeps its value as a VtMousePointer,
 * accepts only values that PropChartCursorDesc finds in its list of 16 named pointers, and
 * serializes the value as an int under "d". PropChartCursorDesc builds that list once in its
 * static constructor and gets a value's name and list position by searching it. An unlisted value
 * read back from serialized data becomes Default.
 */
using System;
using System.Runtime.Serialization;
using CyvoLix;
using MSChart20Lib;

namespace EPChart
{
	/// <summary>
	/// The chart's mouse pointer, stored as an int under "d". A value not in the list becomes
	/// Default.
	/// </summary>
	[Serializable]
	public class PropChartCursor : clsProperty, ISerializable, ICloneable
	{
		/// <summary>
		/// Both a VtMousePointer and a boxed int with a listed value pass, and the result is the
		/// enum, so oValue set through here holds a VtMousePointer rather than an int.
		/// </summary>
		static public VtMousePointer ToChartCursor(object p)
		{
			if (PropChartCursorDesc.IsValidValue(p))
				return (VtMousePointer)p;
			return VtMousePointer.VtMousePointerDefault;
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		public PropChartCursor()
		{
			oValue = VtMousePointer.VtMousePointerDefault;
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("d", (int)ToChartCursor(oValue));
		}
		protected PropChartCursor(SerializationInfo info, StreamingContext context)
		{
			oValue = ToChartCursor(info.GetInt32("d"));
		}
		/// <summary>
		/// An unlisted value returns false and leaves the current pointer unchanged.
		/// </summary>
		public override bool setProperty(object oVal)
		{
			if (PropChartCursorDesc.IsValidValue(oVal))
			{
				oValue = ToChartCursor(oVal);
				return true;
			}
			return false;
		}
		public override object getCoreValue()
		{
			return oValue;
		}
		public override string ToString()
		{
			return ToDispString();
		}
		public override string ToDispString()
		{
			return PropChartCursorDesc.ToString(oValue);
		}
	}

	/// <summary>
	/// Descriptor with the chart's mouse pointers.
	/// </summary>
	public class PropChartCursorDesc : clsPropertyDesc, ICloneable
	{
		private static stPropertySelection[] selects;

		static PropChartCursorDesc()
		{
			selects = new stPropertySelection[16];
			selects[0].sName = "Default";
			selects[0].Value = VtMousePointer.VtMousePointerDefault;
			selects[1].sName = "Arrow";
			selects[1].Value = VtMousePointer.VtMousePointerArrow;
			selects[2].sName = "Cross";
			selects[2].Value = VtMousePointer.VtMousePointerCross;
			selects[3].sName = "Ibeam";
			selects[3].Value = VtMousePointer.VtMousePointerIbeam;
			selects[4].sName = "Icon";
			selects[4].Value = VtMousePointer.VtMousePointerIcon;
			selects[5].sName = "Size";
			selects[5].Value = VtMousePointer.VtMousePointerSize;
			selects[6].sName = "SizeNESW";
			selects[6].Value = VtMousePointer.VtMousePointerSizeNESW;
			selects[7].sName = "SizeNS";
			selects[7].Value = VtMousePointer.VtMousePointerSizeNS;
			selects[8].sName = "SizeNWSE";
			selects[8].Value = VtMousePointer.VtMousePointerSizeNWSE;
			selects[9].sName = "SizeWE";
			selects[9].Value = VtMousePointer.VtMousePointerSizeWE;
			selects[10].sName = "UpArrow";
			selects[10].Value = VtMousePointer.VtMousePointerUpArrow;
			selects[11].sName = "Hourglass";
			selects[11].Value = VtMousePointer.VtMousePointerHourglass;
			selects[12].sName = "NoDrop";
			selects[12].Value = VtMousePointer.VtMousePointerNoDrop;
			selects[13].sName = "ArrowHourglass";
			selects[13].Value = VtMousePointer.VtMousePointerArrowHourglass;
			selects[14].sName = "ArrowQuestion";
			selects[14].Value = VtMousePointer.VtMousePointerArrowQuestion;
			selects[15].sName = "SizeAll";
			selects[15].Value = VtMousePointer.VtMousePointerSizeAll;
		}
		/// <summary>
		/// The name of a listed pointer; "" for any other value.
		/// </summary>
		static public string ToString(object v)
		{
			int i = index(v);
			return i < 0 ? "" : selects[i].sName;
		}
		static int index(object v)
		{
			// Only a boxed VtMousePointer or int is looked up; any other type, such as a short or
			// a string, gives -1 even if its number is listed. Values are compared as ints, so
			// Arrow and the int of Arrow find the same entry.
			if (v is VtMousePointer || v is int)
			{
				for (int i = 0; i < selects.Length; i++)
					if ((int)(VtMousePointer)selects[i].Value == Convert.ToInt32(v))
						return i;
			}
			return -1;
		}
		public static bool IsValidValue(object x)
		{
			return index(x) >= 0;
		}
		object ICloneable.Clone()
		{
			return Clone2();
		}
		protected override void clsInit()
		{
			// The property that SelectIndex and ToDispString read is a PropChartCursor, which
			// starts at Default.
			objProperty = new PropChartCursor();
		}
		public PropChartCursorDesc()
		{
		}
		public PropChartCursorDesc(int idx, bool common, object sample) : base(idx, common, sample)
		{
		}
		public override int SelectIndex()
		{
			// Gives the current pointer's position in the list, or -1 when it is not listed.
			return index(objProperty.getValue());
		}
		public override stPropertySelection[] GetSelectionList()
		{
			// This is the shared static array, not a copy, so a change to its entries is seen by
			// every descriptor.
			return selects;
		}
		public override bool allowInPlaceEditing()
		{
			return false;
		}
		public override string ToDispString()
		{
			return ToString(objProperty.getCoreValue());
		}
	}
}
