/*
 * Defines the header objects that carry data for nodes of pages, controls, properties, events,
 * methods and actions. Each INodeType header resolves OwnerPerformer by following its links up to
 * a control, page template or form, and returns null when a link is missing. The action and task
 * list headers report an ActionID taken from the action's nID, or from TaskID in the task
 * subclasses, and IsTask tells the two apart. clsPageMem keeps a form as bytes plus identifying
 * fields so GetPage can rebuild it later.
 */
using System;
using System.Windows.Forms;
using CyvoLix;


namespace EP
{
	public class clsPageHeader : INodeType
	{
		public clsPageTemplateHeader objTemplate = new clsPageTemplateHeader();
		public int pageID = 0;
		public string pageName = "";
		public IImageListMan imgMan = null;

		public clsPageHeader()
		{}

		public IPerformer OwnerPerformer
		{
			get
			{
				// A page's owner is the form held by its template header. It is null when the
				// template has been cleared.
				if (objTemplate != null)
					return objTemplate.page;
				return null;
			}
		}
	}

	public class clsControlHeader : INodeType
	{
		public clsPageHeader objPageHeader = null;
		public int ControlID = 0;
		public string sType = "";
		public string sName = "";
		public string sClassName = "";
		/// <summary>
		/// Performer returned by this header and by the property, event and method headers that
		/// point at this control.
		/// </summary>
		public IPerformer owner = null;

		public clsControlHeader()
		{}

		public IPerformer OwnerPerformer
		{
			get
			{
				return owner;
			}
		}
	}

	public class clsPropheader : INodeType
	{
		public clsControlHeader objControl = null;
		public int propIndex = 0;
		public object AdditionalID = null;
		public string sName = "";
		public string sDesc = "";
		
		public clsPropheader()
		{}

		public IPerformer OwnerPerformer
		{
			get
			{
				if (objControl != null)
					return objControl.owner;
				return null;
			}
		}
	}

	public class EventHeader : INodeType
	{
		public clsControlHeader objControl = null;
		public int eventIndex = 0;
		public IEvent Event = null;
		public string sName = "";
		public string sDesc = "";
		
		public EventHeader()
		{}
		
		/// <summary>
		/// For example, name Click with handler btn_Click gives "Click - btn_Click". Without an
		/// event, only the name is shown.
		/// </summary>
		public override string ToString()
		{
			string retVal;
					
			retVal = sName;
			if(Event != null)
				retVal += " - " + Event.handlerName();
			
			return retVal;
		}

		public IPerformer OwnerPerformer
		{
			get
			{
				if (objControl != null)
					return objControl.owner;
				return null;
			}
		}
	}

	public class MethodHeader : INodeType
	{
		public clsControlHeader objControl = null;
		public int methodIndex = 0;
		public CyvoLix.clsMethod method = null;
		public string sName = "";
		public string sDesc = "";
		
		public MethodHeader()
		{}

		public override string ToString()
		{
			// Joins with a dash whether or not the description is empty.
			return sName + " - " + sDesc;
		}

		public IPerformer OwnerPerformer
		{
			get
			{
				if (objControl != null)
					return objControl.owner;
				return null;
			}
		}
	}

	public class ActionHeader : INodeType
	{
		public MethodHeader methodHeader = null;
		public clsAction objAct = null;

		public ActionHeader()
		{}

		public override string ToString()
		{
			// Gives empty text when no action is attached.
			if (objAct != null)
				return objAct.ToString();
			return "";
		}

		public IPerformer OwnerPerformer
		{
			get
			{
				// Ownership is resolved through the method header, which in turn resolves through
				// its control.
				if (methodHeader != null)
					return methodHeader.OwnerPerformer;
				return null;
			}
		}
	}

	public class ActionEventListHeader : INodeType
	{
		public ActionHeader ah = null;
		public ActionEventListHeader()
		{}

		/// <summary>
		/// Returns zero when either the action header or its action is missing.
		/// </summary>
		public virtual int ActionID
		{
			get
			{
				if (ah != null && ah.objAct != null)
					return ah.objAct.nID;
				return 0;
			}
		}

		/// <summary>
		/// Action headers answer false; TaskEventListHeader overrides this to true.
		/// </summary>
		public virtual bool IsTask
		{
			get{ return false;}
		}

		public IPerformer OwnerPerformer
		{
			get
			{
				if (ah != null)
					return ah.OwnerPerformer;
				return null;
			}
		}
	}

	public class TaskEventListHeader : ActionEventListHeader
	{
		public int TaskID = 0;

		public TaskEventListHeader()
		{}

		/// <summary>
		/// Ignores the action header and reports TaskID, so ActionID holds a task ID whenever
		/// IsTask is true.
		/// </summary>
		public override int ActionID
		{
			get
			{
				return TaskID;
			}
		}

		public override bool IsTask
		{
			get{ return true;}
		}
		
	}

	/// <summary>
	/// Same ID logic as ActionEventListHeader, but it does not implement INodeType and has no
	/// OwnerPerformer.
	/// </summary>
	public class ActionTaskListHeader
	{
		public ActionHeader ah = null;
		public ActionTaskListHeader()
		{}

		public virtual int ActionID
		{
			get
			{
				if (ah != null && ah.objAct != null)
					return ah.objAct.nID;
				return 0;
			}
		}

		public virtual bool IsTask
		{
			get{ return false;}
		}
	}

	public class TaskTaskListHeader : ActionTaskListHeader
	{
		public int TaskID = 0;

		public TaskTaskListHeader()
		{}

		public override int ActionID
		{
			get
			{
				return TaskID;
			}
		}

		public override bool IsTask
		{
			get{ return true;}
		}
	}


	public class clsPageTemplateHeader : INodeType
	{
		public int pageTemplateID = 0;
		public int PrjID = 0;
		public string pageName = "";
		public EPForm page = null;

		public clsPageTemplateHeader()
		{}

		public IPerformer OwnerPerformer
		{
			get
			{
				return page;
			}
		}
	}

	/// <summary>
	/// Holds a page form's serialized bytes and identity so GetPage can rebuild the form.
	/// </summary>
	public class clsPageMem
	{
		private int PageTemplateID = 0;
		private int PrjID = 0;
		private int pageID = 0;
		private string sName = "";
		private string PageTemplate = "";
		private byte[] bs = null;

		public clsPageMem(EPForm frm)
		{
			// Reads the ID and instance name through Iepid, and the template text from property
			// index 0.
			bs = frm.CopyToMem();
			PageTemplateID = frm.PageTemplateID;
			PrjID = frm.PrjID;
			pageID = ((Iepid)frm).ID;
			sName = ((Iepid)frm).InstanceName;
			PageTemplate = clsProperty.ToString(((IProperties)frm).getProperty(0, null));
		}

		public EPForm GetPage()
		{
			// Rebuilds the form from the captured values. The page must still be in the load
			// buffer, or an exception is thrown. OnDeserialize runs only after the removal
			// succeeds.
			EPForm frm = EPForm.GetFromMem(bs, PageTemplateID, PrjID, pageID, sName, PageTemplate);
			//remove from load buffer
			if (!clsAppGlobals.pageLoadBuffer.RemovePage(pageID))
				throw new Exception("page not found in the load buffer");

			((IPerformer)frm).OnDeserialize();
			return frm;

		}
	}

	public class clsPageTemplateMenuItem : MenuItem
	{
		/// <summary>
		/// Links a menu entry to its template header and to the form that opened the menu.
		/// </summary>
		public clsPageTemplateHeader objPageTemplateHeader = null;
		public Form frmCaller = null;
		public clsPageTemplateMenuItem(string text) : base(text)
		{}
	}

}
