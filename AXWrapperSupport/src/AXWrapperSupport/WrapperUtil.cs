/*
 * Reflection helpers that decide which methods and types of a wrapped control can be exposed, emit
 * C# source snippets for property conversion and default values, and walk an object's public
 * fields and properties to move their values between the object and a ListDictionary, a
 * SerializationInfo, a text form or another object. IsUnsupportedType and IsBaseType steer every
 * walk: unsupported types are skipped, base types are leaves keyed by a dotted path such as
 * "obj.Size", and anything else is expanded member by member. Each walk threads a typesUsed array
 * through its recursion, so a type, or a subclass of it, is expanded at most once among calls that
 * share that array, which also stops cycles. The store and load pairs (SaveValues and
 * AssignValues, SerializeValues and DeerializeValues) build the same dotted paths only when given
 * the same root name.
 */
using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Collections.Specialized;
using System.Resources;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace AXWrapperSupport
{
	public partial class WrapperUtil
	{
		public WrapperUtil()
		{
		}

		/// <summary>
		/// test if the class member passes the specification
		/// </summary>
		/// <param name="mif">class member info</param>
		/// <returns>true/false</returns>
		public static bool IsMethod(MethodInfo mif,Type tp)
		{
			// Only a public, non-abstract, non-constructor method can pass; it then fails if its
			// name is an accessor of an event or property of tp, e.g. for an event Click the names
			// add_Click and remove_Click are rejected, and for a property Text get_Text and
			// set_Text.
			bool bStatus = false;
			// 必須是 public , 不是 abstract , 不是 constructor
			if(mif.IsPublic && !mif.IsAbstract && ! mif.IsConstructor)
			{
				// 不是 以 "add_"  "remove_" 起始的event
				string sN;
				// Accessor names are compared only against tp's public events and properties, so
				// tp should be the type mif came from; an accessor of a member that tp does not
				// expose publicly is not filtered out.
				EventInfo []ex = tp.GetEvents();
				bStatus = true;
				if(ex!=null)
				{
					for(int i=0;i<ex.Length;i++)
					{
						sN = "add_"+ex[i].Name;
						if(sN == mif.Name)
						{
							bStatus = false;
							break;
						}
						sN = "remove_"+ex[i].Name;
						if(sN == mif.Name)
						{
							bStatus = false;
							break;
						}
					}
				}
				// The property scan runs only when no event accessor matched.
				if(bStatus)
				{
					// 不是 以 "get_" "set_" 起始的property
					PropertyInfo [] pex = tp.GetProperties();
					if(pex!=null)
					{
						for(int i=0;i<pex.Length;i++)
						{
							sN = "get_"+pex[i].Name;
							if(sN == mif.Name)
							{
								bStatus = false;
								break;
							}
							sN = "set_"+pex[i].Name;
							if(sN == mif.Name)
							{
								bStatus = false;
								break;
							}
						}
					}
				}
			}
			return bStatus;
		}
		/// <summary>
		/// test if the type is base type
		/// </summary>
		/// <param name="tp">System.Type</param>
		/// <returns>tru/false</returns>
		public static bool IsBaseType(Type tp)
		{
			// Any value type is a leaf, which covers Color, DateTime, enums and user structs; the
			// reference types listed below are matched by exact type, so a subclass such as Bitmap
			// is not treated as a base type and gets expanded instead.
			if(tp.IsValueType)
				return true;
			if(tp.Equals(typeof(string)))
				return true;
			if(tp.Equals(typeof(Font)))
				return true;
			if(tp.Equals(typeof(Image)))
				return true;
			if(tp.Equals(typeof(ContextMenu)))
				return true;
			if(tp.Equals(typeof(Point)))
				return true;
			if(tp.Equals(typeof(Size)))
				return true;
			if(tp.Equals(typeof(Cursor)))
				return true;
			if(tp.Equals(typeof(Rectangle)))
				return true;

			return false;
		}
		/// <summary>
		/// test if the type is unsurpported type
		/// </summary>
		/// <param name="tp">System.Type</param>
		/// <returns>true/false</returns>
		public static bool IsUnsupportedType(Type tp)
		{
			// Any array is unsupported; the listed types are matched exactly, so a Button is not
			// excluded by the Control test, while any type whose full name contains
			// AccessibleObject is excluded by substring, whatever its namespace or nesting.
			if(tp.IsArray)
				return true;
			if(tp.Equals(typeof(System.Windows.Forms.AxHost.State)))
				return true;
			if(tp.Equals(typeof(BindingContext)))
				return true;
			if(tp.Equals(typeof(ContainerControl)))
				return true;
			if(tp.Equals(typeof(System.Windows.Forms.Control)))
				return true;
			if(tp.Equals(typeof(IWindowTarget)))
				return true;
			if(tp.Equals(typeof(Region)))
				return true;
			if(tp.Equals(typeof(RightToLeft)))
				return true;
			if(tp.Equals(typeof(EventArgs)))
				return true;
			if(tp.ToString().IndexOf("AccessibleObject")>=0)
				return true;
			
			return false;
		}
		/// <summary>
		/// generate the setting code of prop for given return type
		/// </summary>
		/// <param name="tp">System.Type</param>
		/// <returns>string</returns>
		public static string GetPropValueCode(Type tp)
		{
			// Returns the name of a conversion method as text for generated code, not a value;
			// ConvertValue makes the same choice at run time. Tests run in order, so Color and
			// DateTime, though value types, get their own converters before the generic switch.
			if(tp.Equals(typeof(string)))
				return "clsProperty.ToString";
			if(tp.Equals(typeof(Color)))
				return "clsProperty.ToColor";
			if(tp.Equals(typeof(DateTime)))
				return "clsProperty.ToDateTime";
			if(tp.Equals(typeof(Font)))
				return "clsPropFont.ToFont";
			if(tp.Equals(typeof(Image)))
				return "clsPropFile.ToImage";
			if(tp.Equals(typeof(ContextMenu)))
				return "clsPropMenuPerformerDesc.ToContextMenu";
			if(tp.Equals(typeof(Point)))
				return "clsPropPoint.ToPoint";
			if(tp.Equals(typeof(Size)))
				return "clsPropSize.ToSize";
			if(tp.Equals(typeof(Cursor)))
				return "clsPropCursor.ToCursor";
			if(tp.Equals(typeof(Rectangle)))
				return "clsPropRect.ToRect";
			// Enums are caught before the switch, so each becomes ToInt rather than the converter
			// for its underlying type, e.g. a byte-based enum does not get ToByte.
			if(tp.IsEnum)
				return "clsProperty.ToInt";
			if(tp.IsValueType)
			{
				TypeCode vtp = System.Type.GetTypeCode(tp);
				switch(vtp)
				{
					case System.TypeCode.Boolean :
						return "clsProperty.ToBool";
					case System.TypeCode.Byte :
						return "clsProperty.ToByte";
					case System.TypeCode.Char :
						return "clsProperty.ToChar";
					case System.TypeCode.DateTime :
						return "clsProperty.ToDateTime";
					case System.TypeCode.Decimal :
						return "clsProperty.ToDouble";
					case System.TypeCode.Double:
						return "clsProperty.ToDouble";
					case System.TypeCode.Int16:
						return "clsProperty.ToInt16";
					case System.TypeCode.Int32 :
						return "clsProperty.ToInt";
					case System.TypeCode.Int64 :
						return "clsProperty.ToLong";
					case System.TypeCode.SByte :
						return "clsProperty.ToSByte";
					case System.TypeCode.Single :
						return "clsProperty.ToFloat";
					case System.TypeCode.String :
						return "clsProperty.ToString";
					case System.TypeCode.UInt16:
						return "clsProperty.ToU16";
					case System.TypeCode.UInt32 :
						return "clsProperty.ToU32";
					case System.TypeCode.UInt64 :
						return "clsProperty.ToU64";
				}
			}
			return "PropStruct.ToObjectValue";
		}
		/// <summary>
		/// get default value code
		/// </summary>
		/// <param name="tp">System.Type</param>
		/// <returns>string</returns>
		public static string GetDefaultValueCode(Type tp)
		{
			// Returns a C# expression as source text with quotes and casts included, e.g. a string
			// yields a pair of double quotes and a Byte yields (byte)0.
			if(tp.Equals(typeof(string)))
				return "\"\"";
			if(tp.Equals(typeof(Color)))
				return "System.Drawing.Color.Black";
			if(tp.Equals(typeof(DateTime)))
				return "System.DateTime.Now";
			if(tp.Equals(typeof(Font)))
				return "new System.Drawing.Font(\"Times New Roman\",12)";
			if(tp.Equals(typeof(Image)))
				return "null";
			if(tp.Equals(typeof(ContextMenu)))
				return "null";
			if(tp.Equals(typeof(Point)))
				return "new System.Drawing.Point(0,0)";
			if(tp.Equals(typeof(Size)))
				return "new System.Drawing.Size(10,10)";
			if(tp.Equals(typeof(Cursor)))
				return "System.Windows.Forms.Cursors.Default";
			if(tp.Equals(typeof(Rectangle)))
				return "new System.Drawing.Rectangle(0,0,10,10)";
			// There is no enum test here: Type.GetTypeCode returns an enum's underlying code, so
			// an int-based enum yields the literal 0.
			if(tp.IsValueType)
			{
				TypeCode vtp = System.Type.GetTypeCode(tp);
				switch(vtp)
				{
					case System.TypeCode.Boolean :
						return "false";
					case System.TypeCode.Byte :
						return "(byte)0";
					case System.TypeCode.Char :
						return "'\\0'";
					case System.TypeCode.DateTime :
						return "System.DateTime.Now";
					case System.TypeCode.Decimal :
						return "0.0";
					case System.TypeCode.Double:
						return "0.0";
					case System.TypeCode.Int16:
						return "(short)0";
					case System.TypeCode.Int32 :
						return "0";
					case System.TypeCode.Int64 :
						return "0";
					case System.TypeCode.SByte :
						return "(sbyte)0";
					case System.TypeCode.Single :
						return "0";
					case System.TypeCode.String :
						return "\"\"";
					case System.TypeCode.UInt16:
						return "(ushort)0";
					case System.TypeCode.UInt32 :
						return "(uint)0";
					case System.TypeCode.UInt64 :
						return "0";
				}
			}
			// Any other type gets a parameterless constructor call built from its full name, e.g.
			// a type Ns.Widget gives new Ns.Widget().
			return "new "+tp.ToString()+"()";
		}
		/// <summary>
		/// convert object value with expected value 
		/// </summary>
		/// <param name="tp">System.Type</param>
		/// <param name="v">object</param>
		/// <returns>object</returns>
		public static object ConvertValue(Type tp,object v)
		{
			// Performs at run time the conversion that GetPropValueCode names, calling the same
			// CyvoLix helpers directly in the same order of tests.
			if(tp.Equals(typeof(string)))
				return CyvoLix.clsProperty.ToString(v);
			if(tp.Equals(typeof(Color)))
				return CyvoLix.clsProperty.ToColor(v);
			if(tp.Equals(typeof(DateTime)))
				return CyvoLix.clsProperty.ToDateTime(v);
			if(tp.Equals(typeof(Font)))
				return CyvoLix.clsPropFont.ToFont(v);
			if(tp.Equals(typeof(Image)))
				return CyvoLix.clsPropFile.ToImage(v);
			if(tp.Equals(typeof(ContextMenu)))
				return CyvoLix.clsPropMenuPerformerDesc.ToContextMenu(v);
			if(tp.Equals(typeof(Point)))
				return CyvoLix.clsPropPoint.ToPoint(v);
			if(tp.Equals(typeof(Size)))
				return CyvoLix.clsPropSize.ToSize(v);
			if(tp.Equals(typeof(Cursor)))
				return CyvoLix.clsPropCursor.ToCursor(v);
			if(tp.Equals(typeof(Rectangle)))
				return CyvoLix.clsPropRect.ToRect(v);
			// There is no enum test here; an enum reaches the switch with its underlying type
			// code, so an int-based enum goes to ToInt, the helper GetPropValueCode also picks for
			// it.
			if(tp.IsValueType)
			{
				TypeCode vtp = System.Type.GetTypeCode(tp);
				switch(vtp)
				{
					case System.TypeCode.Boolean :
						return CyvoLix.clsProperty.ToBool(v);
					case System.TypeCode.Byte :
						return CyvoLix.clsProperty.ToByte(v);
					case System.TypeCode.Char :
						return CyvoLix.clsProperty.ToChar(v);
					case System.TypeCode.DateTime :
						return CyvoLix.clsProperty.ToDateTime(v);
					case System.TypeCode.Decimal :
						return CyvoLix.clsProperty.ToDouble(v);
					case System.TypeCode.Double:
						return CyvoLix.clsProperty.ToDouble(v);
					case System.TypeCode.Int16:
						return CyvoLix.clsProperty.ToInt16(v);
					case System.TypeCode.Int32 :
						return CyvoLix.clsProperty.ToInt(v);
					case System.TypeCode.Int64 :
						return CyvoLix.clsProperty.ToLong(v);
					case System.TypeCode.SByte :
						return CyvoLix.clsProperty.ToSByte(v);
					case System.TypeCode.Single :
						return CyvoLix.clsProperty.ToFloat(v);
					case System.TypeCode.String :
						return CyvoLix.clsProperty.ToString(v);
					case System.TypeCode.UInt16:
						return CyvoLix.clsProperty.ToU16(v);
					case System.TypeCode.UInt32 :
						return CyvoLix.clsProperty.ToU32(v);
					case System.TypeCode.UInt64 :
						return CyvoLix.clsProperty.ToU64(v);
				}
			}
			// Unlisted reference types and structs without a primitive TypeCode are handed to
			// PropStruct.ToObjectValue.
			return CyvoLix.PropStruct.ToObjectValue(v);
		}
		/// <summary>
		/// get prop type string for given type 
		/// </summary>
		/// <param name="tp">System.Type</param>
		/// <returns>string</returns>
		public static string GetPropTypeString(Type tp)
		{
			// Names the descriptor class for a property of type tp. bool is tested first because
			// it is a value type and would otherwise fall to clsPropertyDesc; enums and other
			// structs do get clsPropertyDesc, and unlisted reference types get PropStructDesc.
			if(tp.Equals(typeof(bool)))
				return "clsPropBoolDesc";
			if(tp.Equals(typeof(string)))
				return "clsPropMultiLangStringDesc";
			if(tp.Equals(typeof(Color)))
				return "clsEPcolorDesc";
			if(tp.Equals(typeof(DateTime)))
				return "clsPropertyDesc";
			if(tp.Equals(typeof(Font)))
				return "clsPropFontDesc";
			if(tp.Equals(typeof(Image)))
				return "clsPropFileDesc";
			if(tp.Equals(typeof(ContextMenu)))
				return "clsPropMenuPerformerDesc";
			if(tp.Equals(typeof(Point)))
				return "clsPropPointDesc";
			if(tp.Equals(typeof(Size)))
				return "clsPropSizeDesc";
			if(tp.Equals(typeof(Cursor)))
				return "clsPropCursorDesc";
			if(tp.Equals(typeof(Rectangle)))
				return "clsPropRectDesc";
			if(tp.IsValueType)
				return "clsPropertyDesc";

			return "PropStructDesc";
		}
		/// <summary>
		/// get default image
		/// </summary>
		/// <returns>Image</returns>
		public static Image GetDefaultImage()
		{
			// A new ResourceManager is built on each call over the resources of frmAXRes, and the
			// object named picAX.Image is cast to Image; an absent entry gives null, which the
			// cast passes through.
			ResourceManager rm = new ResourceManager(typeof(frmAXRes));
			return (Image)(rm.GetObject("picAX.Image"));
		}
		/// <summary>
		/// assign value of serialize object to property class
		/// </summary>
		/// <param name="ld">ListDictionary</param>
		/// <param name="name">object name</param>
		/// <param name="val">object</param>
		/// <param name="typesUsed">System.Type[]</param>
		public static void AssignValues(ListDictionary ld,string name,ref object val,ref Type[] typesUsed)
		{		
			// Loads values from ld back into the existing object val. val must already be
			// non-null, because its runtime type chooses the members; a null val is left as it is.
			if(val==null)
				return ;
			object v = val;
			Type tp = val.GetType();
			if(IsUnsupportedType(tp))
			{
				return;
			}
			// At a leaf, the entry under the dotted name replaces val through ref; ListDictionary
			// returns null for an absent key, so a missing entry hands null back to the caller's
			// SetValue.
			if(IsBaseType(tp))
			{
				v = ld[name];
				val = v;
				return;
			}
			// typesUsed records the types already expanded, and j becomes the slot for tp: a null
			// array becomes a one-slot array with j = 0, otherwise a copy one longer is made with
			// j = old length. If tp equals or derives from a recorded type, bSame stops the walk
			// and the partial copy is dropped; e.g. with typesUsed = {A} and tp = B derived from
			// A, B is not expanded.
			int i,j;
			bool bSame = false;
			if(typesUsed==null)
			{
				j = 0;
				typesUsed = new Type[1];
			}
			else
			{
				j = typesUsed.Length;
				Type[] tps = new Type[j+1];
				for(i=0;i<j;i++)
				{
					if(typesUsed[i].Equals(tp))
					{
						bSame = true;
					}
					else if(tp.IsSubclassOf(typesUsed[i]))
					{
						bSame = true;
					}
					if(bSame)
					{
						break;
					}
					tps[i] = typesUsed[i];
				}
				if(!bSame)
				{
					typesUsed = tps;
				}
			}
			if(!bSame)
			{
				// tp is recorded before its members are visited, so a cycle back to it stops at
				// the check above. The record is never removed, so a second member of an already
				// seen type is also not expanded in this walk.
				typesUsed[j] = tp;
				MemberInfo [] mif = tp.GetMembers();
				if(mif!=null && mif.Length>0)
				{
					for(i=0;i<mif.Length;i++)
					{
						bSame = false;
						if(mif[i].MemberType == MemberTypes.Field)
						{
							// Each field is read, loaded recursively under name.Field and written
							// back, so leaf values replace those in the object and nested objects
							// are updated in place.
							FieldInfo df = mif[i] as FieldInfo;
							if(df!=null)
							{
								if(df.IsPublic)
								{
									if(!IsUnsupportedType(df.FieldType))
									{
										v = df.GetValue(val);
										AssignValues(ld,name+"."+mif[i].Name,ref v,ref typesUsed);
										df.SetValue(val,v);
										bSame = true;
									}
								}
							}
						}
						else if(mif[i].MemberType == MemberTypes.Property)
						{
							PropertyInfo pf = mif[i] as PropertyInfo;
							if(pf!=null)
							{
								// Both accessors are needed because the loaded value is written
								// back. A getter that throws, such as an indexer called with no
								// index argument, is treated as null and the property is skipped.
								if(pf.CanWrite && pf.CanRead)
								{
									if(!IsUnsupportedType(pf.PropertyType))
									{
										try
										{
											v = pf.GetValue(val,null);
										}
											// readonly property 
										catch
										{
											v = null;
										}
										if(v==null)
											continue;
										AssignValues(ld,name+"."+mif[i].Name,ref v,ref typesUsed);
										// SetValue runs even when the recursion left v unchanged,
										// so the setter of every visited readable and writable
										// property is invoked.
										pf.SetValue(val,v,null);
										bSame = true;
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// create list dictionary for given object 
		/// </summary>
		/// <param name="ld">ListDictionary</param>
		/// <param name="name">object name</param>
		/// <param name="val">object</param>
		/// <param name="typesUsed">System.Type[]</param>
		public static void SaveValues(ListDictionary ld,string name,object val,ref Type[] typesUsed)
		{
			// Mirror of AssignValues that writes each leaf of val into ld under its dotted path;
			// typesUsed is handled the same way.
			if(val==null)
				return;
			Type tp = val.GetType();
			if(IsUnsupportedType(tp))
			{
				return;
			}
			if(IsBaseType(tp))
			{
				// The entry may be there already (made by CreateValueNames or an earlier event), so
				// it is replaced.
				ld[name] = val;
				return;
			}
			int i,j;
			bool bSame = false;
			if(typesUsed==null)
			{
				j = 0;
				typesUsed = new Type[1];
			}
			else
			{
				j = typesUsed.Length;
				Type[] tps = new Type[j+1];
				for(i=0;i<j;i++)
				{
					if(typesUsed[i].Equals(tp))
					{
						bSame = true;
					}
					else if(tp.IsSubclassOf(typesUsed[i]))
					{
						bSame = true;
					}
					if(bSame)
					{
						break;
					}
					tps[i] = typesUsed[i];
				}
				if(!bSame)
				{
					typesUsed = tps;
				}
			}
			if(!bSame)
			{
				typesUsed[j] = tp;
				MemberInfo [] mif = tp.GetMembers();
				if(mif!=null && mif.Length>0)
				{
					for(i=0;i<mif.Length;i++)
					{
						bSame = false;
						if(mif[i].MemberType == MemberTypes.Field)
						{
							FieldInfo df = mif[i] as FieldInfo;
							if(df!=null)
							{
								if(df.IsPublic)
								{
									if(!IsUnsupportedType(df.FieldType))
									{
										// A null field value stops at the null check at the top,
										// so nothing is stored for it and any entry
										// CreateValueNames made keeps its empty string.
										SaveValues(ld,name+"."+mif[i].Name,df.GetValue(val),ref typesUsed);
										bSame = true;
									}
								}
							}
						}
						else if(mif[i].MemberType == MemberTypes.Property)
						{
							PropertyInfo pf = mif[i] as PropertyInfo;
							if(pf!=null)
							{
								// Only CanRead is needed here, so read-only properties are saved
								// even though AssignValues will not load them back; e.g. a
								// getter-only Count property is still stored as name.Count.
								if(pf.CanRead)
								{
									if(!IsUnsupportedType(pf.PropertyType))
									{
										object v;
										try
										{
											v = pf.GetValue(val,null);
										}
											// readonly property 
										catch
										{
											v = null;
										}
										if(v==null)
											continue;
										SaveValues(ld,name+"."+mif[i].Name,v,ref typesUsed);
										bSame = true;
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Describes the leaf paths of a type without an instance. A leaf gives "Name=path
		/// Type=full type name", and each expanded member is appended after a CRLF, so a non-leaf
		/// result starts with a CRLF; e.g. root obj with int fields X and Y gives a CRLF,
		/// Name=obj.X  Type=System.Int32, a CRLF, Name=obj.Y  Type=System.Int32, in the order
		/// GetMembers returns.
		/// </summary>
		public static string ValueNames(string name,Type tp,ref Type[] typesUsed)
		{
			string sRet,s2;
			sRet = "";
			if(tp==null)
				return sRet;
			if(IsUnsupportedType(tp))
			{
				return sRet;
			}
			if(IsBaseType(tp))
			{
				sRet = "Name="+name+"  Type="+tp.ToString();
				return sRet;
			}
			int i,j;
			bool bSame = false;
			if(typesUsed==null)
			{
				j = 0;
				typesUsed = new Type[1];
			}
			else
			{
				j = typesUsed.Length;
				Type[] tps = new Type[j+1];
				for(i=0;i<j;i++)
				{
					if(typesUsed[i].Equals(tp))
					{
						bSame = true;
					}
					else if(tp.IsSubclassOf(typesUsed[i]))
					{
						bSame = true;
					}
					if(bSame)
					{
						break;
					}
					tps[i] = typesUsed[i];
				}
				if(!bSame)
				{
					typesUsed = tps;
				}
			}
			if(!bSame)
			{
				typesUsed[j] = tp;
				MemberInfo [] mif = tp.GetMembers();
				if(mif!=null && mif.Length>0)
				{
					for(i=0;i<mif.Length;i++)
					{
						bSame = false;
						if(mif[i].MemberType == MemberTypes.Field)
						{
							FieldInfo df = mif[i] as FieldInfo;
							if(df!=null)
							{
								if(df.IsPublic)
								{
									if(!IsUnsupportedType(df.FieldType))
									{
										// Member types come from declarations, so a field declared
										// as a base class is described by that class even if
										// instances hold a subclass.
										s2 = ValueNames(name+"."+mif[i].Name,df.FieldType,ref typesUsed);
										if(s2.Length>0)
										{
											sRet = sRet + "\r\n" + s2;
										}
										bSame = true;
									}
								}
							}
						}
						else if(mif[i].MemberType == MemberTypes.Property)
						{
							PropertyInfo pf = mif[i] as PropertyInfo;
							if(pf!=null)
							{
								if(pf.CanRead)
								{
									if(!IsUnsupportedType(pf.PropertyType))
									{
										s2 = ValueNames(name+"."+mif[i].Name,pf.PropertyType,ref typesUsed);
										if(s2.Length>0)
										{
											sRet = sRet + "\r\n" + s2;
										}
										bSame = true;
									}
								}
							}
						}
					}
				}
			}
			return sRet;
		}
		/// <summary>
		/// create list dictionary for given object 
		/// </summary>
		/// <param name="ld">ListDictionary</param>
		/// <param name="name">object name</param>
		/// <param name="tp">System.Type</param>
		/// <param name="typesUsed">System.Type[]</param>
		public static void CreateValueNames(ListDictionary ld,string name,Type tp,ref Type[] typesUsed)
		{
			// Seeds ld with an empty-string entry for every leaf path of tp, using declared member
			// types; SaveValues later overwrites these entries with real values.
			if(tp==null)
				return;
			if(IsUnsupportedType(tp))
			{
				return;
			}
			if(IsBaseType(tp))
			{
				ld[name] = "";
				return;
			}
			int i,j;
			bool bSame = false;
			if(typesUsed==null)
			{
				j = 0;
				typesUsed = new Type[1];
			}
			else
			{
				j = typesUsed.Length;
				Type[] tps = new Type[j+1];
				for(i=0;i<j;i++)
				{
					if(typesUsed[i].Equals(tp))
					{
						bSame = true;
					}
					else if(tp.IsSubclassOf(typesUsed[i]))
					{
						bSame = true;
					}
					if(bSame)
					{
						break;
					}
					tps[i] = typesUsed[i];
				}
				if(!bSame)
				{
					typesUsed = tps;
				}
			}
			if(!bSame)
			{
				typesUsed[j] = tp;
				MemberInfo [] mif = tp.GetMembers();
				if(mif!=null && mif.Length>0)
				{
					for(i=0;i<mif.Length;i++)
					{
						bSame = false;
						if(mif[i].MemberType == MemberTypes.Field)
						{
							FieldInfo df = mif[i] as FieldInfo;
							if(df!=null)
							{
								if(df.IsPublic)
								{
									if(!IsUnsupportedType(df.FieldType))
									{
										CreateValueNames(ld,name+"."+mif[i].Name,df.FieldType,ref typesUsed);
										bSame = true;
									}
								}
							}
						}
						else if(mif[i].MemberType == MemberTypes.Property)
						{
							PropertyInfo pf = mif[i] as PropertyInfo;
							if(pf!=null)
							{
								// Unlike the instance walks, properties are taken without a
								// CanRead or CanWrite test, so read-only and write-only properties
								// also get a path here.
								if(!IsUnsupportedType(pf.PropertyType))
								{
									CreateValueNames(ld,name+"."+mif[i].Name,pf.PropertyType,ref typesUsed);
									bSame = true;
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// serialize the value of the object 
		/// </summary>
		/// <param name="info">SerializationInfo</param>
		/// <param name="name">object name</param>
		/// <param name="val">object</param>
		/// <param name="typesUsed">System.Type[]</param>
		public static void SerializeValues(SerializationInfo info,string name,object val,ref Type[] typesUsed)
		{
			// Adds each leaf of val to info under its dotted path, typed by the runtime type of
			// the value. SerializationInfo rejects a name added twice, so the paths built from one
			// root must be distinct.
			if(val==null)
				return;
			Type tp = val.GetType();
			if(IsUnsupportedType(tp))
			{
				return;
			}
			if(IsBaseType(tp))
			{
				info.AddValue(name,val,tp);
				return;
			}
			int i,j;
			bool bSame = false;
			if(typesUsed==null)
			{
				j = 0;
				typesUsed = new Type[1];
			}
			else
			{
				j = typesUsed.Length;
				Type[] tps = new Type[j+1];
				for(i=0;i<j;i++)
				{
					if(typesUsed[i].Equals(tp))
					{
						bSame = true;
					}
					else if(tp.IsSubclassOf(typesUsed[i]))
					{
						bSame = true;
					}
					if(bSame)
					{
						break;
					}
					tps[i] = typesUsed[i];
				}
				if(!bSame)
				{
					typesUsed = tps;
				}
			}
			if(!bSame)
			{
				typesUsed[j] = tp;
				MemberInfo [] mif = tp.GetMembers();
				if(mif!=null && mif.Length>0)
				{
					for(i=0;i<mif.Length;i++)
					{
						bSame = false;
						if(mif[i].MemberType == MemberTypes.Field)
						{
							FieldInfo df = mif[i] as FieldInfo;
							if(df!=null)
							{
								if(df.IsPublic)
								{
									if(!IsUnsupportedType(df.FieldType))
									{
										SerializeValues(info,name+"."+mif[i].Name,df.GetValue(val),ref typesUsed);
										bSame = true;
									}
								}
							}
						}
						else if(mif[i].MemberType == MemberTypes.Property)
						{
							PropertyInfo pf = mif[i] as PropertyInfo;
							if(pf!=null)
							{
								// Both accessors are required, matching DeerializeValues, so each
								// property written here can be restored there.
								if(pf.CanRead && pf.CanWrite)
								{
									if(!IsUnsupportedType(pf.PropertyType))
									{
										object v;
										try
										{
											v = pf.GetValue(val,null);
										}
											// readonly property 
										catch
										{
											v = null;
										}
										if(v==null)
											continue;
										SerializeValues(info,name+"."+mif[i].Name,v,ref typesUsed);
										bSame = true;
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		///  deerialize values of the object 
		/// </summary>
		/// <param name="info">SerializationInfo</param>
		/// <param name="name">object name</param>
		/// <param name="val">object</param>
		/// <param name="typesUsed"></param>
		public static void DeerializeValues(SerializationInfo info,string name,ref object val,ref Type[] typesUsed)
		{
			// Restores into the existing object val; the value currently held at each leaf decides
			// which type is requested from info, and members that are null on the target are
			// skipped and stay null.
			if(val==null)
				return ;
			object v = val;
			Type tp = val.GetType();
			if(IsUnsupportedType(tp))
			{
				return;
			}
			if(IsBaseType(tp))
			{
				// SerializationInfo.GetValue throws when the name is absent, so every leaf path
				// reached here must have been written by SerializeValues.
				v = info.GetValue(name,tp);
				val = v;
				return;
			}
			int i,j;
			bool bSame = false;
			if(typesUsed==null)
			{
				j = 0;
				typesUsed = new Type[1];
			}
			else
			{
				j = typesUsed.Length;
				Type[] tps = new Type[j+1];
				for(i=0;i<j;i++)
				{
					if(typesUsed[i].Equals(tp))
					{
						bSame = true;
					}
					else if(tp.IsSubclassOf(typesUsed[i]))
					{
						bSame = true;
					}
					if(bSame)
					{
						break;
					}
					tps[i] = typesUsed[i];
				}
				if(!bSame)
				{
					typesUsed = tps;
				}
			}
			if(!bSame)
			{
				typesUsed[j] = tp;
				MemberInfo [] mif = tp.GetMembers();
				if(mif!=null && mif.Length>0)
				{
					for(i=0;i<mif.Length;i++)
					{
						bSame = false;
						if(mif[i].MemberType == MemberTypes.Field)
						{
							FieldInfo df = mif[i] as FieldInfo;
							if(df!=null)
							{
								if(df.IsPublic)
								{
									if(!IsUnsupportedType(df.FieldType))
									{
										v = df.GetValue(val);
										DeerializeValues(info,name+"."+mif[i].Name,ref v,ref typesUsed);
										df.SetValue(val,v);
										bSame = true;
									}
								}
							}
						}
						else if(mif[i].MemberType == MemberTypes.Property)
						{
							PropertyInfo pf = mif[i] as PropertyInfo;
							if(pf!=null)
							{
								if(pf.CanWrite && pf.CanRead)
								{
									if(!IsUnsupportedType(pf.PropertyType))
									{
										try
										{
											v = pf.GetValue(val,null);
										}
											// readonly property 
										catch
										{
											v = null;
										}
										if(v==null)
											continue;
										DeerializeValues(info,name+"."+mif[i].Name,ref v,ref typesUsed);
										pf.SetValue(val,v,null);
										bSame = true;
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Copies src into val member by member, using val's runtime type to choose the members.
		/// src is expected to have the same type, because field and property getters are invoked on
		/// it directly. At leaves, src is cloned when it implements ICloneable, so val does not
		/// share it. A null src makes val null, as at a leaf.
		/// </summary>
		public static void CopyValues(object src,ref object val,ref Type[] typesUsed)
		{
			// A null val is left null, because the walk cannot choose members without a target
			// instance.
			if(val==null)
				return ;
			if(src==null)
			{
				val = null;
				return;
			}
			object v = val;
			Type tp = val.GetType();
			if(IsUnsupportedType(tp))
			{
				return;
			}
			if(IsBaseType(tp))
			{
				// A leaf takes src itself, or its clone when src is ICloneable; e.g. a Font is
				// cloned, while a boxed int is reused as is.
				if(src is ICloneable)
				{
					val = ((ICloneable)src).Clone();
					return;
				}
				val = src;
				return;
			}
			int i,j;
			bool bSame = false;
			if(typesUsed==null)
			{
				j = 0;
				typesUsed = new Type[1];
			}
			else
			{
				j = typesUsed.Length;
				Type[] tps = new Type[j+1];
				for(i=0;i<j;i++)
				{
					if(typesUsed[i].Equals(tp))
					{
						bSame = true;
					}
					else if(tp.IsSubclassOf(typesUsed[i]))
					{
						bSame = true;
					}
					if(bSame)
					{
						break;
					}
					tps[i] = typesUsed[i];
				}
				if(!bSame)
				{
					typesUsed = tps;
				}
			}
			if(!bSame)
			{
				typesUsed[j] = tp;
				MemberInfo [] mif = tp.GetMembers();
				if(mif!=null && mif.Length>0)
				{
					for(i=0;i<mif.Length;i++)
					{
						bSame = false;
						if(mif[i].MemberType == MemberTypes.Field)
						{
							FieldInfo df = mif[i] as FieldInfo;
							if(df!=null)
							{
								if(df.IsPublic)
								{
									if(!IsUnsupportedType(df.FieldType))
									{
										// The source field is read through the target's FieldInfo,
										// so src must have that field. The recursive call replaces
										// v, which is written back even when it became null
										// because src's member was null.
										object v1 = df.GetValue(src);
										v = df.GetValue(val);
										CopyValues(v1,ref v,ref typesUsed);
										df.SetValue(val,v);
										bSame = true;
									}
								}
							}
						}
						else if(mif[i].MemberType == MemberTypes.Property)
						{
							PropertyInfo pf = mif[i] as PropertyInfo;
							if(pf!=null)
							{
								if(pf.CanWrite && pf.CanRead)
								{
									if(!IsUnsupportedType(pf.PropertyType))
									{
										// The source getter is called outside the try, so an
										// exception from it leaves the whole walk, while a failing
										// or null target getter only skips the property.
										object v1 = pf.GetValue(src,null);
										try
										{
											v = pf.GetValue(val,null);
										}
											// readonly property 
										catch
										{
											v = null;
										}
										if(v==null)
											continue;
										CopyValues(v1,ref v,ref typesUsed);
										pf.SetValue(val,v,null);
										bSame = true;
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Flattens val into text: a leaf gives name=value via ToString, or the bare value when
		/// name is empty, and children are joined by a semicolon and a space. E.g. root obj holding
		/// a Point field Loc at 1,2 gives obj.Loc={X=1,Y=2}.
		/// </summary>
		public static string ValueString(string name,object val,ref Type[] typesUsed)
		{
			string sRet,s2;
			sRet = "";
			if(val==null)
				return sRet;
			Type tp = val.GetType();
			if(IsUnsupportedType(tp))
			{
				return sRet;
			}
			if(IsBaseType(tp))
			{
				// An empty name drops the prefix only for a leaf at the root; a non-leaf root with
				// an empty name still builds paths that start with a dot, e.g. .Loc={X=1,Y=2}.
				if(name.Length>0)
				{
					sRet = name+"="+val.ToString();
				}
				else
				{
					sRet = val.ToString();
				}
				return sRet;
			}
			int i,j;
			bool bSame = false;
			if(typesUsed==null)
			{
				j = 0;
				typesUsed = new Type[1];
			}
			else
			{
				j = typesUsed.Length;
				Type[] tps = new Type[j+1];
				for(i=0;i<j;i++)
				{
					if(typesUsed[i].Equals(tp))
					{
						bSame = true;
					}
					else if(tp.IsSubclassOf(typesUsed[i]))
					{
						bSame = true;
					}
					if(bSame)
					{
						break;
					}
					tps[i] = typesUsed[i];
				}
				if(!bSame)
				{
					typesUsed = tps;
				}
			}
			if(!bSame)
			{
				typesUsed[j] = tp;
				MemberInfo [] mif = tp.GetMembers();
				if(mif!=null && mif.Length>0)
				{
					for(i=0;i<mif.Length;i++)
					{
						bSame = false;
						if(mif[i].MemberType == MemberTypes.Field)
						{
							FieldInfo df = mif[i] as FieldInfo;
							if(df!=null)
							{
								if(df.IsPublic)
								{
									if(!IsUnsupportedType(df.FieldType))
									{
										s2 = ValueString(name+"."+mif[i].Name,df.GetValue(val),ref typesUsed);
										if(s2.Length>0)
										{
											if(sRet.Length>0)
											{
												sRet = sRet + "; " + s2;
											}
											else
											{
												sRet = s2;
											}
										}
										bSame = true;
									}
								}
							}
						}
						else if(mif[i].MemberType == MemberTypes.Property)
						{
							PropertyInfo pf = mif[i] as PropertyInfo;
							if(pf!=null)
							{
								// Only CanRead is checked, as in SaveValues, so read-only
								// properties appear in the text.
								if(pf.CanRead)
								{
									if(!IsUnsupportedType(pf.PropertyType))
									{
										object v;
										try
										{
											v = pf.GetValue(val,null);
										}
											// readonly property 
										catch
										{
											v = null;
										}
										if(v==null)
											continue;
										s2 = ValueString(name+"."+mif[i].Name,v,ref typesUsed);
										if(s2.Length>0)
										{
											if(sRet.Length>0)
											{
												sRet = sRet + "; " + s2;
											}
											else
											{
												sRet = s2;
											}
										}
										bSame = true;
									}
								}
							}
						}
					}
				}
			}
			return sRet;
		}
		/// <summary>
		/// Reports whether tp has a public method, property or field named exactly sName,
		/// case-sensitive, searched in that order with the first hit returning true. Property
		/// accessors such as get_Text are listed among the public methods, so they count as method
		/// names here.
		/// </summary>
		private static bool IsMethod(Type tp,string sName)
		{
			// get a public method 
			MethodInfo [] mf = tp.GetMethods();
			int i;
			if(mf!=null)
			{
				for(i=0;i<mf.Length;i++)
				{
					if(mf[i].Name==sName)
					{
						return true;
					}			
				}
			}
			// get a public property 
			PropertyInfo [] pf = tp.GetProperties();
			if(pf!=null)
			{
				for(i=0;i<pf.Length;i++)
				{
					if(pf[i].Name == sName)
					{
						return true;
					}
				}
			}
			FieldInfo [] ff = tp.GetFields();
			if(ff!=null)
			{
				for(i=0;i<ff.Length;i++)
				{
					if(ff[i].Name==sName)
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
