/*
 * Writes a C# source file for a generated performer class that derives from the chosen non-control
 * .NET type and implements IPerformer and ISerializable. ChooseAttributes first picks the
 * properties, fields, events and methods to expose, and nothing is written unless that dialog
 * returns OK. The chosen members become numbered property slots, event relays with IDs from 100,
 * and method slots after two built-in methods. The generated code copies values between those
 * slots and the inherited members. Event parameters and method return values pass through a
 * ListDictionary taken from the EventData property.
 */
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Runtime.Serialization;
using System.IO;
using System.Text;
using CyvoLix;

namespace AXWrapperSupport
{
    public partial class WrapperUtil
    {
        /// <summary>
        /// For non-control type only
        /// </summary>
        public static void GeneratePerformerNonControl(Type tp, String sFile)
        {
            int nTotalEvents;
            int nEventDataID;
            // ChooseAttributes fills these. ifoProp is indexed by property slot, the same index
            // used for PROPNames and propDescs below, so real properties are read from ifoProp
            // starting at nEventDataID + 1.
            PropertyInfo[] ifoProp = null;
            PropertyInfo[] ifoPropBuilder = null;
            int nTotalNormalProperties;
            FieldInfo[] ifoField = null;
            int nTotalFields;
            EventInfo[] ifoEvent = null;
            EventInfo[] ifoEventBuilder = null;
            int nTotalListEvents;
            int nTotalMethods;
            MethodInfo[] ifoMethods = null;
            MethodInfo[] ifoMethodBuilder = null;
            // Only a confirmed selection continues. Any other dialog result returns before the
            // output file is opened, so an existing sFile is left untouched.
            if(ChooseAttributes(
                null,
                tp,
                false,
                out nTotalEvents,
                out nEventDataID,
                out ifoProp,
                out nTotalNormalProperties,
                out ifoPropBuilder,
                out ifoField,
                out nTotalFields,
                out ifoEvent,
                out ifoEventBuilder,
                out nTotalListEvents,
                out nTotalMethods,
                out ifoMethods,
                out ifoMethodBuilder,
                null)!=System.Windows.Forms.DialogResult.OK)
                return;
            // str1 holds one event's parameter description, str2 collects the event subscription
            // lines for createEvents, and str3 collects the EventDescs and EventNames assignments
            // for createEventDescs. str2 and str3 are built inside the event loop but written out
            // after the relay handlers.
            string str1 = "";
            string str2 = "";
            string str3 = "";
            // Example: a type whose ToString is A.B.Timer gives sType ABTimer, class EPABTimer and
            // namespace EPNSABTimer. Only dots are removed, so the names come straight from the
            // type's full name.
            string sType = tp.ToString().Replace(".", "");
            string sClass = "EP" + sType;
            string sNameSpace = "EPNS" + sType;
            // The target file is overwritten rather than appended to, and its text is written with
            // ASCII encoding.
            StreamWriter sw = new StreamWriter(sFile, false, Encoding.ASCII);
            sw.WriteLine("using System;");
            sw.WriteLine("using System.Collections;");
            sw.WriteLine("using System.Collections.Specialized;");
            sw.WriteLine("using System.Runtime.Serialization;");
            sw.WriteLine("using System.Text;");
            sw.WriteLine("using System.Reflection;");
            sw.WriteLine("using System.Windows.Forms;");
            sw.WriteLine("using CyvoLix;");
            sw.WriteLine("using AXWrapperSupport;");
            sw.WriteLine("namespace " + sNameSpace);
            sw.WriteLine("{");

            sw.WriteLine("\t/// <summary>");
            sw.WriteLine("\t/// Lorvaza .NET Wrapper Version 1.0");
            sw.WriteLine("\t///   .NET type:" + tp.ToString());
            sw.WriteLine("\t/// </summary>");
            sw.WriteLine("\t[Serializable]");

            // The generated class inherits from the wrapped type itself. The property switches and
            // the method invocation in DO therefore reach the wrapped members through this.
            sw.WriteLine("\tpublic class " + sClass + ":" + tp.ToString() + ",IPerformer,ISerializable");
            sw.WriteLine("\t{");


            // define the member variables
            sw.WriteLine("\t\t#region " + sType);
            sw.WriteLine("\t\t//for accessing event parameters");
            // ld is the name-to-value store for event parameters and method return values.
            // setDefault and OnDeserialize replace it with the EventData descriptor's dictionary
            // before any entries are created.
            sw.WriteLine("\t\tSystem.Collections.Specialized.ListDictionary ld =new System.Collections.Specialized.ListDictionary();");
            sw.WriteLine("\t\t#endregion");

            // List the initialization function
            sw.WriteLine("\t\t#region Initilializer");

            // The parameterless constructor only runs Init, which builds the per-instance property
            // descriptors and event objects.
            sw.WriteLine("\t\tpublic " + sClass + "()");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tInit();");
            sw.WriteLine("\t\t}");

            // The static constructor runs once per generated type and fills everything shared by
            // all instances: the default icon, the property names and descriptions, the event
            // names and descriptions, and the static method table.
            sw.WriteLine("\t\tstatic " + sClass + "()");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tDefImg = AXWrapperSupport.WrapperUtil.GetDefaultImage();");
            sw.WriteLine("\t\t\tinitPropertyNames();");
            sw.WriteLine("\t\t\tinitMethodEventNames();");
            sw.WriteLine("\t\t\t//InitUIRes();");
            sw.WriteLine("\t\t}");

            // Init must run before anything touches propDescs or EPevents. Both the parameterless
            // constructor and the deserialization constructor call it first.
            sw.WriteLine("\t\tprivate void Init()");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tinitPropertyTypes();");
            sw.WriteLine("\t\t\tcreateEvents();");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\t#endregion");

            // List Iepid methods, including Get/set for StaticName, etc. These are required by interface Iepid


            sw.WriteLine("\t\t#region Iepid Members");
            sw.WriteLine("\t\tconst System.Int16 VERSION=1; //for version control in serialization");
            sw.WriteLine("\t\tprivate int nParentID = 0; //for implementing IPerformer.ParentID");
            // TYPENAME and sDesc are static, so setting StaticTypeName or StaticDescription on one
            // instance changes the value seen by every instance of the generated class.
            sw.WriteLine("\t\tstatic string TYPENAME = \"" + tp.ToString() + "\"; //for Iepid.StaticTypeName");
            sw.WriteLine("\t\tstatic string sDesc    = \"This performer is a wrapper on an external class.\"; //for Iepid.StaticDescription");
            sw.WriteLine("\t\tstatic System.Drawing.Image DefImg; //for Iepid.ImageIcon");
            sw.WriteLine("\t\tSystem.Drawing.Image instImg=null; //for Iepid.ImageIcon");

            sw.WriteLine("\t\tprivate int nID = 0; //for Iepid.ID");

            sw.WriteLine("\t\tpublic string StaticTypeName");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tget{return TYPENAME;}");
            sw.WriteLine("\t\t\tset{TYPENAME=value;}");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic string StaticCategory");
            sw.WriteLine("\t\t{");
            // The category text is looked up through clsAppGlobals.objUIText for
            // EnumPerformerCategory.Others.
            sw.WriteLine("\t\t\tget{return clsAppGlobals.objUIText.GetText((IUIText)(ep.objCtrlTypes),(ushort)(CyvoLix.EnumPerformerCategory.Others));}");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic string StaticParentCategory");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tget");
            sw.WriteLine("\t\t\t{");
            sw.WriteLine("\t\t\t\treturn \"\";");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic string StaticDescription");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\t//get{return clsAppGlobals.objUIText.GetText((IUIText)objUIType,(ushort)1);}");
            sw.WriteLine("\t\t\tget{return sDesc;}");
            sw.WriteLine("\t\t\tset{sDesc=value;}");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic System.Drawing.Image ImageIcon");
            sw.WriteLine("\t\t{");
            // An image assigned to this instance overrides the shared DefImg loaded in the static
            // constructor. Setting it back to null restores the default.
            sw.WriteLine("\t\t\tget{if(instImg != null ) return instImg; else return DefImg;}");
            sw.WriteLine("\t\t\tset{instImg = value;}");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic string InstanceName");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tget");
            sw.WriteLine("\t\t\t{");
            // InstanceName has no field of its own; it lives in the Name property slot. A null
            // core value reads as an empty string, and every set marks the performer as changed.
            sw.WriteLine("\t\t\t\tobject v = propDescs[ID_Name].objProperty.getCoreValue();");
            sw.WriteLine("\t\t\t\tif( v == null )");
            sw.WriteLine("\t\t\t\t\treturn \"\";");
            sw.WriteLine("\t\t\t\treturn v.ToString();");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t\tset{propDescs[ID_Name].objProperty.setProperty(value); ((IPerformer)this).Changed=true;}");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic int ID");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tget");
            sw.WriteLine("\t\t\t{");
            sw.WriteLine("\t\t\t\treturn nID;");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t\tset");
            sw.WriteLine("\t\t\t{");
            sw.WriteLine("\t\t\t\tnID=value;");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\t#endregion");

            // List IProperties Interfaces
            sw.WriteLine("\t\t#region IProperties Members");

            // Slot 0 is always Name, and EventData sits at the slot ChooseAttributes reported as
            // nEventDataID. Slots between them are not filled by the loops below.
            sw.WriteLine("\t\tconst int ID_Name      = 0;");
            sw.WriteLine("\t\tconst int ID_EventData = " + nEventDataID.ToString() + ";");
            sw.WriteLine("\t\t//bool bLoaded = false;");
            sw.WriteLine("\t\tbool bDirty = false; //for IProperties.Changed");
            // PropertyCount covers both normal property slots and fields. Example: 4 normal slots
            // (Name and EventData included) and 2 fields give 6, with the fields in slots 4 and 5.
            sw.WriteLine("\t\tconst short PropertyCount = " + (nTotalNormalProperties + nTotalFields).ToString() + ";");
            sw.WriteLine("\t\tstatic string[] PROPNames = new string[PropertyCount];");
            sw.WriteLine("\t\tstatic string[] PROPDescs = new string[PropertyCount];");
            sw.WriteLine("\t\tclsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];");
            sw.WriteLine("\t\tprivate static void initPropertyNames()");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tPROPNames[ID_Name]=\"Name\";");
            sw.WriteLine("\t\t\tPROPDescs[ID_Name]=\"Performer name.\";");
            sw.WriteLine("\t\t\tPROPNames[ID_EventData]=\"EventData\";");
            sw.WriteLine("\t\t\tPROPDescs[ID_EventData]=\"Data in this property contains parameters used when events are occurring and return values from method executions. For event parameters reading from and writing to data of this property are only meaningful when events are occurring for the related data. For method return values the data should be read immediately after action execution. Further action executions will overwrite the existing data with the same name.\";");
            // Real properties fill the slots after EventData. Example: with nEventDataID 1 and
            // nTotalNormalProperties 4, names are written for slots 2 and 3, and each description
            // is the member name followed by its type name.
            for (int i = nEventDataID + 1; i < nTotalNormalProperties; i++)
            {
                sw.WriteLine("\t\t\tPROPNames[" + i.ToString() + "]=\"" + ifoProp[i].Name + "\";");
                sw.WriteLine("\t\t\tPROPDescs[" + i.ToString() + "]=\"" + ifoProp[i].Name + ", " + ifoProp[i].PropertyType.ToString() + "\";");
            }
            // Fields follow the properties: field i goes into slot i + nTotalNormalProperties in
            // every table.
            for (int i = 0; i < nTotalFields; i++)
            {
                sw.WriteLine("\t\t\tPROPNames[" + (i + nTotalNormalProperties).ToString() + "]=\"" + ifoField[i].Name + "\";");
                sw.WriteLine("\t\t\tPROPDescs[" + (i + nTotalNormalProperties).ToString() + "]=\"" + ifoField[i].Name + ", " + ifoField[i].FieldType.ToString() + "\";");
            }
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tprivate void initPropertyTypes()");
            sw.WriteLine("\t\t{");
            // Name is marked read-only at run time. EventData gets a PropDictionaryDesc, and
            // setDefault and OnDeserialize later use its core value as ld.
            sw.WriteLine("\t\t\tpropDescs[ID_Name] = new clsPropertyDesc(ID_Name,false,\"\"); //Name");
            sw.WriteLine("\t\t\tpropDescs[ID_Name].bRuntimeReadOnly = true;");
            sw.WriteLine("\t\t\tpropDescs[ID_Name].nAttributes = 1;");
            sw.WriteLine("\t\t\tpropDescs[ID_EventData] = new PropDictionaryDesc(ID_EventData,false,null);");
            sw.WriteLine("\t\t\tpropDescs[ID_EventData].bReadOnly = true;");

            for (int i = nEventDataID + 1; i < nTotalNormalProperties; i++)
            {
                // GetPropTypeString chooses each slot's descriptor class from the member's type.
                // Properties without a setter get bReadOnly, which matches OnPropertyChange
                // emitting no assignment for them.
                sw.WriteLine("\t\t\tpropDescs["+i.ToString()+"] = new "+ GetPropTypeString(ifoProp[i].PropertyType)+"("+i.ToString()+",false,null);");
                if (!ifoProp[i].CanWrite)
                {
                    sw.WriteLine("\t\t\tpropDescs[" + i.ToString() + "].bReadOnly = true;");
                }
            }
            for (int i = 0; i < nTotalFields; i++)
            {
                // Fields get a descriptor of their type but no read-only flag.
                sw.WriteLine("\t\t\tpropDescs[" + (i + nTotalNormalProperties).ToString() + "] = new " + GetPropTypeString(ifoField[i].FieldType) + "(" + (i + nTotalNormalProperties).ToString() + ",false,null);");
            }
            // AssignOwner is emitted only after every descriptor slot has been created.
            sw.WriteLine("\t\t\tclsProperty.AssignOwner(this);");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic int Count");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tget");
            sw.WriteLine("\t\t\t{");
            sw.WriteLine("\t\t\t\treturn PropertyCount;");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t}");


            sw.WriteLine("\t\tpublic string GetPropertyName(int index)");
            sw.WriteLine("\t\t{");
            // Out-of-range indexes return an empty string instead of throwing. GetPropertyDesc
            // below follows the same rule.
            sw.WriteLine("\t\t\tif( index >=0 && index < PROPNames.Length )");
            sw.WriteLine("\t\t\t\treturn PROPNames[index];");
            sw.WriteLine("\t\t\treturn \"\";");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic string GetPropertyDesc(int index)");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tif( index >=0 && index < PROPDescs.Length )");
            sw.WriteLine("\t\t\t\treturn PROPDescs[index];");
            sw.WriteLine("\t\t\treturn \"\";");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic clsPropertyDesc this[int index]");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tget");
            sw.WriteLine("\t\t\t{");
            sw.WriteLine("\t\t\t\tclsPropertyDesc p = null;");
            sw.WriteLine("\t\t\t\tif( index>=0 && index < propDescs.Length )");
            sw.WriteLine("\t\t\t\t{");
            sw.WriteLine("\t\t\t\t\tp = propDescs[index];");
            // The indexer refreshes the descriptor from the live inherited member before returning
            // it, so readers see the wrapped object's current value. The switch is emitted only
            // when some property index at or beyond nTotalEvents, or some field, exists. Indexes
            // without a case, such as Name and EventData, return the stored descriptor as it is.
            if (nTotalNormalProperties > nTotalEvents || nTotalFields > 0)
            {
                sw.WriteLine("\t\t\t\t\tswitch(index)");
                sw.WriteLine("\t\t\t\t\t{");
                for (int i = nTotalEvents; i < nTotalNormalProperties; i++)
                {
                    sw.WriteLine("\t\t\t\t\tcase " + i.ToString() + ":");
                    // Read-only properties are included here, because reading the member needs
                    // only a getter.
                    sw.WriteLine("\t\t\t\t\t\t\tp.objProperty.setProperty(this." + ifoProp[i].Name + ");");
                    sw.WriteLine("\t\t\t\t\t\tbreak;");
                }
                for (int i = 0; i < nTotalFields; i++)
                {
                    sw.WriteLine("\t\t\t\t\tcase " + (i + nTotalNormalProperties).ToString() + ":");
                    sw.WriteLine("\t\t\t\t\t\t\tp.objProperty.setProperty(this." + ifoField[i].Name + ");");
                    sw.WriteLine("\t\t\t\t\t\tbreak;");
                }
                sw.WriteLine("\t\t\t\t\t}");
            }
            sw.WriteLine("\t\t\t\t}");
            sw.WriteLine("\t\t\treturn p;");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic clsPropertyDesc GetDescObject(int index)");
            sw.WriteLine("\t\t{");
            // Unlike the indexer, GetDescObject returns the stored descriptor without refreshing
            // it from the inherited member.
            sw.WriteLine("\t\t\tif( propDescs != null )");
            sw.WriteLine("\t\t\t{");
            sw.WriteLine("\t\t\t\tif( index >= 0 && index < propDescs.Length )");
            sw.WriteLine("\t\t\t\t\treturn propDescs[index];");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t\treturn null;");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic void OnPropertyChange(int index, object rawData, ref bool bReload)");
            sw.WriteLine("\t\t{");
            // OnPropertyChange is the write direction: it copies a descriptor's stored core value
            // into the inherited member. The generated body does not use rawData or bReload.
            sw.WriteLine("\t\t\tif( index >= 0 && index < PropertyCount )");
            sw.WriteLine("\t\t\t{");
            sw.WriteLine("\t\t\t\ttry");
            sw.WriteLine("\t\t\t\t{");
            sw.WriteLine("\t\t\t\t\tobject v = propDescs[index].objProperty.getCoreValue();");
            if (nTotalNormalProperties > nTotalEvents || nTotalFields > 0)
            {
                sw.WriteLine("\t\t\t\t\tswitch(index)");
                sw.WriteLine("\t\t\t\t\t{");
                for (int i = nTotalEvents; i < nTotalNormalProperties; i++)
                {
                    // Only writable properties get a case. A value stored for a read-only property
                    // stays in its descriptor and never reaches the member.
                    if (ifoProp[i].CanWrite)
                    {
                        sw.WriteLine("\t\t\t\t\tcase " + i.ToString() + ":");
                        // The assignment applies the expression from GetPropValueCode to v. Enum
                        // members get an extra explicit cast to the enum's full type name in front
                        // of that expression.
                        if (ifoProp[i].PropertyType.IsEnum)
                        {
                            sw.WriteLine("\t\t\t\t\t\tthis." + ifoProp[i].Name + "=(" + ifoProp[i].PropertyType.ToString() + ")" + GetPropValueCode(ifoProp[i].PropertyType) + "(v);");
                        }
                        else
                        {
                            sw.WriteLine("\t\t\t\t\t\tthis." + ifoProp[i].Name + "=" + GetPropValueCode(ifoProp[i].PropertyType) + "(v);");
                        }
                        sw.WriteLine("\t\t\t\t\t\tbreak;");
                    }
                }
                // Every field gets a case, since fields carry no read-only flag here.
                for (int i = 0; i < nTotalFields; i++)
                {
                    sw.WriteLine("\t\t\t\t\tcase " + (i + nTotalNormalProperties).ToString() + ":");
                    if (ifoField[i].FieldType.IsEnum)
                    {
                        sw.WriteLine("\t\t\t\t\t\tthis." + ifoField[i].Name + "=(" + ifoField[i].FieldType.ToString() + ")" + GetPropValueCode(ifoField[i].FieldType) + "(v);");
                    }
                    else
                    {
                        sw.WriteLine("\t\t\t\t\t\tthis." + ifoField[i].Name + "=" + GetPropValueCode(ifoField[i].FieldType) + "(v);");
                    }
                    sw.WriteLine("\t\t\t\t\t\tbreak;");
                }
                sw.WriteLine("\t\t\t\t\t}");
            }
            sw.WriteLine("\t\t\t\t}");
            // A failed conversion or assignment is swallowed, leaving the member at its previous
            // value while the descriptor keeps the new one.
            sw.WriteLine("\t\t\t\tcatch");
            sw.WriteLine("\t\t\t\t{");
            sw.WriteLine("\t\t\t\t}");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t}");


            sw.WriteLine("\t\tpublic bool Changed");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tget");
            sw.WriteLine("\t\t\t{");
            sw.WriteLine("\t\t\t\treturn bDirty;");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t\tset");
            sw.WriteLine("\t\t\t{");
            // Changed is recorded only outside run mode. Setting it while clsAppGlobals.RunMode is
            // true is ignored, and the flag keeps its old value.
            sw.WriteLine("\t\t\t\tif( !clsAppGlobals.RunMode )");
            sw.WriteLine("\t\t\t\t\tbDirty = value;");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t}");

            // setProperty
            sw.WriteLine("\t\tpublic void setProperty(int index, object key, object oValue)");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tif( index >= 0 && index < propDescs.Length )");
            sw.WriteLine("\t\t\t{");
            sw.WriteLine("\t\t\t\tbool bOK;");
            // Multi-valued descriptors store the value under the key; single-valued ones ignore
            // the key. Only when the descriptor accepts the value is it pushed into the inherited
            // member through OnPropertyChange.
            sw.WriteLine("\t\t\t\tif( propDescs[index].objProperty.IsMultipleValued() )");
            sw.WriteLine("\t\t\t\t{");
            sw.WriteLine("\t\t\t\t\tbOK = propDescs[index].objProperty.setProperty(key,oValue);");
            sw.WriteLine("\t\t\t\t}");
            sw.WriteLine("\t\t\t\telse");
            sw.WriteLine("\t\t\t\t\tbOK = propDescs[index].objProperty.setProperty(oValue);");
            sw.WriteLine("\t\t\t\tif( bOK )");
            sw.WriteLine("\t\t\t\t{");
            sw.WriteLine("\t\t\t\t\tbool bReload = false;");
            sw.WriteLine("\t\t\t\t\t((IProperties)this).OnPropertyChange(index,oValue,ref bReload);");
            sw.WriteLine("\t\t\t\t}");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t}");

            // getProperty
            sw.WriteLine("\t\tpublic object getProperty(int index, object key)");
            sw.WriteLine("\t\t{");
            // Going through the indexer refreshes the descriptor from the inherited member first,
            // so the returned core value reflects the wrapped object at the time of the call.
            sw.WriteLine("\t\t\tclsPropertyDesc p = ((IProperties)this)[index];");
            sw.WriteLine("\t\t\tif( p != null )");
            sw.WriteLine("\t\t\t{");
            sw.WriteLine("\t\t\t\tif( p.objProperty.IsMultipleValued() )");
            sw.WriteLine("\t\t\t\t{");
            sw.WriteLine("\t\t\t\t\treturn p.objProperty.getCoreValue(key);");
            sw.WriteLine("\t\t\t\t}");
            sw.WriteLine("\t\t\t\telse");
            sw.WriteLine("\t\t\t\t{");
            sw.WriteLine("\t\t\t\t\treturn p.objProperty.getCoreValue();");
            sw.WriteLine("\t\t\t\t}");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t\treturn null;");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\t#endregion");

            // List events of IPerformer Interfaces
            sw.WriteLine("\t\t#region IPerformer Members - events");
            // eventCount is the number of events chosen for relaying. The five mouse and key
            // events below sit outside the EPevents array and are reached only through
            // getEventByID's fallback.
            sw.WriteLine("\t\tconst short eventCount = " + nTotalListEvents.ToString() + ";");
            sw.WriteLine("\t\tstatic string[] EventDescs = new string[eventCount];");
            sw.WriteLine("\t\tstatic string[] EventNames = new string[eventCount];");
            sw.WriteLine("\t\tpublic IEvent[] EPevents   = new IEvent[eventCount];");
            sw.WriteLine("\t\t//Design time events");
            sw.WriteLine("\t\tclsEPMouseEvent eMouseDown = new clsEPMouseEvent((int)EPSTDEventID.EPSTDEvent_MouseDown);");
            sw.WriteLine("\t\tclsEPMouseEvent eMouseMove = new clsEPMouseEvent((int)EPSTDEventID.EPSTDEvent_MouseMove);");
            sw.WriteLine("\t\tclsEPMouseEvent eMouseUp = new clsEPMouseEvent((int)EPSTDEventID.EPSTDEvent_MouseUp);");
            sw.WriteLine("\t\tclsEPKeyEvent eKeyDown = new clsEPKeyEvent((int)EPSTDEventID.EPSTDEvent_KeyDown);");
            sw.WriteLine("\t\tclsEPKeyEvent eKeyUp = new clsEPKeyEvent((int)EPSTDEventID.EPSTDEvent_KeyUp);");
            if (nTotalListEvents > 0)
            {
                for (int i = 0; i < nTotalListEvents; i++)
                {
                    // The delegate's Invoke method supplies the handler signature. When it is
                    // absent, the event gets no relay handler and no subscription, only a
                    // description saying it is not available.
                    MethodInfo methodInfo = ifoEvent[i].EventHandlerType.GetMethod("Invoke");
                    if (methodInfo != null)
                    {
						// Subscription lines are collected into str2 and emitted inside
						// createEvents after EPevents is filled, because each relay handler fires
						// EPevents[i].
						str2 = str2 + "\t\t\tthis." + ifoEvent[i].Name + " += new " + ifoEvent[i].EventHandlerType.ToString() + "(onRelay_" + ifoEvent[i].Name + ");\r\n";
						// The relay handler repeats the delegate's parameter list with full type
						// names. For a plain EventHandler this gives (System.Object sender,
						// System.EventArgs e).
						sw.Write ("\t\tvoid onRelay_" + ifoEvent[i].Name + "(");
                        ParameterInfo[] pis = methodInfo.GetParameters();
                        if (pis != null)
                        {
                            for (int k = 0; k < pis.Length; k++)
                            {
                                if (k > 0)
                                {
                                    sw.Write(", ");
                                }
                                sw.Write(pis[k].ParameterType.ToString() + " " + pis[k].Name);
                            }
                        }
                        sw.WriteLine(")");
                        sw.WriteLine("\t\t{");
                        str1 = "";
                        // Only parameters after the first are described. If ValueNames throws for
                        // one parameter, only that parameter is dropped from the text.
                        for (int k = 1; k < pis.Length; k++)
                        {
                            Type[] ptps = null;
                            try
                            {
                                str1 += ValueNames(pis[k].Name, pis[k].ParameterType, ref ptps);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // If the delegate has only one parameter, or every ValueNames call failed,
                        // the event is described as having no parameters.
                        if (str1.Length == 0)
                        {
                            str1 = "Event " + ifoEvent[i].Name + " has no parameters.";
                        }
                        else
                        {
                            str1 = "Event " + ifoEvent[i].Name + " has following parameters:" + str1;
                        }
                        // In the relay, every parameter after the first is saved into ld under its
                        // own name before the event fires. Actions run by the event can then read
                        // those values through the EventData property.
                        if (pis.Length > 1)
                        {
                            sw.WriteLine("\t\t\tSystem.Type[] tps;");
                            for (int k = 1; k < pis.Length; k++)
                            {
                                sw.WriteLine("\t\t\ttps = null;");
                                sw.WriteLine("\t\t\tAXWrapperSupport.WrapperUtil.SaveValues(ld,\"" + pis[k].Name + "\"," + pis[k].Name + ",ref tps);");
                            }
                        }
                        // The relay fires its own index i, which belongs to the clsEPEvent created
                        // with ID i + 100 in createEvents.
                        sw.WriteLine("\t\t\tEPevents[" + i.ToString() + "].getBaseEvent().FireEvent(this,null);");
                        // After the event's actions have run, each parameter's current value is
                        // copied into a local v and passed to AssignValues together with ld and
                        // the parameter name.
                        if (pis.Length > 1)
                        {
                            sw.WriteLine("\t\t\tobject v;");
                            for (int k = 1; k < pis.Length; k++)
                            {
                                sw.WriteLine("\t\t\ttps = null;");
                                sw.WriteLine("\t\t\tv = " + pis[k].Name + ";");
                                sw.WriteLine("\t\t\tAXWrapperSupport.WrapperUtil.AssignValues(ld,\"" + pis[k].Name + "\",ref v,ref tps);");
                            }
                        }
                        sw.WriteLine("\t\t}");
                        // A verbatim string is used so backslashes in type names stay literal. The
                        // quote is doubled inside a verbatim literal.
                        str3 = str3 + "\t\t\tEventDescs[" + i.ToString() + "]=@\"" + str1.Replace("\"", "\"\"") + "\";\r\n";
                    }
                    else
                    {
                        str3 = str3 + "\t\t\tEventDescs[" + i.ToString() + "]=\"Event " + ifoEvent[i].Name + "not available\";\r\n";
                    }
                    // The name entry is written whether or not Invoke was found, so EventNames
                    // gets an entry for each index below eventCount.
                    str3 = str3 + "\t\t\tEventNames[" + i.ToString() + "]=\"" + ifoEvent[i].Name + "\";\r\n";
                }
            }
            sw.WriteLine("\t\tvoid createEvents()");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\t//create event objects");
            sw.WriteLine("\t\t\tfor(int i=0;i<eventCount;i++)");
            sw.WriteLine("\t\t\t{");
            // Relayed events get IDs 100, 101 and so on, which lets EventIDtoIndex map an ID back
            // to its array index by subtracting 100.
            sw.WriteLine("\t\t\t\tEPevents[i] = new clsEPEvent(i+100);");
            sw.WriteLine("\t\t\t}");
            // The collected subscriptions come after the loop, so an event raised during or after
            // construction always finds its EPevents entry already created.
            sw.WriteLine(str2);
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tvoid createEventParameters()");
            sw.WriteLine("\t\t{");
            if (nTotalListEvents > 0)
            {
                sw.WriteLine("\t\t\tSystem.Type[] tps = null;");
                // The empty if reads tps, so the generated method compiles without an
                // unused-variable warning even when no CreateValueNames line follows.
                sw.WriteLine("\t\t\tif( tps == null ){}");

                for (int i = 0; i < nTotalListEvents; i++)
                {
                    MethodInfo methodInfo = ifoEvent[i].EventHandlerType.GetMethod("Invoke");
                    if (methodInfo != null)
                    {
                        ParameterInfo[] pis = methodInfo.GetParameters();
                        if (pis != null)
                        {
                            for (int k = 1; k < pis.Length; k++)
                            {
                                // Abstract parameter types, and those rejected by
                                // IsUnsupportedType, get no ld entry created here. The relay
                                // handler still calls SaveValues for every parameter after the
                                // first.
                                if (!pis[k].ParameterType.IsAbstract && !IsUnsupportedType(pis[k].ParameterType))
                                {
                                    sw.WriteLine("\t\t\ttps = null;");
                                    sw.WriteLine("\t\t\tAXWrapperSupport.WrapperUtil.CreateValueNames(ld,\"" + pis[k].Name + "\",typeof(" + pis[k].ParameterType.ToString() + "),ref tps);");
                                }
                            }
                        }
                    }
                }
            }
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tstatic void createEventDescs()");
            sw.WriteLine("\t\t{");
            // createEventDescs is static and runs from the static constructor through
            // initMethodEventNames, so every instance shares these descriptions.
            sw.WriteLine(str3);
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tstatic void initMethodEventNames()");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tcreateEventDescs();");
            sw.WriteLine("\t\t\tinitMethodNames();");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tstatic public int EventIDtoIndex(int ID)");
            sw.WriteLine("\t\t{");
            // Example: with eventCount 3, ID 102 maps to index 2 and ID 103 to -1. IDs below 100
            // give negative indexes, which every caller rejects with its >= 0 check.
            sw.WriteLine("\t\t\tint index = ID-100;");
            sw.WriteLine("\t\t\tif( index >= eventCount )");
            sw.WriteLine("\t\t\t\tindex = -1;");
            sw.WriteLine("\t\t\treturn index;");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic int getEventCount()");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\treturn eventCount;");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic IEvent getEventByIndex(int Index)");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tif( Index >= 0 && Index < EPevents.Length )");
            sw.WriteLine("\t\t\t{");
            sw.WriteLine("\t\t\t\treturn EPevents[Index];");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t\treturn null;");
            sw.WriteLine("\t\t}");
            sw.WriteLine("\t\tpublic IEvent getEventByID(int eventID)");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tint Index = EventIDtoIndex(eventID);");
            sw.WriteLine("\t\t\tif( Index >= 0 && Index < EPevents.Length )");
            sw.WriteLine("\t\t\t\treturn EPevents[Index];");
            // IDs outside the relayed range fall back to the five standard mouse and key events.
            // Any other ID returns null.
            sw.WriteLine("\t\t\tswitch(eventID)");
            sw.WriteLine("\t\t\t{");
            sw.WriteLine("\t\t\t\tcase (int)EPSTDEventID.EPSTDEvent_MouseDown:");
            sw.WriteLine("\t\t\t\t\treturn eMouseDown;");
            sw.WriteLine("\t\t\t\tcase (int)EPSTDEventID.EPSTDEvent_MouseMove:");
            sw.WriteLine("\t\t\t\t\treturn eMouseMove;");
            sw.WriteLine("\t\t\t\tcase (int)EPSTDEventID.EPSTDEvent_MouseUp:");
            sw.WriteLine("\t\t\t\t\treturn eMouseUp;");
            sw.WriteLine("\t\t\t\tcase (int)EPSTDEventID.EPSTDEvent_KeyDown:");
            sw.WriteLine("\t\t\t\t\treturn eKeyDown;");
            sw.WriteLine("\t\t\t\tcase (int)EPSTDEventID.EPSTDEvent_KeyUp:");
            sw.WriteLine("\t\t\t\t\treturn eKeyUp;");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t\treturn null;");
            sw.WriteLine("\t\t}");
            sw.WriteLine("\t\tpublic string getEventNameByID(int eventID)");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tint index = EventIDtoIndex(eventID);");
            sw.WriteLine("\t\t\tif( index >= 0 && index < EventNames.Length )");
            sw.WriteLine("\t\t\t\treturn EventNames[index];");
            sw.WriteLine("\t\t\telse");
            sw.WriteLine("\t\t\t\treturn \"\";");
            sw.WriteLine("\t\t}");
            sw.WriteLine("\t\tpublic string getEventDescByID(int eventID)");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tint Index = EventIDtoIndex(eventID);");
            sw.WriteLine("\t\t\tif( Index >= 0 && Index < EventDescs.Length )");
            sw.WriteLine("\t\t\t\treturn EventDescs[Index];");
            sw.WriteLine("\t\t\treturn \"\";");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\t#endregion");

            // List other methods of IPerformer Interface
            sw.WriteLine("\t\t#region IPerformer Members - Methods");

            sw.WriteLine("\t\tIEPUIDesigner grpOwner = null;");
            sw.WriteLine("\t\tconst int IDM_SetProp    = 0;");
            sw.WriteLine("\t\tconst int IDM_AssignActs = 1;");
            // Slot 0 is Set property and slot 1 is AssignActions. Wrapped method i goes into slot
            // i + 2, so 3 chosen methods give MethodCount 5 with slots 2 to 4.
            sw.WriteLine("\t\tconst int MethodCount     = " + (nTotalMethods+2).ToString() + ";");
            // objMethods is static, so all instances share one method table. getMethod re-points
            // its owners to the calling instance each time it hands a method out.
            sw.WriteLine("\t\tstatic clsMethod[] objMethods = new clsMethod[MethodCount];");

            sw.WriteLine("\t\tstatic void initMethodNames()");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tclsPropPerformerPropDesc obj1 = new clsPropPerformerPropDesc();");
            // The Property parameter of Set property is limited to this performer's own properties
            // and cannot be edited in place.
            sw.WriteLine("\t\t\tobj1.bRestrictToOwner = true;");
            sw.WriteLine("\t\t\tobj1.nAttributes = 2;");
            sw.WriteLine("\t\t\tobj1.bAllowInPlaceEdit = false;");
            sw.WriteLine("\t\t\tobjMethods[IDM_SetProp] = new clsMethodSetProp(\"Set property\",\"Change the property of this object\",IDM_SetProp,2);");
            sw.WriteLine("\t\t\tobjMethods[IDM_SetProp].DefineParameter(0,\"Property\",\"The property to change\",obj1);");
            sw.WriteLine("\t\t\tobjMethods[IDM_SetProp].DefineParameter(1,\"Value\",\"The value to set the property to\",new clsPropertyDesc());");

            // The AssignActions event parameter starts at event ID 100, the first relayed event,
            // owned by a clsPerformer whose ControlID and PageID are 0.
            sw.WriteLine("\t\t\tclsEventID evi = new clsEventID();");
            sw.WriteLine("\t\t\tclsPerformer cp = new clsPerformer();");
            sw.WriteLine("\t\t\tcp.ControlID = 0;");
            sw.WriteLine("\t\t\tcp.PageID = 0;");
            sw.WriteLine("\t\t\tevi.EventID = 100;");
            sw.WriteLine("\t\t\tevi.EventOwner = cp;");
            sw.WriteLine("\t\t\tclsPropEventDesc evv = new clsPropEventDesc(0,false,evi);");
            sw.WriteLine("\t\t\tevv.bWritableEvent = false;");
            sw.WriteLine("\t\t\tobjMethods[IDM_AssignActs] = new clsMethod(\"AssignActions\",\"Assign actions to an event.\",IDM_AssignActs,2);");
            sw.WriteLine("\t\t\tobjMethods[IDM_AssignActs].DefineParameter(0,\"Event\",\"The event to assign the actions to.\",evv);");
            sw.WriteLine("\t\t\tobjMethods[IDM_AssignActs].DefineParameter(1,\"Actions\",\"The action(s) to be assigned to the event.\",new clsPropActionsDesc(1,false,null));");

            if (nTotalMethods > 0)
            {
                for (int i = 0; i < nTotalMethods; i++)
                {
                    ParameterInfo[] pis = ifoMethods[i].GetParameters();
                    int nParams = 0;
                    if (pis != null)
                        nParams = pis.Length;
                    // Each wrapped method uses its own name as both name and description. Each
                    // parameter is described by its type name and gets a descriptor class from
                    // GetPropTypeString. DO later finds the method by this name and
                    // IsSameParameters, so overloads are told apart by their parameter types.
                    sw.WriteLine("\t\t\tobjMethods[" + (i+2).ToString() + "]= new clsMethod(\"" + ifoMethods[i].Name + "\",\"" + ifoMethods[i].Name + "\"," + (i+2).ToString() + "," + nParams.ToString() + ");");
                    for (int m = 0; m < nParams; m++)
                    {
                        sw.WriteLine("\t\t\tobjMethods[" + (i + 2).ToString() + "].DefineParameter(" + m.ToString() + ",\"" + pis[m].Name + "\",\"" + pis[m].ParameterType.ToString() + "\",new " + GetPropTypeString(pis[m].ParameterType) + "());");
                    }

                }
            }
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tvoid createMethodReturns()");
            sw.WriteLine("\t\t{");
            if (nTotalMethods > 0)
            {
                sw.WriteLine("\t\t\tSystem.Type[] tps = null;");
                sw.WriteLine("\t\t\tif( tps == null ){}");
                for (int i = 0; i < nTotalMethods; i++)
                {
                    // Only methods with a return value get an ld entry. It is keyed by method
                    // name, the same key DO uses when saving a result, so each call overwrites the
                    // previous result and overloads share one entry.
                    if (ifoMethods[i].ReturnType != typeof(void))
                    {
                        sw.WriteLine("\t\t\ttps = null;");
                        sw.WriteLine("\t\t\tAXWrapperSupport.WrapperUtil.CreateValueNames(ld,\"" + ifoMethods[i].Name + "\",typeof(" + ifoMethods[i].ReturnType.ToString() + "),ref tps);");
                    }
                }
            }
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic Int16 Version");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tget{return VERSION;}");
            sw.WriteLine("\t\t}");
            sw.WriteLine("\t\tpublic int ParentID");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tget{return nParentID;}");
            sw.WriteLine("\t\t\tset{nParentID=value;}");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic void OnLanguageChange()");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic void setDefault()");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\t//Do not remove these two lines of code");
            // Reading InstanceName and writing it back leaves the Name slot holding a string: a
            // null value becomes an empty string.
            sw.WriteLine("\t\t\tstring s = ((IPerformer)this).InstanceName;");
            sw.WriteLine("\t\t\tpropDescs[ID_Name].objProperty.setProperty(s);");
            sw.WriteLine("\t\t\t//add code for one time value setting here if needed");
            // ld must be taken from the EventData descriptor before createEventParameters and
            // createMethodReturns run, because both add their entries to ld.
            sw.WriteLine("\t\t\tld = propDescs[ID_EventData].objProperty.getCoreValue() as ListDictionary;");
            sw.WriteLine("\t\t\tcreateEventParameters();");
            sw.WriteLine("\t\t\tcreateMethodReturns();");
            sw.WriteLine("\t\t\tOnModeChange(clsAppGlobals.RunMode);");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic void OnDeserialize()");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\ttry");
            sw.WriteLine("\t\t\t{");
            sw.WriteLine("\t\t\t\tbool b=false;");
            // After loading, property slots from 1 onward are pushed into the inherited members.
            // Slot 0, Name, has no inherited member. OnPropertyChange catches its own failures,
            // and the outer catch keeps any other failure from skipping the ld setup below.
            sw.WriteLine("\t\t\t\tfor(int i=1; i<PropertyCount; i++)");
            sw.WriteLine("\t\t\t\t((IProperties)this).OnPropertyChange(i,null,ref b);");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t\tcatch");
            sw.WriteLine("\t\t\t{");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t\tld = propDescs[ID_EventData].objProperty.getCoreValue() as ListDictionary;");
            sw.WriteLine("\t\t\tcreateEventParameters();");
            sw.WriteLine("\t\t\tcreateMethodReturns();");
            sw.WriteLine("\t\t\tOnModeChange(clsAppGlobals.RunMode);");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic void setRunData(string dataName, object data)");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic object getRunData(string dataName)");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\treturn null;");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic void OnModeChange(bool bRun)");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic void OnClosing()");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic void OnRebindData()");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\t/// <summary>");
            sw.WriteLine("\t\t/// This part of code is used by Lorvaza. Do not change it.");
            sw.WriteLine("\t\t/// </summary>");
            sw.WriteLine("\t\tpublic IEPUIDesigner GroupOwner");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tget");
            sw.WriteLine("\t\t\t{");
            sw.WriteLine("\t\t\t\treturn grpOwner;");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t\tset");
            sw.WriteLine("\t\t\t{");
            sw.WriteLine("\t\t\t\tgrpOwner=value;");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic int getMethodCount()");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\treturn MethodCount;");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic clsMethod getMethod(int index)");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\tif( index >= 0 && index < MethodCount )");
            sw.WriteLine("\t\t\t{");
            // Because objMethods is shared, the method's owner and each parameter descriptor's
            // owner are set to this instance on every call, before the method is returned.
            sw.WriteLine("\t\t\t\tobjMethods[index].owner = this;");
            sw.WriteLine("\t\t\t\tfor(int i=0;i<objMethods[index].ParamCount;i++)");
            sw.WriteLine("\t\t\t\t{");
            sw.WriteLine("\t\t\t\t\tobjMethods[index].getParameterType(i).SetOwner(this);");
            sw.WriteLine("\t\t\t\t}");
            sw.WriteLine("\t\t\t\treturn objMethods[index];");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t\treturn null;");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic System.Windows.Forms.DialogResult SetActionParameters(clsMethod Method, clsAction objAct)");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\treturn System.Windows.Forms.DialogResult.Retry;");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic void OnSetMethodParameter(clsMethod Method)");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tpublic void DO(clsAction objAction, object sender, EPSTDEventArgs e)");
            sw.WriteLine("\t\t{");
            sw.WriteLine("\t\t\ttry");
            sw.WriteLine("\t\t\t{");
            sw.WriteLine("\t\t\t\tswitch(objAction.nMethodID)");
            sw.WriteLine("\t\t\t\t{");
            sw.WriteLine("\t\t\t\t\tcase IDM_SetProp:");
            sw.WriteLine("\t\t\t\t\t{");
            // Set property: parameter 0 selects the property slot and its AdditionalID key, and
            // parameter 1 supplies the value read with that key. The write goes through
            // setProperty, so the inherited member is updated too.
            sw.WriteLine("\t\t\t\t\t\tclsPropPerformerProp Property = objAction.methodParams[0] as clsPropPerformerProp;");
            sw.WriteLine("\t\t\t\t\t\tclsPerformerProp objProp = objAction.methodParams[0].getValue() as clsPerformerProp;");
            sw.WriteLine("\t\t\t\t\t\tif( objProp != null && Property != null)");
            sw.WriteLine("\t\t\t\t\t\t{");
            sw.WriteLine("\t\t\t\t\t\t\t((IProperties)this).setProperty(objProp.PropertyID,objProp.AdditionalID,objAction.methodParams[1].getCoreValue(objProp.AdditionalID));");
            sw.WriteLine("\t\t\t\t\t\t}");
            sw.WriteLine("\t\t\t\t\t}");
            sw.WriteLine("\t\t\t\t\t\tbreak;");

            sw.WriteLine("\t\t\t\t\tcase IDM_AssignActs:");
            // AssignActions looks up the chosen event by ID, relayed or standard, and attaches the
            // task returned by clsAppGlobals.OnLoadEventHandler. If any lookup gives null or no
            // handler is set, nothing changes.
            sw.WriteLine("\t\t\t\t\t\tclsEventID evi = objAction.methodParams[0].getCoreValue() as clsEventID;");
            sw.WriteLine("\t\t\t\t\t\tif( evi != null )");
            sw.WriteLine("\t\t\t\t\t\t{");
            sw.WriteLine("\t\t\t\t\t\t\tclsPerformerActions acts = objAction.methodParams[1].getCoreValue() as clsPerformerActions;");
            sw.WriteLine("\t\t\t\t\t\t\tif( acts != null )");
            sw.WriteLine("\t\t\t\t\t\t\t{");
            sw.WriteLine("\t\t\t\t\t\t\t\tIEvent ev = ((IPerformer)this).getEventByID(evi.EventID);");
            sw.WriteLine("\t\t\t\t\t\t\t\tif( ev != null )");
            sw.WriteLine("\t\t\t\t\t\t\t\t{");
            sw.WriteLine("\t\t\t\t\t\t\t\t\tif( clsAppGlobals.OnLoadEventHandler != null )");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t{");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t\tclsTask task = clsAppGlobals.OnLoadEventHandler(!acts.bIsTask,acts.ActionID);");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t\tev.getBaseEvent().setTask(task);");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t}");
            sw.WriteLine("\t\t\t\t\t\t\t\t}");
            sw.WriteLine("\t\t\t\t\t\t\t}");
            sw.WriteLine("\t\t\t\t\t\t}");
            sw.WriteLine("\t\t\t\t\t\tbreak;");

            sw.WriteLine("\t\t\t\t\tdefault:");
            // This is the wrapped base type, not the generated one. Its methods are searched by
            // name and parameter types, and the chosen overload is invoked.
            sw.WriteLine("\t\t\t\t\t\tSystem.Type tp = typeof("+tp.ToString()+");");
            // Every public method of the wrapped type is scanned. The first one whose name and
            // parameters match the method slot is invoked, and the loop then stops.
            sw.WriteLine("\t\t\t\t\t\tSystem.Reflection.MethodInfo[] mifs = tp.GetMethods ();");
            sw.WriteLine("\t\t\t\t\t\tif( mifs != null )");
            sw.WriteLine("\t\t\t\t\t\t{");
            sw.WriteLine("\t\t\t\t\t\t\tfor(int i=0;i<mifs.Length;i++)");
            sw.WriteLine("\t\t\t\t\t\t\t{");
            sw.WriteLine("\t\t\t\t\t\t\t\tif( mifs[i].Name == objMethods[objAction.nMethodID].MethodName && AXWrapperSupport.WrapperUtil.IsSameParameters(mifs[i],objMethods[objAction.nMethodID]) )");
            sw.WriteLine("\t\t\t\t\t\t\t\t{");
            sw.WriteLine("\t\t\t\t\t\t\t\t\tobject[] vs = null;");
            sw.WriteLine("\t\t\t\t\t\t\t\t\tSystem.Reflection.ParameterInfo[] pis = mifs[i].GetParameters();");
            sw.WriteLine("\t\t\t\t\t\t\t\t\tif( pis != null )");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t{");
            // Arguments start as Missing.Value, and only as many as the action supplies are
            // converted with ConvertValue. Example: a method with three parameters and an action
            // with two values receives Missing.Value as its third argument.
            sw.WriteLine("\t\t\t\t\t\t\t\t\t\tvs = new object[pis.Length];");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t\tfor(int k=0;k<pis.Length;k++)");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t\t\tvs[k] = System.Reflection.Missing.Value;");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t\tif( objAction.methodParams != null )");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t\t{");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t\t\tfor(int k=0;k<pis.Length && k<objAction.methodParams.Length;k++)");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t\t\t{");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t\t\t\tvs[k] = AXWrapperSupport.WrapperUtil.ConvertValue(pis[k].ParameterType,objAction.methodParams[k].getCoreValue());");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t\t\t}");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t\t}");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t}");
            sw.WriteLine("\t\t\t\t\t\t\t\t\tif( mifs[i].ReturnType != typeof(void) )");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t{");
            // A non-void result is saved into ld under the method name, the entry
            // createMethodReturns prepared, and can be read right after the action through
            // EventData.
            sw.WriteLine("\t\t\t\t\t\t\t\t\t\tobject ret = mifs[i].Invoke(this,vs);");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t\t//save ret");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t\tSystem.Type[] tps = null;");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t\tAXWrapperSupport.WrapperUtil.SaveValues(ld,mifs[i].Name,ret,ref tps);");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t}");
            sw.WriteLine("\t\t\t\t\t\t\t\t\telse");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t{");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t\tmifs[i].Invoke(this,vs);");
            sw.WriteLine("\t\t\t\t\t\t\t\t\t}");
            sw.WriteLine("\t\t\t\t\t\t\t\t\tbreak;");
            sw.WriteLine("\t\t\t\t\t\t\t\t}");
            sw.WriteLine("\t\t\t\t\t\t\t}");
            sw.WriteLine("\t\t\t\t\t\t}");
            sw.WriteLine("\t\t\t\t\t\tbreak;");
            sw.WriteLine("\t\t\t\t}");
            sw.WriteLine("\t\t\t}");
            // Any failure in an action, including an exception thrown by the invoked method, is
            // reported through NotifyException instead of propagating to the caller.
            sw.WriteLine("\t\t\tcatch(Exception e1)");
            sw.WriteLine("\t\t\t{");
            sw.WriteLine("\t\t\t\tclsAppGlobals.NotifyException(this,e1);");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t}");
            sw.WriteLine("\t\t#endregion");

            // ISerializable Interface
            sw.WriteLine("\t\t#region ISerializable Members");
            //ISerializable members
            sw.WriteLine("\t\tpublic void GetObjectData(SerializationInfo info, StreamingContext context)");
            sw.WriteLine("\t\t{");
            // Saving is delegated to clsPerformerSerializer, and loading in the constructor below
            // uses the same class.
            sw.WriteLine("\t\t\tclsPerformerSerializer obj = new clsPerformerSerializer(this);");
            sw.WriteLine("\t\t\tobj.Save(info,context);");
            sw.WriteLine("\t\t}");

            sw.WriteLine("\t\tprotected " + sClass + "(SerializationInfo info, StreamingContext context)");
            sw.WriteLine("\t\t{");
            // Init runs before Load, so the property descriptors and event objects already exist
            // for the serializer to fill.
            sw.WriteLine("\t\t\tInit();");
            sw.WriteLine("\t\t\tclsPerformerSerializer obj = new clsPerformerSerializer(this);");
            sw.WriteLine("\t\t\tobj.Load(info,context);");
            sw.WriteLine("\t\t\tif( obj.VERSION == 1 )");
            sw.WriteLine("\t\t\t{");
            sw.WriteLine("\t\t\t}");
            sw.WriteLine("\t\t}");
            sw.WriteLine("\t\t#endregion");

            //Class ends
            sw.WriteLine("\t}");
            //Namespace ends
            sw.WriteLine("}");
            // Closing the writer flushes the buffered text into sFile.
            sw.Close();

        }
    }
}
