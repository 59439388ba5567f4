/*
 * Writes a C# source file for a wrapper class around a .NET type, after the user picks that type's
 * properties, fields, events and methods in the ChooseAttributes dialog; cancelling leaves the
 * file untouched. The emitted class holds one instance of the type and exposes the chosen members
 * through fixed index tables: properties and fields as property descriptors, events as relay
 * handlers fired at IDs from 100, and methods in slots after two built-in actions. The counts
 * returned by the dialog size every table, so the index arithmetic in each emitted section must
 * agree. Event arguments and method results pass through a ListDictionary held in the EventData
 * property.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CyvoLix;

namespace AXWrapperSupport
{
	public partial class WrapperUtil
	{
		/// <summary>
		/// tp is the type to wrap and sFile is the path that is created or overwritten. The emitted
		/// class creates tp with new and no arguments, so the output only compiles for types with a
		/// public parameterless constructor.
		/// </summary>
		static public void GeneratePerformerSealedNonControl(Type tp, string sFile)
		{
			// ChooseAttributes fills these counts and arrays. nBaseProperties is the slot of
			// EventData, nExtraPropertyCount is the exclusive end of the property slots taken from
			// properties, and the chosen fields take the slots right after it.
			int nBaseEvents = 0;
			int nBaseProperties = 0;
			int nExtraPropertyCount = 0;
			int nExtraFieldCount = 0;
			int nExtraEventCount = 0;
			int nMethodCount = 0;
			PropertyInfo[] properties=null;
			EventInfo[] extraEvents = null;
			EventInfo[] events = null;
			PropertyInfo[] extraProperties = null;
			FieldInfo[] extraFields = null;
			MethodInfo[] methods = null;
			MethodInfo[] extraMethods = null;
			// Any result other than OK ends the method before the file is opened, so an existing
			// file at sFile stays as it was.
			if(ChooseAttributes(
				null,
				tp,
				false,
				out nBaseEvents,
				out nBaseProperties,
				out properties,
				out nExtraPropertyCount,
				out extraProperties,
				out extraFields,
				out nExtraFieldCount,
				out extraEvents,
				out events,
				out nExtraEventCount,
				out nMethodCount,
				out methods,
				out extraMethods,
				null)!=DialogResult.OK)
				return;
			
			// These strings collect text while the events are walked and are written out later:
			// sAssignEvents into createEvents, sEventDefCode into createEventDescs, and
			// sEventCode, rebuilt for each event, into that event's description.
			string sEventCode = "";
			string sEventDefCode = "";
			string sAssignEvents = "";
			// Example: System.Timers.Timer becomes SystemTimersTimer, which gives the class
			// EPSystemTimersTimer in the namespace EPNSSystemTimersTimer.
			string sVariableName = tp.ToString().Replace(".","");
			string sClassName = "EP"+sVariableName;
			string sNamespace = "EPNS"+sVariableName;
			// Append is false, so any existing content of sFile is replaced. The text is encoded
			// as ASCII.
			StreamWriter sw = new StreamWriter(sFile,false,System.Text.Encoding.ASCII);
				sw.WriteLine("using System;");
				sw.WriteLine("using System.Collections;");
				sw.WriteLine("using System.Collections.Specialized;");
				sw.WriteLine("using System.Runtime.Serialization;");
				sw.WriteLine("using System.Text;");
				sw.WriteLine("using System.Reflection;");
				sw.WriteLine("using System.Windows.Forms;");
				sw.WriteLine("using CyvoLix;");
				sw.WriteLine("using AXWrapperSupport;");
				sw.WriteLine("namespace "+sNamespace);
				sw.WriteLine("{");
				sw.WriteLine("	/// <summary>");
				sw.WriteLine("	/// Limnor .NET Wrapper Version 1.0");
				sw.WriteLine("	///   .NET type:"+tp.ToString());
				sw.WriteLine("	/// </summary>");
				sw.WriteLine("	[Serializable]");
				sw.WriteLine("	public class "+sClassName+":IPerformer,ISerializable");
				sw.WriteLine("	{");
				sw.WriteLine("		#region "+sVariableName);
				// The wrapped instance is created by a field initializer, so it exists before
				// either constructor body runs, including the deserialization constructor.
				sw.WriteLine("		private "+tp.ToString()+" ax = new "+tp.ToString()+"();");
				sw.WriteLine("		//for accessing event parameters");
				// setDefault and OnDeserialize replace this dictionary with the one held in the
				// EventData property. From then on, relay handlers and DO write into that
				// property's own data.
				sw.WriteLine("		System.Collections.Specialized.ListDictionary ld =new System.Collections.Specialized.ListDictionary();");
				sw.WriteLine("		#endregion");
				sw.WriteLine("		#region Initilializer");
				sw.WriteLine("		public "+sClassName+"()");
				sw.WriteLine("		{");
				sw.WriteLine("			Init();");
				sw.WriteLine("		}");
				// The static constructor fills the name, description and method tables once, and
				// all instances share them. Per-instance descriptors and event objects are built
				// by Init.
				sw.WriteLine("		static "+sClassName+"()");
				sw.WriteLine("		{");
				sw.WriteLine("			DefImg = AXWrapperSupport.WrapperUtil.GetDefaultImage();");
				sw.WriteLine("			initPropertyNames();");
				sw.WriteLine("			initMethodEventNames();");
				sw.WriteLine("			//InitUIRes();");
				sw.WriteLine("		}");
				// Both the public constructor and the deserialization constructor call Init. As a
				// result, property descriptors and event objects exist before any saved values are
				// loaded into them.
				sw.WriteLine("		private void Init()");
				sw.WriteLine("		{");
				sw.WriteLine("			initPropertyTypes();");
				sw.WriteLine("			createEvents();");
				sw.WriteLine("		}");
				sw.WriteLine("		#endregion");
				sw.WriteLine("		#region Iepid Members");
				sw.WriteLine("		const System.Int16 VERSION=1; //for version control in serialization");
				sw.WriteLine("		private int nParentID = 0; //for implementing IPerformer.ParentID");
				sw.WriteLine("		static string TYPENAME = \""+tp.ToString()+"\"; //for Iepid.StaticTypeName");
				sw.WriteLine("		static string sDesc    = \"This performer is a wrapper on an external class.\"; //for Iepid.StaticDescription");
				sw.WriteLine("		static System.Drawing.Image DefImg; //for Iepid.ImageIcon");
				sw.WriteLine("		System.Drawing.Image instImg=null; //for Iepid.ImageIcon");
				sw.WriteLine("		private int nID = 0; //for Iepid.ID");
				sw.WriteLine("		public string StaticTypeName");
				sw.WriteLine("		{");
				sw.WriteLine("			get{return TYPENAME;}");
				sw.WriteLine("			set{TYPENAME=value;}");
				sw.WriteLine("		}");
				sw.WriteLine("		public string StaticCategory");
				sw.WriteLine("		{");
				sw.WriteLine("			get{return clsAppGlobals.objUIText.GetText((IUIText)(ep.objCtrlTypes),(ushort)(CyvoLix.EnumPerformerCategory.Others));}");
				sw.WriteLine("		}");
				sw.WriteLine("		public string StaticParentCategory");
				sw.WriteLine("		{");
				sw.WriteLine("			get");
				sw.WriteLine("			{");
				sw.WriteLine("				return \"\";");
				sw.WriteLine("			}");
				sw.WriteLine("		}");
				sw.WriteLine("		public string StaticDescription");
				sw.WriteLine("		{");
				sw.WriteLine("			//get{return clsAppGlobals.objUIText.GetText((IUIText)objUIType,(ushort)1);}");
				sw.WriteLine("			get{return sDesc;}");
				sw.WriteLine("			set{sDesc=value;}");
				sw.WriteLine("		}");
				sw.WriteLine("		public System.Drawing.Image ImageIcon");
				sw.WriteLine("		{");
				sw.WriteLine("			get{if(instImg != null ) return instImg; else return DefImg;}");
				sw.WriteLine("			set{instImg = value;}");
				sw.WriteLine("		}");
				// InstanceName reads and writes slot 0 of the descriptor table. Setting it also
				// marks the performer as changed, which the Changed setter ignores in run mode.
				sw.WriteLine("		public string InstanceName");
				sw.WriteLine("		{");
				sw.WriteLine("			get");
				sw.WriteLine("			{");
				sw.WriteLine("				object v = propDescs[ID_Name].objProperty.getCoreValue();");
				sw.WriteLine("				if( v == null )");
				sw.WriteLine("					return \"\";");
				sw.WriteLine("				return v.ToString();");
				sw.WriteLine("			}");
				sw.WriteLine("			set{propDescs[ID_Name].objProperty.setProperty(value); ((IPerformer)this).Changed=true;}");
				sw.WriteLine("		}");
				sw.WriteLine("		public int ID");
				sw.WriteLine("		{");
				sw.WriteLine("			get");
				sw.WriteLine("			{");
				sw.WriteLine("				return nID;");
				sw.WriteLine("			}");
				sw.WriteLine("			set");
				sw.WriteLine("			{");
				sw.WriteLine("				nID=value;");
				sw.WriteLine("			}");
				sw.WriteLine("		}");
				sw.WriteLine("		#endregion");
				sw.WriteLine("		#region IProperties Members");
				// Slot layout: 0 is Name and nBaseProperties is EventData. Chosen properties keep
				// their index in the properties array, and fields follow from nExtraPropertyCount.
				// Example: nBaseProperties 1, nExtraPropertyCount 4 and nExtraFieldCount 2 give
				// PropertyCount 6, with EventData at 1, properties at 2 and 3, and fields at 4 and
				// 5.
				sw.WriteLine("		const int ID_Name      = 0;");
				sw.WriteLine("		const int ID_EventData = "+nBaseProperties.ToString()+";");
				sw.WriteLine("		//bool bLoaded = false;");
				sw.WriteLine("		bool bDirty = false; //for IProperties.Changed");
				sw.WriteLine("		const short PropertyCount = "+(nExtraPropertyCount+nExtraFieldCount).ToString()+";");
				// The name and description arrays are static and shared by every instance. The
				// descriptor array below is separate for each instance, because it holds values.
				sw.WriteLine("		static string[] PROPNames = new string[PropertyCount];");
				sw.WriteLine("		static string[] PROPDescs = new string[PropertyCount];");
				sw.WriteLine("		clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];");
				sw.WriteLine("		private static void initPropertyNames()");
				sw.WriteLine("		{");
				sw.WriteLine("			PROPNames[ID_Name]=\"Name\";");
				sw.WriteLine("			PROPDescs[ID_Name]=\"Performer name.\";");
				sw.WriteLine("			PROPNames[ID_EventData]=\"EventData\";");
				sw.WriteLine("			PROPDescs[ID_EventData]=\"Data in this property contains parameters used when events are occurring and return values from method executions. For event parameters reading from and writing to data of this property are only meaningful when events are occurring for the related data. For method return values the data should be read immediately after action execution. Further action executions will overwrite the existing data with the same name.\";");
				// Property names start one past the EventData slot and stop before
				// nExtraPropertyCount, following the slot layout. Each description is the member
				// name followed by its type name.
				for(int pi=nBaseProperties+1;pi<nExtraPropertyCount;pi++)
				{
	                sw.WriteLine("			PROPNames["+pi.ToString()+"]=\""+properties[pi].Name+"\";");
	                sw.WriteLine("			PROPDescs["+pi.ToString()+"]=\""+properties[pi].Name+", "+properties[pi].PropertyType.ToString()+"\";");
				}
				// Field slots are offset by nExtraPropertyCount, so the first field sits right
				// after the last property slot.
				for(int pi=0;pi<nExtraFieldCount;pi++)
				{
					sw.WriteLine("			PROPNames["+(pi+nExtraPropertyCount).ToString()+"]=\""+extraFields[pi].Name+"\";");
					sw.WriteLine("			PROPDescs["+(pi+nExtraPropertyCount).ToString()+"]=\""+extraFields[pi].Name+", "+extraFields[pi].FieldType.ToString()+"\";");
				}
				sw.WriteLine("		}");
				 
				// Name gets a plain descriptor that is read-only at run time, and EventData gets a
				// dictionary descriptor marked read-only. Each chosen member gets the descriptor
				// class that GetPropTypeString picks for its type, at the same index it has in the
				// name tables.
				sw.WriteLine("		private void initPropertyTypes()");
				sw.WriteLine("		{");
				sw.WriteLine("			propDescs[ID_Name] = new clsPropertyDesc(ID_Name,false,\"\"); //Name");
				sw.WriteLine("			propDescs[ID_Name].bRuntimeReadOnly = true;");
				sw.WriteLine("			propDescs[ID_Name].nAttributes = 1;");
				sw.WriteLine("			propDescs[ID_EventData] = new PropDictionaryDesc(ID_EventData,false,null);");
				sw.WriteLine("			propDescs[ID_EventData].bReadOnly = true;");
				for(int pi=nBaseProperties+1;pi<nExtraPropertyCount;pi++)
				{
					sw.WriteLine("			propDescs["+pi.ToString()+"] = new "+GetPropTypeString(properties[pi].PropertyType)+"("+pi.ToString()+",false,null);");
					// Properties without a setter are flagged read-only. Fields get no such flag,
					// and OnPropertyChange emits an assignment for every chosen field.
					if( !properties[pi].CanWrite )
					{
						sw.WriteLine("			propDescs["+pi.ToString()+"].bReadOnly = true;");
					}
				}
				for(int pi=0;pi<nExtraFieldCount;pi++)
				{
					sw.WriteLine("			propDescs["+(pi+nExtraPropertyCount).ToString()+"] = new "+GetPropTypeString(extraFields[pi].FieldType)+"("+(pi+nExtraPropertyCount).ToString()+",false,null);");
				}
			
				// This call is emitted after every descriptor in the array has been created.
				sw.WriteLine("			clsProperty.AssignOwner(this);");
				sw.WriteLine("		}");
				sw.WriteLine("		public int Count");
				sw.WriteLine("		{");
				sw.WriteLine("			get");
				sw.WriteLine("			{");
				sw.WriteLine("				return PropertyCount;");
				sw.WriteLine("			}");
				sw.WriteLine("		}");
				sw.WriteLine("		public string GetPropertyName(int index)");
				sw.WriteLine("		{");
				sw.WriteLine("			if( index >=0 && index < PROPNames.Length )");
				sw.WriteLine("				return PROPNames[index];");
				sw.WriteLine("			return \"\";");
				sw.WriteLine("		}");
				sw.WriteLine("		public string GetPropertyDesc(int index)");
				sw.WriteLine("		{");
				sw.WriteLine("			if( index >=0 && index < PROPDescs.Length )");
				sw.WriteLine("				return PROPDescs[index];");
				sw.WriteLine("			return \"\";");
				sw.WriteLine("		}");
				// The emitted indexer refreshes a descriptor from the live instance before
				// returning it. Each covered case copies the current member value from ax into the
				// descriptor, so reads through the indexer, such as getProperty, see the object's
				// present state.
				sw.WriteLine("		public clsPropertyDesc this[int index]");
				sw.WriteLine("		{");
				sw.WriteLine("			get");
				sw.WriteLine("			{");
				sw.WriteLine("				clsPropertyDesc p = null;");
				sw.WriteLine("				if( index>=0 && index < propDescs.Length )");
				sw.WriteLine("				{");
				sw.WriteLine("					p = propDescs[index];");
				// The switch is only emitted when the loops below will write at least one case.
				// Property cases run from nBaseEvents up to nExtraPropertyCount - 1, and field
				// cases follow at their offset slots.
				if( nExtraPropertyCount > nBaseEvents || nExtraFieldCount > 0 )
				{
					sw.WriteLine("					switch(index)");
					sw.WriteLine("					{");
					for(int pi=nBaseEvents;pi<nExtraPropertyCount;pi++)
					{
						sw.WriteLine("					case "+pi.ToString()+":");
						sw.WriteLine("							p.objProperty.setProperty(ax."+properties[pi].Name+");");
						sw.WriteLine("						break;");
					}
					for(int pi=0;pi<nExtraFieldCount;pi++)
					{
						sw.WriteLine("					case "+(pi+nExtraPropertyCount).ToString()+":");
						sw.WriteLine("							p.objProperty.setProperty(ax."+extraFields[pi].Name+");");
						sw.WriteLine("						break;");
					}
					sw.WriteLine("					}");
				}
				sw.WriteLine("				}");
				sw.WriteLine("			return p;");
				sw.WriteLine("			}");
				sw.WriteLine("		}");
				// GetDescObject, unlike the indexer, returns the stored descriptor without copying
				// anything from ax first.
				sw.WriteLine("		public clsPropertyDesc GetDescObject(int index)");
				sw.WriteLine("		{");
				sw.WriteLine("			if( propDescs != null )");
				sw.WriteLine("			{");
				sw.WriteLine("				if( index >= 0 && index < propDescs.Length )");
				sw.WriteLine("					return propDescs[index];");
				sw.WriteLine("			}");
				sw.WriteLine("			return null;");
				sw.WriteLine("		}");
				// OnPropertyChange pushes a descriptor's stored value into the wrapped instance. v
				// is read from the descriptor, converted by the code GetPropValueCode returns for
				// the member type, and assigned to the member of ax. rawData is not used. Any
				// exception from the conversion or the assignment is swallowed, so a rejected
				// value leaves the member unchanged without notice.
				sw.WriteLine("		public void OnPropertyChange(int index, object rawData, ref bool bReload)");
				sw.WriteLine("		{");
				sw.WriteLine("			if( index >= 0 && index < PropertyCount )");
				sw.WriteLine("			{");
				sw.WriteLine("				try");
				sw.WriteLine("				{");
				sw.WriteLine("					object v = propDescs[index].objProperty.getCoreValue();");
				if( nExtraPropertyCount > nBaseEvents || nExtraFieldCount > 0 )
				{
					sw.WriteLine("					switch(index)");
					sw.WriteLine("					{");
					for(int pi=nBaseEvents;pi<nExtraPropertyCount;pi++)
					{
						// Properties without a setter get no case, so a change to one of them only
						// updates its descriptor.
						if( properties[pi].CanWrite )
						{
							sw.WriteLine("					case "+pi.ToString()+":");
							if( properties[pi].PropertyType.IsEnum )
							{
								// Enum members get an extra cast to the enum type around the
								// converted value, because the conversion code alone does not
								// yield the enum type.
								sw.WriteLine("						ax."+properties[pi].Name+"=("+properties[pi].PropertyType.ToString()+")"+GetPropValueCode(properties[pi].PropertyType)+"(v);");
							}
							else
							{
								sw.WriteLine("						ax."+properties[pi].Name+"="+GetPropValueCode(properties[pi].PropertyType)+"(v);");
							}
							sw.WriteLine("						break;");
						}
					}
					for(int pi=0;pi<nExtraFieldCount;pi++)
					{
						sw.WriteLine("					case "+(pi+nExtraPropertyCount).ToString()+":");
						if( extraFields[pi].FieldType.IsEnum )
						{
							sw.WriteLine("						ax."+extraFields[pi].Name+"=("+extraFields[pi].FieldType.ToString()+")"+GetPropValueCode(extraFields[pi].FieldType)+"(v);");
						}
						else
						{
							sw.WriteLine("						ax."+extraFields[pi].Name+"="+GetPropValueCode(extraFields[pi].FieldType)+"(v);");
						}
						sw.WriteLine("						break;");
					}
					sw.WriteLine("					}");
				}
				sw.WriteLine("				}");
				sw.WriteLine("				catch");
				sw.WriteLine("				{");
				sw.WriteLine("				}");
				sw.WriteLine("			}");
				sw.WriteLine("		}");
				sw.WriteLine("		public bool Changed");
				sw.WriteLine("		{");
				sw.WriteLine("			get");
				sw.WriteLine("			{");
				sw.WriteLine("				return bDirty;");
				sw.WriteLine("			}");
				sw.WriteLine("			set");
				sw.WriteLine("			{");
				// In run mode the dirty flag cannot be changed, so edits made while running are
				// not recorded as changes.
				sw.WriteLine("				if( !clsAppGlobals.RunMode )");
				sw.WriteLine("					bDirty = value;");
				sw.WriteLine("			}");
				sw.WriteLine("		}");
				// setProperty stores the value in the descriptor, using the key when the property
				// holds several values. Only when that store succeeds is the value pushed into ax
				// through OnPropertyChange. Indexes outside the table are ignored.
				sw.WriteLine("		public void setProperty(int index, object key, object oValue)");
				sw.WriteLine("		{");
				sw.WriteLine("			if( index >= 0 && index < propDescs.Length )");
				sw.WriteLine("			{");
				sw.WriteLine("				bool bOK;");
				sw.WriteLine("				if( propDescs[index].objProperty.IsMultipleValued() )");
				sw.WriteLine("				{");
				sw.WriteLine("					bOK = propDescs[index].objProperty.setProperty(key,oValue);");
				sw.WriteLine("				}");
				sw.WriteLine("				else");
				sw.WriteLine("					bOK = propDescs[index].objProperty.setProperty(oValue);");
				sw.WriteLine("				if( bOK )");
				sw.WriteLine("				{");
				sw.WriteLine("					bool bReload = false;");
				sw.WriteLine("					((IProperties)this).OnPropertyChange(index,oValue,ref bReload);");
				sw.WriteLine("				}");
				sw.WriteLine("			}");
				sw.WriteLine("		}");
				// getProperty reads through the indexer rather than propDescs, so the descriptor
				// is refreshed from ax first. Indexes out of range give null.
				sw.WriteLine("		public object getProperty(int index, object key)");
				sw.WriteLine("		{");
				sw.WriteLine("			clsPropertyDesc p = ((IProperties)this)[index];");
				sw.WriteLine("			if( p != null )");
				sw.WriteLine("			{");
				sw.WriteLine("				if( p.objProperty.IsMultipleValued() )");
				sw.WriteLine("				{");
				sw.WriteLine("					return p.objProperty.getCoreValue(key);");
				sw.WriteLine("				}");
				sw.WriteLine("				else");
				sw.WriteLine("				{");
				sw.WriteLine("					return p.objProperty.getCoreValue();");
				sw.WriteLine("				}");
				sw.WriteLine("			}");
				sw.WriteLine("			return null;");
				sw.WriteLine("		}");
				sw.WriteLine("		#endregion");
				sw.WriteLine("		#region IPerformer Members - events");
				// All three event tables are sized by the number of chosen events. Index i in them
				// belongs to extraEvents[i] and to event ID i + 100.
				sw.WriteLine("		const short eventCount = "+nExtraEventCount.ToString()+";");
				sw.WriteLine("		static string[] EventDescs = new string[eventCount];");
				sw.WriteLine("		static string[] EventNames = new string[eventCount];");
				sw.WriteLine("		public IEvent[] EPevents   = new IEvent[eventCount];");
				sw.WriteLine("		//Design time events");
				// The five standard mouse and key events are separate objects outside EPevents,
				// and getEventByID is the only method that reaches them.
				sw.WriteLine("		clsEPMouseEvent eMouseDown = new clsEPMouseEvent((int)EPSTDEventID.EPSTDEvent_MouseDown);");
				sw.WriteLine("		clsEPMouseEvent eMouseMove = new clsEPMouseEvent((int)EPSTDEventID.EPSTDEvent_MouseMove);");
				sw.WriteLine("		clsEPMouseEvent eMouseUp = new clsEPMouseEvent((int)EPSTDEventID.EPSTDEvent_MouseUp);");
				sw.WriteLine("		clsEPKeyEvent eKeyDown = new clsEPKeyEvent((int)EPSTDEventID.EPSTDEvent_KeyDown);");
				sw.WriteLine("		clsEPKeyEvent eKeyUp = new clsEPKeyEvent((int)EPSTDEventID.EPSTDEvent_KeyUp);");
				if( nExtraEventCount > 0 )
				{
					MethodInfo method;
					ParameterInfo[] mps;
					System.Type[] ps=null;
					for(int iEvent=0;iEvent<nExtraEventCount;iEvent++)
					{
						// The delegate's Invoke method supplies the handler signature. When it is
						// not found, no relay handler or subscription is emitted, and only a
						// placeholder description and the name are recorded.
						method = extraEvents[iEvent].EventHandlerType.GetMethod("Invoke");
						if( method != null )
						{
							// The subscription line is collected here and written into
							// createEvents after the EPevents loop. That order attaches each relay
							// handler only after its event object exists.
							sAssignEvents += "			ax."+extraEvents[iEvent].Name+" += new "+extraEvents[iEvent].EventHandlerType.ToString()+"(onRelay_"+extraEvents[iEvent].Name+");\r\n";
							// The relay handler repeats the delegate's parameter list with each
							// parameter's type name and name, so it can be attached to the event's
							// delegate type.
							sw.Write("		void onRelay_"+extraEvents[iEvent].Name+"(");
							mps = method.GetParameters();
							if( mps != null )
							{
								for(int i=0;i<mps.Length;i++)
								{
									if( i > 0 )
									{
										sw.Write(", ");
									}
									sw.Write(mps[i].ParameterType.ToString()+" "+mps[i].Name);
								}
							}
							sw.WriteLine(")");
							sw.WriteLine("		{");
							sEventCode = "";
							// Parameter 0 is left out of the description, of saving and of reading
							// back; only parameters from index 1 on are exposed through ld. A
							// parameter that ValueNames throws on is simply left out of the text.
							for(int i=1;i<mps.Length;i++)
							{
								ps = null;
								try
								{
									sEventCode += ValueNames(mps[i].Name, mps[i].ParameterType, ref ps);
								}
								catch(Exception)
								{
								}
							}
							// An event with no described parameters gets a fixed sentence instead
							// of an empty description.
							if( sEventCode.Length == 0 )
							{
								sEventCode = "Event "+extraEvents[iEvent].Name+" has no parameters.";
							}
							else
							{
								sEventCode = "Event "+extraEvents[iEvent].Name+" has following parameters:"+sEventCode;
							}
							
							// Before the event fires, each parameter from index 1 on is saved into
							// ld under its own name. This lets the actions run by the event read
							// the parameter.
							if( mps.Length > 1 )
							{
								sw.WriteLine("			System.Type[] tps;");
								for(int iv=1;iv<mps.Length;iv++)
								{
									sw.WriteLine("			tps = null;");
									sw.WriteLine("			AXWrapperSupport.WrapperUtil.SaveValues(ld,\""+mps[iv].Name+"\","+mps[iv].Name+",ref tps);");
								}
							}
							// The event object at this event's index is fired, with this performer
							// as the sender and no event arguments.
							sw.WriteLine("			EPevents["+iEvent.ToString()+"].getBaseEvent().FireEvent(this,null);");
							// After the event's actions have run, each value is read back from ld
							// into the local v through AssignValues, which receives v by
							// reference.
							if( mps.Length > 1 )
							{
								sw.WriteLine("			object v;");
								for(int iv=1;iv<mps.Length;iv++)
								{
									sw.WriteLine("			tps = null;");
									sw.WriteLine("			v = "+mps[iv].Name+";");
									sw.WriteLine("			AXWrapperSupport.WrapperUtil.AssignValues(ld,\""+mps[iv].Name+"\",ref v,ref tps);");
								}
							}
							sw.WriteLine("		}");
							// The description is emitted as a verbatim string with its quotes
							// doubled, so any quotes in the text from ValueNames survive in the
							// emitted source.
							sEventDefCode += "			EventDescs["+iEvent.ToString()+"]=@\""+sEventCode.Replace("\"","\"\"")+"\";\r\n";
						}
						else
						{
							sEventDefCode += "			EventDescs["+iEvent.ToString()+"]=\"Event "+extraEvents[iEvent].Name+"not available\";\r\n";
						}
						// The name is recorded whether or not a handler was emitted, so EventNames
						// has an entry for every chosen event.
						sEventDefCode += "			EventNames["+iEvent.ToString()+"]=\""+extraEvents[iEvent].Name+"\";\r\n";
					}
				}
				sw.WriteLine("		void createEvents()");
				sw.WriteLine("		{");
				sw.WriteLine("			//create event objects");
				sw.WriteLine("			for(int i=0;i<eventCount;i++)");
				sw.WriteLine("			{");
				// Event IDs are the index plus 100. EventIDtoIndex subtracts the same 100, so
				// these two places must change together.
				sw.WriteLine("				EPevents[i] = new clsEPEvent(i+100);");
				sw.WriteLine("			}");
				sw.WriteLine(sAssignEvents);
				sw.WriteLine("		}");
	
				// createEventParameters registers value names in ld for each event parameter from
				// index 1 on. It runs from setDefault and OnDeserialize after ld has been rebound
				// to EventData's dictionary.
				sw.WriteLine("		void createEventParameters()");
				sw.WriteLine("		{");
				if( nExtraEventCount > 0 )
				{
					sw.WriteLine("			System.Type[] tps = null;");
					sw.WriteLine("			if( tps == null ){}");
					MethodInfo method;
					ParameterInfo[] parms;
					for(int iEvent=0;iEvent<nExtraEventCount;iEvent++)
					{
						method = extraEvents[iEvent].EventHandlerType.GetMethod("Invoke");
						if( method != null )
						{
							parms = method.GetParameters();
							if( parms != null )
							{
								for(int ip=1;ip<parms.Length;ip++)
								{
									// Parameters of abstract types, and types that
									// IsUnsupportedType rejects, get no entry in ld. They are
									// still saved by the relay handler.
									if( !parms[ip].ParameterType.IsAbstract && !IsUnsupportedType(parms[ip].ParameterType) )
									{
										sw.WriteLine("			tps = null;");
										sw.WriteLine("			AXWrapperSupport.WrapperUtil.CreateValueNames(ld,\""+parms[ip].Name+"\",typeof("+parms[ip].ParameterType.ToString()+"),ref tps);");
									}
								}
							}
						}
					}
				}
				sw.WriteLine("		}");
	
				// createEventDescs is static and fills EventDescs and EventNames from the
				// collected text. The static constructor reaches it through initMethodEventNames.
				sw.WriteLine("		static void createEventDescs()");
				sw.WriteLine("		{");
				sw.WriteLine(sEventDefCode);
				sw.WriteLine("		}");
				sw.WriteLine("		static void initMethodEventNames()");
				sw.WriteLine("		{");
				sw.WriteLine("			createEventDescs();");
				sw.WriteLine("			initMethodNames();");
				sw.WriteLine("		}");
	
				// Example: ID 102 maps to index 2. An ID of 100 + eventCount or more maps to -1.
				// IDs below 100 give negative indexes, which each caller rejects with its own >= 0
				// check.
				sw.WriteLine("		static public int EventIDtoIndex(int ID)");
				sw.WriteLine("		{");
				sw.WriteLine("			int index = ID-100;");
				sw.WriteLine("			if( index >= eventCount )");
				sw.WriteLine("				index = -1;");
				sw.WriteLine("			return index;");
				sw.WriteLine("		}");
				sw.WriteLine("		public int getEventCount()");
				sw.WriteLine("		{");
				sw.WriteLine("			return eventCount;");
				sw.WriteLine("		}");
				sw.WriteLine("		public IEvent getEventByIndex(int Index)");
				sw.WriteLine("		{");
				sw.WriteLine("			if( Index >= 0 && Index < EPevents.Length )");
				sw.WriteLine("			{");
				sw.WriteLine("				return EPevents[Index];");
				sw.WriteLine("			}");
				sw.WriteLine("			return null;");
				sw.WriteLine("		}");
				// getEventByID looks up the chosen events first. An ID outside their range falls
				// through to the standard mouse and key events, and any other ID gives null.
				sw.WriteLine("		public IEvent getEventByID(int eventID)");
				sw.WriteLine("		{");
				sw.WriteLine("			int Index = EventIDtoIndex(eventID);");
				sw.WriteLine("			if( Index >= 0 && Index < EPevents.Length )");
				sw.WriteLine("				return EPevents[Index];");
				sw.WriteLine("			switch(eventID)");
				sw.WriteLine("			{");
				sw.WriteLine("				case (int)EPSTDEventID.EPSTDEvent_MouseDown:");
				sw.WriteLine("					return eMouseDown;");
				sw.WriteLine("				case (int)EPSTDEventID.EPSTDEvent_MouseMove:");
				sw.WriteLine("					return eMouseMove;");
				sw.WriteLine("				case (int)EPSTDEventID.EPSTDEvent_MouseUp:");
				sw.WriteLine("					return eMouseUp;");
				sw.WriteLine("				case (int)EPSTDEventID.EPSTDEvent_KeyDown:");
				sw.WriteLine("					return eKeyDown;");
				sw.WriteLine("				case (int)EPSTDEventID.EPSTDEvent_KeyUp:");
				sw.WriteLine("					return eKeyUp;");
				sw.WriteLine("			}");
				sw.WriteLine("			return null;");
				sw.WriteLine("		}");
				sw.WriteLine("		public string getEventNameByID(int eventID)");
				sw.WriteLine("		{");
				sw.WriteLine("			int index = EventIDtoIndex(eventID);");
				sw.WriteLine("			if( index >= 0 && index < EventNames.Length )");
				sw.WriteLine("				return EventNames[index];");
				sw.WriteLine("			else");
				sw.WriteLine("				return \"\";");
				sw.WriteLine("		}");
				sw.WriteLine("		public string getEventDescByID(int eventID)");
				sw.WriteLine("		{");
				sw.WriteLine("			int Index = EventIDtoIndex(eventID);");
				sw.WriteLine("			if( Index >= 0 && Index < EventDescs.Length )");
				sw.WriteLine("				return EventDescs[Index];");
				sw.WriteLine("			return \"\";");
				sw.WriteLine("		}");
				sw.WriteLine("		#endregion");
				sw.WriteLine("		#region IPerformer Members - Methods");
				sw.WriteLine("		IEPUIDesigner grpOwner = null;");
				// Method slot 0 is the built-in Set property action and slot 1 is AssignActions;
				// chosen methods start at slot 2, so MethodCount is nMethodCount + 2. Example:
				// three chosen methods give MethodCount 5, filling slots 2, 3 and 4.
				sw.WriteLine("		const int IDM_SetProp    = 0;");
				sw.WriteLine("		const int IDM_AssignActs = 1;");
				sw.WriteLine("		const int MethodCount     = "+(nMethodCount+2).ToString()+";");
				sw.WriteLine("		static clsMethod[] objMethods = new clsMethod[MethodCount];");
				sw.WriteLine("		static void initMethodNames()");
				sw.WriteLine("		{");
				sw.WriteLine("			clsPropPerformerPropDesc obj1 = new clsPropPerformerPropDesc();");
				sw.WriteLine("			obj1.bRestrictToOwner = true;");
				sw.WriteLine("			obj1.nAttributes = 2;");
				sw.WriteLine("			obj1.bAllowInPlaceEdit = false;");
				sw.WriteLine("			objMethods[IDM_SetProp] = new clsMethodSetProp(\"Set property\",\"Change the property of this object\",IDM_SetProp,2);");
				sw.WriteLine("			objMethods[IDM_SetProp].DefineParameter(0,\"Property\",\"The property to change\",obj1);");
				sw.WriteLine("			objMethods[IDM_SetProp].DefineParameter(1,\"Value\",\"The value to set the property to\",new clsPropertyDesc());");
				// The Event parameter of AssignActions starts at event ID 100, which is the first
				// chosen event. Its owner is a performer with control and page IDs 0.
				sw.WriteLine("			clsEventID evi = new clsEventID();");
				sw.WriteLine("			clsPerformer cp = new clsPerformer();");
				sw.WriteLine("			cp.ControlID = 0;");
				sw.WriteLine("			cp.PageID = 0;");
				sw.WriteLine("			evi.EventID = 100;");
				sw.WriteLine("			evi.EventOwner = cp;");
				sw.WriteLine("			clsPropEventDesc evv = new clsPropEventDesc(0,false,evi);");
				sw.WriteLine("			evv.bWritableEvent = false;");
				sw.WriteLine("			objMethods[IDM_AssignActs] = new clsMethod(\"AssignActions\",\"Assign actions to an event.\",IDM_AssignActs,2);");
				sw.WriteLine("			objMethods[IDM_AssignActs].DefineParameter(0,\"Event\",\"The event to assign the actions to.\",evv);");
				sw.WriteLine("			objMethods[IDM_AssignActs].DefineParameter(1,\"Actions\",\"The action(s) to be assigned to the event.\",new clsPropActionsDesc(1,false,null));");
				if( nMethodCount > 0 )
				{
					ParameterInfo[] parms;
					int nParms;
					for(int im=0;im<nMethodCount;im++)
					{
						// Each chosen method gets one parameter entry per declared parameter. The
						// entry's description is the parameter's type name, and its type is the
						// descriptor class GetPropTypeString picks, created with no arguments.
						parms = methods[im].GetParameters();
						nParms = 0;
						if( parms != null )
							nParms = parms.Length;
						// The method name is used both as the display name and as the description.
						// DO later matches by this name and the parameter type names.
						sw.WriteLine("			objMethods["+(im+2).ToString()+"]= new clsMethod(\""+methods[im].Name+"\",\""+methods[im].Name+"\","+(im+2).ToString()+","+nParms.ToString()+");");
						for(int ip=0;ip<nParms;ip++)
						{
							sw.WriteLine("			objMethods["+(im+2).ToString()+"].DefineParameter("+ip.ToString()+",\""+parms[ip].Name+"\",\""+parms[ip].ParameterType.ToString()+"\",new "+GetPropTypeString(parms[ip].ParameterType)+"());");
						}
					}
				}
				sw.WriteLine("		}");
				// createMethodReturns registers a value name in ld for each chosen method that
				// returns a value, keyed by the method name. DO uses the same key when it saves a
				// result, so overloads with one name share one entry.
				sw.WriteLine("		void createMethodReturns()");
				sw.WriteLine("		{");
				if( nMethodCount > 0 )
				{
					sw.WriteLine("			System.Type[] tps = null;");
					sw.WriteLine("			if( tps == null ){}");
					for(int im=0;im<nMethodCount;im++)
					{
						if( methods[im].ReturnType != typeof(void) )
						{
							sw.WriteLine("			tps = null;");
							sw.WriteLine("			AXWrapperSupport.WrapperUtil.CreateValueNames(ld,\""+methods[im].Name+"\",typeof("+methods[im].ReturnType.ToString()+"),ref tps);");
						}
					}
				}			
				sw.WriteLine("		}");
				sw.WriteLine("		public Int16 Version");
				sw.WriteLine("		{");
				sw.WriteLine("			get{return VERSION;}");
				sw.WriteLine("		}");
				sw.WriteLine("		public int ParentID");
				sw.WriteLine("		{");
				sw.WriteLine("			get{return nParentID;}");
				sw.WriteLine("			set{nParentID=value;}");
				sw.WriteLine("		}");
				sw.WriteLine("		public void OnLanguageChange()");
				sw.WriteLine("		{");
				sw.WriteLine("		}");
				// Order matters here: ld is rebound to EventData's dictionary before value names
				// are created. This puts the names into the property's data rather than into the
				// initial empty dictionary.
				sw.WriteLine("		public void setDefault()");
				sw.WriteLine("		{");
				sw.WriteLine("			//Do not remove these two lines of code");
				sw.WriteLine("			string s = ((IPerformer)this).InstanceName;");
				sw.WriteLine("			propDescs[ID_Name].objProperty.setProperty(s);");
				sw.WriteLine("			//add code for one time value setting here if needed");
				sw.WriteLine("			ld = propDescs[ID_EventData].objProperty.getCoreValue() as ListDictionary;");
				sw.WriteLine("			createEventParameters();");
				sw.WriteLine("			createMethodReturns();");
				sw.WriteLine("			OnModeChange(clsAppGlobals.RunMode);");
				sw.WriteLine("		}");
				sw.WriteLine("		public void OnDeserialize()");
				sw.WriteLine("		{");
				sw.WriteLine("			try");
				sw.WriteLine("			{");
				sw.WriteLine("				bool b=false;");
				// The loop starts at 1, so the Name slot is skipped; Name has no counterpart in
				// the wrapped instance. Every other slot's loaded value is pushed into ax.
				sw.WriteLine("				for(int i=1; i<PropertyCount; i++)");
				sw.WriteLine("				((IProperties)this).OnPropertyChange(i,null,ref b);");
				sw.WriteLine("			}");
				sw.WriteLine("			catch");
				sw.WriteLine("			{");
				sw.WriteLine("			}");
				sw.WriteLine("			ld = propDescs[ID_EventData].objProperty.getCoreValue() as ListDictionary;");
				sw.WriteLine("			createEventParameters();");
				sw.WriteLine("			createMethodReturns();");
				sw.WriteLine("			OnModeChange(clsAppGlobals.RunMode);");
				sw.WriteLine("		}");
				sw.WriteLine("		public void setRunData(string dataName, object data)");
				sw.WriteLine("		{");
				sw.WriteLine("		}");
				sw.WriteLine("		public object getRunData(string dataName)");
				sw.WriteLine("		{");
				sw.WriteLine("			return null;");
				sw.WriteLine("		}");
				sw.WriteLine("		public void OnModeChange(bool bRun)");
				sw.WriteLine("		{");
				sw.WriteLine("		}");
				sw.WriteLine("		public void OnClosing()");
				sw.WriteLine("		{");
				sw.WriteLine("		}");
				sw.WriteLine("		public void OnRebindData()");
				sw.WriteLine("		{");
				sw.WriteLine("		}");
				sw.WriteLine("		/// <summary>");
				sw.WriteLine("		/// This part of code is used by Limnor. Do not change it.");
				sw.WriteLine("		/// </summary>");
				sw.WriteLine("		public IEPUIDesigner GroupOwner");
				sw.WriteLine("		{");
				sw.WriteLine("			get");
				sw.WriteLine("			{");
				sw.WriteLine("				return grpOwner;");
				sw.WriteLine("			}");
				sw.WriteLine("			set");
				sw.WriteLine("			{");
				sw.WriteLine("				grpOwner=value;");
				sw.WriteLine("			}");
				sw.WriteLine("		}");
				sw.WriteLine("		public int getMethodCount()");
				sw.WriteLine("		{");
				sw.WriteLine("			return MethodCount;");
				sw.WriteLine("		}");
				// objMethods is static. Each call therefore sets the owner of the shared method
				// and its parameter descriptors to the calling instance before returning it.
				sw.WriteLine("		public clsMethod getMethod(int index)");
				sw.WriteLine("		{");
				sw.WriteLine("			if( index >= 0 && index < MethodCount )");
				sw.WriteLine("			{");
				sw.WriteLine("				objMethods[index].owner = this;");
				sw.WriteLine("				for(int i=0;i<objMethods[index].ParamCount;i++)");
				sw.WriteLine("				{");
				sw.WriteLine("					objMethods[index].getParameterType(i).SetOwner(this);");
				sw.WriteLine("				}");
				sw.WriteLine("				return objMethods[index];");
				sw.WriteLine("			}");
				sw.WriteLine("			return null;");
				sw.WriteLine("		}");
				sw.WriteLine("		public System.Windows.Forms.DialogResult SetActionParameters(clsMethod Method, clsAction objAct)");
				sw.WriteLine("		{");
				sw.WriteLine("			return System.Windows.Forms.DialogResult.Retry;");
				sw.WriteLine("		}");
				sw.WriteLine("		public void OnSetMethodParameter(clsMethod Method)");
				sw.WriteLine("		{");
				sw.WriteLine("		}");
				// DO runs one action. Slot 0 sets a property through setProperty, slot 1 loads a
				// task and attaches it to the chosen event, and any other slot is matched by
				// reflection to a public method of the wrapped type. Exceptions from any branch
				// are passed to clsAppGlobals.NotifyException.
				sw.WriteLine("		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)");
				sw.WriteLine("		{");
				sw.WriteLine("			try");
				sw.WriteLine("			{");
				sw.WriteLine("				switch(objAction.nMethodID)");
				sw.WriteLine("				{");
				sw.WriteLine("					case IDM_SetProp:");
				sw.WriteLine("					{");
				sw.WriteLine("						clsPropPerformerProp Property = objAction.methodParams[0] as clsPropPerformerProp;");
				sw.WriteLine("						clsPerformerProp objProp = objAction.methodParams[0].getValue() as clsPerformerProp;");
				sw.WriteLine("						if( objProp != null && Property != null)");
				sw.WriteLine("						{");
				// The value is read with the property's AdditionalID as its key, so a multi-valued
				// property receives the entry for that key.
				sw.WriteLine("							((IProperties)this).setProperty(objProp.PropertyID,objProp.AdditionalID,objAction.methodParams[1].getCoreValue(objProp.AdditionalID));");
				sw.WriteLine("						}");
				sw.WriteLine("					}");
				sw.WriteLine("						break;");
				sw.WriteLine("					case IDM_AssignActs:");
				sw.WriteLine("						clsEventID evi = objAction.methodParams[0].getCoreValue() as clsEventID;");
				sw.WriteLine("						if( evi != null )");
				sw.WriteLine("						{");
				sw.WriteLine("							clsPerformerActions acts = objAction.methodParams[1].getCoreValue() as clsPerformerActions;");
				sw.WriteLine("							if( acts != null )");
				sw.WriteLine("							{");
				sw.WriteLine("								IEvent ev = ((IPerformer)this).getEventByID(evi.EventID);");
				sw.WriteLine("								if( ev != null )");
				sw.WriteLine("								{");
				sw.WriteLine("									if( clsAppGlobals.OnLoadEventHandler != null )");
				sw.WriteLine("									{");
				// The task is only loaded when a load handler is registered. The handler receives
				// acts.bIsTask negated, together with the action ID.
				sw.WriteLine("										clsTask task = clsAppGlobals.OnLoadEventHandler(!acts.bIsTask,acts.ActionID);");
				sw.WriteLine("										ev.getBaseEvent().setTask(task);");
				sw.WriteLine("									}");
				sw.WriteLine("								}");
				sw.WriteLine("							}");
				sw.WriteLine("						}");
				sw.WriteLine("						break;");
				sw.WriteLine("					default:");
				// On every call, the emitted default branch lists the public methods of the
				// wrapped type. It takes the first one whose name and parameters match the stored
				// method descriptor.
				sw.WriteLine("						System.Type tp = typeof("+tp.ToString()+");");
				sw.WriteLine("						System.Reflection.MethodInfo[] mifs = tp.GetMethods ();");
				sw.WriteLine("						if( mifs != null )");
				sw.WriteLine("						{");
				sw.WriteLine("							for(int i=0;i<mifs.Length;i++)");
				sw.WriteLine("							{");
				sw.WriteLine("								if( mifs[i].Name == objMethods[objAction.nMethodID].MethodName && AXWrapperSupport.WrapperUtil.IsSameParameters(mifs[i],objMethods[objAction.nMethodID]) )");
				sw.WriteLine("								{");
				sw.WriteLine("									object[] vs = null;");
				sw.WriteLine("									System.Reflection.ParameterInfo[] pis = mifs[i].GetParameters();");
				sw.WriteLine("									if( pis != null )");
				sw.WriteLine("									{");
				// Every argument starts as Missing.Value; then the supplied action parameters are
				// converted in order, up to the shorter of the two lengths. Example: a
				// three-parameter method called by an action with two parameters gets two
				// converted values, and Missing.Value for the third.
				sw.WriteLine("										vs = new object[pis.Length];");
				sw.WriteLine("										for(int k=0;k<pis.Length;k++)");
				sw.WriteLine("											vs[k] = System.Reflection.Missing.Value;");
				sw.WriteLine("										if( objAction.methodParams != null )");
				sw.WriteLine("										{");
				sw.WriteLine("											for(int k=0;k<pis.Length && k<objAction.methodParams.Length;k++)");
				sw.WriteLine("											{");
				sw.WriteLine("												vs[k] = AXWrapperSupport.WrapperUtil.ConvertValue(pis[k].ParameterType,objAction.methodParams[k].getCoreValue());");
				sw.WriteLine("											}");
				sw.WriteLine("										}");
				sw.WriteLine("									}");
				sw.WriteLine("									if( mifs[i].ReturnType != typeof(void) )");
				sw.WriteLine("									{");
				// Invoke is given the wrapped instance ax as its target.
				// Return values are stored in ld under the method's name.
				sw.WriteLine("										object ret = mifs[i].Invoke(ax,vs);");
				sw.WriteLine("										//save ret");
				sw.WriteLine("										System.Type[] tps = null;");
				sw.WriteLine("										AXWrapperSupport.WrapperUtil.SaveValues(ld,mifs[i].Name,ret,ref tps);");
				sw.WriteLine("									}");
				sw.WriteLine("									else");
				sw.WriteLine("									{");
				sw.WriteLine("										mifs[i].Invoke(ax,vs);");
				sw.WriteLine("									}");
				// This break leaves the search loop after the first matching method, so later
				// overloads with the same signature are not invoked.
				sw.WriteLine("									break;");
				sw.WriteLine("								}");
				sw.WriteLine("							}");
				sw.WriteLine("						}");
				sw.WriteLine("						break;");
				sw.WriteLine("				}");
				sw.WriteLine("			}");
				sw.WriteLine("			catch(Exception e1)");
				sw.WriteLine("			{");
				sw.WriteLine("				clsAppGlobals.NotifyException(this,e1);");
				sw.WriteLine("			}");
				sw.WriteLine("		}");
				sw.WriteLine("		#endregion");
				sw.WriteLine("		#region ISerializable Members");
				sw.WriteLine("		public void GetObjectData(SerializationInfo info, StreamingContext context)");
				sw.WriteLine("		{");
				sw.WriteLine("			clsPerformerSerializer obj = new clsPerformerSerializer(this);");
				sw.WriteLine("			obj.Save(info,context);");
				sw.WriteLine("		}");
				// Init runs before Load, so the descriptors and event objects exist for the
				// serializer to fill.
				sw.WriteLine("		protected "+sClassName+"(SerializationInfo info, StreamingContext context)");
				sw.WriteLine("		{");
				sw.WriteLine("			Init();");
				sw.WriteLine("			clsPerformerSerializer obj = new clsPerformerSerializer(this);");
				sw.WriteLine("			obj.Load(info,context);");
				sw.WriteLine("			if( obj.VERSION == 1 )");
				sw.WriteLine("			{");
				sw.WriteLine("			}");
				sw.WriteLine("		}");
				sw.WriteLine("		#endregion");
				sw.WriteLine("	}");
				sw.WriteLine("}");
			// Closing the writer flushes the buffered text to sFile.
			sw.Close();
		}
	}
}
