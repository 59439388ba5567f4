/*
 * A clsProperty whose constructors store an EPValueWrapper as the value, with static helpers to
 * wrap and unwrap values. setProperty accepts only values that match the declared type, and
 * serialization stores the whole wrapper under one key.
 */
using System;
using System.Runtime;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for PropStruct.
	/// </summary>
	#region Sample for clsProperty inheritance
	[Serializable]
	public class PropStruct : clsProperty, ISerializable, System.ICloneable
	{
		public static object ToObjectValue(object v)
		{
			if(v==null)
				return null;
			if(v is EPValueWrapper)
				return ((EPValueWrapper)v).GetData();
			else
				return v;
		}
		/// <summary>
		/// Null gives a new untyped wrapper; an existing wrapper is returned as the same object,
		/// not a copy.
		/// </summary>
		public static EPValueWrapper ToEPValueWrapper(object v)
		{
			if(v==null)
				return new EPValueWrapper();
			if(v is EPValueWrapper)
				return v as EPValueWrapper;
			EPValueWrapper p=new EPValueWrapper();
			p.SetData(v);
			return p;
		}
			
		public PropStruct()
		{
			this.oValue=new EPValueWrapper();
		}
		/// <summary>
		/// A passed wrapper is shared, not copied. Any other value is wrapped and typed by its
		/// runtime type, or left untyped if it is null.
		/// </summary>
		public PropStruct(object p)
		{
			if(p is EPValueWrapper)
				this.oValue=p;
			else
			{
				EPValueWrapper w=new EPValueWrapper();
				w.SetData(p);
				this.oValue=w;
			}
		}
		/*
		 * You may have value type property, which may be a structure !
		 * Then you can modify / interact with the property through setValue and getValue...
		*/
		public override bool setProperty(object oVal)
		{
			// An untyped current value accepts anything and takes the new value's runtime type.
			// Once typed, it accepts only the same type or a subclass and keeps its declared type;
			// for example, with type object, setting "abc" succeeds and the type stays object. A
			// typed value refuses null and untyped wrappers.
			EPValueWrapper oCur=(EPValueWrapper)this.oValue;
			if(oVal is EPValueWrapper)
			{		
				EPValueWrapper oVal2=(EPValueWrapper)oVal;
				if(!oCur.HasType)
				{
					oCur.SetData(oVal2.GetData());
					return true;
				}
				else if(!oVal2.HasType)
					return false;
				else if(oCur.GetValueType().Equals(oVal2.GetValueType()))
				{
					oCur.SetDataOnly(oVal2.GetData());
					return true;
				}
				else if(oVal2.GetValueType().IsSubclassOf(oCur.GetValueType()))
				{
					oCur.SetDataOnly(oVal2.GetData());
					return true;
				}
				else return false;
			}
			else
			{				
				if(!oCur.HasType)
				{
					oCur.SetData(oVal);
					return true;
				}
				else
				{
					if(oVal!=null)
					{
						if(oCur.GetValueType().Equals(oVal.GetType()))
						{
							oCur.SetDataOnly(oVal);
							return true;
						}
						else if(oVal.GetType().IsSubclassOf(oCur.GetValueType()))
						{
							oCur.SetDataOnly(oVal);
							return true;
						}
						else return false;
					}
					else return false;
				}
			}
		}

		public override object getCoreValue()
		{
			return ((EPValueWrapper)this.oValue).GetData();
		}
		public override string ToDispString()
		{
			return ((EPValueWrapper)this.oValue).ToString();
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("v", oValue, typeof(EPValueWrapper));
		}

		protected PropStruct(SerializationInfo info, StreamingContext context)
		{
			this.oValue=info.GetValue("v", typeof(EPValueWrapper));
		}

		public object Clone()//for clone
		{
			return Clone2();
		}
	}
	#endregion
}
