/*
 * Wraps a ProcessPriorityClass as a CyvoLix property value and supplies a descriptor with six
 * named choices. The descriptor's static selects table decides validity, display names and
 * selection indices, and the property class calls into it for conversion, setProperty and display.
 * Invalid input becomes Normal on construction and deserialization, while setProperty rejects it.
 * Serialization stores the priority as an int under the key "d".
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics;

using CyvoLix;

namespace EPExecute 
{
	[Serializable]
	public class PropProcessPriority: CyvoLix.clsProperty, ISerializable, ICloneable 
	{
		public PropProcessPriority() 
		{ 
			oValue = ProcessPriorityClass.Normal;
		}
		public PropProcessPriority(object p) 
		{
			oValue = ToProcessPriority(p);
		}

		/// <summary>
		/// Returns p cast to the enum only when it matches a table entry. Null, a non-enum object
		/// or an unlisted value gives Normal, so the constructors store only listed priorities.
		/// </summary>
		public static ProcessPriorityClass ToProcessPriority(object p)
		{
			if(PropProcessPriorityDesc.IsValidValue(p) == true){
				return (ProcessPriorityClass)p;
			}else{
				return ProcessPriorityClass.Normal;
			}
		}
		object ICloneable.Clone() { return Clone2(); }

		// ISerializable members.
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			// Normalizing before the int cast writes an unexpected oValue as Normal instead of
			// failing.
			int x = (int)ToProcessPriority(oValue);
			info.AddValue("d", x);
		}

		protected PropProcessPriority (SerializationInfo info, StreamingContext context)
		{
			int x = info.GetInt32 ("d");
			// The boxed int passes the enum casts because unboxing to an int-based enum succeeds.
			// Stored values missing from the table revert to Normal.
			oValue = ToProcessPriority(x);
		}
		public override bool setProperty(object oVal) 
		{ 
			// Unlike the constructors, invalid input is refused with false and the current value
			// is kept.
			if(PropProcessPriorityDesc.IsValidValue(oVal) == true){
				oValue=ToProcessPriority(oVal);
				return true;
			}else{
				return false;
			}
		}

		public override object getCoreValue() { return oValue;  }
		public override String ToString() { return ToDispString();}
		public override String ToDispString() { 
			return PropProcessPriorityDesc.ToString(oValue);
		}
	}


	public class PropProcessPriorityDesc : clsPropertyDesc, ICloneable
	{
		static private stPropertySelection[] selects;
		/// <summary>
		/// Array order fixes the indices SelectIndex returns; for example, High is index 4.
		/// </summary>
		static PropProcessPriorityDesc()
		{
			selects = new stPropertySelection[6];
			selects[0].sName = "Normal";
			selects[0].Value = ProcessPriorityClass.Normal;
			selects[1].sName = "AboveNormal";
			selects[1].Value = ProcessPriorityClass.AboveNormal;
			selects[2].sName = "BelowNormal";
			selects[2].Value = ProcessPriorityClass.BelowNormal;
			selects[3].sName = "Idle";
			selects[3].Value = ProcessPriorityClass.Idle;
			selects[4].sName = "High";
			selects[4].Value = ProcessPriorityClass.High;
			selects[5].sName = "RealTime";
			selects[5].Value = ProcessPriorityClass.RealTime;
		}
		/// <summary>
		/// An unlisted enum value yields an empty string. A value that fails the cast, such as null
		/// or another type, yields the exception's message text instead.
		/// </summary>
		public static string ToString(object v)
		{
			string sRet = "";

			try{
				ProcessPriorityClass x = (ProcessPriorityClass)v;
				for(int i=0; i<selects.Length; i++){
					if(x ==(ProcessPriorityClass)selects[i].Value){
						sRet = selects[i].sName;		// 選択項目
						break;
					}
				}
			}catch(Exception err){
				sRet = err.Message;
			}
			return sRet;
		}
		object ICloneable.Clone() { return Clone2(); }
		protected override void clsInit() 
		{
			objProperty = new PropProcessPriority();
		}

		public PropProcessPriorityDesc() {}
		public PropProcessPriorityDesc(int idx, bool common, System.Object sample)
			: base(idx, common, sample)
		{
		}
		public static bool IsValidValue(object x) 
		{
			// Null is rejected up front, and any other failed cast is swallowed by the catch,
			// leaving false.
			if(x == null) return false;
			bool bRet = false;
			try{
				ProcessPriorityClass v0 = (ProcessPriorityClass)x;
				for(int i=0; i<selects.Length; i++){
					if((ProcessPriorityClass)selects[i].Value == v0){
						bRet = true;
						break;
					}
				}
			}catch{
			}
			return bRet;
		}
		public override int SelectIndex() 
		{
			ProcessPriorityClass v0 = (ProcessPriorityClass)objProperty.getValue();
			for(int i=0; i<selects.Length; i++) 
			{
				if((ProcessPriorityClass)selects[i].Value == v0)
				{
					return(i);
				}
			}
			// -1 means the current value matches no table entry.
			return(-1);
		}
		public override stPropertySelection[] GetSelectionList() { return(selects); }
		public override bool allowInPlaceEditing() 
		{
			return(false);
		}
		public override String ToDispString() 
		{
			return ToString(objProperty.getCoreValue());
		}
	}

}
