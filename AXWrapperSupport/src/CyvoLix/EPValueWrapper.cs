/*
 * Carries a property value together with a declared type, and uses that type to tell a property
 * editor whether to edit in place or open a dialog, and which dialog. The type stays null until
 * SetType or SetData sets it; SetDataOnly changes the value but keeps the type. Custom
 * serialization and Clone carry both the value and the type.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for EPValueWrapper.
	/// </summary>
	#region Sample for property struct with explicit type
	[Serializable]
	public class EPValueWrapper : ISerializable, System.ICloneable
	{
		/// <summary>
		/// Declared type; null means untyped, and then both editing modes are off.
		/// </summary>
		protected Type tp=null;
		protected object data=new object();
		public EPValueWrapper()
		{
		}
		public bool HasType
		{
			get
			{
				return !(tp==null);
			}
		}
		public object GetData()
		{
			return data;
		}
		/// <summary>
		/// Adopts the value's runtime type, or a wrapper's declared type; a null value leaves the
		/// type unchanged.
		/// </summary>
		public void SetData(object v)
		{
			if(v is EPValueWrapper)
			{
				data=((EPValueWrapper)v).GetData();
				tp=((EPValueWrapper)v).GetValueType();
			}
			else
			{
				data=v;
				if(v!=null)
					tp=v.GetType();
			}
		}
		public void SetDataOnly(object v)
		{
			if(v is EPValueWrapper)
				data=((EPValueWrapper)v).GetData();
			else
				data=v;
		}
		public void SetType(Type t)
		{
			tp=t;
		}
		public Type GetValueType()
		{
			return tp;
		}
		public override string ToString()
		{
			if(data==null)
				return "";
			Type[] args=null;
			return AXWrapperSupport.WrapperUtil.ValueString("", data, ref args);
		}
		public bool allowInPlaceEditing()
		{
			if(tp==null) return false;
			if(tp.Equals(typeof(object))) return true;
			return tp.IsValueType;
		}
		/// <summary>
		/// Reference types other than string use a dialog, as do Color and DateTime; other value
		/// types, bool included, return false.
		/// </summary>
		public bool useSelectionDialog()
		{
			if(tp==null) return false;
			if(tp.Equals(typeof(object))) return true;
			if(tp.Equals(typeof(string))) return false;
			if(tp.Equals(typeof(System.Drawing.Color))) return true;
			if(tp.Equals(typeof(System.DateTime)))return true;
			return (!tp.IsValueType);
		}
		/// <summary>
		/// Picks a dialog by the declared type and returns true only on OK. The new value is stored
		/// in data rather than in retValue, so callers read it back from the wrapper. Base types
		/// without a branch here, such as string, return false.
		/// </summary>
		public bool showSelectionDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			if(tp==null) return false;
			if(tp.Equals(typeof(object)))
			{
				AXWrapperSupport.dlgObject dlg=new AXWrapperSupport.dlgObject();
				dlg.LoadData(data);
				if(dlg.ShowDialog(frmOwner)==System.Windows.Forms.DialogResult.OK)
				{
					data=dlg.objRet;
					return true;
				}
				else return false;
			}
			if(tp.Equals(typeof(System.Drawing.Color)))
			{
				System.Drawing.Color c=clsProperty.ToColor(data);
				System.Windows.Forms.ColorDialog clg=new System.Windows.Forms.ColorDialog();
				clg.Color=c;
				if(clg.ShowDialog(frmOwner)==System.Windows.Forms.DialogResult.OK)
				{
					c=clg.Color;
					data=c;
					return true;
				}
				else return false;
			}
			if(tp.Equals(typeof(bool)))
			{
				bool b=clsProperty.ToBool(data);
				dlgInputYesNo dlg=new dlgInputYesNo();
				if(dlg.Start(frmOwner, "", ref b)!=false)
				{
					data=b;
					return true;
				}
				else
				return false;
			}

			if(tp.Equals(typeof(System.DateTime)))
			{
				System.DateTime dt=clsProperty.ToDateTime(data);
				dlgSelectDateTime dlg=new dlgSelectDateTime();
				dlg.LoadData(dt);
				if(dlg.ShowDialog(frmOwner)==System.Windows.Forms.DialogResult.OK)
				{
					dt=dlg.dRet;
					data=dt;
					return true;
				}
				else return false;
			}

			// Other non-base types open dlgPropStruct. A null value is first replaced by a default
			// instance; if that fails, the exception is reported and false is returned.
			if(!AXWrapperSupport.WrapperUtil.IsBaseType(tp))
			{
				if(data==null)
					try
					{
						data=System.Activator.CreateInstance(tp);
					}
					catch(Exception ee)
					{
						clsAppGlobals.NotifyException(this, ee);
						return false;
					}
				AXWrapperSupport.dlgPropStruct dlg=new AXWrapperSupport.dlgPropStruct();
				dlg.LoadData(tp.ToString(), data);
				if(dlg.ShowDialog(frmOwner)==System.Windows.Forms.DialogResult.OK)
				{
					data=dlg.objRet;
					return true;
				}
				else return false;
			}
			return false;
		}
		#region ISerializable Members

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if(tp!=null)
			{
				info.AddValue("HasType", true);
				info.AddValue("tp", tp.AssemblyQualifiedName);
			}
			else
				info.AddValue("HasType", false);
			if(data!=null)
			{
				info.AddValue("HasData", true);
				// tp0 is the runtime type of the value and can differ from the declared tp.
				Type tp0=data.GetType();
				info.AddValue("tp0", tp0.AssemblyQualifiedName);
				// Values that cannot be rebuilt through a parameterless constructor are stored
				// whole. The rest go through WrapperUtil.SerializeValues under prefix L, because
				// the reading constructor first recreates them with Activator.CreateInstance.
				if(data is ISerializable || (!tp0.IsValueType && tp0.GetConstructor(Type.EmptyTypes)==null))
				{
					info.AddValue("is", true);
					info.AddValue("data", data, tp0);
				}
				else
				{
					Type[] args=null;
					info.AddValue("is", false);
					AXWrapperSupport.WrapperUtil.SerializeValues(info, "L", data, ref args);
				}
			}
			else
				info.AddValue("HasData", false);
		}
		/// <summary>
		/// Reads back the keys written by GetObjectData, using the HasType, HasData and is flags to
		/// choose each branch.
		/// </summary>
		protected EPValueWrapper(SerializationInfo info, StreamingContext context)
		{
			if(info.GetBoolean("HasType"))
			{
				tp=Type.GetType(info.GetString("tp"));
			}
			if(info.GetBoolean("HasData"))
			{
				Type tp0=Type.GetType(info.GetString("tp0"));
				if(info.GetBoolean("is"))
					data=info.GetValue("data", tp0);
				else
				{
					Type[] args=null;
					data=System.Activator.CreateInstance(tp0);
					AXWrapperSupport.WrapperUtil.DeerializeValues(info, "L", ref data, ref args);
				}
			}
		}
		#endregion
		#region ICloneable Members

		/// <summary>
		/// ICloneable values are cloned; any other value is copied into a fresh instance of its
		/// runtime type. SetData runs after SetType, so the clone's type becomes the copy's runtime
		/// type; for example, a string held under type object clones with type string.
		/// </summary>
		public object Clone()//for clone
		{
			EPValueWrapper p=new EPValueWrapper();
			p.SetType(tp);
			if(data!=null)
			{
				if(data is ICloneable)
					p.SetData(((ICloneable)data).Clone());
				else
				{
					Type[] args=null;
					object cpy=System.Activator.CreateInstance(data.GetType());
					AXWrapperSupport.WrapperUtil.CopyValues(data, ref cpy, ref args);
					p.SetData(cpy);
				}
			}
			return p;
		}
		#endregion
	}
	#endregion
}
