/*
 * Holds a logic expression, fills its variables from this object's own property slots or from a
 * named run-data store, evaluates it, and stores the boolean in a read-only Result property. The
 * static constructor builds the method descriptors, property names and UI text tables once for the
 * type. Each instance builds its own property descriptor array in Init. That array starts with
 * four fixed slots (name, formula, variable store, result). ParameterCount rebuilds it with one
 * extra slot per variable whenever its length no longer matches the current formula. Actions reach
 * the object through DO, and reading Result through the indexer re-evaluates first.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

using CyvoLix;

namespace EPLogic
{
	/// <summary>
	/// Together with ISerializable, this makes the formatter call GetObjectData and the protected
	/// constructor instead of serializing fields one by one.
	/// </summary>
	[Serializable]
	public class EPLogicExp:IPerformer,Iepid,IProperties,ISerializable,IUIResource
	{
		#region private members

		private const short VERSION = 1;

		private int nParentID = 0;
		private Image instImg = null;
		private int nID = 0;
		IEPUIDesigner grpOwner = null;
		private bool bDirty = false;
		/// <summary>
		/// Starts with exactly the four fixed slots, but ParameterCount swaps in a longer array
		/// when the formula has variables, so code must not assume the length stays ID_Result+1.
		/// </summary>
		private clsPropertyDesc[] propDescs = new clsPropertyDesc[ID_Result+1];

		// IDs for Methods and Events
		private const int IDM_SetFormula= 0;
		/// <summary>
		/// Method IDs are consecutive from zero, so each one also serves as the index into
		/// objMethods and into the method UI text tables.
		/// </summary>
		private const int IDM_SetRunData= IDM_SetFormula+1;
		private const int IDM_Evaluate = IDM_SetRunData+1;
		private const int IDM_SetProp = IDM_Evaluate+1;
		
		// Number of methods in this Type
		private const int MethodCount = IDM_SetProp+1;

		// IDs for Properties
		public const int ID_Name = 0; // type string
		public const int ID_Formula = 1; // type LogicExp
		public const int ID_RunData = 2; // type int (1~4)
		public const int ID_Result = 3; // type bool

		/// <summary>
		/// First index of the per-variable slots: variable i of the formula lives at
		/// propDescs[i+4].
		/// </summary>
		public const int ID_StaticCount = 4;

		// Category for property set, method and event
		const ushort CatID = 33;
		// static type name
		static string TYPENAME;
		// static type description
		static string sDesc;
		static Image DefImg;
		/// <summary>
		/// Never changes from zero, so this type exposes no events.
		/// </summary>
		static short eventCount = 0;
		/// <summary>
		/// Shared by every instance; getMethod rebinds each descriptor's owner to whichever
		/// instance asks for it.
		/// </summary>
		static clsMethod[] objMethods = new clsMethod[MethodCount];
		// Static UI Message Handlers
		static string[] PROPNames = new string[ID_Result+1];
		static string[] PROPDescs = new string[ID_Result+1];
		/// <summary>
		/// Built once in InitUIRes and shared by all instances.
		/// </summary>
		static clsUIMessages objUIType;
		static clsUIMessages objUIProperty;
		static clsUIMessages objUIPropertyDesc;
		static clsUIMessages objUIMethod;
		static clsUIMessages objUIMethodDesc;
		#endregion

		#region Core methods

		/// <summary>
		/// Copies current variable values into the formula, evaluates it, and writes the outcome to
		/// the Result slot; with no formula or no OR terms the result is false.
		/// </summary>
		bool evaluate()
		{
			bool r = false;
			PropLogicExp pe = propDescs[ID_Formula].objProperty as PropLogicExp;
			if(pe != null)
			{
				LogicExp exp = pe.getValue() as LogicExp;
				if(exp != null && exp.ExpORs != null)
				{
					// get variables values
					if(exp.Variables != null)
					{
						// Each variable first reads its own slot; a null there falls back to the
						// run-data store under the variable's name. For example, variable "B" at
						// position 1 reads propDescs[5], and if that is null it reads run data
						// "B".
						for(int i=0;i<exp.Variables.Length;i++)
						{
							// A failure on one variable is swallowed, so that variable keeps
							// whatever value it held before and evaluation still proceeds.
							try
							{
								object vv = null;
								if(i+ID_StaticCount < propDescs.Length)
								{
									vv = propDescs[i+ID_StaticCount].objProperty.getCoreValue();
								}
								if(vv == null)
								{
									vv = propDescs[ID_RunData].objProperty.getCoreValue(exp.Variables[i].Name);
								}
								else if(vv == System.DBNull.Value)
								{
									// DBNull in a variable slot is passed to the expression as a
									// plain null rather than triggering the run-data fallback.
									vv = null;
								}
								exp.Variables[i].Value = vv;
							}
							catch
							{
							}
						}
					}
					r = exp.Evaluate();
				}
			}
			// Result is written on every call, so reading it always reflects the latest
			// evaluation.
			propDescs[ID_Result].objProperty.setProperty(r);
			return r;
		}

		/// <summary>
		/// Returns the formula's variable count and, as a side effect, resizes propDescs to four
		/// plus that count. On a mismatch it keeps only the four fixed slots and recreates every
		/// variable slot empty, so values set earlier in variable slots are lost. With 3 variables
		/// and length 4, the new array has length 7.
		/// </summary>
		public int ParameterCount
		{
			get
			{
				try
				{
					LogicExp exp = propDescs[ID_Formula].objProperty.getCoreValue() as LogicExp;
					if(exp == null)
						return 0;
					if(exp.Variables == null)
						return 0;
					if(propDescs.Length != ID_StaticCount+exp.Variables.Length)
					{
						clsPropertyDesc[] nd = new clsPropertyDesc[exp.Variables.Length+ID_StaticCount];
						int i;
						for(i=0;i<ID_StaticCount;i++)
						{
							nd[i] = propDescs[i];
						}
						propDescs = nd;
						for(i=0;i<exp.Variables.Length;i++)
						{
							// Each new variable slot is a run-data property whose data name is set
							// to the variable's name.
							clsPropRunData1Desc pd = new clsPropRunData1Desc(i+ID_StaticCount,false,null);
							clsPropRunData1 prop = pd.objProperty as clsPropRunData1;
							clsRunData rda = prop.getValue() as clsRunData;
							rda.sDataName = exp.Variables[i].Name;
							propDescs[i+ID_StaticCount] = pd;
						}
					}
					return exp.Variables.Length;
				}
				catch(Exception e)
				{
					// Errors are reported, and the count falls back to 0.
					clsAppGlobals.NotifyException(this,e);
				}
				return 0;
			}
		}

		#endregion

		#region methods & events definitions
		/// <summary>
		/// Fills the four shared method descriptors. It must run before InitUIRes, which reads
		/// their names and descriptions as default texts.
		/// </summary>
		static void initMethodEventNames()
		{
			// Methods
			objMethods[IDM_SetFormula] = new clsMethod("SetFormula","Set the logic expression used by this object.",IDM_SetFormula,1);
			objMethods[IDM_SetFormula].setParamDesc(0,"Formula","The new logic expression used by this object.");
			objMethods[IDM_SetFormula].setParameterType(0,new PropLogicExpDesc(0,false,""));

			objMethods[IDM_SetRunData] = new clsMethod("SetVariable","Set variable value.",IDM_SetRunData,2);
			objMethods[IDM_SetRunData].setParamDesc(0,"VariableName","Name of the variable");
			objMethods[IDM_SetRunData].setParameterType(0,new PropVariableNameDesc(0,false,""));
			objMethods[IDM_SetRunData].setParamDesc(1,"Value","The value to be assigned to the variable");
			objMethods[IDM_SetRunData].setParameterType(1,new clsPropertyDesc(1,false,""));

			objMethods[IDM_Evaluate] = new clsMethod("Evaluate","Evaluate the expression and set the result to a runtime data or a property.",IDM_Evaluate,1);
			objMethods[IDM_Evaluate].setParamDesc(0,"DataName","Data Name to receive calculation result");
			objMethods[IDM_Evaluate].setParameterType(0,new clsPropertyDesc(0,false,"Data1"));

			// The property parameter is limited to this object's own properties and chosen from a
			// form, not edited in place.
			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property","Change the property of this object",IDM_SetProp,2);
			objMethods[IDM_SetProp].setParamDesc(0,"Property","The property to change");
			clsPropPerformerPropDesc pd = new clsPropPerformerPropDesc();
			pd.bRestrictToOwner = true;
			pd.nAttributes = (int)ATT.REQUIREFORM; // can choose from form
			pd.bAllowInPlaceEdit = false; // for performer properties, disallow inplace editing
			objMethods[IDM_SetProp].setParameterType(0,pd);
			objMethods[IDM_SetProp].setParamDesc(1,"Value","The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1,new clsPropertyDesc());
														 
		}

		//Call this function to convert EventID to event index
		public static int EventIDtoIndex(int ID)
		{
			// Always -1, since no events exist.
			int nIndex=-1;
			return nIndex;
		}

		
		//Event Handling
		private void initEvents()
		{
		}

		public void SetEventObject(int index,IEvent ev)
		{
		}
	
		#endregion
		#region IPerformer Members

		public short Version
		{
			get
			{
				return VERSION;
			}
		}

		IEPUIDesigner IPerformer.GroupOwner
		{
			get
			{
				return grpOwner;
			}
			set
			{
				grpOwner = value;
			}	
		}

		public int ParentID
		{
			get
			{
				return nParentID;
			}
			set
			{
				nParentID = value;
			}
		}

		public void OnLanguageChange()
		{
		}

		/// <summary>
		/// Reads the name back through InstanceName and writes it again, so a null name is stored
		/// as an empty string.
		/// </summary>
		public void setDefault()
		{
			string sName = ((Iepid)this).InstanceName;
			propDescs[ID_Name].objProperty.setProperty(sName);
		}
		/// <summary>
		/// Replays change notifications for Formula, RunData and Result after loading; the Formula
		/// one runs ParameterCount and rebuilds the variable slots. Any failure is swallowed.
		/// </summary>
		public void OnDeserialize()
		{
			try
			{
				bool bReload = false;
				for(int i=ID_Formula;i<ID_StaticCount;i++)
				{
					((IProperties)this).OnPropertyChange(i,null,ref bReload);
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Casts the RunData slot to clsPropRunData, so a slot of another type makes this throw.
		/// </summary>
		public void setRunData(string dataName,object data)
		{
			((clsPropRunData)propDescs[ID_RunData].objProperty).SetRunData(dataName,data);
		}
		public object getRunData(string dataName)
		{
			return ((clsPropRunData)propDescs[ID_RunData].objProperty).GetRunData(dataName);
		}

		public void OnModeChange(bool bRun)
		{
		}

		public void OnClosing()
		{
		}

		public void OnRebindData()
		{
		}


		#endregion
		#region IGroupCompo Members

		/// <summary>
		/// This public property always returns null and ignores writes; callers going through
		/// IPerformer get the explicit implementation, which stores grpOwner.
		/// </summary>
		public IEPUIDesigner GroupOwner
		{
			get
			{
				return null;
			}
			set
			{

			}
		}

		#endregion
		#region IMethodDesc Members

		public int getMethodCount()
		{
			return MethodCount;
		}

		/// <summary>
		/// Returns null for an out-of-range index. Otherwise it binds the shared descriptor and its
		/// parameter types to this instance and refreshes the localized name and description.
		/// Because the descriptor is shared, its state reflects the most recent caller.
		/// </summary>
		public clsMethod getMethod(int index)
		{
			if(index < 0 || index >= MethodCount)
				return null; 
			// set property parameter's owner
			objMethods[index].owner = this;
			for(int i=0;i<objMethods[index].ParamCount;i++)
			{
				objMethods[index].getParameterType(i).SetOwner(this);
			}
			// get internationalized informations
			objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod,index),
				clsAppGlobals.objUIText.GetText(objUIMethodDesc,index));
			// Points the variable-name picker of SetVariable at this instance's run-data store, so
			// it can offer the names stored there.
			if(index == IDM_SetRunData)
			{
				PropVariableNameDesc prop = objMethods[index].getParameterType(0) as PropVariableNameDesc;
				prop.selector = propDescs[ID_RunData].objProperty as IPropertyIndexer;
			}
			return objMethods[index];
		}

		public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			// Always returns Retry, regardless of method or action.
			return DialogResult.Retry; 
		}

		public void OnSetMethodParameter(clsMethod Method)
		{

		}
		#endregion
		#region IActionDesc Members

		/// <summary>
		/// Dispatches on the action's method ID; unknown IDs do nothing, and any exception is
		/// reported rather than thrown.
		/// </summary>
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			try
			{
				switch(objAction.nMethodID)
				{
					case IDM_SetFormula:
					{
						// Stores the parameter property object itself in the Formula slot without
						// a change notification, so variable slots are only rebuilt the next time
						// ParameterCount runs, for example through Count or the indexer.
						propDescs[ID_Formula].objProperty = objAction.methodParams[0];
						break;
					}
					case IDM_SetRunData:
					{
						string sName =clsProperty.ToString(objAction.methodParams[0].getCoreValue());
						object data = objAction.methodParams[1].getCoreValue();
						((IPerformer)this).setRunData(sName,data);
						break;
					}
					case IDM_Evaluate:
					{
						// If the parameter is a performer property, the result goes into that
						// property; otherwise the parameter's value is used as the run-data name
						// that receives the result.
						bool b = evaluate();
						clsPropPerformerProp ppp = objAction.methodParams[0] as clsPropPerformerProp;
						if(ppp != null)
						{
							ppp.SetOwnerProperty(b);
						}
						else
						{
							string sName =clsProperty.ToString(objAction.methodParams[0].getCoreValue());
							((IPerformer)this).setRunData(sName,b);
						}
						break;
					}
					case IDM_SetProp:
					{
						clsPropPerformerProp ppp = objAction.methodParams[0] as clsPropPerformerProp;
						clsPerformerProp pp = objAction.methodParams[0].getValue() as clsPerformerProp;
						// Both the parameter descriptor and its value must be performer-property
						// types, or the action does nothing.
						if(pp != null && ppp != null)
						{
							switch(pp.PropertyID)
							{
								case ID_Formula:
									LogicExp le = objAction.methodParams[1].getCoreValue() as LogicExp;
									// A new formula goes in through setTypeAndValue, which skips
									// setProperty and therefore skips OnPropertyChange.
									propDescs[ID_Formula].objProperty.setTypeAndValue(le);
									break;
								case ID_RunData:
									((IProperties)this).setProperty(pp.PropertyID,pp.AdditionalID,objAction.methodParams[1].getValue());
									break;
								default:
									((IProperties)this).setProperty(pp.PropertyID,pp.AdditionalID,objAction.methodParams[1].getCoreValue());
									break;
							}
						}
						break;
					}
				}
			}
			catch(Exception ee)
			{
				clsAppGlobals.NotifyException(this,ee);
			}
		}

		#endregion

		#region IEventDesc Members

		public int getEventCount()
		{
			return eventCount;
		}

		public IEvent  getEventByIndex(int Index)
		{
			return null;
		}

		public IEvent  getEventByID(int eventID)
		{
			return null;
		}

		public string getEventNameByID(int eventID)
		{
			// If you provide the UIText() object, you don't need to write this function
			return "";
		}

		public string getEventDescByID(int eventID)
		{
			// If you provide the UIText() object, you don't need to write this function
			return "";
		}

		#endregion

		#region IUIType Members

		/// <summary>
		/// The getter reads the UI text table; the setter only updates TYPENAME, which InitUIRes
		/// already consumed when the type was initialized.
		/// </summary>
		public string StaticTypeName
		{
			get
			{
				// this function must return a name of performer type that uniquely identify this performer type
				// if you provide UIText() object in your performer's constructor, you don't need to write this function
				return clsAppGlobals.objUIText.GetText(objUIType,0);
			}
			set
			{
				TYPENAME= value;
			}
		}

		public string StaticCategory
		{
			get
			{
				// this function must return a category name for the performer type 
				// if you provide UIText() object in your performer's constructor, you don't need to write this function
				return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes,6);
			}
		}

		public string StaticParentCategory
		{
			get
			{
				return "";
			}
		}

		public string StaticDescription
		{
			get
			{
				// this function must return a description for the performer type 
				// if you provide UIText() object in your performer's constructor, you don't need to write this function
				return clsAppGlobals.objUIText.GetText(objUIType,1);
			}
			set
			{
				sDesc = value;
			}
		}

		/// <summary>
		/// Falls back to the shared resource image when no instance image was assigned.
		/// </summary>
		public Image ImageIcon
		{
			get
			{
				// this function must create an instance impage for the performer type 
				return (instImg!=null)?instImg:DefImg;
			}
			set
			{
				instImg = value;
			}
		}

		/// <summary>
		/// Backed by the Name slot; the setter also marks the object changed, which has effect only
		/// outside run mode.
		/// </summary>
		public string InstanceName
		{
			// the instance name uniquely identifies this object instance
			get
			{
				object o = propDescs[ID_Name].objProperty.getCoreValue();
				if(o == null)
					return "";
				return o.ToString();
			}
			set
			{
				propDescs[ID_Name].objProperty.setProperty(value);
				((IProperties)this).Changed = true;
			}
		}

		public int ID
		{
			get
			{
				return nID;
			}
			set
			{
				nID = value;
			}
		}
		#endregion

		#region IProperties Members
		/// <summary>
		/// Entries are indexed by property ID and become the default texts for the property UI
		/// tables in InitUIRes.
		/// </summary>
		static private void initPropertyNames()
		{
			// Format of PROPNames:
			// 1. Don't put space in the text. If PROPNames[index] = "Range" then ID_Range must be equal to index
			// 2. text in index 0 must be "Name". If you have no meaning to provide Name, just fill it with something.

			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "Name of this object";

			PROPNames[ID_Formula] = "Formula";
			PROPDescs[ID_Formula] = "Logic expression used by this object";
			PROPNames[ID_RunData] = "Variables";
			PROPDescs[ID_RunData] = "Variables used in methods. Set/Get by names of your choice. Use SetVariable method to set it. Use this property to get it; it will give you a chance to provide/select a variable name.";
			PROPNames[ID_Result] = "Result";
			PROPDescs[ID_Result] = "The result of the logic expression.";
		}
		/// <summary>
		/// Runs per instance. Name and Result cannot be changed from scripts, and Result is also
		/// read-only at design time.
		/// </summary>
		private void initPropertyTypes()
		{
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name,false,"");
			propDescs[ID_Name].bRuntimeReadOnly = true; // to disallow property change from script
			propDescs[ID_Name].nAttributes = (int)ATT.NONAME;
			propDescs[ID_Formula] = new PropLogicExpDesc(ID_Formula,false,"");
			clsPropRunDataDesc pRundata = new clsPropRunDataDesc(ID_RunData,false,0);
			propDescs[ID_RunData] = pRundata;
			propDescs[ID_Result] = new clsPropBoolDesc(ID_Result,false,false);
			propDescs[ID_Result].bReadOnly = true;
			propDescs[ID_Result].bRuntimeReadOnly = true;
			clsProperty.AssignOwner(this);
		}
		/// <summary>
		/// Goes through ParameterCount, so reading Count can resize propDescs.
		/// </summary>
		public int Count
		{
			get
			{
				return ID_StaticCount + ParameterCount;
			}
		}

		/// <summary>
		/// Fixed slots use localized names, variable slots use the variable's name, and any
		/// out-of-range index gives an empty string.
		/// </summary>
		public string GetPropertyName(int index)
		{
			if(index < 0)
				return "";
			if(index < ID_StaticCount)
				return clsAppGlobals.objUIText.GetText(objUIProperty,index);
			else
			{
				int ivx = index-ID_StaticCount;
				LogicExp exp = propDescs[ID_Formula].objProperty.getCoreValue() as LogicExp;
				if(exp != null && exp.Variables != null)
				{
					if(ivx >= 0 && ivx < exp.Variables.Length)
					{
						return exp.Variables[ivx].Name;
					}
				}
			}
			return "";
		}

		public string GetPropertyDesc(int index)
		{
			if(index < 0)
				return "";
			if(index < ID_StaticCount)
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc,index);
			else
			{
				int ivx = index-ID_StaticCount;
				// Only the offset is used, so index 5 gives "Parameter 1 for the logic
				// expression"; there is no upper bound check here.
				return "Parameter "+ivx+" for the logic expression";
			}
		}
		/// <summary>
		/// Reading Result evaluates the formula first. Variable slots are range-checked against
		/// ParameterCount, which may also resize the array. Any other index gives null.
		/// </summary>
		public clsPropertyDesc this[int index] 
		{
			get
			{
				try
				{
					if(index == ID_Name)
						return propDescs[ID_Name];
					else if(index == ID_Formula)
						return propDescs[ID_Formula];
					else if(index == ID_RunData)
						return propDescs[ID_RunData];
					else if(index == ID_Result)
					{
						evaluate();
						return propDescs[ID_Result];
					}
					else
					{
						int plen = ParameterCount;
						if(index >= ID_StaticCount && index < ID_StaticCount+plen)
						{
							return propDescs[index];
						}
					}
				}
				catch(Exception e)
				{
					clsAppGlobals.NotifyException(this,e);
				}
				return null;
			}
		}

		//Get a PropertyDesc object
		public clsPropertyDesc GetDescObject(int index)
		{
			if(propDescs != null && index >= 0 && index < propDescs.Length)
				return propDescs[index];
			return null;
		}

		/// <summary>
		/// A formula change resizes the variable slots and sets bReload, so the caller knows to
		/// reload the property list.
		/// </summary>
		public void OnPropertyChange(int index,object rawData,ref bool bReload)
		{
			if(index == ID_Formula)
			{
				int plen = ParameterCount;
				bReload = true;
			}
			((IProperties)this).Changed = true;
		}

		/// <summary>
		/// Writes are ignored in run mode, so the dirty flag only tracks design-time edits.
		/// </summary>
		public bool Changed
		{
			get
			{
				return bDirty;
			}
			set
			{
				if(!clsAppGlobals.RunMode)
				{
					bDirty = value;
				}
			}
		}

		/// <summary>
		/// Bounds-checks against the current array. Multi-valued properties are set by key, and a
		/// change notification follows only when the property reports an actual change.
		/// </summary>
		public void setProperty(int index, object key, object oValue)
		{
			if(index < 0 || index >= propDescs.Length)
				return;
			bool bChanged;
			if(propDescs[index].objProperty.IsMultipleValued())
				bChanged = propDescs[index].objProperty.setProperty(key,oValue);
			else
				bChanged = propDescs[index].objProperty.setProperty(oValue);
			if(bChanged)
			{
				bool bReload = false;
				((IProperties)this).OnPropertyChange(index,oValue,ref bReload);
			}
		}

		public object getProperty(int index, object key)
		{
			// Goes through the indexer, so reading Result re-evaluates. Multi-valued slots such as
			// the variable store are read by key, for example a variable name.
			clsPropertyDesc PD = ((IProperties)this)[index];
			if(PD != null)
			{
				if(PD.objProperty.IsMultipleValued())
					return PD.objProperty.getCoreValue(key);
				else
					return PD.objProperty.getCoreValue();
			}
			return null;
		}
#endregion
		#region lloader/serialization
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Saving is delegated to the shared performer serializer.
			clsPerformerSerializer ppHelper = new clsPerformerSerializer(this);
            ppHelper.Save(info,context);
		}
		// The special constructor is used to deserialize values.
		protected EPLogicExp(SerializationInfo 
			info, StreamingContext context)
		{
			// Init must run first so that the fixed property slots exist before the serializer
			// loads values into them.
			Init();
			clsPerformerSerializer ppHelper = new clsPerformerSerializer(this);
			ppHelper.Load(info,context);
		}
		#endregion
		#region constructor
		/// <summary>
		/// Property names and method descriptors are built before InitUIRes because that method
		/// reads them as default texts.
		/// </summary>
		static EPLogicExp()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EPLogicExp));
			DefImg = (Image)resources.GetObject("picLogicExp.Image");
			TYPENAME = "Logic Expression";
			sDesc = "Evaluates a logic expression of variables, such as A > 5 AND NOT (B = \"x\" OR C).";
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}
		public EPLogicExp()
		{
			Init();
		}
		private void Init()
		{
			initPropertyTypes();
			initEvents();
		}
		#endregion
		#region IUIResource Members

		/// <summary>
		/// Builds the shared UI text tables for type, properties and methods. The property tables
		/// cover only the four fixed slots; variable slots get their names from the formula
		/// instead.
		/// </summary>
		static void InitUIRes()
		{
			objUIType = new clsUIMessages((ushort)2,CatID,TYPENAME,(ushort)0,TYPENAME);
			objUIType.SetDefault(0,TYPENAME);
			objUIType.SetDefault(1,sDesc);
			objUIProperty= new clsUIMessages((ushort)ID_StaticCount,CatID,TYPENAME,(ushort)100,"Properties");
			objUIPropertyDesc= new clsUIMessages((ushort)ID_StaticCount,CatID,TYPENAME,(ushort)300,"Property descriptions");
			for(ushort i=0;i<ID_Result+1;i++)
			{
				objUIProperty.SetDefault(i,PROPNames[i]);
				objUIPropertyDesc.SetDefault(i,PROPDescs[i]);
			}
			objUIMethod = new clsUIMessages((ushort)MethodCount,CatID,TYPENAME,(ushort)1000,"Method");
			objUIMethodDesc= new clsUIMessages((ushort)MethodCount,CatID,TYPENAME,(ushort)1200,"Method descriptions");
			for(ushort i=0;i<MethodCount;i++)
			{
				objUIMethod.SetDefault(i,objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i,objMethods[i].MethodDesc);
			}
		}
		/// <summary>
		/// Hands out the five shared tables in a fixed order: type, property names, property
		/// descriptions, method names, method descriptions.
		/// </summary>
		public IUIText[] GetUITexts()
		{
			IUIText[] objUITexts;
			const int msgCount = 5;

			objUITexts = new IUIText[msgCount];
			objUITexts[0] = objUIType;
			objUITexts[1] = objUIProperty;
			objUITexts[2] = objUIPropertyDesc;
			objUITexts[3] = objUIMethod;
			objUITexts[4] = objUIMethodDesc;
			return objUITexts;
		}

		public string DistributionFiles()
		{
			// Returns an empty string.
			return "";
		}
		#endregion
	}

}
