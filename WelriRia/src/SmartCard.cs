/*
 * Wraps a GemPlus card reader as a performer that charges a stored-value card and raises events as
 * that value changes. Property changes turn prices and thresholds from money into card units
 * through fRate, and they push the card code and its address to the GemPlusCard held in the
 * settings property. Start opens the reader channel and runs a thread-pool timer whose checkCard
 * reads the card's counter, may take a time charge, and steps the state machine in setState.
 * Events reach the owner form's thread through BeginInvoke, so a form with a window handle must
 * exist before the timer runs, and OnDeserialize makes sure of that.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Resources;
using CyvoLix;
using System.Threading;
using System.Drawing;

namespace WelriRia
{
#region "enum"
	/// <summary>
	/// Smart card types.
	/// </summary>
	public enum enumSmartCardType
	{
		GemPlusGPM103=0,
	}

	/// <summary>
	/// Smart card usage settings.
	/// </summary>
	public enum enmCardSetting 
	{ 
		NoUse=0,
		/// <summary>
		/// chk smart card at its own thread
		/// </summary>
		OwnThread=1,
		/// <summary>
		/// use program's shared thread.
		/// </summary>
		SharedThread=2
	};

	/// <summary>
	/// Smart card state
	/// </summary>
	public enum enmSmartCardState
	{
		/// <summary>
		/// Card is not enabled.
		/// </summary>
		Disabled=0,
		/// <summary>
		/// Card inserted, but no value.
		/// </summary>
		NoValue=1,
		/// <summary>
		/// Card with normal value
		/// </summary>
		Normal=2,
		/// <summary>
		/// Card with low value
		/// </summary>
		LoValue=3
	}
#endregion

	
	[Serializable]
	public class SmartCard:IPerformer,Iepid,IProperties,ISerializable,IUIResource,IHealthMonitor
	{
		private const short VERSION=1;
		
		//Fixed values
		const ushort CatID=28;

		private const int ID_Name=0;
		private const int ID_CardType=1;
		private const int ID_Settings=2;
		private const int ID_ChkPeriod=3;
		private const int ID_TimePrice=4;
		private const int ID_UsePrice=5;
		private const int ID_MinValue=6;
		private const int ID_LowValue=7;
		private const int ID_CurValue=8;
		private const int ID_TotalValue=9;
		private const int ID_CardCode=10;
		private const int ID_CodeAddr=11;
		private const int ID_CurrCode=12;
		private const int ID_Monitor=13;
		/// <summary>
		/// Equals the number of ID_ constants above; it sizes propDescs and the name and
		/// description arrays, and the UI text tables hold entries in the same order.
		/// </summary>
		private const int PropertyCount=14;

		private const int IDM_SetProp=0;
		private const int IDM_Start=1;
		private const int IDM_Pause=2;
		private const int IDM_Resume=3;
		private const int IDM_Stop=4;
		private const int IDM_Count1=5;
		private const int IDM_Reset=6;
		private const int IDM_AssignActs=7;
		/// <summary>
		/// Sizes objMethods; each IDM_ value is an index into it and into objUIMethod and
		/// objUIMethodDesc, so their orders must agree.
		/// </summary>
		private const int MethodCount=8;

		#region "Static"
		private static Image DefImg;
		private static string TYPENAME ;
		private static string sDesc;
		private static clsUIMessages objUIType =new clsUIMessages(new ushort[1][]{new ushort[2]{1,0}},new string[1][]{new string[2]{"SmartCard","SmartCard"}});
		/// <summary>
		/// Entries are looked up by property index, which GetPropertyName passes straight through,
		/// so their order must follow the ID_ constants.
		/// </summary>
		private static clsUIMessages objUIProperty=new clsUIMessages(new ushort[14][]{new ushort[2]{1,0},new ushort[2]{1,1},new ushort[2]{1,2},new ushort[2]{1,3},new ushort[2]{1,4},new ushort[2]{1,5},new ushort[2]{1,6},new ushort[2]{1,7},new ushort[2]{1,8},new ushort[2]{1,9},new ushort[2]{1,10},new ushort[2]{1,11},new ushort[2]{1,12},new ushort[2]{1,13}},new string[14][]{new string[6]{"Name","姓名","分之壹柒","分之壹柒","分之壹柒","分之壹柒"},new string[6]{"Card type","卡片型式","分之壹柒","分之壹柒","分之壹柒","分之壹柒"},new string[6]{"Card setting","卡片設定","分之壹柒","分之壹柒","分之壹柒","分之壹柒"},new string[6]{"Check period","檢查週期","分之壹柒","分之壹柒","分之壹柒","分之壹柒"},new string[1]{"Time price"},new string[1]{"Use price"},new string[1]{"Min value"},new string[1]{"Low value"},new string[1]{"Current value"},new string[1]{"Total value"},new string[1]{"Card code"},new string[1]{"Code address"},new string[1]{"Current code"},new string[1]{"Device monitor"}});
		private static clsUIMessages objUIPropertyDesc=new clsUIMessages(new ushort[14][]{new ushort[2]{1,0},new ushort[2]{1,1},new ushort[2]{1,2},new ushort[2]{1,3},new ushort[2]{1,4},new ushort[2]{1,5},new ushort[2]{1,6},new ushort[2]{1,7},new ushort[2]{1,8},new ushort[2]{1,9},new ushort[2]{1,10},new ushort[2]{1,11},new ushort[2]{1,12},new ushort[2]{1,13}},new string[14][]{new string[6]{"Enter the card's name.","Enter the card's name.","分之壹柒","分之壹柒","分之壹柒","分之壹柒"},new string[6]{"Select the type of the card, such as GEMPlus.","Select the type of the card, such as GEMPlus.","分之壹柒","分之壹柒","分之壹柒","分之壹柒"},new string[6]{"How this object uses the smart card reader.","How this object uses the smart card reader.","分之壹柒","分之壹柒","分之壹柒","分之壹柒"},new string[6]{".","在 1~6 秒之間檢查！","分之壹柒","分之壹柒","分之壹柒","分之壹柒"},new string[1]{"The price of a second of use, taken from the card while time charging runs."},new string[1]{"The price CountDown takes from the card."},new string[1]{"GotMinValue occurs when a card put in holds at least this value."},new string[1]{"ValueLow occurs when the value on the card falls to this."},new string[1]{"The value on the card."},new string[1]{"The value taken from the cards in all."},new string[1]{"The code a card must hold to be accepted: its bytes as numbers joined by dots, such as 11.12.13.14."},new string[1]{"Where the code is on the card."},new string[1]{"The code of the card in the reader."},new string[1]{"Whether the health of the card reader is watched."}});
		/// <summary>
		/// Entries are looked up by event ID minus IDE_InsertCard, so index 0 is InsertCard and
		/// index 3 is ValueOut.
		/// </summary>
		private static clsUIMessages objUIEvent=new clsUIMessages(new ushort[4][]{new ushort[2]{1,0},new ushort[2]{1,1},new ushort[2]{1,2},new ushort[2]{1,3}},new string[4][]{new string[1]{"InsertCard"},new string[1]{"GotMinValue"},new string[1]{"ValueLow"},new string[1]{"ValueOut"}});
		private static clsUIMessages objUIEventDesc=new clsUIMessages(new ushort[4][]{new ushort[2]{1,0},new ushort[2]{1,1},new ushort[2]{1,2},new ushort[2]{1,3}},new string[4][]{new string[1]{"Occurs when a card with the card code is put in."},new string[1]{"Occurs when a card put in holds at least the min value."},new string[1]{"Occurs when the value on the card falls to the low value."},new string[1]{"Occurs when the value on the card runs out."}});
		private static clsUIMessages objUIMethod=new clsUIMessages(new ushort[8][]{new ushort[2]{1,0},new ushort[2]{1,1},new ushort[2]{1,2},new ushort[2]{1,3},new ushort[2]{1,4},new ushort[2]{1,5},new ushort[2]{1,6},new ushort[2]{1,7}},new string[8][]{new string[6]{"Set Propertry","","分之壹柒","分之壹柒","分之壹柒","分之壹柒"},new string[6]{"Start","","分之壹柒","分之壹柒","分之壹柒","分之壹柒"},new string[6]{"Pause","","分之壹柒","分之壹柒","分之壹柒","分之壹柒"},new string[6]{"Resume","","分之壹柒","分之壹柒","分之壹柒","分之壹柒"},new string[1]{"Stop"},new string[1]{"CountDown"},new string[1]{"Reset"},new string[1]{"AssignActions"}});
		private static clsUIMessages objUIMethodDesc=new clsUIMessages(new ushort[8][]{new ushort[2]{1,0},new ushort[2]{1,1},new ushort[2]{1,2},new ushort[2]{1,3},new ushort[2]{1,4},new ushort[2]{1,5},new ushort[2]{1,6},new ushort[2]{1,7}},new string[8][]{new string[6]{"Set object's property.","","分之壹柒","分之壹柒","分之壹柒","分之壹柒"},new string[6]{"Start card inspection.","","分之壹柒","分之壹柒","分之壹柒","分之壹柒"},new string[6]{"Hold count of smart card.","","分之壹柒","分之壹柒","分之壹柒","分之壹柒"},new string[6]{"Resume smart card count.","","分之壹柒","分之壹柒","分之壹柒","分之壹柒"},new string[6]{"Stop card checking.","","分之壹柒","分之壹柒","分之壹柒","分之壹柒"},new string[6]{"Count down the smart card.","","分之壹柒","分之壹柒","分之壹柒","分之壹柒"},new string[6]{"Reset card reader.","重設卡機","分之壹柒","分之壹柒","分之壹柒","分之壹柒"},new string[1]{"Assign actions to an event."}});
		/// <summary>
		/// Only their lengths are read, as the index bounds in GetPropertyName and GetPropertyDesc.
		/// </summary>
		private static string[] PROPNames=new string[PropertyCount];
		private static string[] PROPDescs=new string[PropertyCount];

		/// <summary>
		/// Shared by every instance; getMethod sets the owner to the calling instance each time, so
		/// the owner is whichever instance asked last.
		/// </summary>
		private static clsMethod[] objMethods=new clsMethod[MethodCount];
		static short eventCount=4;
		private static string[] EventNames=new string[4];
		private static string[] EventDescs=new string[4];

		#endregion
		
		#region "Members"
		int nParentID=0;
		bool bChanged=false;
		Image instImg=null;
		int nID=0;
		clsPropertyDesc[] propDescs=new clsPropertyDesc[PropertyCount];
		/// <summary>
		/// Filled in Init in IDE_ order, because getEventByID maps an event ID to its position
		/// here.
		/// </summary>
		IEvent[] EPevents=new IEvent[eventCount];

		clsEPEvent eInsertCard=new clsEPEvent(IDE_InsertCard);
		clsEPEvent eGotMinValue=new clsEPEvent(IDE_GotMinValue);
		clsEPEvent eValueLow=new clsEPEvent(IDE_ValueLow);
		clsEPEvent eValueOut=new clsEPEvent(IDE_ValueOut);
		/// <summary>
		/// Null while stopped; startCard builds a timer only when none exists, and stopCard
		/// disposes it and sets it back to null.
		/// </summary>
		System.Threading.Timer tm=null;
		TimerCallback onTimer=null;
		/// <summary>
		/// Written by startCard and stopCard on the caller's thread and by checkCard and setState
		/// on the timer's thread.
		/// </summary>
		enmSmartCardState Status=enmSmartCardState.Disabled;
		/// <summary>
		/// Built once in Init and handed to BeginInvoke, so each event is raised on the owner
		/// form's thread.
		/// </summary>
		System.Windows.Forms.MethodInvoker miInserCard;
		System.Windows.Forms.MethodInvoker miGotMinValue;
		System.Windows.Forms.MethodInvoker miLowValue;
		System.Windows.Forms.MethodInvoker miValueOut;
		/// <summary>
		/// chkPeriod is the check interval in seconds, clamped to 1 through 6. period is that
		/// interval in milliseconds and is read only when the timer is created.
		/// </summary>
		long chkPeriod=1;
		long period=1000;
		#endregion

		#region "Runtime values"
		//
		//Runtime values are not saved when this obeject is serialized.
		//		
		ushort lo=0;
		/// <summary>
		/// minValue, CurrentValue, lo, timeAmount and useAmount are all in card units, so each is
		/// limited to the ushort range.
		/// </summary>
		ushort minValue=0;
		ushort CurrentValue=0;
		
		/// <summary>
		/// Set by setTimePrice only when a tick's charge comes to at least one unit; Pause clears
		/// it and Resume sets it.
		/// </summary>
		bool bUseTimePrice=false;
		ushort timeAmount=0;
		ushort useAmount=0;
		/// <summary>
		/// Card units per unit of money; recomputed as the card's maximum amount over the
		/// configured dollar rate once a card is known, and 700 before that.
		/// </summary>
		double fRate=700;
		#endregion

		/// <summary>
		/// The GemPlusCard held as the settings property's core value; null until setDefault,
		/// OnDeserialize or a settings change assigns it.
		/// </summary>
		GemPlusCard card=null;	
		/// <summary>
		/// The target of every BeginInvoke. bNoOwner records that this object made the form itself
		/// and must close it.
		/// </summary>
		protected System.Windows.Forms.Form frmOwner=null;
		protected bool bNoOwner=false;
		IEPUIDesigner grpOwner =null;

		#region "Constructors"
		/// <summary>
		/// Loads the toolbox image from FRMRes resources and builds the method table shared by all
		/// instances.
		/// </summary>
		static SmartCard()
		{
			ResourceManager resources=new ResourceManager(typeof(FRMRes));
			DefImg=(Image)resources.GetObject("picSmartCard.Image");
			initMethods();
		}
		/// <summary>
		/// Defines the parameters of the method table. SetProp's first parameter may only name this
		/// owner's properties, and AssignActions' event parameter is seeded with the InsertCard
		/// event of an owner with IDs 0.
		/// </summary>
		private static void initMethods()
		{
			objMethods[IDM_SetProp]=new clsMethodSetProp("Set property","Set object's property.",IDM_SetProp,2);
			objMethods[IDM_SetProp].setParamDesc(0,"Property","The property to change");
			clsPropPerformerPropDesc pd=new clsPropPerformerPropDesc();
			pd.bRestrictToOwner=true; pd.nAttributes=2; pd.bAllowInPlaceEdit=false;
			objMethods[IDM_SetProp].setParameterType(0,pd);
			objMethods[IDM_SetProp].setParamDesc(1,"Value","The value to set the property to");
			objMethods[IDM_SetProp].setParameterType(1,new clsPropertyDesc());
			objMethods[IDM_Start]=new clsMethod("Start","Start card inspection.",IDM_Start,0);
			objMethods[IDM_Pause]=new clsMethod("Pause","Hold count of smart card.",IDM_Pause,0);
			objMethods[IDM_Resume]=new clsMethod("Resume","Resume smart card count.",IDM_Resume,0);
			objMethods[IDM_Stop]=new clsMethod("Stop","Stop card checking.",IDM_Stop,0);
			objMethods[IDM_Count1]=new clsMethod("CountDown","Count down the smart card.",IDM_Count1,0);
			objMethods[IDM_Reset]=new clsMethod("Reset","Reset card reader.",IDM_Reset,0);
			objMethods[IDM_AssignActs]=new clsMethod("AssignActions","Assign actions to an event.",IDM_AssignActs,2);
			objMethods[IDM_AssignActs].setParamDesc(0,"Event","The event to assign the actions to.");
			clsEventID ev=new clsEventID();
			clsPerformer owner=new clsPerformer();
			owner.ControlID=0; owner.PageID=0;
			ev.EventID=IDE_InsertCard; ev.EventOwner=owner;
			clsPropEventDesc pe=new clsPropEventDesc(0,false,ev);
			pe.bWritableEvent=false;
			objMethods[IDM_AssignActs].setParameterType(0,pe);
			objMethods[IDM_AssignActs].setParamDesc(1,"Actions","The action(s) to be assigned to the event.");
			objMethods[IDM_AssignActs].setParameterType(1,new clsPropActionsDesc(1,false,null));
		}
		public SmartCard()
		{
			Init();
		}
		/// <summary>
		/// Shared by both constructors. The deserialization constructor runs it before Load so the
		/// descriptors and events exist to receive the loaded values.
		/// </summary>
		private void Init()
		{
			onTimer=new TimerCallback(checkCard);
			miInserCard=new MethodInvoker(_onInsertCard);
			miGotMinValue=new MethodInvoker(_onGotMinValue);
			miLowValue=new MethodInvoker(_onLowValue);
			miValueOut=new MethodInvoker(_onValueOut);
			propDescs[ID_Name]=new clsPropertyDesc(ID_Name,false,"SmartCard"); //SmartCard's name
			propDescs[ID_Name].bRuntimeReadOnly=true;
			propDescs[ID_Name].nAttributes=(int)enumPropertyAttributes.enumNotCopyable; 
			propDescs[ID_CardType]=new PropSmartCardTypeDesc(ID_CardType,false,null);
			propDescs[ID_Settings]=new PropCardSettingDesc(ID_Settings,false,null);
			propDescs[ID_ChkPeriod]=new clsPropertyDesc(ID_ChkPeriod,false,1L);
			propDescs[ID_TimePrice]=new clsPropertyDesc(ID_TimePrice,false,0d);
			propDescs[ID_UsePrice]=new clsPropertyDesc(ID_UsePrice,false,0d);
			propDescs[ID_MinValue]=new clsPropertyDesc(ID_MinValue,false,0d);
			propDescs[ID_LowValue]=new clsPropertyDesc(ID_LowValue,false,1d);
			propDescs[ID_CurValue]=new clsPropertyDesc(ID_CurValue,false,0d);
			propDescs[ID_CurValue].bRuntimeReadOnly=true;
			propDescs[ID_CurValue].bReadOnly=true;
			propDescs[ID_TotalValue]=new clsPropertyDesc(ID_TotalValue,false,0d);
			propDescs[ID_TotalValue].bRuntimeReadOnly=true;
			propDescs[ID_TotalValue].bReadOnly=true;
			// Parsed by setCardCode into the bytes 11, 12, 13 and 14 when OnPropertyChange handles
			// this index.
			propDescs[ID_CardCode]=new clsPropertyDesc(ID_CardCode,false,"11.12.13.14");
			propDescs[ID_CodeAddr]=new clsPropertyDesc(ID_CodeAddr,false,5);
			propDescs[ID_CurrCode]=new clsPropertyDesc(ID_CurrCode,false,"");
			propDescs[ID_CurrCode].bRuntimeReadOnly=true;
			propDescs[ID_CurrCode].bReadOnly=true;
			propDescs[ID_Monitor]=new clsPropBoolDesc(ID_Monitor,false,false);
			clsProperty.AssignOwner (this);
			EPevents[0]=eInsertCard;
			EPevents[1]=eGotMinValue;
			EPevents[2]=eValueLow;
			EPevents[3]=eValueOut;
		}
		#endregion

		#region "ISerializable Members"
		virtual public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			clsPerformerSerializer s=new clsPerformerSerializer(this);
			s.Save(info,context);
		}
		/// <summary>
		/// Restores property values through clsPerformerSerializer; the card and the runtime fields
		/// are set up later, in OnDeserialize.
		/// </summary>
		protected SmartCard(SerializationInfo info, StreamingContext context)
		{
			Init();
			clsPerformerSerializer s=new clsPerformerSerializer(this);
			s.Load(info,context);
		}
		#endregion
		#region "IPerformer Members"
		short IPerformer.Version
		{
			get
			{
				return VERSION;
			}
		}

		int IPerformer.ParentID
		{
			get
			{
				return nParentID;
			}
			set
			{
				nParentID=value;
			}
		}

		void IPerformer.OnRebindData()
		{
		}

		void IPerformer.OnLanguageChange()
		{
		}

		/// <summary>
		/// Names the instance, takes the card from the settings property, loads its configuration
		/// and derives fRate. Only the name change is replayed, which sets the changed flag.
		/// </summary>
		void IPerformer.setDefault()
		{
			string sOriginalName=((Iepid)this).InstanceName;
			propDescs[ID_Name].objProperty.setProperty(sOriginalName);
			card=(GemPlusCard)propDescs[ID_Settings].objProperty.getCoreValue();
			card.objConfig.loadSmartCard();
			fRate=card.MaxCardAmount/card.objConfig.dollarRate;
			bool bReload=false;
			((IProperties)this).OnPropertyChange(ID_Name,propDescs[ID_Name].objProperty.getCoreValue(),ref bReload);
		}
		void IPerformer.OnModeChange(bool bRun)
		{
		}
		void IPerformer.OnDeserialize()
		{
			// Looks for the parent form, because BeginInvoke needs a form on a UI thread.
			frmOwner=clsAppGlobals.RequestFindPerformer(((IPerformer)this).ParentID,0,true,false) as CyvoLix.EPForm;
			if (frmOwner==null)
			{
				bNoOwner=true;
				// Show followed by Hide creates the window handle that BeginInvoke needs while the
				// form stays out of sight.
				frmOwner=new FRMRes();
				frmOwner.Show();
				frmOwner.Hide();
			}
			else
			{
				bNoOwner=false;
			}
			card=(GemPlusCard)propDescs[ID_Settings].objProperty.getCoreValue();
			card.objConfig.loadSmartCard();
			fRate=card.MaxCardAmount/card.objConfig.dollarRate;
			bool bReload=false;
			// Replays every property except the name. Each handler reads the stored value, so this
			// copies the loaded settings into card, fRate, prices, thresholds and code.
			for (int i=1;i<PropertyCount;i++)
			{
				((IProperties)this).OnPropertyChange(i,propDescs[i].objProperty.getCoreValue(),ref bReload);
			}
		}
		/// <summary>
		/// Stops the reader first so that no timer tick calls BeginInvoke on a form that is being
		/// closed.
		/// </summary>
		void IPerformer.OnClosing()
		{
			stopCard();
			if (bNoOwner && frmOwner!=null)
			{
				if (!frmOwner.IsDisposed)
				{
					frmOwner.Close();
				}
				frmOwner=null;
			}
		}
		void IPerformer.setRunData(string dataName,object data)
		{
		}
		object IPerformer.getRunData(string dataName)
		{
			return null;
		}
		IEPUIDesigner IPerformer.GroupOwner
		{
			set
			{
				grpOwner=value;
			}
			get
			{
				return grpOwner;
			}
		}

		int IPerformer.getMethodCount()
		{
			return MethodCount;
		}

		/// <summary>
		/// Returns the shared method object after pointing it and its parameter descriptors at this
		/// instance and refreshing its name and description in the current language; an index out
		/// of range gives null.
		/// </summary>
		clsMethod IPerformer.getMethod(int index)
		{
			if (index>=0 && index<MethodCount)
			{
				objMethods[index].owner=this;
				for (int i=0;i<objMethods[index].ParamCount;i++)
				{
					clsPropertyDesc  desc=objMethods[index].getParameterType(i);
					if (desc!=null)
					{
						desc.SetOwner (this);
					}
				}
				objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod,(ushort)index),clsAppGlobals.objUIText.GetText(objUIMethodDesc,(ushort)index));
				return objMethods[index];
			}
			return null;
		}

		void IPerformer.OnSetMethodParameter(clsMethod Method)
		{
			
		}

		System.Windows.Forms.DialogResult IPerformer.SetActionParameters(clsMethod Method,clsAction objAct)
		{
			return DialogResult.Retry;
		}

		#endregion


		#region "Events"

		/// <summary>
		/// These IDs are consecutive, since EventIDtoIndex subtracts IDE_InsertCard from them.
		/// </summary>
		private const int IDE_InsertCard=200;
		private const int IDE_GotMinValue=201;
		private const int IDE_ValueLow=202;
		private const int IDE_ValueOut=203;

		/// <summary>
		/// These run on the owner form's thread, reached through BeginInvoke from checkCard or
		/// setState.
		/// </summary>
		void _onInsertCard()
		{
			eInsertCard.epHandler(this,null);
		}

		void _onGotMinValue()
		{
			eGotMinValue.epHandler(this,null);
		}

		void _onLowValue()
		{
			eValueLow.epHandler(this,null);
		}

		void _onValueOut()
		{
			eValueOut.epHandler(this,null);
		}

		/// <summary>
		/// Timer callback on a thread-pool thread. It reads the counter, raises the events for a
		/// newly inserted card, takes the time charge when it is on, and lets setState handle the
		/// thresholds.
		/// </summary>
		private void checkCard(object sender)
		{


			CurrentValue=card.ReadCounter();
			
			// NoValue with a positive count means a card has just come in. With minValue 350, a
			// count of 500 raises InsertCard and then GotMinValue, while a count of 200 raises
			// only InsertCard; either way the state becomes Normal.
			if (CurrentValue>0 && Status==enmSmartCardState.NoValue)
			{
				frmOwner.BeginInvoke(miInserCard);
				if (CurrentValue>=minValue)
				{
					Status=enmSmartCardState.Normal;
					frmOwner.BeginInvoke(miGotMinValue);
				}
				else
				{
					Status=enmSmartCardState.Normal;
				}
			}
			if (bUseTimePrice)
			{
				// Uses the value just read together with the per-tick amount from setTimePrice,
				// and keeps the value the card returns.
				CurrentValue=card.CountDown(CurrentValue,timeAmount);
			}
			setState();
		}
		/// <summary>
		/// Reaching 0 from Normal or LoValue raises ValueOut; reaching 0 from Disabled only moves
		/// to NoValue. Any value above lo gives Normal with no event.
		/// </summary>
		private void setState()
		{
			if (CurrentValue==0)
			{
				if (Status!=enmSmartCardState.NoValue)
				{
					if (Status==enmSmartCardState.LoValue || Status==enmSmartCardState.Normal)
					{
						Status=enmSmartCardState.NoValue;
						frmOwner.BeginInvoke(miValueOut);
					}
					else
					{
						Status=enmSmartCardState.NoValue;
					}
				}
			}
			else if (CurrentValue>lo)
			{
				if (Status!=enmSmartCardState.Normal)
				{
					Status=enmSmartCardState.Normal;
				}
			}
			else //lo >currentvalue
			{
				// Covers values from 1 through lo, and ValueLow fires only when the state leaves
				// Normal. At fRate 700 with a low value of 1, lo is 700, so a count of 700 raises
				// ValueLow and a count of 701 stays Normal.
				if (Status==enmSmartCardState.Normal)
				{
					Status=enmSmartCardState.LoValue;
					frmOwner.BeginInvoke(miLowValue);
				}
			}
		}
			
		/// <summary>
		/// Removes the text before the first dot from s and returns it, dropping the dot. From
		/// "11.12" it returns "11" and leaves "12".
		/// </summary>
		private string popPeriod(ref string s)
		{
			if (s==null)
			{
				s="";
				return "";
			}
			if (s.Length==0)
			{
				return "";
			}
			string result="";
			int idx=s.IndexOf('.');
			if (idx<0)
			{
				result=s;
				s="";
			}
			else if (idx==0)
			{
				// A leading dot yields an empty segment, and an empty segment ends setCardCode's
				// loop, so in "11..12" only 11 is kept.
				result="";
				s=s.Substring(1);
			}
			else if (idx>=s.Length-1)
			{
				// A dot at the very end is dropped: "14." returns "14" and leaves s empty.
				result=s.Substring(0,s.Length-1);
				s="";
			}
			else
			{
				result=s.Substring(0,idx);
				s=s.Substring(idx+1);
			}
			return result;
		}
		private void setCardCode(string s)
		{
			int len=0;
			byte[] code=null;
			for (string oneCodeString=popPeriod(ref s);oneCodeString.Length>0;oneCodeString=popPeriod(ref s))
			{
				if (code==null)
				{
					code=new byte[1];
					len=0;
				}
				else //get new array
				{
					len=code.Length;
					byte[] newarray=new byte[len+1];
					for (int i=0;i<len;i++)
					{
						newarray[i]=code[i];
					}
					code=newarray;
				}
				code[len]=clsProperty.ToByte(oneCodeString);
			}
			// An empty string leaves code null, and that null is what the card receives.
			card.CardCode=code;
		}


		/// <summary>
		/// Moves to NoValue only when the channel opens, so that checkCard's first positive reading
		/// counts as an insertion.
		/// </summary>
		private void startCard()
		{
			if (card.OpenChannel())
			{
				Status=enmSmartCardState.NoValue;
				if (tm==null)
				{
					// A due time of 0 makes the first check run at once. A later change to the
					// period has no effect until the timer is rebuilt after a stop.
					tm=new System.Threading.Timer(onTimer,null,0,period);
				}
			}
			else
			{
				Status=enmSmartCardState.Disabled;				
			}
		}
		/// <summary>
		/// Disposes the timer before closing the session and the channel, then marks the card
		/// Disabled.
		/// </summary>
		private void stopCard()
		{
			if (tm!=null)
			{
				tm.Dispose();
				tm=null;
			}
			card.CloseSession();
			card.CloseChannel();
			Status=enmSmartCardState.Disabled;
		}
		/// <summary>
		/// Takes useAmount from the card once, and does nothing when the channel is closed. The
		/// single-argument CountDown reports the new value, and setState raises any threshold
		/// event.
		/// </summary>
		private void countDown()
		{
			if (card.ChannelOpened)
			{
				CurrentValue=card.CountDown(useAmount);
				setState();
			}
		}
		/// <summary>
		/// Only switches time charging; the timer keeps reading the card and raising events.
		/// </summary>
		private void Pause()
		{
			bUseTimePrice=false;
		}
		private void Resume()
		{
			bUseTimePrice=true;
		}
		/// <summary>
		/// Runs the method picked by the action's method ID. Any exception is reported through
		/// NotifyException and never propagates.
		/// </summary>
		void IPerformer.DO(clsAction objAction,object sender,EPSTDEventArgs e)
		{
			try{
				switch (objAction.nMethodID)
				{
				case IDM_SetProp://Set Property of EPForm
					clsPropPerformerProp p=objAction.methodParams[0] as clsPropPerformerProp;
					clsPerformerProp pp=objAction.methodParams[0].getValue() as clsPerformerProp;
					if (pp!=null && p!=null)
					{
						((IProperties)this).setProperty(pp.PropertyID,pp.AdditionalID,objAction.methodParams[1].getCoreValue());
					}
					break;
				case IDM_Start:
					startCard();
					break;
				case IDM_Pause:
					Pause();
					break;
				case IDM_Resume:
					Resume();
					break;
				case IDM_Stop:
					stopCard();
					break;
				case IDM_Count1:
					countDown();
					break;
				case IDM_Reset:
					// Calls ResetValue on the card's configuration object.
					card.objConfig.ResetValue();
					break;
				case IDM_AssignActs://assign actions to an event
					clsEventID evId=objAction.methodParams[0].getCoreValue() as clsEventID;
					if (evId!=null)
					{
						clsPerformerActions acts=objAction.methodParams[1].getCoreValue() as clsPerformerActions;
						if (acts!=null)
						{
							// Builds the task through the global loader, asking for a task when
							// bIsTask is false, and attaches it to the chosen event's base event.
							IEvent objEvent=((IPerformer)this).getEventByID(evId.EventID);
							if (objEvent!=null && clsAppGlobals.OnLoadEventHandler!=null)
							{
								clsTask task=clsAppGlobals.OnLoadEventHandler(!acts.bIsTask,acts.ActionID);
								objEvent.getBaseEvent().setTask(task);
							}
						}
					}
					break;
				default:
					break;
				}
				
			}
			catch(Exception ex)
			{
				clsAppGlobals.NotifyException(this,ex);
			}
		}
		#endregion
		#region "IEventProvider Members"
		int IPerformer.getEventCount()
		{
			return eventCount;
		}

		IEvent IPerformer.getEventByIndex(int Index)
		{
			if (Index>=0 && Index<eventCount)
			{
				return EPevents[Index];
			}
			return null;
		}
		/// <summary>
		/// Maps 200 through 203 to 0 through 3. Other IDs fall outside that range, so the lookups
		/// return null or an empty string.
		/// </summary>
		private int EventIDtoIndex(int eventID)
		{
			return eventID-IDE_InsertCard;
		}

		IEvent IPerformer.getEventByID(int eventID)
		{
			return ((IPerformer)this).getEventByIndex(EventIDtoIndex(eventID));
		}

		string IPerformer.getEventNameByID(int ID)
		{
			int idx=EventIDtoIndex(ID);
			if (idx>=0 && idx<eventCount)
			{
				return clsAppGlobals.objUIText.GetText(objUIEvent,(ushort)idx);
			}
			return "";
		}

		string IPerformer.getEventDescByID(int ID)
		{
			int idx=EventIDtoIndex(ID);
			if (idx>=0 && idx<eventCount)
			{
				return clsAppGlobals.objUIText.GetText(objUIEventDesc,(ushort)idx);
			}
			return "";
		}
		#endregion
		
		#region "IProperties"

		/// <summary>
		/// 返回屬性(property)的數量
		/// </summary>
		int IProperties.Count
		{
			get
			{
				return propDescs.Length;
			}
		}
		string IProperties.GetPropertyName(int index)
		{
			if (index>=0 && index<PROPNames.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIProperty,(ushort)index);
			}
			return "";
		}

		string IProperties.GetPropertyDesc(int index)
		{
			if (index>=0 && index<PROPDescs.Length)
			{
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc,(ushort)index);
			}
			return "";
			
		}

		clsPropertyDesc IProperties.GetDescObject(int index)
		{
			if (propDescs!=null && index>=0 && index<propDescs.Length)
			{
				return propDescs[index];
			}
			return null;
			
		}

		/// <summary>
		/// Reading indexes 8, 9 and 12 overwrites the stored value from the card every time, so a
		/// read touches the reader; before setDefault or OnDeserialize there is no card and 9 and 12
		/// keep their values. Card units are divided back by fRate: 350 units at 700 shows as
		/// 0.5.
		/// </summary>
		clsPropertyDesc IProperties.this[int index]
		{
			get
			{
				clsPropertyDesc result=null;
				if (index>=0 && index<propDescs.Length)
				{
					result=propDescs[index];
					switch (index)
					{
						case ID_CurValue://current value
							double curValue=CurrentValue/fRate;
							result.objProperty.setProperty(curValue);
							break;
						case ID_TotalValue://total value
							if (card==null) break;
							double totalValue=card.objConfig.ValueCollected/fRate;
							result.objProperty.setProperty(totalValue);
							break;
						case ID_CurrCode://current code
							if (card==null) break;
							// Reads four bytes at the configured code address, the same length as
							// the default code.
							byte addr=clsProperty.ToByte(propDescs[ID_CodeAddr].objProperty.getCoreValue());
							result.objProperty.setProperty(card.ReadString(addr,4));
							break;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// The charge per tick is the price per second times the check period, in card units. At
		/// fRate 700, a period of 2 and a price of 0.01, that is 14 units. A price of 0.001 with a
		/// period of 1 gives 0.7, which truncates to 0 and turns charging off.
		/// </summary>
		private void setTimePrice(object price)
		{
			double d=clsProperty.ToDouble(price);
			double amount=chkPeriod*d;
			timeAmount=(ushort)(fRate*amount);
			if (timeAmount<1)
			{
				bUseTimePrice=false;
			}
			else
			{
				bUseTimePrice=true;
			}
		}

		/// <summary>
		/// Ignores rawData and reads the value already stored in the descriptor. A null stored
		/// value changes nothing, and exceptions are swallowed, such as one from setting the code
		/// address before a card exists.
		/// </summary>
		void IProperties.OnPropertyChange(int index,object rawData,ref bool bReload)
		{
			if (index>=0 && index<PropertyCount)
			{
				try
				{
					object objValue=propDescs[index].objProperty.getCoreValue();
					if (objValue!=null)
					{
						switch (index)
						{
							case ID_Settings:
								card=(GemPlusCard)objValue;
								fRate=card.MaxCardAmount/card.objConfig.dollarRate;
								break;
							case ID_ChkPeriod:
								chkPeriod=clsProperty.ToLong(objValue);
								// A period of 10 becomes 6, so period is 6000 ms.
								if (chkPeriod<1)
								{
									chkPeriod=1;
								}
								if (chkPeriod>6)
								{
									chkPeriod=6;
								}
								period=chkPeriod*1000;
								// The time charge depends on the period, so it is recomputed here.
								setTimePrice(propDescs[ID_TimePrice].objProperty.getCoreValue());
								break;
							case ID_TimePrice://time price
								setTimePrice(objValue);
								break;
							case ID_UsePrice://use amount
								// Money to card units: a use price of 0.5 at fRate 700 gives 350.
								useAmount=(ushort)(fRate*clsProperty.ToDouble(objValue));
								break;
							case ID_MinValue://min value
								minValue=(ushort)(fRate*clsProperty.ToDouble(objValue));
								break;
							case ID_LowValue://lo value
								lo=(ushort)(fRate*clsProperty.ToDouble(objValue));
								break;
							case ID_CardCode://card code
								setCardCode(clsProperty.ToString (objValue));
								break;
							case ID_CodeAddr: //codeAddr
								card.codeAddr=clsProperty.ToByte (objValue);
								break;
							case ID_Monitor: //device monitor
								// Turns health monitoring of this object on or off in the global
								// registry.
								if (clsProperty.ToBool(objValue))
								{
									clsAppGlobals.RegisterDeviceMonitor(this);
								}
								else
								{
									clsAppGlobals.UnregisterDeviceMonitor(this);
								}
								break;
						}
						((IProperties)this).Changed=true;
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Writes are ignored in run mode, so only design-time edits mark the object as changed.
		/// </summary>
		bool IProperties.Changed
		{
			set
			{
				if (!clsAppGlobals.RunMode)
				{
					bChanged=value;
				}
			}
			get
			{
				return bChanged;
			}
		}
			
		/// <summary>
		/// A null value is ignored, and the runtime fields are updated only when the descriptor
		/// accepts the value.
		/// </summary>
		void IProperties.setProperty(int index,object key,object oValue)//published
		{
			if (oValue==null)
			{
				return;
			}
			if (index>=0 && index<propDescs.Length)
			{
				if (propDescs[index].objProperty.setProperty(key,oValue))
				{
					bool changed=false;
					((IProperties)this).OnPropertyChange(index,oValue,ref changed);
				}
			}
		}

		object IProperties.getProperty(int index,object key)
		{
			// Goes through the indexer, so reading the current value, total or code refreshes it
			// from the card first.
			clsPropertyDesc p=((IProperties)this)[index];
			if (p!=null && p.objProperty!=null)
			{
				return p.objProperty.getCoreValue(key);
			}
			return null;
		}
		#endregion

		#region "Iepid"

		string Iepid.StaticTypeName
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(objUIType,0);
			}
			
			set
			{
				TYPENAME=value;
			}
			
		}
		string Iepid.StaticParentCategory
		{
			get
			{
				return "";
			}
		}
	


		string  Iepid.StaticCategory
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes,4);
			}
		}

		string Iepid.StaticDescription
		{

			get
			{
				return clsAppGlobals.objUIText.GetText(objUIType,1);
			}

			set
			{
				sDesc=value;
			}
		}

		/// <summary>
		/// Falls back to the shared image from the resources when no image is set for the instance.
		/// </summary>
		System.Drawing.Image Iepid.ImageIcon
		{
			get
			{
				if (instImg!=null)
				{
					return instImg;
				}
				return DefImg;
			}
			set
			{
				instImg=value;
			}
		}
			

		string Iepid.InstanceName
		{
			get
			{
				return (propDescs[ID_Name].objProperty.getCoreValue() as string); 
			}
			set
			{
				propDescs[ID_Name].objProperty.setTypeAndValue(value);
			}
		}

		int Iepid.ID
		{
			get
			{
				return nID;
			}
			set
			{
				nID=value;
			}
		}

		#endregion


		public IUIText[] GetUITexts()
		{
			IUIText[] Texts=new IUIText[7];
			Texts[0]=objUIType;
			Texts[1]=objUIProperty ;
			Texts[2]=objUIPropertyDesc;
			Texts[3]=objUIMethod;
			Texts[4]=objUIMethodDesc;
			Texts[5]=objUIEvent;
			Texts[6]=objUIEventDesc;
			return Texts;
		}
		/// <summary>
		/// Return the name of the device.
		/// </summary>
		public string DeviceID()
		{
			return ((Iepid)this).InstanceName;
		}
		/// <summary>
		/// Check the health of the device that this object is manipulating.
		/// </summary>
		/// <returns>
		/// If no error: return "OK"
		/// if error: Return the current error message.
		/// if device can not be manipulated at this time: Return ""
		/// </returns>
		public  string HealthInfo()
		{
			if (card!=null)
			{
				if (card.CheckCard() )
				{
					return "OK";
				}
				return card.GetErrStr();
			}
			return "";
		}
		/// <summary>
		/// The native DLLs the reader needs, as one comma-separated string.
		/// </summary>
		public string DistributionFiles()
		{
			return "VBTOOL32.DLL,W32CFGCR.DLL,W32GCHAN.DLL,W32GCR40.DLL,W32GEMER.DLL,W32GESIN.DLL,W32GR09.DLL,W32GTSER.DLL";
		}
	}
}
