using System;
using System.Windows.Forms;



namespace CyvoLix
{
	/// <summary>
	/// Describes one performer method: its name, its description and a fixed number of parameter
	/// slots, each with a descriptor. The On* hooks are left empty here for subclasses to override.
	/// </summary>
	public class clsMethod
	{
		protected string sMethodDesc = null; // Extended Info
		protected string[] ParamNames = null; // sName of each parameter, string array
		protected string[] ParamDescs = null; // Description of each parameter
		protected int nIndex = 0;
		protected string sMethodName = "";
		protected int count = 0; // # of parameters
		protected clsPropertyDesc[] parameters = null;
        public IPerformer owner = null;
		public clsMethod(string name, string desc, int idx, int nParamCount)
		{
			nIndex = idx;
			count = nParamCount;
			sMethodName = name;
			sMethodDesc = desc;

			ParamNames = new string[nParamCount];
			ParamDescs = new string[nParamCount];
			
			parameters = new clsPropertyDesc[nParamCount];
		}

		/// <summary>
		/// define a parameter for this method
		/// </summary>
		/// <param name="name">parameter name</param>
		/// <param name="desc">parameter description</param>
		/// <param name="o">object that defines the parameter type</param>
		public virtual void DefineParameter(int index, string name, string desc, clsPropertyDesc propDesc)
		{
			// assign text values
			setParamDesc(index, name, desc);
			
			// define descriptor
			setParameterType(index, propDesc);
		}

		public void SetDescription(string name, string desc)
		{
			sMethodName = name;
			sMethodDesc = desc;
		}

		/// <summary>
		/// set default parameter types and values
		/// </summary>
		/// <param name="index">parameter index, 0 based</param>
		/// <param name="o">the descriptor object</param>
		public virtual void setParameterType(int index, clsPropertyDesc o)
		{
			// Indices outside 0..count-1 are ignored. The array is rebuilt if it is missing or too
			// short, which discards any descriptors already stored.
			if(index >= 0 && index < count)
			{
				if(parameters == null)
				{
					parameters = new clsPropertyDesc[count];
				}

				if(parameters.Length < count)
				{
					parameters = new clsPropertyDesc[count];
				}

				parameters [index] = o;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="index"></param>
		/// <returns>may return null at design time</returns>
		public clsPropertyDesc getParameterType(int index)
		{

			// No bounds check: an out-of-range index throws, and a slot that was never defined
			// returns null.
			return parameters [index];
		}

		/// <summary>
		/// set parameter values
		/// </summary>
		/// <param name="index">parameter index</param>
		/// <param name="o">property</param>
		public virtual void setParameterValue(int index, object o)
		{
			if(index >=0 && index < count)
			{
				// Assumes the slot's descriptor has already been defined; an index out of range is
				// ignored.
				parameters [index].objProperty.setProperty(o);
			}
		}


		public virtual object getParameterValue(int index)
		{		
			if(index >= 0 && index < count)
			{
				return parameters [index].objProperty.getValue();
			}
			else
			{
				return null;
			}
		}

		public void setParamDesc(int i, string name, string desc)
		{
			if(i >= 0 && i < count)
			{
				ParamNames [i] = name;
				ParamDescs [i] = desc;
			}
		}

		public int Index
		{
			get
			{
				return nIndex;
			}
		}

		public int ParamCount
		{
			get
			{
				return count;
			}
		}




		public string MethodName
		{
			get
			{
				return sMethodName;
			}
		}

		public string MethodDesc
		{
			get
			{
				return sMethodDesc;
			}
		}


		/// <summary>
		/// get the parameter name based on local resource assembly
		/// </summary>
		/// <param name="index">parameter index</param>
		/// <returns>parameter name, localized</returns>
		public string GetParameterName(int index)
		{
			if(ParamNames != null && index >= 0 && index < ParamNames.Length)
			{
                

				// The name in the current language comes from the performer's parameter table
				// (slot 7) when it has one; else it is the stored ParamNames entry.
				IUIResource r = owner as IUIResource;
				if(r != null)
				{
					IUIText[] ts = r.GetUITexts();
					if(ts.Length > 7)
					{
						clsUIMethodParam p = ts[7] as clsUIMethodParam;
						if(p != null)
						{
							string s = clsAppGlobals.objUIText.GetText(p, nIndex * p.ParamsPerMethod + index);
							if(s.Length > 0)
								return s;
						}
					}

				}

				return ParamNames[index];
			}
			else
			{
				return "";
			}
		}
		public string GetParameterDesc(int index)
		{
			if(ParamDescs != null && index >= 0 && index < ParamDescs.Length)
			{
				return ParamDescs[index];
			}
			else
			{
				return "";
			}

		}

		public virtual void OnInitParameter(clsAction objAction, int index, clsPropertyDesc[] actParamDescs)
		{
		}

		public virtual void OnParameterSet(clsAction objAction, int index,clsPropertyDesc[] actParamDescs)
		{
		}

		public virtual void OnHookAction(clsAction objAction, clsPropertyDesc[] actParamDescs)
		{
		}
	}

	/** \ingroup MethodExtensions */
	public class clsMethodChangeAction:clsMethod
	{
		public clsMethodChangeAction(string name, string desc, int idx, int nParamCount):base(name, desc, idx, nParamCount)
		{

		}

		/// <summary>
		/// Expects parameter 0 and parameter 1 to both be action-index descriptors; any other type
		/// makes the assignment below throw.
		/// </summary>
		private void setActionOwner(clsAction objAction, clsPropertyDesc[] actParamDescs)
		{
			// set action's owner so that action's GetDescription will return the target action performer's description

			clsPropActionIndexDesc src = actParamDescs[0] as clsPropActionIndexDesc;
			clsPropActionIndexDesc tgt = actParamDescs[1] as clsPropActionIndexDesc;
			
			tgt.objOwner = src.objOwner;
		}


		public override void OnInitParameter(clsAction objAction, int index, clsPropertyDesc[] actParamDescs)
		{
			if(index == 0)
			{
				setActionOwner(objAction, actParamDescs);
			}
		}

		public override void OnParameterSet(clsAction objAction, int index,clsPropertyDesc[] actParamDescs)
		{

			if(index == 0)
			{
				setActionOwner(objAction, actParamDescs);
			}
			if(owner != null)
			{
				owner.OnSetMethodParameter(this);
			}

		}

		public override void OnHookAction(clsAction objAction, clsPropertyDesc[] actParamDescs)
		{
			setActionOwner(objAction, actParamDescs);

		}
	}

	/** \ingroup MethodExtensions */
	public class clsMethodDisableAction:clsMethod
	{
		public clsMethodDisableAction(string name, string desc, int idx, int nParamCount):base(name, desc, idx, nParamCount)
		{

		}

		public override void OnInitParameter(clsAction objAction, int index, clsPropertyDesc[] actParamDescs)
		{
			if(index == 0)
			{
				// Points the event in parameter 1 at the performer chosen in parameter 0, then
				// writes it back into the action's stored parameter so both stay in step.
				clsPerformer p = actParamDescs[0].objProperty.getValue() as clsPerformer;
				clsPropEvent e = actParamDescs[1].objProperty as clsPropEvent;
				clsEventID eid = e.getValue() as clsEventID;
				eid.EventOwner = p;

				objAction.methodParams[1].setProperty(eid);
			}

		}
	}


	/** \ingroup MethodExtensions */
	public class clsMethodInvoke:clsMethod
	{
		public clsMethodInvoke(string name, string desc, int idx, int nParamCount):base(name, desc, idx, nParamCount)
		{

		}

		/// <summary>
		/// Initializing runs the same steps as a change, so parameter 1 is rebuilt from parameter 0
		/// either way.
		/// </summary>
		public override void OnInitParameter(clsAction objAction, int index,clsPropertyDesc[] actParamDescs)
		{
			OnParameterSet(objAction, index, actParamDescs);
		}

		public override void OnParameterSet(clsAction objAction, int index,clsPropertyDesc[] actParamDescs)
		{
			if(index == 0)
			{
				// make sure we have the performer in parameter0 up to date
				clsAppGlobals.RequestFindPerformer(objAction.nPageID, objAction.nPerformerID, true, false);

				((clsPropPerformer)objAction.methodParams[0]).getValue();

				// re-assign performer in param(1) to performer in param(0) so all methods from the same performer will show up
				((clsPropActions)actParamDescs[1].objProperty).objOwner = ((clsPropPerformer)objAction.methodParams[0]).Performer;

				// since performer in param(0) is changed, update it in param(1), which relies on param(0).
				// here we close the object link between actParamDesc(1) and objAction.methodParams(1)
				objAction.methodParams[1] = actParamDescs[1].objProperty;
			}

		}
		/// <summary>
		/// Assumes parameter 0 already holds a performer; the page and control IDs come from the
		/// action, not from the stored value.
		/// </summary>
		public override void OnHookAction(clsAction objAction, clsPropertyDesc[] actParamDescs)
		{
				clsPerformer obj = ((clsPropPerformer)objAction.methodParams[0]).getValue() as clsPerformer;

				obj.PageID = objAction.nPageID;

				obj.ControlID = objAction.nPerformerID;

		}

	}

	/** \ingroup MethodExtensions */
	public class clsMethodSetEventData:clsMethod
	{
		public clsMethodSetEventData(string name, string desc, int idx, int nParamCount):base(name, desc, idx, nParamCount)
		{

		}

		public override void OnInitParameter(clsAction objAction, int index, clsPropertyDesc[] actParamDescs)
		{
			if(index == 0)
			{
				// Both descriptors are marked writable before use. The event's owner becomes a new
				// performer built from the parsed page and control IDs of obj0.
				clsPropEventDesc ped = (clsPropEventDesc)actParamDescs[0];
				ped.bWritableEvent = true;
				// get the event owner
				IPerformer obj0 = ped.objProperty.owner;

				clsEventID eId = (clsEventID)ped.objProperty.getCoreValue();
				clsPerformer perf0 = new clsPerformer();

				int p, q;
				clsAppGlobals.ParsePerformerID(obj0, out p, out q);
				perf0.PageID = p;
				perf0.ControlID = q;
				
				eId.EventOwner = perf0;

				// get data descriptor
				clsPropEventDataDesc ed = (clsPropEventDataDesc)actParamDescs[1];

				ed.bWritableEvent = true;
				// get descriptor value
				clsPropEventData ep = (clsPropEventData)ed.objProperty;

				// set event args
				ep.er = obj0.getEventByID(eId.EventID).getArgs();

				// set descriptor's selection strings
				ed.BuildSelection();

			}

		}


		public override void OnParameterSet(clsAction objAction, int index, clsPropertyDesc[] actParamDescs)
		{
			if(index == 0)
			{
				OnInitParameter(objAction, index, actParamDescs);
			}
			
			if(owner != null)
			{
				owner.OnSetMethodParameter(this);
			}

		}
		public override void OnHookAction(clsAction objAction, clsPropertyDesc[] actParamDescs)
		{
			OnInitParameter(objAction, 0, actParamDescs);

		}
	}

	/** \ingroup MethodExtensions */
	public class clsMethodSetProp:clsMethod
	{
		public clsMethodSetProp(string name, string desc, int idx, int nParamCount):base(name, desc, idx, nParamCount)
		{

		}

		/// <summary>
		/// Keeps parameter 1 matched to the property chosen in parameter 0. If that property is not
		/// found, the first property that is writable at runtime is picked instead.
		/// </summary>
		public override void OnInitParameter(clsAction objAction, int index,clsPropertyDesc[] actParamDescs)
		{
			if(index == 0)
			{
				IPerformer owner = clsAppGlobals.RequestFindPerformer(objAction.nPageID, objAction.nPerformerID, true, false);


				clsPropPerformerProp pProp = objAction.methodParams[0] as clsPropPerformerProp;
				if(pProp == null)
				{
					pProp = new clsPropPerformerProp();
					objAction.methodParams[0] = pProp;
				}

				clsPerformerProp pp = pProp.getValue() as clsPerformerProp;

				Type tpParam1Org, tpParam1;

				clsPropertyDesc desc = owner.GetDescObject(pp.PropertyID);
				if(desc == null)
				{
					// target performer has changed
					// set the first writeable property

					int nPropCount = owner.Count;
					for(int i=0; i<nPropCount; i++)
					{
						clsPropertyDesc desc0 = owner.GetDescObject(i);
						if(desc0.bRuntimeReadOnly == false)
						{
							pp.PageID = objAction.nPageID;
							pp.PerformerID = objAction.nPerformerID;
							pp.PropertyID = i;
							desc = desc0;
							break;
						}


					}
				}

				if(desc != null)
				{
					// Works on a clone, so editing parameter 1 never changes the target
					// performer's own descriptor.
					clsPropertyDesc d1 = desc.Clone2();

					if(actParamDescs[1].objProperty != null)
					{
						tpParam1Org = actParamDescs[1].objProperty.GetType();
						tpParam1 = d1.objProperty.GetType();
						// An existing value is kept when its type fits the new descriptor, or when
						// it is event data or a performer-property reference; otherwise only a
						// core value of a compatible type is carried over.
						if(tpParam1.Equals(tpParam1Org) || tpParam1Org.IsSubclassOf(tpParam1))
						{
							d1.objProperty = actParamDescs[1].objProperty;
						}
						else if(tpParam1Org.Equals(typeof(clsPropEventData)) || tpParam1Org.IsSubclassOf(typeof(clsPropEventData)))
						{
							d1.objProperty = actParamDescs[1].objProperty;
						}
						else if(tpParam1Org.Equals(typeof(clsPropPerformerProp)) || tpParam1Org.IsSubclassOf(typeof(clsPropPerformerProp)))
						{
							d1.objProperty = actParamDescs[1].objProperty;
						}
						else
						{
							object o = actParamDescs[1].objProperty.getCoreValue();
							if(o != null)
							{
								tpParam1 = d1.objProperty.getCoreValue().GetType();
								tpParam1Org = o.GetType();
								if(tpParam1Org.Equals(tpParam1) || tpParam1Org.IsSubclassOf(tpParam1))
								{
									d1.objProperty.setTypeAndValue(o);
								}
							}
						}
					}

					actParamDescs[1] = d1;


					// The action keeps the same property object as the descriptor, so editing the
					// descriptor also updates the action.
					objAction.methodParams[1] = actParamDescs[1].objProperty;


				}
				else
				{
					clsAppGlobals.MsgBox("This performer's properties cannot be set at runtime.");
				}
			}
		}

		public override void OnParameterSet(clsAction objAction, int index, clsPropertyDesc[] actParamDescs)
		{
			if(index == 0)
			{
				IPerformer owner = clsAppGlobals.RequestFindPerformer(objAction.nPageID, objAction.nPerformerID, true, false);

				clsPerformerProp pp = ((clsPropPerformerProp)objAction.methodParams[0]).getValue() as clsPerformerProp;

					// Replaces parameter 1 with a fresh editable clone of the chosen property,
					// dropping any earlier value.
					actParamDescs[1] = owner[pp.PropertyID].Clone2();
					actParamDescs[1].bReadOnly = false;

					objAction.methodParams[1] = actParamDescs[1].objProperty;
			}
		}

		/// <summary>
		/// Limits parameter 0 to properties of the action's own performer and falls back to its
		/// first property writable at runtime when none valid is set.
		/// </summary>
		public override void OnHookAction(clsAction objAction, clsPropertyDesc[] actParamDescs)
		{
			clsPropertyDesc d0 = null;

			clsPropPerformerProp runNode = objAction.methodParams[0] as clsPropPerformerProp;
			if(runNode != null)
			{
				// restrict us to what is selected in runNode
				runNode.Owner = clsAppGlobals.RequestFindPerformer(objAction.nPageID, objAction.nPerformerID, true, false);

				if(runNode.Owner != null)
				{
					// only allow to select current owner
					((clsPropPerformerPropDesc)actParamDescs[0]).bRestrictToOwner = true;

					// valid owner
					clsPerformerProp pp = runNode.getValue() as clsPerformerProp;
					IProperties obj = runNode.Owner;

					bool bPropSet = false;

					if(pp != null)
					{
						pp.PageID = runNode.Owner.ParentID;
						pp.PerformerID = runNode.Owner.ID;	// will use this a param for output
						d0 = obj[pp.PropertyID];
						if(d0 != null && !d0.RunTimeReadOnly())
						{
							bPropSet = true;
						}
					}
					else
					{
						pp = new clsPerformerProp();
					}

					// if property is not set yet, or the property doesn't belong to at selected performer
					if(!bPropSet)
					{
						// try to search the first writable property and default to this
						pp.PageID = runNode.Owner.ParentID;
						pp.PerformerID = runNode.Owner.ID;	// will use this a param for output
						int nPropCount = obj.Count;
						for(int nDefault = 0; nDefault < nPropCount; nDefault++)
						{
							if(!obj[nDefault].RunTimeReadOnly())
							{
								pp.PropertyID = nDefault;
								break;
							}
						}

						runNode.setTypeAndValue(pp);
					}
				}

			}


		}
	}
}
