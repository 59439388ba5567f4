/*
 * Wraps one reflected field, property or event with its current value, so that the member grid in
 * dlgPropStruct can show it, pick an editor for it and write it back. The grid picks each row's
 * editor from UseButton and UseInPlaceEdit. Typed text reaches the value through SetData and the
 * button path goes through ShowDialogue. GiveValue then stores the value into the owning object.
 * In that grid, BaseMember holds base-type values, while FieldMember and PropertyMember hold
 * composite values edited only through the selection dialog.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

using System.Drawing;

namespace AXWrapperSupport
{
	public abstract class ValueMember
	{
		/// <summary>
		/// Value shown and edited; null until a constructor, SetData or CheckMakedata sets it.
		/// </summary>
		protected object val=null;
		/// <summary>
		/// Subclasses cast this to their own member kind, so it must match the subclass.
		/// </summary>
		protected MemberInfo mif = null;
		/// <summary>
		/// Width that ToString pads or cuts member names to; a negative count makes new string and
		/// Substring throw.
		/// </summary>
		protected int nNameLength = 40;	// variable

		public ValueMember()
		{
		}
		public void SetNameLength(int n)
		{
			this.nNameLength = n;
		}
		public MemberInfo GetInfoType()
		{
			return this.mif;
		}
		public virtual bool UseButton
		{
			get
			{
				return true;
			}
		}
		public virtual bool UseInPlaceEdit
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Fields are set directly, properties only when they have a setter and with no index
		/// arguments; for any other member kind, such as an event, nothing is written. vOwner must
		/// be an instance of the declaring type or reflection throws.
		/// </summary>
		public virtual void GiveValue(object vOwner)
		{
			if(this.mif.MemberType==MemberTypes.Field)
			{
				FieldInfo fif = this.mif as FieldInfo;
				if(fif!=null)
					fif.SetValue(vOwner, val);
			}
			else if (this.mif.MemberType==MemberTypes.Property)
			{
				PropertyInfo pif = this.mif as PropertyInfo;
				if(pif!=null && pif.CanWrite)
					pif.SetValue(vOwner, this.val, new object [] {});
			}
		}
		public virtual string Name
		{
			get
			{
				if(this.mif!=null)
					return this.mif.Name;
				return "";
			}
		}
		/// <summary>
		/// Text for the grid's value column: empty for a null value, otherwise
		/// WrapperUtil.ValueString with no list of already visited types to start from.
		/// </summary>
		public virtual string DataString()
		{
			if(this.val==null)
				return "";
			Type [] etUsed = null;
			return WrapperUtil.ValueString("", this.val, ref etUsed);
		}
		// to know if default mode supports this type. 
		// False on certain cases: struct, interface, delegate.
		public virtual bool DefaultSupport()
		{
			return true;
		}

		public virtual void SetData(object v)
		{
		}
		public virtual void CheckMakedata()
		{
		}
		/// <summary>
		/// CheckMakedata runs first so a null value can get a default instance; if val is still
		/// null no dialog is shown. The dialog works on the wrapper returned by Clone, and val is
		/// replaced only when showSelectionDialog reports success, so a cancelled dialog leaves it
		/// unchanged.
		/// </summary>
		public virtual bool ShowDialogue(Form callerForm)
		{
			// return true when this.val has been set
			if(this.mif!=null)
			{
				this.CheckMakedata();
				if(this.val!=null)
				{
					CyvoLix.EPValueWrapper ev = new CyvoLix.EPValueWrapper();
					ev.SetData(val);
					CyvoLix.EPValueWrapper ev2 = (CyvoLix.EPValueWrapper)ev.Clone();
					object v = ev2.GetData();
					if(ev2.showSelectionDialog(callerForm, ref v))
					{
						this.val = ev2.GetData();
						return true;
					}
				}
			}
			return false;
		}

	}

	/// <summary>
	/// Composite field; UseInPlaceEdit is false, so it is edited only through the button dialog.
	/// </summary>
	public class FieldMember : ValueMember
	{
		public FieldMember(FieldInfo fif, object v)
		{
			this.mif = fif;
			this.val = v;
		}
		public override bool UseInPlaceEdit
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Gives a null value a new instance of the field type; Activator.CreateInstance throws for
		/// types without a public parameterless constructor, such as interfaces.
		/// </summary>
		public override void CheckMakedata()
		{
			if(val==null)
			{
				this.val = Activator.CreateInstance(((FieldInfo)this.mif).FieldType);
			}
		}

		public override void SetData (object v)
		{
			this.val =v;
		}

		/// <summary>
		/// With no value, the name is padded or cut to nNameLength, then a tab and the type: with
		/// 40, "Size" becomes "Size:" plus 35 spaces. Otherwise the value's own ToString is used.
		/// </summary>
		public override string ToString()
		{
			if(val==null)
			{
				if(this.mif!=null)
				{
					FieldInfo fif = (FieldInfo)this.mif;
					string s = fif.Name+":"+new string(' ', nNameLength);
					s = s.Substring(0, nNameLength)+"\t";
					s += fif.FieldType.ToString();
					return s;
				}
			}
			else
				return val.ToString();
			return "";
		}
		public override bool DefaultSupport()
		{
			if(mif!=null)
			{
				FieldInfo fif = (FieldInfo)this.mif;
				return WrapperUtil.IsBaseType(fif.FieldType);
			}
			return false;
		}
	}

	/// <summary>
	/// Property counterpart of FieldMember, with the same button-only editing and null handling.
	/// </summary>
	public class PropertyMember : ValueMember
	{
		public PropertyMember(PropertyInfo pif, object v)
		{
			this.mif = pif;
			this.val = v;
		}
		public override bool UseInPlaceEdit
		{
			get
			{
				return false;
			}
		}

		public override void CheckMakedata()
		{
			if(val==null)
			{
				this.val = Activator.CreateInstance(((PropertyInfo)this.mif).PropertyType);
			}
		}

		public override void SetData (object v)
		{
			this.val =v;
		}

		public override string ToString()
		{
			if(val==null)
			{
				if(this.mif!=null)
				{
					PropertyInfo fif = (PropertyInfo)this.mif;
					string s = fif.Name+":"+new string(' ', nNameLength);
					s = s.Substring(0, nNameLength)+"\t";
					s += fif.PropertyType.ToString();
					return s;
				}
			}
			else
				return val.ToString();
			return "";
		}

		public override bool DefaultSupport()
		{
			if(mif!=null)
			{
				PropertyInfo fif = (PropertyInfo)this.mif;
				return WrapperUtil.IsBaseType(fif.PropertyType);
			}
			return false;
		}
	}
	/// <summary>
	/// Base-type member; tp drives both the editor choice and the conversion of typed text.
	/// </summary>
	public class BaseMember : ValueMember
	{
		public Type tp=null;
		public BaseMember(Type t, MemberInfo mif0, object v)
		{
			this.tp = t;
			this.mif = mif0;
			this.val = v;
		}
		/// <summary>
		/// Only a member typed exactly as System.Object gets a default; other null values stay
		/// null, so ShowDialogue shows nothing for them.
		/// </summary>
		public override void CheckMakedata()
		{
			if(val==null)
			{
				if(this.tp==typeof(System.Object))
					val = new Object();
			}
		}
		/// <summary>
		/// Together with UseInPlaceEdit: DateTime and Boolean get the button only, Color gets
		/// button and text box, and other base types get the text box only.
		/// </summary>
		public override bool UseButton
		{
			get
			{
				TypeCode tpcd = Type.GetTypeCode(this.tp);
				switch(tpcd)
				{
					case TypeCode.DateTime:
						return true;
					case TypeCode.Boolean:
						return true;
				}
				if(this.tp.Equals(typeof(Color)))
					return true;
				return false;
			}
		}
		public override bool UseInPlaceEdit
		{
			get
			{
				TypeCode tpcd = Type.GetTypeCode(this.tp);
				switch(tpcd)
				{
					case TypeCode.DateTime:
						return false;
					case TypeCode.Boolean:
						return false;
				}
				return true;
			}
		}
		/// <summary>
		/// Converts the edited value, usually the text box string, to tp. String and Color are
		/// tested first because Color's type code is Object, which no case below handles. A type
		/// code without a case leaves val unchanged.
		/// </summary>
		public override void SetData (object v)
		{
			if(this.tp.Equals(typeof(string)))
			{
				this.val = CyvoLix.clsProperty.ToString(v);
				return;
			}
			if(this.tp.Equals(typeof(Color)))
			{
				this.val = CyvoLix.clsProperty.ToColor(v);
				return;
			}
			TypeCode tpcd = Type.GetTypeCode(this.tp);
			switch(tpcd)
			{
				case TypeCode.Boolean:
					this.val = CyvoLix.clsProperty.ToBool(v);
					break;
				case TypeCode.Byte:
					this.val = CyvoLix.clsProperty.ToByte(v);
					break;
				case TypeCode.Char:
					this.val = CyvoLix.clsProperty.ToChar(v);
					break;
				case TypeCode.DateTime:
					this.val = CyvoLix.clsProperty.ToDateTime(v);
					break;
				case TypeCode.Decimal:
					// Decimal goes through double, so only double precision is kept.
					this.val = Convert.ToDecimal(CyvoLix.clsProperty.ToDouble(v));
					break;
				case TypeCode.Double:
					this.val = CyvoLix.clsProperty.ToDouble(v);
					break;
				case TypeCode.Int16:
					this.val = CyvoLix.clsProperty.ToInt16(v);
					break;
				case TypeCode.Int32:
					this.val = CyvoLix.clsProperty.ToInt(v);
					break;
				case TypeCode.Int64:
					this.val = CyvoLix.clsProperty.ToLong(v);
					break;
				case TypeCode.SByte:
					this.val = CyvoLix.clsProperty.ToSByte(v);
					break;
				case TypeCode.Single:
					this.val = CyvoLix.clsProperty.ToFloat(v);
					break;
				case TypeCode.String:
					this.val = CyvoLix.clsProperty.ToString(v);
					break;
				case TypeCode.UInt16:
					this.val = CyvoLix.clsProperty.ToU16(v);
					break;
				case TypeCode.UInt32:
					this.val = CyvoLix.clsProperty.ToU32(v);
					break;
				case TypeCode.UInt64:
					this.val = CyvoLix.clsProperty.ToU64(v);
					break;
			}
		}
		/// <summary>
		/// Like FieldMember.ToString, but without a known type it shows the bare member name.
		/// </summary>
		public override string ToString()
		{
			if(this.val==null)
			{
				if(this.mif!=null)
				{
					if(this.tp!=null)
					{
						string s = this.mif.Name+":"+new string(' ', nNameLength);
						s = s.Substring(0, nNameLength)+"\t";
						s += this.tp.ToString();
						return s;
					}
					return this.mif.Name;
				}
			}
			else
				return this.val.ToString();
			return "";
		}

	}

	/// <summary>
	/// Describes an event; val is never set, so DataString stays empty and GiveValue writes
	/// nothing.
	/// </summary>
	public class EventMember : ValueMember
	{
		public EventMember(EventInfo eif)
		{
			this.mif = eif;
		}
		/// <summary>
		/// Lists Invoke's parameters from the second on, skipping the sender and any parameter
		/// typed exactly EventArgs: Invoke(object sender, MouseEventArgs e) gives
		/// "(System.Windows.Forms.MouseEventArgs e)", and a plain EventHandler gives "()".
		/// </summary>
		public override string ToString()
		{
			EventInfo eif = (EventInfo)this.mif;
			string s = eif.Name+new string(' ', nNameLength);
			s = s.Substring(0, nNameLength)+"\t";
			s += eif.EventHandlerType.ToString()+"(";
			MethodInfo mifRun = eif.EventHandlerType.GetMethod("Invoke");
			if(mifRun!=null)
			{
				ParameterInfo [] parms = mifRun.GetParameters();
				if(parms!=null)
				{
					bool bNotFirst = false;
					for(int i=1; i<parms.Length; i++)
					{
						if(!(parms[i].ParameterType.Equals(typeof(EventArgs))))
						{
							if(bNotFirst)
							{
								s += ", ";
							}
							bNotFirst = true;
							s += parms[i].ParameterType.ToString()+" "+parms[i].Name;
						}
					}
				}
			}
			s += ")";
			return s;
		}

		/// <summary>
		/// True when every Invoke parameter after the first, other than plain EventArgs, is a base
		/// type, which includes handlers with no such parameters.
		/// </summary>
		public override bool DefaultSupport()
		{
			EventInfo eif = (EventInfo)this.mif;
			Type tp = eif.EventHandlerType;
			MethodInfo mifRun = eif.EventHandlerType.GetMethod("Invoke");
			if(mifRun!=null)
			{
				ParameterInfo [] parms = mifRun.GetParameters();
				if(parms!=null)
				{
					for(int i=1; i<parms.Length; i++)
					{
						if(!(parms[i].ParameterType.Equals(typeof(EventArgs))))
						{
							if(!WrapperUtil.IsBaseType(parms[i].ParameterType))
								return false;
						}
					}
				}
			}
			return true;
		}
	}
}
