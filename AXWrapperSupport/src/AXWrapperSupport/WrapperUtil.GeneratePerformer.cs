/*
 * Writes the C# source of a wrapper class, called a performer, for a chosen .NET type. The wrapper
 * exposes the selected members of that type through index-based property, event and method tables.
 * GeneratePerformer first gets the member selection from ChooseAttributes and stops if that does
 * not return OK. It then writes the class text line by line and branches on two questions: whether
 * the type is sealed, and whether it is a Control. A sealed type is wrapped in a field named ax,
 * and any other type is derived from directly. Event relay code and event descriptions are
 * gathered in string buffers while the handlers are written, and are emitted later inside
 * createEvents and createEventDescs. IsSameParameters is called by the generated DO method to pick
 * the matching overload at run time.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Reflection;
using System.Text;
using System.IO;
using CyvoLix;

namespace AXWrapperSupport
{
	public partial class WrapperUtil
	{
		/// <summary>
		/// Returns the ChooseAttributes result unchanged when it is not OK, and in that case writes
		/// nothing. Otherwise it writes the wrapper source for tp to sFile and returns OK.
		/// supportFiles becomes the list returned by the generated DistributionFiles, and
		/// selectedPME is only passed on to ChooseAttributes.
		/// </summary>
		public static DialogResult GeneratePerformer(System.Type tp, 
		                                             string sFile,
													 string[] supportFiles,
													 PME selectedPME,
													 Form caller)
		{
			// Holds the description of one event's parameters, and is rebuilt from empty for each
			// event in the event loop.
			string sDS="";
			string sSupport;
			
			// The custom properties whose values are read and written through the generated switch
			// statements start at this index.
			int nTotalPropIndex;//last property index +1;
			//property list for custom OC
			int nTotalNotOCPropIndex;//last property index 
			// oProps is indexed in the same numbering as the generated property IDs, so oProps[i]
			// supplies the name and type of slot i.
			PropertyInfo[] oProps=null;
			//all other user accesible properties of OC's
			PropertyInfo[]oNotOCProps=null;
			// Fields are numbered after the property slots, so field i gets ID i+iNotOCPropCount.
			// For example, 10 property slots and 2 fields give field IDs 10 and 11.
			int iNotOCPropCount=0;
			FieldInfo[] oFields=null;
			int iFieldCount =0;
			EventInfo[] oEvents=null;
			EventInfo[] oEvents2=null;
			int iEventCount=0;
			int nMethodCount=0;
			int i,j,k,n;
			MethodInfo[] oMethods=null;
			MethodInfo[] oMethods2=null;
			// True for Control itself and for any subclass. It turns on the design-cover support,
			// the standard mouse and key design events, and the fixed slots 1 to 6 for location,
			// size, Visible and Enabled.
			bool bIsControl=tp.Equals(typeof(System.Windows.Forms.Control))||tp.IsSubclassOf(typeof(System.Windows.Forms.Control));
			// Every array and count used below comes from these out parameters, so the rest of the
			// method only reads the selection it returns.
			DialogResult ret=ChooseAttributes(
			                   caller,
								tp,bIsControl,
								out nTotalPropIndex,
								out nTotalNotOCPropIndex,
								out oProps,
								out iNotOCPropCount,
								out oNotOCProps,
								out oFields,
								out iFieldCount,
								out oEvents,
								out oEvents2,
								out iEventCount,
								out nMethodCount,
								out oMethods,
								out oMethods2,
								selectedPME);
			// Returning here, before the StreamWriter is opened, leaves any existing file at sFile
			// untouched.
			if(ret!=DialogResult.OK)
				return ret;
			//Event help texts
			string sNames="";
			//List of event parameter definitions
			string sDefs="";
			//Creating event objects and assign handlers
			string sEvents="";
			
			// Builds the class and namespace names from the full type name with the dots removed.
			// For example, System.Windows.Forms.Button gives the class EPSystemWindowsFormsButton
			// in the namespace EPNSSystemWindowsFormsButton.
			string strtp=tp.ToString().Replace(".","");
			string strAXClass="EP"+strtp;
			string strNameSpace="EPNS"+strtp;
			
			// The false argument replaces any existing file rather than appending to it, and the
			// text is written in ASCII.
			System.IO.StreamWriter sw=
				new System.IO.StreamWriter(sFile,false,System.Text.Encoding.ASCII);
			
			sw.WriteLine("using System;");
			sw.WriteLine("using System.Collections;");
			sw.WriteLine("using System.Collections.Specialized;");
			sw.WriteLine("using System.Runtime.Serialization;");
			sw.WriteLine("using System.Text;");
			sw.WriteLine("using System.Reflection;");
			sw.WriteLine("using System.Windows.Forms;");
			sw.WriteLine("using CyvoLix;");
			sw.WriteLine("using AXWrapperSupport;");
			// The generated code below refers to these namespaces, such as ListDictionary from
			// System.Collections.Specialized and the clsProperty types from the imported support
			// namespaces.
			sw.WriteLine("namespace "+strNameSpace);
			sw.WriteLine("{");
			sw.WriteLine("	/// <summary>");
			sw.WriteLine("	/// Limnor .NET Wrapper Version 1.0");
			sw.WriteLine("	///   .NET type:"+tp.ToString());
			sw.WriteLine("	/// </summary>");
			sw.WriteLine("	[Serializable]");
			// A sealed type cannot be a base class. A sealed control is therefore hosted inside a
			// UserControl, and a sealed non-control only gets the interfaces. An unsealed type is
			// inherited directly, so its members are reached through this.
			if(tp.IsSealed)
			{
				if(tp.Equals(typeof(System.Windows.Forms.Control))
					||tp.IsSubclassOf(typeof(System.Windows.Forms.Control)))
					sw.WriteLine("	public class "+strAXClass+":System.Windows.Forms.UserControl,IPerformer,ISerializable,IEPDesign");
				else
					sw.WriteLine("	public class "+strAXClass+":IPerformer,ISerializable");
			}
			else
			{
				if(tp.Equals(typeof(System.Windows.Forms.Control))
					||tp.IsSubclassOf(typeof(System.Windows.Forms.Control)))
					sw.WriteLine("	public class "+strAXClass+":"+tp.ToString()+",IPerformer,ISerializable,IEPDesign");
				else
					sw.WriteLine("	public class "+strAXClass+":"+tp.ToString()+",IPerformer,ISerializable");
			}
			sw.WriteLine("	{");
			sw.WriteLine("		#region "+strtp);
			sw.WriteLine("		//for accessing event parameters");
			// ld is the dictionary where event parameters and method return values are saved.
			// setDefault and OnDeserialize later replace it with the dictionary held by the
			// EventData property.
			sw.WriteLine("		System.Collections.Specialized.ListDictionary ld =new System.Collections.Specialized.ListDictionary();");
			if(tp.IsSealed)
			{
				sw.WriteLine("		//thsi object to be wrapped");
				// The wrapped instance is created by a field initializer that calls the
				// parameterless constructor. The generated code compiles only if tp has an
				// accessible one.
				sw.WriteLine("		private "+tp.ToString()+" ax = new "+tp.ToString()+"();");
			}
			if(tp.Equals(typeof(System.Windows.Forms.Control))
					||tp.IsSubclassOf(typeof(System.Windows.Forms.Control)))
			{
				// bLinked makes OnModeChange subscribe to the form's VisibleChanged event only
				// once, however many times the mode changes.
				sw.WriteLine("		bool bLinked = false;");
				// This handler is attached to the containing form's VisibleChanged event and
				// forwards it to OnVisibleChanged. That way the design cover follows the
				// visibility of the form, not only of this control.
				sw.WriteLine("		protected void onVisibleChanged(object sender,EventArgs e)");
				sw.WriteLine("		{");
				sw.WriteLine("			OnVisibleChanged(e);");
				sw.WriteLine("		}");
				sw.WriteLine("		protected override void OnVisibleChanged(EventArgs e)");
				sw.WriteLine("		{");
				sw.WriteLine("			base.OnVisibleChanged(e);");
				sw.WriteLine("			if( designer != null )");
				sw.WriteLine("			{");
				sw.WriteLine("				if( !designer.IsDisposed )");
				sw.WriteLine("				{");
				// The cover form takes the visibility of the form found by FindForm.
				sw.WriteLine("					designer.Visible = this.FindForm().Visible;");
				sw.WriteLine("				}");
				sw.WriteLine("			}");
				sw.WriteLine("		}");
				// Only the UserControl host of a sealed control owns a components container and a
				// child ax that must be resized. An unsealed control is itself the wrapped type
				// and needs neither.
				if(tp.IsSealed)
				{
					sw.WriteLine("		private System.ComponentModel.Container components = null;");
					sw.WriteLine("		protected override void Dispose( bool disposing )");
					sw.WriteLine("		{");
					sw.WriteLine("			if( disposing )");
					sw.WriteLine("			{");
					sw.WriteLine("				if( components != null )");
					sw.WriteLine("					components.Dispose();");
					sw.WriteLine("			}");
					sw.WriteLine("			base.Dispose( disposing );");
					sw.WriteLine("		}");
				
					sw.WriteLine("		protected override void OnResize(EventArgs e)");
					sw.WriteLine("		{");
					sw.WriteLine("			base.OnResize (e);");
					// Keeps the inner control filling the host's client area whenever the host is
					// resized.
					sw.WriteLine("			ax.Size = this.ClientSize;");
					sw.WriteLine("		}");
				}
			}
			sw.WriteLine("		#endregion");
			#region Designer support code
			// InitializeComponent is emitted only for sealed controls. It adds ax as a child at
			// (0,0) with size 100x100 before the host lays itself out.
			if(tp.IsSealed)
			{
				if(tp.Equals(typeof(System.Windows.Forms.Control))
					||tp.IsSubclassOf(typeof(System.Windows.Forms.Control)))
				{
					sw.WriteLine("		#region Component Designer");
					sw.WriteLine("		/// <summary>");
					sw.WriteLine("		/// Required method for Designer support");
					sw.WriteLine("		/// </summary>");
					sw.WriteLine("		private void InitializeComponent()");
					sw.WriteLine("		{");
					sw.WriteLine("			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof("+strAXClass+"));");
					// ActiveX hosts derive from AxHost and implement ISupportInitialize. BeginInit
					// and EndInit bracket the property setup, and the cast result is checked for
					// null before each call.
					if(tp.IsSubclassOf(typeof(System.Windows.Forms.AxHost)))
					{
						sw.WriteLine("			System.ComponentModel.ISupportInitialize isi = null;");
						sw.WriteLine("			isi = this.ax as System.ComponentModel.ISupportInitialize;");
						sw.WriteLine("			if( isi != null )");
						sw.WriteLine("				isi.BeginInit();");
					}
					sw.WriteLine("			this.SuspendLayout();");
					sw.WriteLine("			//");
					sw.WriteLine("			// ax");
					sw.WriteLine("			// ");
					sw.WriteLine("			this.ax.Enabled = true;");
					sw.WriteLine("			this.ax.Location = new System.Drawing.Point(0, 0);");
					sw.WriteLine("			this.ax.Name = \"ax1\";");
					sw.WriteLine("			this.ax.Size = new System.Drawing.Size(100, 100);");
					sw.WriteLine("			// ");
					sw.WriteLine("			// this");
					sw.WriteLine("			// ");
					sw.WriteLine("			this.Controls.Add(this.ax);");
					sw.WriteLine("			this.Name = \"Ocx1\";");
					if(tp.IsSubclassOf(typeof(System.Windows.Forms.AxHost)))
					{
						sw.WriteLine("			if( isi != null )");
						sw.WriteLine("				isi.EndInit();");
					}
					sw.WriteLine("			this.ResumeLayout(false);");
					sw.WriteLine("		}");
					sw.WriteLine("		#endregion");
				}
			}
			#endregion
			#region Init, static Init, properties, methods, events
			sw.WriteLine("		#region Initilializer");
			// The instance constructor only calls Init. The deserialization constructor calls Init
			// too, so both ways of creating an object build the same tables.
			sw.WriteLine("		public "+strAXClass+"()");
			sw.WriteLine("		{");
			sw.WriteLine("			Init();");
			sw.WriteLine("		}");
			// The static constructor fills the tables shared by all instances: the icon, the
			// property names and descriptions, and the event names and method definitions.
			sw.WriteLine("		static "+strAXClass+"()");
			sw.WriteLine("		{");
			sw.WriteLine("		//Performer icon. You may change this line of code to use your own icon");
			sw.WriteLine("			DefImg = AXWrapperSupport.WrapperUtil.GetDefaultImage();");
			sw.WriteLine("			initPropertyNames();");
			sw.WriteLine("			initMethodEventNames();");
			sw.WriteLine("			//InitUIRes();");
			sw.WriteLine("		}");
		
			sw.WriteLine("		private void Init()");
			sw.WriteLine("		{");
			// InitializeComponent runs first, so that for sealed controls ax is already placed in
			// the host before the property descriptors are built and the events are hooked.
			if(tp.IsSealed)
			{
				if(tp.Equals(typeof(System.Windows.Forms.Control))
					||tp.IsSubclassOf(typeof(System.Windows.Forms.Control)))
				{
					sw.WriteLine("			InitializeComponent();");
				}
			}
			sw.WriteLine("			initPropertyTypes();");
			// createEvents must come after the host is set up because it subscribes the relay
			// handlers to ax or this.
			sw.WriteLine("			createEvents();");
			sw.WriteLine("		}");

			sw.WriteLine("		#endregion");

			#region 	#region Iepid Members
			sw.WriteLine("		#region Iepid Members");
			// VERSION is returned by the Version property. The deserializing constructor reads a
			// VERSION value back from the serializer.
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
			// The category text is looked up through the application's UI text object using the
			// Others performer category.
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
			sw.WriteLine("		public string InstanceName");
			sw.WriteLine("		{");
			sw.WriteLine("			get");
			sw.WriteLine("			{");
			// The instance name is stored in property slot 0, and a null value is reported as an
			// empty string.
			sw.WriteLine("				object v = propDescs[ID_Name].objProperty.getCoreValue();");
			sw.WriteLine("				if( v == null )");
			sw.WriteLine("					return \"\";");
			sw.WriteLine("				return v.ToString();");
			sw.WriteLine("			}");
			// Setting the name also marks the object as changed, but the Changed setter only
			// records this outside run mode.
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
			#endregion

			#region IProperties
			sw.WriteLine("		#region IProperties Members");
			// Property IDs are laid out as follows: 0 is Name; for controls, 1 to 4 are location
			// and size, 5 is Visible and 6 is Enabled; ID_EventData comes from
			// nTotalNotOCPropIndex; fields are numbered after iNotOCPropCount.
			sw.WriteLine("		const int ID_Name      = 0;");
			if(bIsControl)
			{
				sw.WriteLine("		const int ID_Visible   = 5;");
				sw.WriteLine("		const int ID_Enabled   = 6;");
			}
			// For example, if nTotalNotOCPropIndex is 7, then slot 7 holds EventData and the
			// custom property names start at slot 8.
			sw.WriteLine("		const int ID_EventData = "+nTotalNotOCPropIndex.ToString()+";");
			sw.WriteLine("		//bool bLoaded = false;");
			sw.WriteLine("		bool bDirty = false; //for IProperties.Changed");
			// The table size is the number of property slots plus the number of fields. For
			// example, 12 slots and 3 fields give PropertyCount 15, with indexes 0 to 14.
			sw.WriteLine("		const short PropertyCount = "+(iNotOCPropCount+iFieldCount).ToString()+";");
			// The name and description arrays are static and shared by every instance, while
			// propDescs is a separate array for each instance.
			sw.WriteLine("		static string[] PROPNames = new string[PropertyCount];");
			sw.WriteLine("		static string[] PROPDescs = new string[PropertyCount];");
			sw.WriteLine("		clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];");
			sw.WriteLine("		private static void initPropertyNames()");
			sw.WriteLine("		{");
			sw.WriteLine("			PROPNames[ID_Name]=\"Name\";");
			sw.WriteLine("			PROPDescs[ID_Name]=\"Performer name.\";");
			sw.WriteLine("			PROPNames[ID_EventData]=\"EventData\";");
			sw.WriteLine("			PROPDescs[ID_EventData]=\"Data in this property contains parameters used when events are occurring and return values from method executions. For event parameters reading from and writing to data of this property are only meaningful when events are occurring for the related data. For method return values the data should be read immediately after action execution. Further action executions will overwrite the existing data with the same name.\";");
			if(bIsControl)
			{
				// Slots 1 to nTotalNotOCPropIndex-1 are named only for controls. Each description
				// is the member name followed by its type, for example "Left, System.Int32".
				for(i=1;i<nTotalNotOCPropIndex;i++)
				{
					sw.WriteLine("			PROPNames["+i.ToString()+"]=\""+oProps[i].Name+"\";");
					sw.WriteLine("			PROPDescs["+i.ToString()+"]=\""+oProps[i].Name+", "+oProps[i].PropertyType.ToString()+"\";");
				}
			}
			// This loop starts after the EventData slot, so the EventData name and description
			// written just above are not overwritten.
			for(j=nTotalNotOCPropIndex+1;j<iNotOCPropCount;j++)
			{
				//for custom OC
				sw.WriteLine("			PROPNames["+j.ToString()+"]=\""+oProps[j].Name+"\";");
				sw.WriteLine("			PROPDescs["+j.ToString()+"]=\""+oProps[j].Name+", "+oProps[j].PropertyType.ToString()+"\";");
			}
			// Field names go after the property slots, at i+iNotOCPropCount.
			for(i=0;i<iFieldCount;i++)
			{
				sw.WriteLine("			PROPNames["+(i+iNotOCPropCount).ToString()+"]=\""+oFields[i].Name+"\";");
				sw.WriteLine("			PROPDescs["+(i+iNotOCPropCount).ToString()+"]=\""+oFields[i].Name+", "+oFields[i].FieldType.ToString()+"\";");
			}
			sw.WriteLine("		}");
			
			// Creates one descriptor object for each slot. The descriptor class comes from
			// GetPropTypeString for the member's type, and members with no setter are marked
			// read-only.
			sw.WriteLine("		private void initPropertyTypes()");
			sw.WriteLine("		{");
			// Slot 0 holds the name. It is read-only at run time and has nAttributes set to 1.
			sw.WriteLine("			propDescs[0] = new clsPropertyDesc(0,false,\"\"); //Name");
			sw.WriteLine("			propDescs[0].bRuntimeReadOnly = true;");
			sw.WriteLine("			propDescs[0].nAttributes = 1;");
			// EventData is a read-only dictionary descriptor. Its core value later becomes ld,
			// where event parameters and method returns are stored.
			sw.WriteLine("			propDescs[ID_EventData] = new PropDictionaryDesc(ID_EventData,false,null);");
			sw.WriteLine("			propDescs[ID_EventData].bReadOnly = true;");
			if(bIsControl)
			{
				for(i=1;i<nTotalNotOCPropIndex;i++)
				{
					// Control slots pass 10 as the third constructor argument, where custom
					// properties and fields pass null.
					sw.WriteLine("			propDescs["+i.ToString()+"] = new "+GetPropTypeString(oProps[i].PropertyType)+"("+i.ToString()+",false,10);");
					if(false==oProps[i].CanWrite)
					{
						sw.WriteLine("			propDescs["+i.ToString()+"].bReadOnly = true;");
					}
				}
			}
			for(j=nTotalNotOCPropIndex+1;j<iNotOCPropCount;j++)
			{
				//for custom OC
				sw.WriteLine("			propDescs["+j.ToString()+"] = new "+GetPropTypeString(oProps[j].PropertyType)+"("+j.ToString()+",false,null);");
				if(false==oProps[j].CanWrite)
				{
					sw.WriteLine("			propDescs["+j.ToString()+"].bReadOnly = true;");
				}
			}
			if(bIsControl)
			{
				// Visible and Enabled start as true. This relies on slots 5 and 6 existing, and
				// they are only written for controls.
				sw.WriteLine("			propDescs[ID_Visible].objProperty.setProperty(true);");
				sw.WriteLine("			propDescs[ID_Enabled].objProperty.setProperty(true);");
			}
			for(i=0;i<iFieldCount;i++)
			{
				sw.WriteLine("			propDescs["+(i+iNotOCPropCount).ToString()+"] = new "+GetPropTypeString(oFields[i].FieldType)+"("+(i+iNotOCPropCount).ToString()+",false,null);");
			}
			// The owner is assigned after every descriptor has been created.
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
			// Before returning a descriptor, the indexer copies the live value into it, reading
			// location and size for controls and ax.Member or this.Member for custom members. This
			// makes getProperty see current values.
			sw.WriteLine("		public clsPropertyDesc this[int index]");
			sw.WriteLine("		{");
			sw.WriteLine("			get");
			sw.WriteLine("			{");
			sw.WriteLine("				clsPropertyDesc p = null;");
			sw.WriteLine("				if( index>=0 && index < propDescs.Length )");
			sw.WriteLine("				{");
			sw.WriteLine("					p = propDescs[index];");
			// The switch is opened only when at least one case will be written. It is closed below
			// under the same condition, so the braces always balance.
			if(bIsControl ||
				iNotOCPropCount>nTotalPropIndex || iFieldCount>0)
			{
				sw.WriteLine("					switch(index)");
				sw.WriteLine("					{");
			}
			if(bIsControl)
			{
				sw.WriteLine("					case 1:");
				sw.WriteLine("						p.objProperty.setProperty(this.Location.X);");
				sw.WriteLine("						break;");
				sw.WriteLine("					case 2:");
				sw.WriteLine("						p.objProperty.setProperty(this.Location.Y);");
				sw.WriteLine("						break;");
				sw.WriteLine("					case 3:");
				sw.WriteLine("						p.objProperty.setProperty(this.Size.Width);");
				sw.WriteLine("						break;");
				sw.WriteLine("					case 4:");
				sw.WriteLine("						p.objProperty.setProperty(this.Size.Height);");
				sw.WriteLine("						break;");
				sw.WriteLine("					case 5:");
				// In design mode, reading Visible or Enabled forces the control back to true
				// instead of copying the value, so it stays visible and usable while it is being
				// edited.
				sw.WriteLine("						if( clsAppGlobals.RunMode )");
				sw.WriteLine("							p.objProperty.setProperty(this.Visible);");
				sw.WriteLine("						else");
				sw.WriteLine("							this.Visible = true;");
				sw.WriteLine("						break;");
				sw.WriteLine("					case 6:");
				sw.WriteLine("						if( clsAppGlobals.RunMode )");
				sw.WriteLine("							p.objProperty.setProperty(this.Enabled);");
				sw.WriteLine("						else");
				sw.WriteLine("							this.Enabled = true;");
				sw.WriteLine("						break;");
			}
			//custom OC
			for(i=nTotalPropIndex;i<iNotOCPropCount;i++)
			{
				sw.WriteLine("					case "+i.ToString()+":");
				// For sealed types values are read from the wrapped instance, and otherwise from
				// the inherited member.
				if(tp.IsSealed)
				{
					sw.WriteLine("							p.objProperty.setProperty(ax."+(oProps[i]).Name+");");
				}
				else
				{
					sw.WriteLine("							p.objProperty.setProperty(this."+(oProps[i]).Name+");");
				}
				sw.WriteLine("						break;");
			}
			for(i=0;i<iFieldCount;i++)
			{
				sw.WriteLine("					case "+(i+iNotOCPropCount).ToString()+":");
				if(tp.IsSealed)
				{
					sw.WriteLine("							p.objProperty.setProperty(ax."+(oFields[i]).Name+");");
				}
				else
				{
					sw.WriteLine("							p.objProperty.setProperty(this."+(oFields[i]).Name+");");
				}
				sw.WriteLine("						break;");
			}
			if(bIsControl ||
				iNotOCPropCount>nTotalPropIndex || iFieldCount>0)
			{
				sw.WriteLine("					}");
			}
			sw.WriteLine("				}");
			sw.WriteLine("			return p;");
			sw.WriteLine("			}");
			sw.WriteLine("		}");
			sw.WriteLine("		public clsPropertyDesc GetDescObject(int index)");
			sw.WriteLine("		{");
			sw.WriteLine("			if( propDescs != null )");
			sw.WriteLine("			{");
			sw.WriteLine("				if( index >= 0 && index < propDescs.Length )");
			sw.WriteLine("					return propDescs[index];");
			sw.WriteLine("			}");
			sw.WriteLine("			return null;");
			sw.WriteLine("		}");
			// OnPropertyChange is the reverse of the indexer. It takes the value stored in the
			// descriptor, converts it and writes it into the live control or wrapped object.
			sw.WriteLine("		public void OnPropertyChange(int index, object rawData, ref bool bReload)");
			sw.WriteLine("		{");
			sw.WriteLine("			if( index >= 0 && index < PropertyCount )");
			sw.WriteLine("			{");
			sw.WriteLine("				try");
			sw.WriteLine("				{");
			sw.WriteLine("					object v = propDescs[index].objProperty.getCoreValue();");
			if(bIsControl ||
				iNotOCPropCount>nTotalPropIndex || iFieldCount>0)
			{
				sw.WriteLine("					switch(index)");
				sw.WriteLine("					{");
			}
			if(bIsControl)
			{
				sw.WriteLine("					case 1:");
				// Values are converted with clsProperty.ToInt. Width and Height also call
				// OnMoveSize so that the design cover follows the new size.
				sw.WriteLine("						this.Left = clsProperty.ToInt(v);");
				sw.WriteLine("						break;");
				sw.WriteLine("					case 2:");
				sw.WriteLine("						this.Top = clsProperty.ToInt(v);");
				sw.WriteLine("						break;");
				sw.WriteLine("					case 3:");
				sw.WriteLine("						this.Width = clsProperty.ToInt(v);");
				sw.WriteLine("						OnMoveSize();");
				sw.WriteLine("						break;");
				sw.WriteLine("					case 4:");
				sw.WriteLine("						this.Height = clsProperty.ToInt(v);");
				sw.WriteLine("						OnMoveSize();");
				sw.WriteLine("						break;");
				sw.WriteLine("					case 5:");
				// Visible and Enabled are applied only at run time, which matches the indexer's
				// design-mode rule.
				sw.WriteLine("						if( clsAppGlobals.RunMode )");
				sw.WriteLine("							this.Visible = clsProperty.ToBool(v);");
				sw.WriteLine("						break;");
				sw.WriteLine("					case 6:");
				sw.WriteLine("						if( clsAppGlobals.RunMode )");
				sw.WriteLine("							this.Enabled = clsProperty.ToBool(v);");
				sw.WriteLine("						break;");
			}
			//custom OC
			for(i=nTotalPropIndex;i<iNotOCPropCount;i++)
			{
				// Properties without a setter get no case here, so a stored value for them is
				// never pushed back.
				if(oProps[i].CanWrite)
				{
					sw.WriteLine("					case "+i.ToString()+":");
					if(tp.IsSealed)
					{
						// Enum members, and members whose value is a plain object
						// (PropStruct.ToObjectValue), need an explicit cast from the converted
						// value. GetPropValueCode is assumed to emit a conversion call that takes v.
						if(oProps[i].PropertyType.IsEnum || GetPropValueCode(oProps[i].PropertyType)=="PropStruct.ToObjectValue")
						{
							sw.WriteLine("						ax."+(oProps[i]).Name+"=("+oProps[i].PropertyType.ToString()+")"+GetPropValueCode(oProps[i].PropertyType)+"(v);");
						}
						else
						{
							// Other types are assigned the converted value without a cast.
							sw.WriteLine("						ax."+(oProps[i]).Name+"="+GetPropValueCode(oProps[i].PropertyType)+"(v);");
						}
					}
					else
					{
						if(oProps[i].PropertyType.IsEnum || GetPropValueCode(oProps[i].PropertyType)=="PropStruct.ToObjectValue")
						{
							sw.WriteLine("						this."+(oProps[i]).Name+"=("+oProps[i].PropertyType.ToString()+")"+GetPropValueCode(oProps[i].PropertyType)+"(v);");
						}
						else
						{
							sw.WriteLine("						this."+(oProps[i]).Name+"="+GetPropValueCode(oProps[i].PropertyType)+"(v);");
						}
					}
					sw.WriteLine("						break;");
				}
			}
			// Every field gets a case, because fields are written with no setter check.
			for(i=0;i<iFieldCount;i++)
			{
				sw.WriteLine("					case "+(i+iNotOCPropCount).ToString()+":");
				if(tp.IsSealed)
				{
					if(oFields[i].FieldType.IsEnum || GetPropValueCode(oFields[i].FieldType)=="PropStruct.ToObjectValue")
					{
						sw.WriteLine("						ax."+(oFields[i]).Name+"=("+oFields[i].FieldType.ToString()+")"+GetPropValueCode(oFields[i].FieldType)+"(v);");
					}
					else
					{
						sw.WriteLine("						ax."+(oFields[i]).Name+"="+GetPropValueCode(oFields[i].FieldType)+"(v);");
					}
				}
				else
				{
					if(oFields[i].FieldType.IsEnum || GetPropValueCode(oFields[i].FieldType)=="PropStruct.ToObjectValue")
					{
						sw.WriteLine("						this."+(oFields[i]).Name+"=("+oFields[i].FieldType.ToString()+")"+GetPropValueCode(oFields[i].FieldType)+"(v);");
					}
					else
					{
						sw.WriteLine("						this."+(oFields[i]).Name+"="+GetPropValueCode(oFields[i].FieldType)+"(v);");
					}
				}
				sw.WriteLine("						break;");
			}
			if(bIsControl ||
				iNotOCPropCount>nTotalPropIndex || iFieldCount>0)
			{
				sw.WriteLine("					}");
			}
			sw.WriteLine("				}");
			// Any conversion or assignment exception is swallowed, so the member keeps its old
			// value and the caller gets no error.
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
			// Dirty tracking happens only in design mode, and setting Changed at run time has no
			// effect.
			sw.WriteLine("				if( !clsAppGlobals.RunMode )");
			sw.WriteLine("					bDirty = value;");
			sw.WriteLine("			}");
			sw.WriteLine("		}");
			// Multi-valued properties are set by key, and others directly. Only a successful set
			// calls OnPropertyChange, which copies the value into the live object.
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
			sw.WriteLine("		public object getProperty(int index, object key)");
			sw.WriteLine("		{");
			// Going through the indexer rather than propDescs makes the returned value current.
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
			#endregion

			#region IPerformer Members - events
			sw.WriteLine("		#region IPerformer Members - events");
			// Custom events get IDs 100 plus their index in createEvents, and EventIDtoIndex
			// reverses this. For example, event index 2 has ID 102.
			sw.WriteLine("		const short eventCount = "+iEventCount.ToString()+";");
			sw.WriteLine("		static string[] EventDescs = new string[eventCount];");
			sw.WriteLine("		static string[] EventNames = new string[eventCount];");
			sw.WriteLine("		public IEvent[] EPevents   = new IEvent[eventCount];");

			if(bIsControl)
			{
				//Design time events
				sw.WriteLine("		//Design time events");
				// These standard events are raised from the design cover form's mouse and key
				// events, which are wired in OnModeChange.
				sw.WriteLine("		clsEPMouseEvent eMouseDown = new clsEPMouseEvent((int)EPSTDEventID.EPSTDEvent_MouseDown);");
				sw.WriteLine("		clsEPMouseEvent eMouseMove = new clsEPMouseEvent((int)EPSTDEventID.EPSTDEvent_MouseMove);");
				sw.WriteLine("		clsEPMouseEvent eMouseUp = new clsEPMouseEvent((int)EPSTDEventID.EPSTDEvent_MouseUp);");
				sw.WriteLine("		clsEPKeyEvent eKeyDown = new clsEPKeyEvent((int)EPSTDEventID.EPSTDEvent_KeyDown);");
				sw.WriteLine("		clsEPKeyEvent eKeyUp = new clsEPKeyEvent((int)EPSTDEventID.EPSTDEvent_KeyUp);");
			}

			if(iEventCount>0)
			{
				// Each selected event's delegate Invoke method gives its signature, and that
				// signature is used to write a relay handler.
				for(k=0;k<iEventCount;k++)
				{
					MethodInfo mif=oEvents[k].EventHandlerType.GetMethod("Invoke");
					if(mif!=null)
					{
						if(tp.IsSealed)
						{
							// The subscription line is buffered in sEvents and emitted inside
							// createEvents, after EPevents has been filled.
							sEvents+="			ax."+oEvents[k].Name+" += new "+oEvents[k].EventHandlerType.ToString()+"(onRelay_"+oEvents[k].Name+");\r\n";
						}
						else
						{
							sEvents+="			this."+oEvents[k].Name+" += new "+oEvents[k].EventHandlerType.ToString()+"(onRelay_"+oEvents[k].Name+");\r\n";
						}

						// The relay handler copies the delegate's parameter list, for example
						// (System.Object sender, System.EventArgs e) for EventHandler.
						sw.Write("		void onRelay_"+oEvents[k].Name+"(");
						ParameterInfo[] pis=mif.GetParameters();
						if(pis!=null)
						{
							for(j=0;j<pis.Length;j++)
							{
								if(j>0)
								{
									sw.Write(", ");
								}
								sw.Write(pis[j].ParameterType.ToString()+" "+pis[j].Name);
							}
						}
						sw.WriteLine(")");
						sw.WriteLine("		{");

						sDS="";
						// Parameter 0, the sender, is left out of the description. An exception
						// from ValueNames skips only that parameter's text.
						for(n=1;n<pis.Length;n++)
						{
							System.Type[] tps=null;
							try
							{
								sDS+=ValueNames(pis[n].Name,pis[n].ParameterType,ref tps);
							}
							catch(Exception)
							{
							}
						}
						// An empty description becomes the "has no parameters" text, and otherwise
						// the gathered parameter text is prefixed with the event name.
						if(sDS.Length==0)
						{
							sDS="Event "+oEvents[k].Name+" has no parameters.";
						}
						else
						{
							sDS="Event "+oEvents[k].Name+" has following parameters:"+sDS;
						}
						// Before the event fires, every parameter after the sender is saved into
						// ld under its name, so that actions running during the event can read it.
						if(pis.Length>1)
						{
							sw.WriteLine("			System.Type[] tps;");
							for(i=1;i<pis.Length;i++)
							{
								sw.WriteLine("			tps = null;");
								sw.WriteLine("			AXWrapperSupport.WrapperUtil.SaveValues(ld,\""+pis[i].Name+"\","+pis[i].Name+",ref tps);");
							}
						}
						// The matching EP event is fired with this as the sender and null
						// arguments. Index k matches because createEvents assigns IDs in the same
						// order.
						sw.WriteLine("			EPevents["+k.ToString()+"].getBaseEvent().FireEvent(this,null);");
						if(pis.Length>1)
						{
							// After firing, each parameter is copied into v and passed, together
							// with ld, to AssignValues.
							sw.WriteLine("			object v;");
							for(i=1;i<pis.Length;i++)
							{
								sw.WriteLine("			tps = null;");
								sw.WriteLine("			v = "+pis[i].Name+";");
								sw.WriteLine("			AXWrapperSupport.WrapperUtil.AssignValues(ld,\""+pis[i].Name+"\",ref v,ref tps);");
							}
						}
						sw.WriteLine("		}");
						// The description goes into the generated source as a verbatim string, its
						// quotes doubled.
						sNames+="			EventDescs["+k.ToString()+"]=@\""+sDS.Replace("\"","\"\"")+"\";\r\n";
					}
					else
					{
						// An event without an Invoke method still gets a name and description, so
						// EventNames and EventDescs stay aligned with k.
						sNames+="			EventDescs["+k.ToString()+"]=\"Event "+oEvents[k].Name+"not available\";\r\n";
					}
					sNames+="			EventNames["+k.ToString()+"]=\""+oEvents[k].Name+"\";\r\n";
				}
			}
			// The event objects are created before the buffered subscriptions run, so EPevents[k]
			// already exists when a relay handler fires.
			sw.WriteLine("		void createEvents()");
			sw.WriteLine("		{");
			sw.WriteLine("			//create event objects");
			sw.WriteLine("			for(int i=0;i<eventCount;i++)");
			sw.WriteLine("			{");
			sw.WriteLine("				EPevents[i] = new clsEPEvent(i+100);");
			sw.WriteLine("			}");
			sw.WriteLine(sEvents);
			sw.WriteLine("		}");
			// createEventParameters registers ld entries for each event parameter after the sender
			// whose type is neither abstract nor unsupported. It is called from setDefault and
			// OnDeserialize once ld is bound.
			sw.WriteLine("		void createEventParameters()");
			sw.WriteLine("		{");
			if(iEventCount>0)
			{
				sw.WriteLine("			System.Type[] tps = null;");
				sw.WriteLine("			if( tps == null ){}");
				for(k=0;k<iEventCount;k++)
				{
					MethodInfo mif=oEvents[k].EventHandlerType.GetMethod("Invoke");
					if(mif!=null)
					{
						ParameterInfo[] pis=mif.GetParameters();
						if(pis!=null)
						{
							for(i=1;i<pis.Length;i++)
							{
								if(!pis[i].ParameterType.IsAbstract
									&& !IsUnsupportedType(pis[i].ParameterType))
								{
									sw.WriteLine("			tps = null;");
									sDefs="			AXWrapperSupport.WrapperUtil.CreateValueNames(ld,\""+pis[i].Name+"\",typeof("+pis[i].ParameterType.ToString()+"),ref tps);";
									sw.WriteLine(sDefs);
								}
							}
						}
					}
				}
			}
			sw.WriteLine("		}");
			// The buffered EventDescs and EventNames assignments are emitted here, and the static
			// constructor runs them through initMethodEventNames.
			sw.WriteLine("		static void createEventDescs()");
			sw.WriteLine("		{");
			sw.WriteLine(sNames);
			sw.WriteLine("		}");
			sw.WriteLine("		static void initMethodEventNames()");
			sw.WriteLine("		{");
			sw.WriteLine("			createEventDescs();");
			sw.WriteLine("			initMethodNames();");
			sw.WriteLine("		}");
			// For example, ID 103 gives index 3. An ID of 100+eventCount or more gives -1, and an
			// ID below 100 gives a negative index that the callers reject.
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
			// Custom events are looked up first, and controls then fall back to the five standard
			// design events by their standard IDs.
			sw.WriteLine("		public IEvent getEventByID(int eventID)");
			sw.WriteLine("		{");
			sw.WriteLine("			int Index = EventIDtoIndex(eventID);");
			sw.WriteLine("			if( Index >= 0 && Index < EPevents.Length )");
			sw.WriteLine("				return EPevents[Index];");
			if(bIsControl)
			{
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
			}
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
			#endregion

			#region IPerformer Members - methods
			sw.WriteLine("		#region IPerformer Members - Methods");
			sw.WriteLine("		IEPUIDesigner grpOwner = null;");
			// Method IDs are 0 for Set property and 1 for AssignActions, and the selected methods
			// follow from 2. For example, 3 selected methods give MethodCount 5.
			sw.WriteLine("		const int IDM_SetProp    = 0;");
			sw.WriteLine("		const int IDM_AssignActs = 1;");
			sw.WriteLine("		const int MethodCount     = "+(nMethodCount+2).ToString()+";");
			sw.WriteLine("		static clsMethod[] objMethods = new clsMethod[MethodCount];");
			sw.WriteLine("		static void initMethodNames()");
			sw.WriteLine("		{");
			// The property parameter of Set property is limited to this performer's own
			// properties.
			sw.WriteLine("			clsPropPerformerPropDesc obj1 = new clsPropPerformerPropDesc();");
			sw.WriteLine("			obj1.bRestrictToOwner = true;");
			sw.WriteLine("			obj1.nAttributes = 2;");
			sw.WriteLine("			obj1.bAllowInPlaceEdit = false;");
			sw.WriteLine("			objMethods[IDM_SetProp] = new clsMethodSetProp(\"Set property\",\"Change the property of this object\",IDM_SetProp,2);");
			sw.WriteLine("			objMethods[IDM_SetProp].DefineParameter(0,\"Property\",\"The property to change\",obj1);");
			sw.WriteLine("			objMethods[IDM_SetProp].DefineParameter(1,\"Value\",\"The value to set the property to\",new clsPropertyDesc());");
			sw.WriteLine("			clsEventID evi = new clsEventID();");
			sw.WriteLine("			clsPerformer cp = new clsPerformer();");
			sw.WriteLine("			cp.ControlID = 0;");
			sw.WriteLine("			cp.PageID = 0;");
			// The default event value for AssignActions points at event ID 100 on a performer with
			// control and page IDs of 0.
			sw.WriteLine("			evi.EventID = 100;");
			sw.WriteLine("			evi.EventOwner = cp;");
			sw.WriteLine("			clsPropEventDesc evv = new clsPropEventDesc(0,false,evi);");
			sw.WriteLine("			evv.bWritableEvent = false;");
			sw.WriteLine("			objMethods[IDM_AssignActs] = new clsMethod(\"AssignActions\",\"Assign actions to an event.\",IDM_AssignActs,2);");
			sw.WriteLine("			objMethods[IDM_AssignActs].DefineParameter(0,\"Event\",\"The event to assign the actions to.\",evv);");
			sw.WriteLine("			objMethods[IDM_AssignActs].DefineParameter(1,\"Actions\",\"The action(s) to be assigned to the event.\",new clsPropActionsDesc(1,false,null));");
			
			if(nMethodCount>0)
			{
				for(k=0;k<nMethodCount;k++)
				{
					ParameterInfo[] pis=oMethods[k].GetParameters();
					int nPars=0;
					if(pis!=null)
						nPars = pis.Length;
					// Each selected method uses its name as both name and description. Each
					// parameter's description is its type's full name, which is the text
					// IsSameParameters compares at run time.
					sw.WriteLine("			objMethods["+(k+2).ToString()+"]= new clsMethod(\""+oMethods[k].Name+"\",\""+oMethods[k].Name+"\","+(k+2).ToString()+","+nPars.ToString()+");");
					for(i=0;i<nPars;i++)
						sw.WriteLine("			objMethods["+(k+2).ToString()+"].DefineParameter("+i.ToString()+",\""+pis[i].Name+"\",\""+pis[i].ParameterType.ToString()+"\",new "+GetPropTypeString(pis[i].ParameterType)+"());");
				}
			}					
			sw.WriteLine("		}");

			
			// Registers one ld entry, named after the method, for each selected method that
			// returns a value. DO later saves the return value under that name.
			sw.WriteLine("		void createMethodReturns()");
			sw.WriteLine("		{");
			if(nMethodCount>0)
			{
				sw.WriteLine("			System.Type[] tps = null;");
				sw.WriteLine("			if( tps == null ){}");
				for(k=0;k<nMethodCount;k++)
				{
					if(oMethods[k].ReturnType!=typeof(void))
					{
						sw.WriteLine("			tps = null;");
						sDefs="			AXWrapperSupport.WrapperUtil.CreateValueNames(ld,\""+oMethods[k].Name+"\",typeof("+oMethods[k].ReturnType.ToString()+"),ref tps);";
						sw.WriteLine(sDefs);
					}
				}
			}
			sw.WriteLine("		}");
			
			if(tp.IsSealed)
				sw.WriteLine("		public Int16 Version");
			else
			{
				// When the wrapped base type already has a member named Version, the generated
				// property uses new to hide it.
				if(IsMethod(tp,"Version"))
				{
					sw.WriteLine("		public new Int16 Version");
				}
				else
				{
					sw.WriteLine("		public Int16 Version");
				}
			}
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
			// setDefault resets the name, binds ld to the EventData dictionary, registers the
			// parameter and return entries, and applies the current mode, in that order.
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
			// Replays OnPropertyChange for every slot from 1 upward to push the deserialized
			// values into the live object. Any exception stops the replay without error.
			sw.WriteLine("		public void OnDeserialize()");
			sw.WriteLine("		{");
			sw.WriteLine("			try");
			sw.WriteLine("			{");
			sw.WriteLine("				bool b=false;");
			sw.WriteLine("				for(int i=1; i<PropertyCount; i++)");
			sw.WriteLine("				((IProperties)this).OnPropertyChange(i,null,ref b);");
			sw.WriteLine("			}");
			sw.WriteLine("			catch");
			sw.WriteLine("			{");
			sw.WriteLine("			}");
			// ld is rebound to the dictionary that was loaded with the EventData property, before
			// the entries are registered again.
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
			// Run mode shows the control and closes the cover form. Design mode creates a
			// translucent cover form once and wires its mouse and key events to the standard
			// design events.
			sw.WriteLine("		public void OnModeChange(bool bRun)");
			sw.WriteLine("		{");
			sw.WriteLine("			if( bRun )");
			sw.WriteLine("			{");
			if(bIsControl)
			{
				sw.WriteLine("				this.Show();");
				sw.WriteLine("				if( designer != null )");
				sw.WriteLine("				{");
				sw.WriteLine("					designer.Close();");
				sw.WriteLine("					designer = null;");
				sw.WriteLine("				}");
				sw.WriteLine("			}");
				sw.WriteLine("			else");
				sw.WriteLine("			{");
				sw.WriteLine("				if( designer == null )");
				sw.WriteLine("				{");
				sw.WriteLine("					designer = new frmDesign();");
				sw.WriteLine("					designer.SetOwner2(this);");
				sw.WriteLine("					designer.MouseDown += new System.Windows.Forms.MouseEventHandler(eMouseDown.epMouseHandler);");
				sw.WriteLine("					designer.MouseMove += new System.Windows.Forms.MouseEventHandler(eMouseMove.epMouseHandler);");
				sw.WriteLine("					designer.MouseUp += new System.Windows.Forms.MouseEventHandler(eMouseUp.epMouseHandler);");
				sw.WriteLine("					designer.KeyDown += new System.Windows.Forms.KeyEventHandler(eKeyDown.epKeyHandler);");
				sw.WriteLine("					designer.KeyUp += new System.Windows.Forms.KeyEventHandler(eKeyUp.epKeyHandler);");
				// The cover form is a separate form, so it subscribes to Move on every ancestor to
				// follow the control when any container moves.
				sw.WriteLine("					System.Windows.Forms.Control ctrl = this.Parent;");
				sw.WriteLine("					while(ctrl != null )");
				sw.WriteLine("					{");
				sw.WriteLine("						ctrl.Move +=new EventHandler(ctrl_Move);");
				sw.WriteLine("						ctrl = ctrl.Parent;");
				sw.WriteLine("					}");
				sw.WriteLine("				}");
				// The VisibleChanged subscription on the containing form is added only the first
				// time, even if the cover form is created again later.
				sw.WriteLine("				if( !bLinked )");
				sw.WriteLine("				{");
				sw.WriteLine("					bLinked = true;");
				sw.WriteLine("					System.Windows.Forms.Form frm = this.FindForm();");
				sw.WriteLine("					if( frm != null )");
				sw.WriteLine("					{");
				sw.WriteLine("						frm.VisibleChanged +=new EventHandler(onVisibleChanged);");
				sw.WriteLine("					}");
				sw.WriteLine("				}");
				// With an opacity of 0.3 the control stays visible under the cover form while the
				// cover receives the mouse and key input.
				sw.WriteLine("				designer.Opacity = 0.3;");
				sw.WriteLine("				designer.Show();");
				sw.WriteLine("			}");
				sw.WriteLine("			OnMoveSize();");
			}
			else
			{
				sw.WriteLine("			}");
			}
			sw.WriteLine("		}");
			sw.WriteLine("		public void OnClosing()");
			sw.WriteLine("		{");
			// The cover form is closed and released, with any exception from Close ignored.
			if(bIsControl)
			{
				sw.WriteLine("			if( designer != null )");
				sw.WriteLine("			{");
				sw.WriteLine("				try");
				sw.WriteLine("				{");
				sw.WriteLine("					designer.Close();");
				sw.WriteLine("				}");
				sw.WriteLine("				catch");
				sw.WriteLine("				{");
				sw.WriteLine("				}");
				sw.WriteLine("				designer = null;");
				sw.WriteLine("			}");
			}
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
			// objMethods is static, so this call sets the shared method object and its parameter
			// types to the calling instance each time before returning it.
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
			// The generated action parameter setup always returns Retry.
			sw.WriteLine("		public System.Windows.Forms.DialogResult SetActionParameters(clsMethod Method, clsAction objAct)");
			sw.WriteLine("		{");
			sw.WriteLine("			return System.Windows.Forms.DialogResult.Retry;");
			sw.WriteLine("		}");
			sw.WriteLine("		public void OnSetMethodParameter(clsMethod Method)");
			sw.WriteLine("		{");
			sw.WriteLine("		}");
			// DO dispatches on the method ID of the action. Every exception raised while it runs
			// is reported through clsAppGlobals.NotifyException instead of being thrown.
			sw.WriteLine("		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)");
			sw.WriteLine("		{");
			sw.WriteLine("			try");
			sw.WriteLine("			{");
			sw.WriteLine("				switch(objAction.nMethodID)");
			sw.WriteLine("				{");
			sw.WriteLine("					case IDM_SetProp:");
			sw.WriteLine("					{");
			// Parameter 0 names the property to set, giving its ID and an additional key. The
			// value is read from parameter 1 using the same key.
			sw.WriteLine("						clsPropPerformerProp Property = objAction.methodParams[0] as clsPropPerformerProp;");
			sw.WriteLine("						clsPerformerProp objProp = objAction.methodParams[0].getValue() as clsPerformerProp;");
			sw.WriteLine("						if( objProp != null && Property != null)");
			sw.WriteLine("						{");
			sw.WriteLine("							((IProperties)this).setProperty(objProp.PropertyID,objProp.AdditionalID,objAction.methodParams[1].getCoreValue(objProp.AdditionalID));");
			sw.WriteLine("						}");
			sw.WriteLine("					}");
			sw.WriteLine("						break;");
			sw.WriteLine("					case IDM_AssignActs:");
			// Binds the chosen event to a task built by clsAppGlobals.OnLoadEventHandler. Nothing
			// happens if the event, the actions or the handler is missing.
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
			sw.WriteLine("										clsTask task = clsAppGlobals.OnLoadEventHandler(!acts.bIsTask,acts.ActionID);");
			sw.WriteLine("										ev.getBaseEvent().setTask(task);");
			sw.WriteLine("									}");
			sw.WriteLine("								}");
			sw.WriteLine("							}");
			sw.WriteLine("						}");
			sw.WriteLine("						break;");
			sw.WriteLine("					default:");
			if(tp.IsSealed)
			{
				// The default case matches methods by name and parameter types, so the chosen
				// overload is run. Parameters with no value are passed as Missing.Value.
				sw.WriteLine("						System.Type tp = ax.GetType();");
			}
			else
			{
				sw.WriteLine("						System.Type tp = typeof("+tp.ToString()+");");
			}
			// Only public methods are searched, and the first method whose name and parameter
			// types match is invoked, after which the loop stops.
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
			// For example, a method with 3 parameters called with 2 action parameters gets 2
			// converted values and Missing.Value in the third slot.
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
			// A value that is returned is saved into ld under the method's name, the same name
			// that createMethodReturns registered.
			sw.WriteLine("									if( mifs[i].ReturnType != typeof(void) )");
			sw.WriteLine("									{");
			if(tp.IsSealed)
			{
				sw.WriteLine("										object ret = mifs[i].Invoke(ax,vs);");
			}
			else
			{
				sw.WriteLine("										object ret = mifs[i].Invoke(this,vs);");
			}
			sw.WriteLine("										//save ret");
			sw.WriteLine("										System.Type[] tps = null;");
			sw.WriteLine("										AXWrapperSupport.WrapperUtil.SaveValues(ld,mifs[i].Name,ret,ref tps);");
			sw.WriteLine("									}");
			sw.WriteLine("									else");
			sw.WriteLine("									{");
			if(tp.IsSealed)
			{
				sw.WriteLine("										mifs[i].Invoke(ax,vs);");
			}
			else
			{
				sw.WriteLine("										mifs[i].Invoke(this,vs);");
			}
			sw.WriteLine("									}");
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
			#endregion

			if(bIsControl)
			{
				// These members are written only for controls because they manage the design cover
				// form.
				sw.WriteLine("		#region IEPDesign Members");
				sw.WriteLine("		frmDesign designer=null;");
				sw.WriteLine("		/// <summary>");
				sw.WriteLine("		/// Return the cover form");
				sw.WriteLine("		/// </summary>");
				sw.WriteLine("		public Control desiner");
				sw.WriteLine("		{");
				sw.WriteLine("			get");
				sw.WriteLine("			{");
				sw.WriteLine("				return designer;");
				sw.WriteLine("			}");
				sw.WriteLine("		}");
				sw.WriteLine("		/// <summary>");
				sw.WriteLine("		/// called after performer move and resize");
				sw.WriteLine("		/// </summary>");
				// The cover form is placed in screen coordinates. For example, Left 10 and Top 20
				// in a parent whose client area starts at screen point (300,200) put the cover at
				// (310,220).
				sw.WriteLine("		public void OnMoveSize()");
				sw.WriteLine("		{");
				sw.WriteLine("			if( designer != null )");
				sw.WriteLine("			{");
				sw.WriteLine("				if( this.Parent != null )");
				sw.WriteLine("				{");
				sw.WriteLine("					System.Drawing.Point pt = this.Parent.PointToScreen(new System.Drawing.Point(this.Left,this.Top));");
				sw.WriteLine("					designer.SetBounds(pt.X ,pt.Y ,this.Width,this.Height);");
				sw.WriteLine("				}");
				sw.WriteLine("			}");
				if(tp.IsSealed)
				{
					// Sealed hosts also resize the inner control to fill the client area.
					sw.WriteLine("			ax.Size = this.ClientSize;");
				}
				sw.WriteLine("		}");
			
				sw.WriteLine("		/// <summary>");
				sw.WriteLine("		/// called after the container of the performer changes");
				sw.WriteLine("		/// </summary>");
				// After the control is moved to a new container, the new chain of ancestors is
				// subscribed to Move and the cover form is repositioned.
				sw.WriteLine("		public void OnChangeContainer()");
				sw.WriteLine("		{");
				sw.WriteLine("			if( designer != null )");
				sw.WriteLine("			{");
				sw.WriteLine("				System.Windows.Forms.Control ctrl = this.Parent;");
				sw.WriteLine("				while(ctrl != null )");
				sw.WriteLine("				{");
				sw.WriteLine("					ctrl.Move +=new EventHandler(ctrl_Move);");
				sw.WriteLine("					ctrl = ctrl.Parent;");
				sw.WriteLine("				}");
				sw.WriteLine("				OnMoveSize();");
				sw.WriteLine("			}");
				sw.WriteLine("		}");
				sw.WriteLine("		private void ctrl_Move(object sender, EventArgs e)");
				sw.WriteLine("		{");
				sw.WriteLine("			OnMoveSize();");
				sw.WriteLine("		}");
				sw.WriteLine("		public void OnHostVisibleChange(bool bVisible)");
				sw.WriteLine("		{");
				sw.WriteLine("			if( designer != null )");
				sw.WriteLine("			{");
				sw.WriteLine("				if( !designer.IsDisposed )");
				sw.WriteLine("				{");
				sw.WriteLine("					designer.Visible = bVisible;");
				sw.WriteLine("				}");
				sw.WriteLine("			}");
				sw.WriteLine("		}");
			sw.WriteLine("		#endregion");
			}
			sw.WriteLine("		#region ISerializable Members");
			// Saving and loading are handed to clsPerformerSerializer.
			sw.WriteLine("		public void GetObjectData(SerializationInfo info, StreamingContext context)");
			sw.WriteLine("		{");
			sw.WriteLine("			clsPerformerSerializer obj = new clsPerformerSerializer(this);");
			sw.WriteLine("			obj.Save(info,context);");
			sw.WriteLine("		}");
			sw.WriteLine("		protected "+strAXClass+"(SerializationInfo info, StreamingContext context)");
			sw.WriteLine("		{");
			// Init runs before Load, so the property descriptors and events exist for the
			// serializer to fill.
			sw.WriteLine("			Init();");
			sw.WriteLine("			clsPerformerSerializer obj = new clsPerformerSerializer(this);");
			sw.WriteLine("			obj.Load(info,context);");
			sw.WriteLine("			if( obj.VERSION == 1 )");
			sw.WriteLine("			{");
			sw.WriteLine("			}");
			sw.WriteLine("		}");
			sw.WriteLine("		#endregion");
			sw.WriteLine("		public string DistributionFiles()");
			sw.WriteLine("		{");
			sSupport="";
			// Support file paths are joined with ',', as every performer lists them. For example,
			// a.dll and b.dll give "a.dll,b.dll". A null array gives an empty string.
			if(supportFiles!=null)
			{
				for(i=0;i<supportFiles.Length;i++)
				{
					if(i==0)
					{
						sSupport = supportFiles[i];
					}
					else
					{
						sSupport += ",";
						sSupport += supportFiles[i];
					}
				}
			}
			// The paths are written as a verbatim string, so backslashes in them need no escaping.
			sw.WriteLine("			return @\""+sSupport+"\";");
			sw.WriteLine("		}");
			sw.WriteLine("	}");
			sw.WriteLine("}");
			// Closing the writer flushes the generated text to sFile.
			sw.Close();
			return DialogResult.OK;
			#endregion
		}
		/// <summary>
		/// True when mif takes the parameters m was defined with (each described by its type name).
		/// </summary>
		public static bool IsSameParameters(MethodInfo mif, clsMethod m)
		{
			// Compares the parameter count first, then each parameter type's full name with the
			// stored description. For example, (System.Int32 a, System.String b) matches
			// descriptions "System.Int32" and "System.String".
			ParameterInfo[] pis = mif.GetParameters();
			if(pis.Length != m.ParamCount)
				return false;
			for(int i=0;i<pis.Length;i++)
			{
				if(pis[i].ParameterType.ToString() != m.GetParameterDesc(i))
					return false;
			}
			return true;
		}
	}//public class WrapperUtil
}//AXWrapperSupport
