/*
 * Writes C# source to a file for a serializable class that derives from the given type and
 * implements IPerformer, ISerializable and IEPDesign. ChooseAttributes first collects the chosen
 * properties, fields, events and methods, and the file is written only if that dialog returns OK.
 * The generated class keeps a table of property descriptors, and two generated switches copy
 * values between those descriptors and the live control, one in each direction. Each chosen event
 * gets a relay method that stores its arguments in a shared ListDictionary and then fires a
 * performer event. Text for event descriptions and handler subscriptions is collected while the
 * relay methods are written, and is emitted later inside createEventDescs and createEvents.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Reflection;
using System.Drawing.Imaging;
using System.IO;

using Microsoft.Win32;
using CyvoLix;

namespace AXWrapperSupport
{
	public partial class WrapperUtil
	{
		/// <summary>
		/// tp is the type to wrap and sFile is the output path. The generated code uses Location,
		/// Size, Visible, Enabled, Parent and FindForm on itself, so it compiles only when tp is a
		/// Control-derived type.
		/// </summary>
		public static void GeneratePerformerControl(Type tp, string sFile)
		{
			// Assigned by ChooseAttributes. It is the first property index that gets its own
			// generated case in the indexer switch and in the OnPropertyChange switch.
			int nVisibleIndex;
			// ChooseAttributes assigns this as an out parameter, so the initializer has no effect.
			// The value is the property slot that is turned into the EventData dictionary and is
			// emitted as ID_EventData.
			int nEventValueIndex=6;     //index of "EventData" property
			PropertyInfo[] Props = null;
			PropertyInfo[] PropsByIndex = null;
			// Properties fill slots 0 to CountProps-1 of the generated tables, and fields follow
			// from slot CountProps onward.
			int CountProps = 0;        //number of properties
			FieldInfo[] Fields = null;
			int CountFields = 0;       //number of fields
			EventInfo[] Events = null;
			EventInfo[] EventsDef = null;
			int nEventCount=0;
			MethodInfo[] methods = null;
			MethodInfo[] methodsDef = null;
			int nMethodCount=0; //number of methods
			// Both null arguments pass no extra context to the dialog. Any result other than OK
			// returns before the output file is created.
			if(ChooseAttributes(null,tp,true,out nVisibleIndex,out nEventValueIndex,out Props,out CountProps,out PropsByIndex,out Fields,out CountFields,out Events,out EventsDef,out nEventCount,out nMethodCount,out methods,out methodsDef, null)!=DialogResult.OK)
				return;
			string eventParamNames="";
			string eventDescs="";
			string eventGetValues="";
			// Removing the dots turns a name such as System.Windows.Forms.Button into
			// SystemWindowsFormsButton. That gives class EPSystemWindowsFormsButton in namespace
			// EPNSSystemWindowsFormsButton.
			string typename = tp.ToString().Replace(".","");
			string classname = "EP"+typename;
			string sNameSpace = "EPNS"+typename;
			// Passing append=false overwrites any existing file. With Encoding.ASCII, any
			// non-ASCII character in a member name or description is written as '?'.
			StreamWriter fr = new StreamWriter(sFile,false,Encoding.ASCII);
			fr.WriteLine("using System;");
			fr.WriteLine("using System.Collections;");
			fr.WriteLine("using System.Collections.Specialized;");
			fr.WriteLine("using System.Runtime.Serialization;");
			fr.WriteLine("using System.Text;");
			fr.WriteLine("using System.Reflection;");
			fr.WriteLine("using System.Windows.Forms;");
			fr.WriteLine("using CyvoLix;");
			fr.WriteLine("using AXWrapperSupport;");
			fr.WriteLine("namespace "+sNameSpace);
			fr.WriteLine("{");
			fr.WriteLine("\t/// <summary>");
			fr.WriteLine("\t/// Limnor .NET Wrapper Version 1.0");
			fr.WriteLine("\t///   .NET type:"+tp.ToString());
			fr.WriteLine("\t/// </summary>");
			fr.WriteLine("\t[Serializable]");
			// Because the class derives from the wrapped type, the generated code can read and
			// assign the wrapped members directly through "this.".
			fr.WriteLine("\tpublic class "+classname+":"+tp.ToString()+",IPerformer,ISerializable,IEPDesign");
			fr.WriteLine("\t{");
			fr.WriteLine("\t\t#region "+typename);
			fr.WriteLine("\t\t//for accessing event parameters");
			// Holds event parameter values and method return values under their names. setDefault
			// and OnDeserialize replace this instance with the dictionary held by the EventData
			// property.
			fr.WriteLine("\t\tSystem.Collections.Specialized.ListDictionary ld =new System.Collections.Specialized.ListDictionary();");
			fr.WriteLine("\t\tbool bLinked = false;");
			// OnModeChange subscribes this handler to the parent form's VisibleChanged. It routes
			// that event into OnVisibleChanged so the overlay follows the form.
			fr.WriteLine("\t\tprotected void onVisibleChanged(object sender,EventArgs e)");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tOnVisibleChanged(e);");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tprotected override void OnVisibleChanged(EventArgs e)");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tbase.OnVisibleChanged(e);");
			fr.WriteLine("\t\t\tif( designer != null )");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\tif( !designer.IsDisposed )");
			fr.WriteLine("\t\t\t\t{");
			// The overlay form's visibility is matched to the containing form, not to this
			// control.
			fr.WriteLine("\t\t\t\t\tdesigner.Visible = this.FindForm().Visible;");
			fr.WriteLine("\t\t\t\t}");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\t#endregion");
			fr.WriteLine("\t\t#region Initilializer");
			fr.WriteLine("\t\tpublic "+classname+"()");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tInit();");
			fr.WriteLine("\t\t}");
			// The static constructor fills the static name and description tables once per type.
			// The instance constructor's Init builds the per-instance descriptors and events.
			fr.WriteLine("\t\tstatic "+classname+"()");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tDefImg = AXWrapperSupport.WrapperUtil.GetDefaultImage();");
			fr.WriteLine("\t\t\tinitPropertyNames();");
			fr.WriteLine("\t\t\tinitMethodEventNames();");
			fr.WriteLine("\t\t\t//InitUIRes();");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tprivate void Init()");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tinitPropertyTypes();");
			fr.WriteLine("\t\t\tcreateEvents();");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\t#endregion");
			fr.WriteLine("\t\t#region Iepid Members");
			fr.WriteLine("\t\tconst System.Int16 VERSION=1; //for version control in serialization");
			fr.WriteLine("\t\tprivate int nParentID = 0; //for implementing IPerformer.ParentID");
			// The field is static, so the StaticTypeName setter changes the name for every
			// instance.
			fr.WriteLine("\t\tstatic string TYPENAME = \""+tp.ToString()+"\"; //for Iepid.StaticTypeName");
			fr.WriteLine("\t\tstatic string sDesc    = \"This performer is a wrapper on an external class.\"; //for Iepid.StaticDescription");
			fr.WriteLine("\t\tstatic System.Drawing.Image DefImg; //for Iepid.ImageIcon");
			fr.WriteLine("\t\tSystem.Drawing.Image instImg=null; //for Iepid.ImageIcon");
			fr.WriteLine("\t\tprivate int nID = 0; //for Iepid.ID");
			fr.WriteLine("\t\tpublic string StaticTypeName");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tget{return TYPENAME;}");
			fr.WriteLine("\t\t\tset{TYPENAME=value;}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic string StaticCategory");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tget{return clsAppGlobals.objUIText.GetText((IUIText)(ep.objCtrlTypes),(ushort)(CyvoLix.EnumPerformerCategory.Others));}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic string StaticParentCategory");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tget");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\treturn \"\";");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic string StaticDescription");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\t//get{return clsAppGlobals.objUIText.GetText((IUIText)objUIType,(ushort)1);}");
			fr.WriteLine("\t\t\tget{return sDesc;}");
			fr.WriteLine("\t\t\tset{sDesc=value;}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic System.Drawing.Image ImageIcon");
			fr.WriteLine("\t\t{");
			// An image set on this instance takes priority over the shared default image.
			fr.WriteLine("\t\t\tget{if(instImg != null ) return instImg; else return DefImg;}");
			fr.WriteLine("\t\t\tset{instImg = value;}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic string InstanceName");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tget");
			fr.WriteLine("\t\t\t{");
			// Reads the name descriptor in slot 0, so initPropertyTypes must have run first. Init
			// handles this in both constructors.
			fr.WriteLine("\t\t\t\tobject v = propDescs[ID_Name].objProperty.getCoreValue();");
			fr.WriteLine("\t\t\t\tif( v == null )");
			fr.WriteLine("\t\t\t\t\treturn \"\";");
			fr.WriteLine("\t\t\t\treturn v.ToString();");
			fr.WriteLine("\t\t\t}");
			// Marking Changed only has an effect in design mode, because the Changed setter
			// ignores writes in run mode.
			fr.WriteLine("\t\t\tset{propDescs[ID_Name].objProperty.setProperty(value); ((IPerformer)this).Changed=true;}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic int ID");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tget");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\treturn nID;");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t\tset");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\tnID=value;");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\t#endregion");
			fr.WriteLine("\t\t#region IProperties Members");
			// These slot numbers are fixed: 0 is the name, 1 to 4 are left, top, width and height,
			// 5 is Visible and 6 is Enabled. The indexer and OnPropertyChange switches hard-code
			// the same numbers.
			fr.WriteLine("\t\tconst int ID_Name      = 0;");
			fr.WriteLine("\t\tconst int ID_Visible   = 5;");
			fr.WriteLine("\t\tconst int ID_Enabled   = 6;");
			fr.WriteLine("\t\tconst int ID_EventData = "+nEventValueIndex.ToString()+";");
			fr.WriteLine("\t\t//bool bLoaded = false;");
			fr.WriteLine("\t\tbool bDirty = false; //for IProperties.Changed");
			// Properties and fields share one table. For example, 10 properties and 2 fields give
			// 12 slots, with the fields at 10 and 11.
			fr.WriteLine("\t\tconst short PropertyCount = "+(CountProps+CountFields).ToString()+";");
			fr.WriteLine("\t\tstatic string[] PROPNames = new string[PropertyCount];");
			fr.WriteLine("\t\tstatic string[] PROPDescs = new string[PropertyCount];");
			fr.WriteLine("\t\tclsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];");
			fr.WriteLine("\t\tprivate static void initPropertyNames()");
			fr.WriteLine("\t\t{");
			// The slot equal to nEventValueIndex gets the fixed name EventData and its long
			// description, whatever property was chosen there.
			for(int i=0;i<CountProps;i++)
			{
				if(i == nEventValueIndex)
				{
					fr.WriteLine("\t\t\tPROPNames["+i.ToString()+"]=\"EventData\";");
					fr.WriteLine("\t\t\tPROPDescs["+i.ToString()+"]=\"Data in this property contains parameters used when events are occurring and return values from method executions. For event parameters reading from and writing to data of this property are only meaningful when events are occurring for the related data. For method return values the data should be read immediately after action execution. Further action executions will overwrite the existing data with the same name.\";");
				}
				else
				{
					fr.WriteLine("\t\t\tPROPNames["+i.ToString()+"]=\""+Props[i].Name+"\";");
					// A description is the member name followed by its type, for example "Width,
					// System.Int32".
					fr.WriteLine("\t\t\tPROPDescs["+i.ToString()+"]=\""+Props[i].Name+", "+Props[i].PropertyType.ToString()+"\";");
				}
			}
			for(int i=0;i<CountFields;i++)
			{
				// Field slots are offset by CountProps so they follow the properties.
				fr.WriteLine("\t\t\tPROPNames["+(i+CountProps).ToString()+"]=\""+Fields[i].Name+"\";");
				fr.WriteLine("\t\t\tPROPDescs["+(i+CountProps).ToString()+"]=\""+Fields[i].Name+", "+Fields[i].FieldType.ToString()+"\";");
			}
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tprivate void initPropertyTypes()");
			fr.WriteLine("\t\t{");
			// Slot 0 always gets a plain descriptor that is read-only at run time, which is why
			// the loop below starts at 1.
			fr.WriteLine("\t\t\tpropDescs[0] = new clsPropertyDesc(0,false,\"\"); //Name");
			fr.WriteLine("\t\t\tpropDescs[0].bRuntimeReadOnly = true;");
			fr.WriteLine("\t\t\tpropDescs[0].nAttributes = 1;");
			for(int i=1;i<CountProps;i++)
			{
				if(i==nEventValueIndex)
				{
					// The EventData slot gets a read-only dictionary descriptor. Its core value
					// later becomes ld.
					fr.WriteLine("\t\t\tpropDescs["+i.ToString()+"] = new PropDictionaryDesc("+i.ToString()+",false,null);");
					fr.WriteLine("\t\t\tpropDescs["+i.ToString()+"].bReadOnly = true;");
				}
				else
				{
					// GetPropTypeString maps the member type to a descriptor class name. That name
					// is emitted as a constructor call that takes the slot index.
					fr.WriteLine("\t\t\tpropDescs["+i.ToString()+"] = new "+GetPropTypeString(Props[i].PropertyType)+"("+i.ToString()+",false,null);");
					// Properties without a setter are flagged read-only in the descriptor.
					if(!Props[i].CanWrite)
					{
						fr.WriteLine("\t\t\tpropDescs["+i.ToString()+"].bReadOnly = true;");
					}
				}
			}
			// These writes run after the loop above and rely on slots 5 and 6 having been created
			// by it.
			fr.WriteLine("\t\t\tpropDescs[ID_Visible].objProperty.setProperty(true);");
			fr.WriteLine("\t\t\tpropDescs[ID_Enabled].objProperty.setProperty(true);");
			for(int i=0;i<CountFields;i++)
			{
				// Field descriptors are created without a read-only flag.
				fr.WriteLine("\t\t\tpropDescs["+(i+CountProps).ToString()+"] = new "+GetPropTypeString(Fields[i].FieldType)+"("+(i+CountProps).ToString()+",false,null);");
			}
			// Called once, after every descriptor exists.
			fr.WriteLine("\t\t\tclsProperty.AssignOwner(this);");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic int Count");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tget");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\treturn PropertyCount;");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic string GetPropertyName(int index)");
			fr.WriteLine("\t\t{");
			// An out-of-range index returns an empty string instead of throwing. GetPropertyDesc
			// works the same way.
			fr.WriteLine("\t\t\tif( index >=0 && index < PROPNames.Length )");
			fr.WriteLine("\t\t\t\treturn PROPNames[index];");
			fr.WriteLine("\t\t\treturn \"\";");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic string GetPropertyDesc(int index)");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tif( index >=0 && index < PROPDescs.Length )");
			fr.WriteLine("\t\t\t\treturn PROPDescs[index];");
			fr.WriteLine("\t\t\treturn \"\";");
			fr.WriteLine("\t\t}");
			// Before returning a descriptor, the indexer refreshes its stored value from the live
			// control. Callers such as getProperty therefore always see current values.
			fr.WriteLine("\t\tpublic clsPropertyDesc this[int index]");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tget");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\tclsPropertyDesc p = null;");
			fr.WriteLine("\t\t\t\tif( index>=0 && index < propDescs.Length )");
			fr.WriteLine("\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\tp = propDescs[index];");
			fr.WriteLine("\t\t\t\t\tswitch(index)");
			fr.WriteLine("\t\t\t\t\t{");
			// Slots 1 to 4 take their values from Location and Size rather than from stored data.
			fr.WriteLine("\t\t\t\t\tcase 1:");
			fr.WriteLine("\t\t\t\t\t\tp.objProperty.setProperty(this.Location.X);");
			fr.WriteLine("\t\t\t\t\t\tbreak;");
			fr.WriteLine("\t\t\t\t\tcase 2:");
			fr.WriteLine("\t\t\t\t\t\tp.objProperty.setProperty(this.Location.Y);");
			fr.WriteLine("\t\t\t\t\t\tbreak;");
			fr.WriteLine("\t\t\t\t\tcase 3:");
			fr.WriteLine("\t\t\t\t\t\tp.objProperty.setProperty(this.Size.Width);");
			fr.WriteLine("\t\t\t\t\t\tbreak;");
			fr.WriteLine("\t\t\t\t\tcase 4:");
			fr.WriteLine("\t\t\t\t\t\tp.objProperty.setProperty(this.Size.Height);");
			fr.WriteLine("\t\t\t\t\t\tbreak;");
			fr.WriteLine("\t\t\t\t\tcase 5:");
			// In run mode the current Visible value is copied into the descriptor. In design mode
			// the control is forced visible and the stored value is left alone. Slot 6 handles
			// Enabled the same way.
			fr.WriteLine("\t\t\t\t\t\tif( clsAppGlobals.RunMode )");
			fr.WriteLine("\t\t\t\t\t\t\tp.objProperty.setProperty(this.Visible);");
			fr.WriteLine("\t\t\t\t\t\telse");
			fr.WriteLine("\t\t\t\t\t\t\tthis.Visible = true;");
			fr.WriteLine("\t\t\t\t\t\tbreak;");
			fr.WriteLine("\t\t\t\t\tcase 6:");
			fr.WriteLine("\t\t\t\t\t\tif( clsAppGlobals.RunMode )");
			fr.WriteLine("\t\t\t\t\t\t\tp.objProperty.setProperty(this.Enabled);");
			fr.WriteLine("\t\t\t\t\t\telse");
			fr.WriteLine("\t\t\t\t\t\t\tthis.Enabled = true;");
			fr.WriteLine("\t\t\t\t\t\tbreak;");
			// Each chosen property from nVisibleIndex onward gets a case that copies its current
			// value into the descriptor.
			for(int i=nVisibleIndex;i<CountProps;i++)
			{
				fr.WriteLine("\t\t\t\t\tcase "+i.ToString()+":");
				fr.WriteLine("\t\t\t\t\t\t\tp.objProperty.setProperty(this."+Props[i].Name+");");
				fr.WriteLine("\t\t\t\t\t\tbreak;");
			}
			// Fields use the same case pattern at their offset slots.
			for(int i=0;i<CountFields;i++)
			{
				fr.WriteLine("\t\t\t\t\tcase "+(i+CountProps).ToString()+":");
				fr.WriteLine("\t\t\t\t\t\t\tp.objProperty.setProperty(this."+Fields[i].Name+");");
				fr.WriteLine("\t\t\t\t\t\tbreak;");
			}
			fr.WriteLine("\t\t\t\t\t}");
			fr.WriteLine("\t\t\t\t}");
			fr.WriteLine("\t\t\treturn p;");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic clsPropertyDesc GetDescObject(int index)");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tif( propDescs != null )");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\tif( index >= 0 && index < propDescs.Length )");
			fr.WriteLine("\t\t\t\t\treturn propDescs[index];");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t\treturn null;");
			fr.WriteLine("\t\t}");
			// OnPropertyChange works in the opposite direction to the indexer. It takes the
			// descriptor's stored value and writes it into the control. rawData and bReload are
			// not read.
			fr.WriteLine("\t\tpublic void OnPropertyChange(int index, object rawData, ref bool bReload)");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tif( index >= 0 && index < PropertyCount )");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\ttry");
			fr.WriteLine("\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\tobject v = propDescs[index].objProperty.getCoreValue();");
			fr.WriteLine("\t\t\t\t\tswitch(index)");
			fr.WriteLine("\t\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\tcase 1:");
			// clsProperty.ToInt converts the stored object to an int for the position and size
			// setters.
			fr.WriteLine("\t\t\t\t\t\tthis.Left = clsProperty.ToInt(v);");
			fr.WriteLine("\t\t\t\t\t\tbreak;");
			fr.WriteLine("\t\t\t\t\tcase 2:");
			fr.WriteLine("\t\t\t\t\t\tthis.Top = clsProperty.ToInt(v);");
			fr.WriteLine("\t\t\t\t\t\tbreak;");
			fr.WriteLine("\t\t\t\t\tcase 3:");
			fr.WriteLine("\t\t\t\t\t\tthis.Width = clsProperty.ToInt(v);");
			// After a width or height change, OnMoveSize resizes the design overlay to match.
			fr.WriteLine("\t\t\t\t\t\tOnMoveSize();");
			fr.WriteLine("\t\t\t\t\t\tbreak;");
			fr.WriteLine("\t\t\t\t\tcase 4:");
			fr.WriteLine("\t\t\t\t\t\tthis.Height = clsProperty.ToInt(v);");
			fr.WriteLine("\t\t\t\t\t\tOnMoveSize();");
			fr.WriteLine("\t\t\t\t\t\tbreak;");
			fr.WriteLine("\t\t\t\t\tcase 5:");
			// Visible and Enabled are applied only in run mode, so the control stays shown and
			// enabled while designing.
			fr.WriteLine("\t\t\t\t\t\tif( clsAppGlobals.RunMode )");
			fr.WriteLine("\t\t\t\t\t\t\tthis.Visible = clsProperty.ToBool(v);");
			fr.WriteLine("\t\t\t\t\t\tbreak;");
			fr.WriteLine("\t\t\t\t\tcase 6:");
			fr.WriteLine("\t\t\t\t\t\tif( clsAppGlobals.RunMode )");
			fr.WriteLine("\t\t\t\t\t\t\tthis.Enabled = clsProperty.ToBool(v);");
			fr.WriteLine("\t\t\t\t\t\tbreak;");
			// Only writable properties get a case here, so a change to a read-only slot updates
			// only the descriptor.
			for(int i=nVisibleIndex;i<CountProps;i++)
			{
				if(Props[i].CanWrite)
				{
					fr.WriteLine("\t\t\t\t\tcase "+i.ToString()+":");
					// The conversion function named by GetPropValueCode is wrapped in an explicit
					// cast to the enum type, so enum members can be assigned.
					if(Props[i].PropertyType.IsEnum)
					{
						fr.WriteLine("\t\t\t\t\t\tthis."+Props[i].Name+"=("+Props[i].PropertyType.ToString()+")"+GetPropValueCode(Props[i].PropertyType)+"(v);");
					}
					else
					{
						fr.WriteLine("\t\t\t\t\t\tthis."+Props[i].Name+"="+GetPropValueCode(Props[i].PropertyType)+"(v);");
					}
					fr.WriteLine("\t\t\t\t\t\tbreak;");
				}
			}
			for(int i=0;i<CountFields;i++)
			{
				fr.WriteLine("\t\t\t\t\tcase "+(i+CountProps).ToString()+":");
				if(Fields[i].FieldType.IsEnum)
				{
					fr.WriteLine("\t\t\t\t\t\tthis."+Fields[i].Name+"=("+Fields[i].FieldType.ToString()+")"+GetPropValueCode(Fields[i].FieldType)+"(v);");
				}
				else
				{
					fr.WriteLine("\t\t\t\t\t\tthis."+Fields[i].Name+"="+GetPropValueCode(Fields[i].FieldType)+"(v);");
				}
				fr.WriteLine("\t\t\t\t\t\tbreak;");
			}
			fr.WriteLine("\t\t\t\t\t}");
			fr.WriteLine("\t\t\t\t}");
			// Any conversion or setter exception is swallowed, which leaves the control unchanged.
			fr.WriteLine("\t\t\t\tcatch");
			fr.WriteLine("\t\t\t\t{");
			fr.WriteLine("\t\t\t\t}");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic bool Changed");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tget");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\treturn bDirty;");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t\tset");
			fr.WriteLine("\t\t\t{");
			// The dirty flag is tracked only in design mode. Writes are ignored in run mode.
			fr.WriteLine("\t\t\t\tif( !clsAppGlobals.RunMode )");
			fr.WriteLine("\t\t\t\t\tbDirty = value;");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t}");
			// Multi-valued descriptors take the key and value, and other descriptors take only the
			// value. The change reaches the control only when the descriptor accepts it.
			fr.WriteLine("\t\tpublic void setProperty(int index, object key, object oValue)");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tif( index >= 0 && index < propDescs.Length )");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\tbool bOK;");
			fr.WriteLine("\t\t\t\tif( propDescs[index].objProperty.IsMultipleValued() )");
			fr.WriteLine("\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\tbOK = propDescs[index].objProperty.setProperty(key,oValue);");
			fr.WriteLine("\t\t\t\t}");
			fr.WriteLine("\t\t\t\telse");
			fr.WriteLine("\t\t\t\t\tbOK = propDescs[index].objProperty.setProperty(oValue);");
			fr.WriteLine("\t\t\t\tif( bOK )");
			fr.WriteLine("\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\tbool bReload = false;");
			fr.WriteLine("\t\t\t\t\t((IProperties)this).OnPropertyChange(index,oValue,ref bReload);");
			fr.WriteLine("\t\t\t\t}");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic object getProperty(int index, object key)");
			fr.WriteLine("\t\t{");
			// Going through the indexer refreshes the value from the control before it is read.
			fr.WriteLine("\t\t\tclsPropertyDesc p = ((IProperties)this)[index];");
			fr.WriteLine("\t\t\tif( p != null )");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\tif( p.objProperty.IsMultipleValued() )");
			fr.WriteLine("\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\treturn p.objProperty.getCoreValue(key);");
			fr.WriteLine("\t\t\t\t}");
			fr.WriteLine("\t\t\t\telse");
			fr.WriteLine("\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\treturn p.objProperty.getCoreValue();");
			fr.WriteLine("\t\t\t\t}");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t\treturn null;");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\t#endregion");
			fr.WriteLine("\t\t#region IPerformer Members - events");
			// Custom events use IDs starting at 100, so the event in slot i has ID 100+i.
			fr.WriteLine("\t\tconst short eventCount = "+nEventCount.ToString()+";");
			fr.WriteLine("\t\tstatic string[] EventDescs = new string[eventCount];");
			fr.WriteLine("\t\tstatic string[] EventNames = new string[eventCount];");
			fr.WriteLine("\t\tpublic IEvent[] EPevents   = new IEvent[eventCount];");
			fr.WriteLine("\t\t//Design time events");
			// These five design-time events are wired to the overlay form in OnModeChange.
			// getEventByID returns them by their standard IDs.
			fr.WriteLine("\t\tclsEPMouseEvent eMouseDown = new clsEPMouseEvent((int)EPSTDEventID.EPSTDEvent_MouseDown);");
			fr.WriteLine("\t\tclsEPMouseEvent eMouseMove = new clsEPMouseEvent((int)EPSTDEventID.EPSTDEvent_MouseMove);");
			fr.WriteLine("\t\tclsEPMouseEvent eMouseUp = new clsEPMouseEvent((int)EPSTDEventID.EPSTDEvent_MouseUp);");
			fr.WriteLine("\t\tclsEPKeyEvent eKeyDown = new clsEPKeyEvent((int)EPSTDEventID.EPSTDEvent_KeyDown);");
			fr.WriteLine("\t\tclsEPKeyEvent eKeyUp = new clsEPKeyEvent((int)EPSTDEventID.EPSTDEvent_KeyUp);");
			if(nEventCount > 0)
			{
				for(int i=0;i<nEventCount;i++)
				{
					// The delegate's Invoke method supplies the handler signature, which the relay
					// method copies parameter for parameter.
					MethodInfo eb = Events[i].EventHandlerType.GetMethod("Invoke");
					if(eb != null)
					{
						// The subscription text is stored for now and emitted inside createEvents,
						// after the EPevents slots have been filled.
						eventGetValues+="\t\t\tthis."+Events[i].Name+" += new "+Events[i].EventHandlerType.ToString()+"(onRelay_"+Events[i].Name+");\r\n";
						fr.Write("\t\tvoid onRelay_"+Events[i].Name+"(");
						ParameterInfo[] pis = eb.GetParameters();
						if(pis != null)
						{
							for(int j=0;j<pis.Length;j++)
							{
								if(j>0)
								{
									fr.Write(", ");
								}
								fr.Write(pis[j].ParameterType.ToString()+" "+pis[j].Name);
							}
						}
						fr.WriteLine(")");
						fr.WriteLine("\t\t{");
						eventParamNames="";
						// Parameter 0 is skipped here and in the relay bodies below. Only the
						// later parameters are described and stored.
						for(int j=1;j<pis.Length;j++)
						{
							Type[] tps = null;
							try
							{
								// If describing a parameter throws, that parameter is left out of
								// the text and processing continues.
								eventParamNames += WrapperUtil.ValueNames(pis[j].Name,pis[j].ParameterType, ref tps);
							}
							catch(Exception)
							{
							}
						}
						if(eventParamNames.Length == 0)
						{
							eventParamNames = "Event "+Events[i].Name+" has no parameters.";
						}
						else
						{
							eventParamNames = "Event "+Events[i].Name+" has following parameters:"+eventParamNames;
						}
						// The relay stores each argument in ld under its parameter name, fires the
						// performer event, and then reads each value back through AssignValues
						// after the assigned actions have run.
						if(pis.Length > 1)
						{
							fr.WriteLine("\t\t\tSystem.Type[] tps;");
							for(int j=1;j<pis.Length;j++)
							{
								fr.WriteLine("\t\t\ttps = null;");
								fr.WriteLine("\t\t\tAXWrapperSupport.WrapperUtil.SaveValues(ld,\""+pis[j].Name+"\","+pis[j].Name+",ref tps);");
							}
						}
						// EPevents[i] must already exist. createEvents fills it during Init,
						// before any subscription is made.
						fr.WriteLine("\t\t\tEPevents["+i.ToString()+"].getBaseEvent().FireEvent(this,null);");
						if(pis.Length > 1)
						{
							fr.WriteLine("\t\t\tobject v;");
							for(int j=1;j<pis.Length;j++)
							{
								fr.WriteLine("\t\t\ttps = null;");
								fr.WriteLine("\t\t\tv = "+pis[j].Name+";");
								fr.WriteLine("\t\t\tAXWrapperSupport.WrapperUtil.AssignValues(ld,\""+pis[j].Name+"\",ref v,ref tps);");
							}
						}
						fr.WriteLine("\t\t}");
						// Quotes are doubled because the text is emitted inside a verbatim @"..."
						// literal. For example, a "b" becomes a ""b"".
						eventParamNames = eventParamNames.Replace("\"","\"\"");
						eventDescs+="\t\t\tEventDescs["+i.ToString()+"]=@\""+eventParamNames+"\";\r\n";
					}
					else
					{
						// If the delegate type has no Invoke method, no relay is written and only
						// this description is recorded.
						eventDescs+="\t\t\tEventDescs["+i.ToString()+"]=\"Event "+Events[i].Name+"not available\";\r\n";
					}
					eventDescs+="\t\t\tEventNames["+i.ToString()+"]=\""+Events[i].Name+"\";\r\n";
				}
			}
			fr.WriteLine("\t\tvoid createEvents()");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\t//create event objects");
			fr.WriteLine("\t\t\tfor(int i=0;i<eventCount;i++)");
			fr.WriteLine("\t\t\t{");
			// Gives IDs from 100 upward. For example, slot 3 gets ID 103, and EventIDtoIndex maps
			// 103 back to 3.
			fr.WriteLine("\t\t\t\tEPevents[i] = new clsEPEvent(i+100);");
			fr.WriteLine("\t\t\t}");
			// Each collected line already ends in "\r\n", so WriteLine adds one blank line after
			// the block.
			fr.WriteLine(eventGetValues);
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tvoid createEventParameters()");
			fr.WriteLine("\t\t{");
			// Registers each event parameter's name in ld ahead of time. Parameters of abstract
			// types and of types rejected by IsUnsupportedType are skipped.
			if(nEventCount > 0)
			{
				fr.WriteLine("\t\t\tSystem.Type[] tps = null;");
				fr.WriteLine("\t\t\tif( tps == null ){}");
				for(int i=0;i<nEventCount;i++)
				{
					MethodInfo eb = Events[i].EventHandlerType.GetMethod("Invoke");
					if(eb != null)
					{
						ParameterInfo[] pis = eb.GetParameters();
						if(pis != null)
						{
							for(int j=1;j<pis.Length;j++)
							{
								if(!pis[j].ParameterType.IsAbstract && !WrapperUtil.IsUnsupportedType(pis[j].ParameterType))
								{
									fr.WriteLine("\t\t\ttps = null;");
									fr.WriteLine("\t\t\tAXWrapperSupport.WrapperUtil.CreateValueNames(ld,\""+pis[j].Name+"\",typeof("+pis[j].ParameterType.ToString()+"),ref tps);");
								}
							}
						}
					}
				}
			}
			fr.WriteLine("\t\t}");
			// Runs once from the static constructor through initMethodEventNames, and fills
			// EventDescs and EventNames.
			fr.WriteLine("\t\tstatic void createEventDescs()");
			fr.WriteLine("\t\t{");
			fr.WriteLine(eventDescs);
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tstatic void initMethodEventNames()");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tcreateEventDescs();");
			fr.WriteLine("\t\t\tinitMethodNames();");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tstatic public int EventIDtoIndex(int ID)");
			fr.WriteLine("\t\t{");
			// IDs at or above 100+eventCount map to -1. IDs below 100 give negative indexes, which
			// the callers' range checks reject.
			fr.WriteLine("\t\t\tint index = ID-100;");
			fr.WriteLine("\t\t\tif( index >= eventCount )");
			fr.WriteLine("\t\t\t\tindex = -1;");
			fr.WriteLine("\t\t\treturn index;");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic int getEventCount()");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\treturn eventCount;");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic IEvent getEventByIndex(int Index)");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tif( Index >= 0 && Index < EPevents.Length )");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\treturn EPevents[Index];");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t\treturn null;");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic IEvent getEventByID(int eventID)");
			fr.WriteLine("\t\t{");
			// Custom events are looked up first. Any ID outside their range falls through to the
			// standard design-time events, and unknown IDs return null.
			fr.WriteLine("\t\t\tint Index = EventIDtoIndex(eventID);");
			fr.WriteLine("\t\t\tif( Index >= 0 && Index < EPevents.Length )");
			fr.WriteLine("\t\t\t\treturn EPevents[Index];");
			fr.WriteLine("\t\t\tswitch(eventID)");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\tcase (int)EPSTDEventID.EPSTDEvent_MouseDown:");
			fr.WriteLine("\t\t\t\t\treturn eMouseDown;");
			fr.WriteLine("\t\t\t\tcase (int)EPSTDEventID.EPSTDEvent_MouseMove:");
			fr.WriteLine("\t\t\t\t\treturn eMouseMove;");
			fr.WriteLine("\t\t\t\tcase (int)EPSTDEventID.EPSTDEvent_MouseUp:");
			fr.WriteLine("\t\t\t\t\treturn eMouseUp;");
			fr.WriteLine("\t\t\t\tcase (int)EPSTDEventID.EPSTDEvent_KeyDown:");
			fr.WriteLine("\t\t\t\t\treturn eKeyDown;");
			fr.WriteLine("\t\t\t\tcase (int)EPSTDEventID.EPSTDEvent_KeyUp:");
			fr.WriteLine("\t\t\t\t\treturn eKeyUp;");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t\treturn null;");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic string getEventNameByID(int eventID)");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tint index = EventIDtoIndex(eventID);");
			fr.WriteLine("\t\t\tif( index >= 0 && index < EventNames.Length )");
			fr.WriteLine("\t\t\t\treturn EventNames[index];");
			fr.WriteLine("\t\t\telse");
			fr.WriteLine("\t\t\t\treturn \"\";");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic string getEventDescByID(int eventID)");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tint Index = EventIDtoIndex(eventID);");
			fr.WriteLine("\t\t\tif( Index >= 0 && Index < EventDescs.Length )");
			fr.WriteLine("\t\t\t\treturn EventDescs[Index];");
			fr.WriteLine("\t\t\treturn \"\";");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\t#endregion");
			fr.WriteLine("\t\t#region IPerformer Members - Methods");
			fr.WriteLine("\t\tIEPUIDesigner grpOwner = null;");
			fr.WriteLine("\t\tconst int IDM_SetProp    = 0;");
			fr.WriteLine("\t\tconst int IDM_AssignActs = 1;");
			// Slots 0 and 1 hold the built-in methods, so the chosen method i sits at slot i+2.
			// For example, 3 chosen methods give MethodCount 5.
			fr.WriteLine("\t\tconst int MethodCount     = "+(nMethodCount+2).ToString()+";");
			fr.WriteLine("\t\tstatic clsMethod[] objMethods = new clsMethod[MethodCount];");
			fr.WriteLine("\t\tstatic void initMethodNames()");
			fr.WriteLine("\t\t{");
			// Describes the Property parameter of "Set property" and restricts the choice to this
			// performer's own properties.
			fr.WriteLine("\t\t\tclsPropPerformerPropDesc obj1 = new clsPropPerformerPropDesc();");
			fr.WriteLine("\t\t\tobj1.bRestrictToOwner = true;");
			fr.WriteLine("\t\t\tobj1.nAttributes = 2;");
			fr.WriteLine("\t\t\tobj1.bAllowInPlaceEdit = false;");
			fr.WriteLine("\t\t\tobjMethods[IDM_SetProp] = new clsMethodSetProp(\"Set property\",\"Change the property of this object\",IDM_SetProp,2);");
			fr.WriteLine("\t\t\tobjMethods[IDM_SetProp].DefineParameter(0,\"Property\",\"The property to change\",obj1);");
			fr.WriteLine("\t\t\tobjMethods[IDM_SetProp].DefineParameter(1,\"Value\",\"The value to set the property to\",new clsPropertyDesc());");
			fr.WriteLine("\t\t\tclsEventID evi = new clsEventID();");
			fr.WriteLine("\t\t\tclsPerformer cp = new clsPerformer();");
			fr.WriteLine("\t\t\tcp.ControlID = 0;");
			fr.WriteLine("\t\t\tcp.PageID = 0;");
			// The default event for AssignActions is ID 100, the first custom event.
			fr.WriteLine("\t\t\tevi.EventID = 100;");
			fr.WriteLine("\t\t\tevi.EventOwner = cp;");
			fr.WriteLine("\t\t\tclsPropEventDesc evv = new clsPropEventDesc(0,false,evi);");
			fr.WriteLine("\t\t\tevv.bWritableEvent = false;");
			fr.WriteLine("\t\t\tobjMethods[IDM_AssignActs] = new clsMethod(\"AssignActions\",\"Assign actions to an event.\",IDM_AssignActs,2);");
			fr.WriteLine("\t\t\tobjMethods[IDM_AssignActs].DefineParameter(0,\"Event\",\"The event to assign the actions to.\",evv);");
			fr.WriteLine("\t\t\tobjMethods[IDM_AssignActs].DefineParameter(1,\"Actions\",\"The action(s) to be assigned to the event.\",new clsPropActionsDesc(1,false,null));");
			if(nMethodCount > 0)
			{
				for(int i=0;i<nMethodCount;i++)
				{
					ParameterInfo[] pifs = methods[i].GetParameters();
					int nc=0;
					if(pifs != null)
						nc = pifs.Length;
					// The method name is used as both its name and its description. nc is 0 when
					// no parameter array is returned.
					fr.WriteLine("\t\t\tobjMethods["+(i+2).ToString()+"]= new clsMethod(\""+methods[i].Name+"\",\""+methods[i].Name+"\","+(i+2).ToString()+","+nc.ToString()+");");
					for(int j=0;j<nc;j++)
					{
						// Each parameter is described by its type name, and its descriptor class
						// comes from GetPropTypeString.
						fr.WriteLine("\t\t\tobjMethods["+(i+2).ToString()+"].DefineParameter("+j.ToString()+",\""+pifs[j].Name+"\",\""+pifs[j].ParameterType.ToString()+"\",new "+GetPropTypeString(pifs[j].ParameterType)+"());");
					}
				}
			}
			fr.WriteLine("\t\t}");
			// Registers a name in ld for each method that returns a value, keyed by method name.
			// DO's SaveValues later stores the return value under the same key.
			fr.WriteLine("\t\tvoid createMethodReturns()");
			fr.WriteLine("\t\t{");
			if(nMethodCount > 0)
			{
				fr.WriteLine("\t\t\tSystem.Type[] tps = null;");
				fr.WriteLine("\t\t\tif( tps == null ){}");
				for(int i=0;i<nMethodCount;i++)
				{
					if(methods[i].ReturnType != typeof(void))
					{
						fr.WriteLine("\t\t\ttps = null;");
						fr.WriteLine("\t\t\tAXWrapperSupport.WrapperUtil.CreateValueNames(ld,\""+methods[i].Name+"\",typeof("+methods[i].ReturnType.ToString()+"),ref tps);");
					}
				}
			}
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic Int16 Version");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tget{return VERSION;}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic int ParentID");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tget{return nParentID;}");
			fr.WriteLine("\t\t\tset{nParentID=value;}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic void OnLanguageChange()");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t}");
			// ld must be taken from the EventData descriptor before createEventParameters and
			// createMethodReturns register names into it. The mode is applied last, so the overlay
			// is created only after the data is ready.
			fr.WriteLine("\t\tpublic void setDefault()");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\t//Do not remove these two lines of code");
			fr.WriteLine("\t\t\tstring s = ((IPerformer)this).InstanceName;");
			fr.WriteLine("\t\t\tpropDescs[ID_Name].objProperty.setProperty(s);");
			fr.WriteLine("\t\t\t//add code for one time value setting here if needed");
			fr.WriteLine("\t\t\tld = propDescs[ID_EventData].objProperty.getCoreValue() as ListDictionary;");
			fr.WriteLine("\t\t\tcreateEventParameters();");
			fr.WriteLine("\t\t\tcreateMethodReturns();");
			fr.WriteLine("\t\t\tOnModeChange(clsAppGlobals.RunMode);");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic void OnDeserialize()");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\ttry");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\tbool b=false;");
			// Pushes every restored value except the name (slot 0) into the control. The outer try
			// stops the loop at the first exception that escapes OnPropertyChange.
			fr.WriteLine("\t\t\t\tfor(int i=1; i<PropertyCount; i++)");
			fr.WriteLine("\t\t\t\t((IProperties)this).OnPropertyChange(i,null,ref b);");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t\tcatch");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t\tld = propDescs[ID_EventData].objProperty.getCoreValue() as ListDictionary;");
			fr.WriteLine("\t\t\tcreateEventParameters();");
			fr.WriteLine("\t\t\tcreateMethodReturns();");
			fr.WriteLine("\t\t\tOnModeChange(clsAppGlobals.RunMode);");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic void setRunData(string dataName, object data)");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic object getRunData(string dataName)");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\treturn null;");
			fr.WriteLine("\t\t}");
			// Run mode shows the control and closes any overlay. Design mode creates a translucent
			// overlay form that captures mouse and key input for the design events. It also
			// subscribes to Move on every ancestor so the overlay follows the control.
			fr.WriteLine("\t\tpublic void OnModeChange(bool bRun)");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tif( bRun )");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\tthis.Show();");
			fr.WriteLine("\t\t\t\tif( designer != null )");
			fr.WriteLine("\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\tdesigner.Close();");
			fr.WriteLine("\t\t\t\t\tdesigner = null;");
			fr.WriteLine("\t\t\t\t}");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t\telse");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\tif( designer == null )");
			fr.WriteLine("\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\tdesigner = new frmDesign();");
			fr.WriteLine("\t\t\t\t\tdesigner.SetOwner2(this);");
			fr.WriteLine("\t\t\t\t\tdesigner.MouseDown += new System.Windows.Forms.MouseEventHandler(eMouseDown.epMouseHandler);");
			fr.WriteLine("\t\t\t\t\tdesigner.MouseMove += new System.Windows.Forms.MouseEventHandler(eMouseMove.epMouseHandler);");
			fr.WriteLine("\t\t\t\t\tdesigner.MouseUp += new System.Windows.Forms.MouseEventHandler(eMouseUp.epMouseHandler);");
			fr.WriteLine("\t\t\t\t\tdesigner.KeyDown += new System.Windows.Forms.KeyEventHandler(eKeyDown.epKeyHandler);");
			fr.WriteLine("\t\t\t\t\tdesigner.KeyUp += new System.Windows.Forms.KeyEventHandler(eKeyUp.epKeyHandler);");
			fr.WriteLine("\t\t\t\t\tSystem.Windows.Forms.Control ctrl = this.Parent;");
			fr.WriteLine("\t\t\t\t\twhile(ctrl != null )");
			fr.WriteLine("\t\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\t\tctrl.Move +=new EventHandler(ctrl_Move);");
			fr.WriteLine("\t\t\t\t\t\tctrl = ctrl.Parent;");
			fr.WriteLine("\t\t\t\t\t}");
			fr.WriteLine("\t\t\t\t}");
			// bLinked ensures the form's VisibleChanged handler is subscribed only once, even
			// across repeated mode changes.
			fr.WriteLine("\t\t\t\tif( !bLinked )");
			fr.WriteLine("\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\tbLinked = true;");
			fr.WriteLine("\t\t\t\t\tthis.FindForm().VisibleChanged +=new EventHandler(onVisibleChanged);");
			fr.WriteLine("\t\t\t\t}");
			fr.WriteLine("\t\t\t\tdesigner.Opacity = 0.3;");
			fr.WriteLine("\t\t\t\tdesigner.Show();");
			fr.WriteLine("\t\t\t}");
			// Called in both modes. In run mode the designer is null by this point, so it does
			// nothing.
			fr.WriteLine("\t\t\tOnMoveSize();");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic void OnClosing()");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tif( designer != null )");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\ttry");
			fr.WriteLine("\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\tdesigner.Close();");
			fr.WriteLine("\t\t\t\t}");
			fr.WriteLine("\t\t\t\tcatch");
			fr.WriteLine("\t\t\t\t{");
			fr.WriteLine("\t\t\t\t}");
			fr.WriteLine("\t\t\t\tdesigner = null;");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic void OnRebindData()");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\t/// <summary>");
			fr.WriteLine("\t\t/// This part of code is used by Limnor. Do not change it.");
			fr.WriteLine("\t\t/// </summary>");
			fr.WriteLine("\t\tpublic IEPUIDesigner GroupOwner");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tget");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\treturn grpOwner;");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t\tset");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\tgrpOwner=value;");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic int getMethodCount()");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\treturn MethodCount;");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic clsMethod getMethod(int index)");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tif( index >= 0 && index < MethodCount )");
			fr.WriteLine("\t\t\t{");
			// objMethods is static and shared by all instances. Each call sets the method's owner,
			// and its parameters' owner, to the calling instance before returning it.
			fr.WriteLine("\t\t\t\tobjMethods[index].owner = this;");
			fr.WriteLine("\t\t\t\tfor(int i=0;i<objMethods[index].ParamCount;i++)");
			fr.WriteLine("\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\tobjMethods[index].getParameterType(i).SetOwner(this);");
			fr.WriteLine("\t\t\t\t}");
			fr.WriteLine("\t\t\t\treturn objMethods[index];");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t\treturn null;");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic System.Windows.Forms.DialogResult SetActionParameters(clsMethod Method, clsAction objAct)");
			fr.WriteLine("\t\t{");
			// Always returns Retry.
			fr.WriteLine("\t\t\treturn System.Windows.Forms.DialogResult.Retry;");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic void OnSetMethodParameter(clsMethod Method)");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tpublic void DO(clsAction objAction, object sender, EPSTDEventArgs e)");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\ttry");
			fr.WriteLine("\t\t\t{");
			// nMethodID selects the action. 0 sets a property, 1 assigns actions to an event, and
			// any other value calls a chosen method of the wrapped type by reflection.
			fr.WriteLine("\t\t\t\tswitch(objAction.nMethodID)");
			fr.WriteLine("\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\tcase IDM_SetProp:");
			fr.WriteLine("\t\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\t\tclsPropPerformerProp Property = objAction.methodParams[0] as clsPropPerformerProp;");
			fr.WriteLine("\t\t\t\t\t\tclsPerformerProp objProp = objAction.methodParams[0].getValue() as clsPerformerProp;");
			fr.WriteLine("\t\t\t\t\t\tif( objProp != null && Property != null)");
			fr.WriteLine("\t\t\t\t\t\t{");
			// The value is read with the chosen property's AdditionalID as the key, so
			// multi-valued properties receive the matching entry.
			fr.WriteLine("\t\t\t\t\t\t\t((IProperties)this).setProperty(objProp.PropertyID,objProp.AdditionalID,objAction.methodParams[1].getCoreValue(objProp.AdditionalID));");
			fr.WriteLine("\t\t\t\t\t\t}");
			fr.WriteLine("\t\t\t\t\t}");
			fr.WriteLine("\t\t\t\t\t\tbreak;");
			fr.WriteLine("\t\t\t\t\tcase IDM_AssignActs:");
			fr.WriteLine("\t\t\t\t\t\tclsEventID evi = objAction.methodParams[0].getCoreValue() as clsEventID;");
			fr.WriteLine("\t\t\t\t\t\tif( evi != null )");
			fr.WriteLine("\t\t\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\t\t\tclsPerformerActions acts = objAction.methodParams[1].getCoreValue() as clsPerformerActions;");
			fr.WriteLine("\t\t\t\t\t\t\tif( acts != null )");
			fr.WriteLine("\t\t\t\t\t\t\t{");
			// The task is attached only when the event exists and clsAppGlobals.OnLoadEventHandler
			// is set. Otherwise the action does nothing.
			fr.WriteLine("\t\t\t\t\t\t\t\tIEvent ev = ((IPerformer)this).getEventByID(evi.EventID);");
			fr.WriteLine("\t\t\t\t\t\t\t\tif( ev != null )");
			fr.WriteLine("\t\t\t\t\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\t\t\t\t\tif( clsAppGlobals.OnLoadEventHandler != null )");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t\tclsTask task = clsAppGlobals.OnLoadEventHandler(!acts.bIsTask,acts.ActionID);");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t\tev.getBaseEvent().setTask(task);");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t}");
			fr.WriteLine("\t\t\t\t\t\t\t\t}");
			fr.WriteLine("\t\t\t\t\t\t\t}");
			fr.WriteLine("\t\t\t\t\t\t}");
			fr.WriteLine("\t\t\t\t\t\tbreak;");
			fr.WriteLine("\t\t\t\t\tdefault:");
			// Inside the generated code, tp is a new local holding typeof of the wrapped type.
			fr.WriteLine("\t\t\t\t\t\tSystem.Type tp = typeof("+tp.ToString()+");");
			fr.WriteLine("\t\t\t\t\t\tSystem.Reflection.MethodInfo[] mifs = tp.GetMethods ();");
			fr.WriteLine("\t\t\t\t\t\tif( mifs != null )");
			fr.WriteLine("\t\t\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\t\t\tfor(int i=0;i<mifs.Length;i++)");
			fr.WriteLine("\t\t\t\t\t\t\t{");
			// The name and the parameter types are compared, so the chosen overload is invoked and
			// the loop stops there.
			fr.WriteLine("\t\t\t\t\t\t\t\tif( mifs[i].Name == objMethods[objAction.nMethodID].MethodName && AXWrapperSupport.WrapperUtil.IsSameParameters(mifs[i],objMethods[objAction.nMethodID]) )");
			fr.WriteLine("\t\t\t\t\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\t\t\t\t\tobject[] vs = null;");
			fr.WriteLine("\t\t\t\t\t\t\t\t\tSystem.Reflection.ParameterInfo[] pis = mifs[i].GetParameters();");
			fr.WriteLine("\t\t\t\t\t\t\t\t\tif( pis != null )");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t{");
			// Every argument starts as Missing.Value. Provided values are then converted to the
			// parameter types. Extra action parameters beyond the method's count are ignored.
			fr.WriteLine("\t\t\t\t\t\t\t\t\t\tvs = new object[pis.Length];");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t\tfor(int k=0;k<pis.Length;k++)");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t\t\tvs[k] = System.Reflection.Missing.Value;");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t\tif( objAction.methodParams != null )");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t\t\tfor(int k=0;k<pis.Length && k<objAction.methodParams.Length;k++)");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\tvs[k] = AXWrapperSupport.WrapperUtil.ConvertValue(pis[k].ParameterType,objAction.methodParams[k].getCoreValue());");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t\t\t}");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t\t}");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t}");
			fr.WriteLine("\t\t\t\t\t\t\t\t\tif( mifs[i].ReturnType != typeof(void) )");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t{");
			// The return value is stored in ld under the method name, the same key
			// createMethodReturns registered.
			fr.WriteLine("\t\t\t\t\t\t\t\t\t\tobject ret = mifs[i].Invoke(this,vs);");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t\t//save ret");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t\tSystem.Type[] tps = null;");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t\tAXWrapperSupport.WrapperUtil.SaveValues(ld,mifs[i].Name,ret,ref tps);");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t}");
			fr.WriteLine("\t\t\t\t\t\t\t\t\telse");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t\tmifs[i].Invoke(this,vs);");
			fr.WriteLine("\t\t\t\t\t\t\t\t\t}");
			fr.WriteLine("\t\t\t\t\t\t\t\t\tbreak;");
			fr.WriteLine("\t\t\t\t\t\t\t\t}");
			fr.WriteLine("\t\t\t\t\t\t\t}");
			fr.WriteLine("\t\t\t\t\t\t}");
			fr.WriteLine("\t\t\t\t\t\tbreak;");
			fr.WriteLine("\t\t\t\t}");
			fr.WriteLine("\t\t\t}");
			// Exceptions from any action are passed to clsAppGlobals.NotifyException instead of
			// propagating.
			fr.WriteLine("\t\t\tcatch(Exception e1)");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\tclsAppGlobals.NotifyException(this,e1);");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\t#endregion");
			fr.WriteLine("\t\t#region IEPDesign Members");
			fr.WriteLine("\t\tfrmDesign designer=null;");
			fr.WriteLine("\t\t/// <summary>");
			fr.WriteLine("\t\t/// Return the cover form");
			fr.WriteLine("\t\t/// </summary>");
			fr.WriteLine("\t\tpublic Control desiner");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tget");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\treturn designer;");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\t/// <summary>");
			fr.WriteLine("\t\t/// called after performer move and resize");
			fr.WriteLine("\t\t/// </summary>");
			fr.WriteLine("\t\tpublic void OnMoveSize()");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tif( designer != null )");
			fr.WriteLine("\t\t\t{");
			// The control's position is in its parent's client coordinates. It is converted to
			// screen coordinates because the overlay is a separate form, and this conversion needs
			// a non-null Parent.
			fr.WriteLine("\t\t\t\tSystem.Drawing.Point pt = this.Parent.PointToScreen(new System.Drawing.Point(this.Left,this.Top));");
			fr.WriteLine("\t\t\t\tdesigner.SetBounds(pt.X ,pt.Y ,this.Width,this.Height);");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\t/// <summary>");
			fr.WriteLine("\t\t/// called after the container of the performer changes");
			fr.WriteLine("\t\t/// </summary>");
			// After a container change, the new ancestors are subscribed to Move and the overlay
			// is repositioned.
			fr.WriteLine("\t\tpublic void OnChangeContainer()");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tif( designer != null )");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t\tSystem.Windows.Forms.Control ctrl = this.Parent;");
			fr.WriteLine("\t\t\t\twhile(ctrl != null )");
			fr.WriteLine("\t\t\t\t{");
			fr.WriteLine("\t\t\t\t\tctrl.Move +=new EventHandler(ctrl_Move);");
			fr.WriteLine("\t\t\t\t\tctrl = ctrl.Parent;");
			fr.WriteLine("\t\t\t\t}");
			fr.WriteLine("\t\t\t\tOnMoveSize();");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\tprivate void ctrl_Move(object sender, EventArgs e)");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tOnMoveSize();");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\t#endregion");
			fr.WriteLine("\t\t#region ISerializable Members");
			fr.WriteLine("\t\tpublic void GetObjectData(SerializationInfo info, StreamingContext context)");
			fr.WriteLine("\t\t{");
			// Saving is delegated to clsPerformerSerializer, which works with this instance.
			fr.WriteLine("\t\t\tclsPerformerSerializer obj = new clsPerformerSerializer(this);");
			fr.WriteLine("\t\t\tobj.Save(info,context);");
			fr.WriteLine("\t\t}");
			// Init runs first so the descriptors and events exist before Load fills them.
			fr.WriteLine("\t\tprotected "+classname+"(SerializationInfo info, StreamingContext context)");
			fr.WriteLine("\t\t{");
			fr.WriteLine("\t\t\tInit();");
			fr.WriteLine("\t\t\tclsPerformerSerializer obj = new clsPerformerSerializer(this);");
			fr.WriteLine("\t\t\tobj.Load(info,context);");
			fr.WriteLine("\t\t\tif( obj.VERSION == 1 )");
			fr.WriteLine("\t\t\t{");
			fr.WriteLine("\t\t\t}");
			fr.WriteLine("\t\t}");
			fr.WriteLine("\t\t#endregion");
			fr.WriteLine("\t}");
			fr.WriteLine("}");
			// Closing the writer flushes the buffered text to the file.
			fr.Close();
		}
	}
}
