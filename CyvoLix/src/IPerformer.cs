using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace CyvoLix
{
	/// <summary>
	/// Describes a property that can be edited in the property window
	/// </summary>
	public class clsPropertyDesc
	{
		public string sDispString;//no-need for this to be virtual
		public clsProperty objProperty;

		public bool bReadOnly = false;
		/// <summary>
		/// Read-only when the page runs: a SetProperty action cannot change it.
		/// </summary>
		public bool bRuntimeReadOnly = false;
		/// <summary>
		/// Read-only for now, set and cleared by the page (its Security property).
		/// </summary>
		public bool bDynamicReadOnly = false;
		/// <summary>
		/// A property that a multi-selection of performers shows as common.
		/// </summary>
		public bool CommonProperty = false;

		public enum Attributes { visible = 0, read_only = 1, hidden = 2, blocked = 3 }
		public const int FLAG_PERFORMER_EDITABLE = 1;
		public const int FLAG_PROP_EDITABLE = 2;
		public const int FLAG_TEXTONLY = 1;
		public const int FLAG_BROWSABLE = 2;
		public const int ATT_InformationOnly = 1;
		public const int ATT_NeedValue = 2;

		public int m_nCellImageSize = 12;

		public int Index = 0;

		/// <summary>
		/// Both bits are set by default. Each setter changes only its own bit.
		/// </summary>
		public int nAttributes = 3;//b0 is name exposed, b1 is name selectable
		public bool NameExposed 
		{
			get { return (nAttributes&1)!=0;}
			set { nAttributes = (nAttributes&~1)|(value?1:0);}
		}
		public bool NameSelectable
		{
			get {return (nAttributes&2)!=0;}
			set { nAttributes = (nAttributes&~2)|(value?2:0);}
		}

        public clsPropertyDesc()
        {
             
        }
        /// <summary>
        /// A descriptor for property index idx whose value starts as sample; clsInit makes the
        /// value object of the descriptor's type.
        /// </summary>
        public clsPropertyDesc(int idx, bool common, object sample)
        {
            Index = idx;
            CommonProperty = common;
            clsInit();
            if (sample != null)
                objProperty.setTypeAndValue(sample);
        }
        protected virtual void clsInit()
        {
            objProperty = new clsProperty();
        }
        public virtual void SetOwner(IPerformer p)
        {
            if (objProperty != null)
                objProperty.owner = p;
        }
        public virtual bool RunTimeReadOnly()
        {
            return bRuntimeReadOnly;
        }
        /// <summary>
        /// A copy with its own value object.
        /// </summary>
        public virtual clsPropertyDesc Clone2()
        {
            clsPropertyDesc d = (clsPropertyDesc)MemberwiseClone();
            if (objProperty != null)
                d.objProperty = objProperty.Clone2();
            return d;
        }
        /// <summary>
        /// Shallow copy: objProperty is shared with the source, and m_nCellImageSize keeps its
        /// default instead of being copied.
        /// </summary>
        public clsPropertyDesc(clsPropertyDesc desc)
        {
            sDispString = desc.sDispString;
            objProperty = desc.objProperty;
            bReadOnly = desc.bReadOnly;
            Index = desc.Index;
            nAttributes = desc.nAttributes;
        }

		public virtual int SelectIndex()
		{
			if (objProperty!=null)
				return objProperty.SelectIndex();
			// 0 is returned when there is no property, so the first list entry gets selected.
			return 0;//error
		}

		/// <summary>
		/// sDispString when it is set, else the display text of the value.
		/// </summary>
		public virtual string ToDispString()
		{
			if (sDispString == null && objProperty != null)
				return objProperty.ToDispString();
			return sDispString;
		}
		public virtual void FromDispString(string s)
		{
			sDispString = s;
		}
		public virtual void UpdateDisp()
		{
			if (objProperty!=null)
				objProperty.setProperty(objProperty.getValue());
		}
        public string getRTPI()
        {
            if (objProperty != null)
                return objProperty.getRTPI();
            return null;
        }
		public virtual void setReadOnly(bool b)
		{
			bReadOnly = b;
		}
		public virtual bool getReadOnly()
		{
			return bReadOnly;
		}
		/// <summary>
		/// By default in-place editing simply follows read-only; subclasses may override it to
		/// force a button or list.
		/// </summary>
		public virtual bool allowInPlaceEditing()
		{
			return !bReadOnly;
		}

		/// <summary>
		/// Returning a non-null list turns the row into a drop-down; the window uses each item's
		/// Value when it is chosen.
		/// </summary>
		public virtual stPropertySelection[] GetSelectionList()
		{
			return null;
		}

		public virtual bool useSelectionDialog()
		{
			return false;
		}

		/// <summary>
		/// Returns the icon width in pixels; the window moves the value text right by that amount.
		/// </summary>
		public virtual int drawCellIcon(Graphics g, Rectangle r)
		{
			return 0;
		}

		public virtual Bitmap getCellButtonImage()
		{
			return null;
		}


		/// <summary>
		/// Return true only when newVal has been changed and should be applied.
		/// </summary>
		public virtual bool showSelectionDialog(IWin32Window owner, ref object newVal)
		{
			return false;
		}
		public virtual bool showSelectionDialog(Form owner, ref object newVal)
		{
			return showSelectionDialog((IWin32Window)owner, ref newVal);
		}
	}

	/// <summary>
	/// One item of a selection list. A struct, as the performers fill their lists in arrays they only
	/// allocate; sName is the name the performers give the display text, Value the value to set.
	/// </summary>
	public struct stPropertySelection
	{
		public string DisplayText;
		public object Value;
		public string sName
		{
			get { return DisplayText; }
			set { DisplayText = value; }
		}
		/// <summary>
		/// The text a drop-down list shows for the item.
		/// </summary>
		public override string ToString()
		{
			return DisplayText;
		}
	}
	/// <summary>
	/// Describes a row in the 'add property' wizard
	/// </summary>
	public class clsPropAddDesc
	{
		public string sKey = null;//Name of Property prefix (such as 'EPGraph')
		public string sDispName = null;//Pretty name of property prefix (None, 'Live Data','Frozen Lata','EPMath' (for example) )
		public clsPropertyDesc[] props = null;//list of properties in group
		/// <summary>
		/// Meant to always be set when the group is added to the property window.
		/// </summary>
		public bool bDefault = false;//should always be set when added into property window
		public bool isWizard = false;
		/// <summary>
		/// should we add this property by default into the property window
		/// </summary>
		public bool defaultCheck = false;
        public bool bSystemOnly = false;
	}

#region Helper classes enum, arg class for editing property types, etc.

	public class PropertyChangeArgs : EventArgs
	{
		public int m_nIndex;
		public IPerformer m_Sender;
		// Changed return type from bool to object to support PropertyDesc swapping
		// in certain drivers that check the type of selected object.
		public object m_NewVal;
		public bool m_bReload;
	}

	/// <summary>
	/// Used to define what tool should be shown when the user clicks on the cell
	/// </summary>
	public enum enumEditType
	{
		NORMAL,
		EDIT,
		DIALOG,
		LIST
	}

	#endregion

	#region Holds arguments for naming changing event objects
	/// <summary>
	/// Event arguments that are send into property-change events
	/// </summary>
	public class NameEventArgs : System.EventArgs
	{
		public enumPerformerType type;
		
		/// <summary>
		/// The form which originated the event
		/// </summary>
		public EPForm page = null;
		
		/// <summary>
		/// The control which originated the event
		/// </summary>
		public IPerformer ctrl = null;
		
		/// <summary>
		/// In some circumstances, other components on the control
		/// may also possible need to be notified...  This variable
		/// is set in those circumstances to point to a performer
		/// to notify.
		/// </summary>
		public IPerformer other = null;
		
		public string sNewName = "";
		
		/// <summary>
		/// Allows the event handler to cancel the event completely
		/// </summary>
		public bool bCancel = false;
	}
	#endregion
}
