/*
 * Exposes one string as a set of properties for a performer component. The inputs (String,
 * StartIndex, Sub-length, Search, Key) are held in property descriptors, and the outputs (Length,
 * SubString, Found, LeftSub, Encryption and the rest) are recomputed from those inputs each time
 * the indexer reads them. A static constructor builds the shared property names, method objects
 * and localizable UI message groups once; the name and description lookups then read the texts
 * back from those groups by index. Actions run through DO, which sets a chosen property, trims
 * String in place, or writes a replacement into Result. Encryption and decryption call native
 * functions and cache the last source and key per instance, so each call repeats only when one of
 * them changes.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Runtime.InteropServices;

namespace CyvoLix
{
	/// <summary>
	/// Each instance owns its descriptor array, its image and its encryption caches. The method
	/// objects, name tables and UI message groups are static and shared by every instance.
	/// </summary>
	[Serializable]
	public class EPString : IPerformer, Iepid, IProperties, ISerializable, IUIResource
	{
		#region Constants
		private const short VERSION = 2;

		/// <summary>
		/// Method IDs double as indexes into objMethods and into the method UI message groups, so
		/// they must run contiguously from 0 to MethodCount-1.
		/// </summary>
		private const int IDM_SetProp = 0;
		private const int IDM_Trim = 1;
		private const int IDM_replace = 2;
		private const int MethodCount = 3;

		/// <summary>
		/// Property IDs index propDescs, PROPNames, PROPDescs and the property UI message groups.
		/// They must run contiguously from 0 to PropertyCount-1, so adding a property also means
		/// raising PropertyCount.
		/// </summary>
		private const short ID_Name = 0;
		private const short ID_String = 1;
		private const short ID_Size = 2;
		private const short ID_StartIndex = 3;
		private const short ID_Length = 4;
		private const short ID_SubString = 5;
		private const short ID_Search = 6;
		private const short ID_SearchLen = 7;
		private const short ID_Found = 8;
		private const short ID_FoundNoCase = 9;
		private const short ID_Equal = 10;
		private const short ID_EqualNoCase = 11;
		private const short ID_BeginWith = 12;
		private const short ID_BeginWithI = 13;
		private const short ID_EndWith = 14;
		private const short ID_EndWithI = 15;
		private const short ID_Left = 16;
		private const short ID_Right = 17;
		private const short ID_Trim = 18;
		private const short ID_Result = 19;
		private const short ID_Key = 20;
		private const short ID_Encryption = 21;
		private const short ID_Decryption = 22;


		/// <summary>
		/// Sizes every per-property array and bounds every property loop, so it must equal the
		/// number of ID_ constants above (23, from 0 to 22).
		/// </summary>
		private const short PropertyCount = 23;
		/// <summary>
		/// With zero events, the event arrays have length 0, the event loops in InitUIRes never
		/// run, and every event index check fails.
		/// </summary>
		private const int eventCount = 0;

		private const ushort CatID = 67;

		private static string    TYPENAME = "String";
		private static string    sDesc = "This performer allows your applications to do string operations. For example, get left/right part of a string, get sub-string, search for string, replace strings, etc.";

		private static Image    DefImg;
		private static string[] EventNames = new string[eventCount];
		private static string[] EventDescs = new string[eventCount];

		/// <summary>
		/// One array is shared by all instances; getMethod rebinds the owner of the returned object
		/// to the calling instance each time.
		/// </summary>
		private static clsMethod[] objMethods = new clsMethod[MethodCount];

		private static string[] PROPNames = new string[PropertyCount];
		private static string[] PROPDescs = new string[PropertyCount];

		private static clsUIMessages objUIType;
		private static clsUIMessages objUIProperty;
		private static clsUIMessages objUIPropertyDesc;
		private static clsUIMessages objUIEvent;
		private static clsUIMessages objUIEventDesc;
		private static clsUIMessages objUIMethod;
		private static clsUIMessages objUIMethodDesc;

		// DLL calls to InstallLib.dll 
		[ DllImport ( "InstallLib.dll", CharSet = CharSet.Ansi)]
			internal static extern void EncryptString( string key, string sSrc, System.Text.StringBuilder sEnc );
		/// <summary>
		/// Both native functions take the key and source as ANSI strings and write their output
		/// into the caller's StringBuilder. The indexer sizes that builder before each call.
		/// </summary>
		[ DllImport ( "InstallLib.dll", CharSet = CharSet.Ansi)]
			internal static extern void DecryptString( string key, string sSrc, System.Text.StringBuilder sDec );
		#endregion



		/// <summary>
		/// Reads the current core value of the String property as text. Every derived property and
		/// the Trim and Replace actions read their input through here.
		/// </summary>
		public string sMyString { get { return clsProperty.ToString( propDescs[ ID_String ].objProperty.getCoreValue() ); } }


		/// <summary>
		/// sString and sKey hold the source and key of the last encryption, and sDecString and
		/// sDecKey those of the last decryption. bDelayed becomes true after an instance's first
		/// decryption call.
		/// </summary>
		string sString = "";
		string sKey = "";
		string sDecString = "";
		string sDecKey = "";
		bool bDelayed = false;


		int nParentID = 0;
		Image instImg = null;

		int nID = 0;

		/// <summary>
		/// This array is sized by eventCount, which is 0. The bounds checks in SetEventObject and
		/// getEventByIndex therefore reject every index.
		/// </summary>
		IEvent[] EPevents = new IEvent[eventCount];

		IEPUIDesigner grpOwner = null;

		private bool bDirty = false;

		clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];

		public EPString()
		{
			Init();
		}

		/// <summary>
		/// initPropertyNames and initMethodEventNames must run before InitUIRes, because InitUIRes
		/// copies PROPNames, PROPDescs and the method names into the UI message defaults.
		/// </summary>
		static EPString()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));

			DefImg = (System.Drawing.Bitmap)( resources.GetObject("picString.Image") );
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}

		/// <summary>
		/// Both the public constructor and the deserialization constructor call this, so propDescs
		/// is filled before any property access or load.
		/// </summary>
		private void Init()
		{

			initPropertyTypes();
			initEvents();

		}


		private static void initMethodEventNames()
		{
			// Parameter 0 selects a property of this performer: it is restricted to its owner and
			// cannot be edited in place. Parameter 1 holds the value. DO reads them back in this
			// order as methodParams[0] and methodParams[1].
			objMethods[IDM_SetProp] = new clsMethodSetProp( "Set property", "Change the property of this object", IDM_SetProp, 2 );
			objMethods[IDM_SetProp].setParamDesc( 0, "Property", "The property to change" );
			clsPropPerformerPropDesc obb = new clsPropPerformerPropDesc();
			obb.bRestrictToOwner = true;
			obb.nAttributes = 2;
			obb.bAllowInPlaceEdit = false;

			objMethods[IDM_SetProp].setParameterType( 0, obb );

			objMethods[IDM_SetProp].setParamDesc( 1, "Value", "The value to set the property to" );
			objMethods[IDM_SetProp].setParameterType( 1, new clsPropertyDesc() );

			objMethods[IDM_Trim] = new clsMethod( "Trim", "Remove the leading and ending white spaces from the String property. Note that if teh String property is linked to another property, calling this method will break the link. That is, when the linked property changes, the String property will no longer change.", IDM_Trim, 0 );
			objMethods[IDM_replace] = new clsMethod( "Replace", "Search the String property and replace all sub-strings indicated by Search property with the string specified by Replace parameter.", IDM_replace, 1  );
			// Example: String is 123abc123, Search is 23 and the parameter is XY, so Result
			// becomes 1XYabc1XY, while String itself is left unchanged.
			objMethods[IDM_replace].setParamDesc(0, "Replace", "This is the string to be used to replace all occurances of Search property in String property. For example, suppose String property is 123abc123, Search property is 23, Replace parameter is XY. After calling this method, the Result property will become 1XYabc1XY" );
			objMethods[IDM_replace].setParameterType(0, new clsPropertyDesc(0, false, "") );

		}



		/// <summary>
		/// This returns -1 for every ID, so getEventByID returns null and both event text lookups
		/// return an empty string.
		/// </summary>
		public static int EventIDtoIndex( int ID )
		{
			return -1;
		}

		private void initEvents()
		{

		}

		/// <summary>
		/// With eventCount at 0, the condition is never true and nothing is stored.
		/// </summary>
		public void SetEventObject( int index, IEvent ev )
		{
			if (index >= 0 && index < eventCount )
			{
				EPevents[index] = ev;
			}
		}

		#region IPerformer Members

		public short Version
		{
			get { return VERSION; }
		}

		public int ParentID
		{
			get { return nParentID; }
			set { nParentID = value; }
		}


		public void OnLanguageChange()
		{
		}


		public void setDefault()
		{
			// InstanceName reads this same Name descriptor, so the call writes the current name
			// back into it.
			propDescs[ID_Name].objProperty.setProperty( ((Iepid)this).InstanceName );
		}


		/// <summary>
		/// Starts at 1 and so skips Name. OnPropertyChange only sets Changed, so the net effect is
		/// to mark the instance dirty outside run mode. Any exception is swallowed.
		/// </summary>
		public void OnDeserialize()
		{
			try
			{
				bool xx = false;
				for ( int i=1; i<PropertyCount; i++ )
				{
					((IProperties)this).OnPropertyChange( i, null, ref xx );
				}
			}
			catch{}  
		}

		public void setRunData(string dataName, object data)
		{
		}

		public object getRunData(string dataName)
		{
			return null;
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


		public IEPUIDesigner GroupOwner
		{
			get	{return grpOwner;}
			set {grpOwner = value;}
		}

		public int getMethodCount()
		{
			return MethodCount;
		}

		/// <summary>
		/// The returned clsMethod is the shared static object. Its owner and the owners of its
		/// parameter types are reassigned to this instance, and its texts are replaced with the
		/// localized ones on each call.
		/// </summary>
		public clsMethod getMethod( int index)
		{
			if (index >= 0 && index < MethodCount )
			{
				objMethods[index].owner = this;

				for (int i=0; i<objMethods[index].ParamCount; i++ )
				{
					objMethods[index].getParameterType(i).SetOwner( this );
				}

				// Looks up the method's name and description by method index in the localized
				// message groups. These override the default texts that initMethodEventNames gave
				// the constructor.
				objMethods[index].SetDescription( clsAppGlobals.objUIText.GetText( objUIMethod, (ushort) index  ),  
					clsAppGlobals.objUIText.GetText( objUIMethodDesc, (ushort) index ) );

				return objMethods[index];
			}

			return null;
		}

		public DialogResult SetActionParameters( clsMethod Method, clsAction objAct )
		{
			return DialogResult.Retry;
		}


		public void OnSetMethodParameter( clsMethod Method )
		{
		}

		/// <summary>
		/// Dispatches on the action's method ID. Any other ID falls through the switch and does
		/// nothing.
		/// </summary>
		public void DO( clsAction objAction, object sender, EPSTDEventArgs e )
		{ 
			try
			{
				string sVal;
				switch( objAction.nMethodID )
				{
					case IDM_SetProp:
						// Both conversions must succeed: parameter 0 must be a
						// clsPropPerformerProp and its value a clsPerformerProp. Otherwise the
						// action is silently ignored. The value is then fetched with the target's
						// AdditionalID as the key.
						clsPropPerformerProp ppp = objAction.methodParams[0] as CyvoLix.clsPropPerformerProp;
						clsPerformerProp pp = objAction.methodParams[0].getValue() as CyvoLix.clsPerformerProp;
						if ( pp != null && ppp != null )
						{
							((IProperties)this).setProperty( pp.PropertyID,  pp.AdditionalID, objAction.methodParams[1].getCoreValue( pp.AdditionalID) );
						}
						break;

					case IDM_Trim:
						// Writes the trimmed text back into the String property itself, so every
						// later read through sMyString sees the trimmed value.
						sVal = sMyString.Trim();
						propDescs[ID_String].objProperty.setProperty( sVal );
						break;

					case IDM_replace:
						string sReplaceSrc = clsProperty.ToString( objAction.methodParams[0].getCoreValue() );
						string sRH = clsProperty.ToString( propDescs[ID_Search].objProperty.getCoreValue() );
						// Replaces every occurrence of Search with the parameter and stores the
						// outcome in Result. If Search is empty, String.Replace throws
						// ArgumentException, which reaches the catch below.
						propDescs[ID_Result].objProperty.setProperty( sMyString.Replace( sRH, sReplaceSrc ) );
						break;
				}
			}
			catch( Exception exc )
			{
				// Exceptions from any action are passed to NotifyException instead of propagating
				// out of DO from here.
				clsAppGlobals.NotifyException(this, exc );
			}

		}


		public int getEventCount()
		{
			return eventCount;
		}

		public IEvent getEventByIndex( int Index )
		{
			if (Index >= 0 && Index < EPevents.Length )
			{
				return EPevents[Index];
			}

			return null;
		}

		public IEvent  getEventByID( int eventID )
		{
			int indx = EventIDtoIndex( eventID );

			if (indx >= 0 && indx < EPevents.Length )
			{
				return EPevents[indx];
			}

			return null;
		}

        public string getEventNameByID(int eventID)
		{
			int eIndx = EventIDtoIndex(eventID);
			if (eIndx >= 0 && eIndx < EventNames.Length )
			{
				return clsAppGlobals.objUIText.GetText( objUIEvent, (ushort) eIndx );
			}

            return "";
		}

		public string getEventDescByID(int eventID)
		{
			int eIndx = EventIDtoIndex(eventID);
			if (eIndx >= 0 && eIndx < EventDescs.Length )
			{
				return clsAppGlobals.objUIText.GetText( objUIEventDesc, (ushort) eIndx );
			}

            return "";
		}

		/// <summary>
		/// The getter returns the localized type text at index 0 of objUIType. The setter only
		/// stores into TYPENAME, which InitUIRes read as a default during static setup.
		/// </summary>
		public string  StaticTypeName
		{
			get { return clsAppGlobals.objUIText.GetText( objUIType, 0 ); }
			set { TYPENAME = value; }

		}

		public string InstanceName
		{
			get
			{
				object ss = propDescs[ID_Name].objProperty.getCoreValue();
				// A null core value yields an empty name rather than null.
				if ( ss == null ) return "";
				return ss.ToString();
			}

			set
			{
				// Changed is then set to true, but that only takes effect outside run mode (see
				// Changed).
				propDescs[ID_Name].objProperty.setProperty( value );
				((IProperties)this).Changed = true;
			}
		}
		public int	ID
		{
			get{return nID;}
			set{ nID = value;}
		}

		public string  StaticCategory
		{
			get { return clsAppGlobals.objUIText.GetText( ep.objCtrlTypes, 7 );  }
		}


		public string StaticParentCategory
		{
			get { return "";}
		}

		public string  StaticDescription
		{
			get { return clsAppGlobals.objUIText.GetText( objUIType, 1 ); }
			set { sDesc = value; }
		}



		/// Provide a image on the toolbox (top left corner) to represent this performer
		public Image ImageIcon
		{
			// A per-instance image, when set, takes precedence over the shared default image
			// loaded in the static constructor.
			get { if ( instImg != null ) return instImg; return DefImg; }
			set { instImg = value; }
		}

		/// For property.
		private static void initPropertyNames()
		{
			// These become the default texts of the property UI message groups in InitUIRes. Every
			// index from 0 to PropertyCount-1 must therefore be filled here, or InitUIRes would
			// pass null defaults.
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "The name";

			PROPNames[ID_String] = "String";
			PROPDescs[ID_String] = "The string to be manipulated.";

			PROPNames[ID_Size] = "Length";
			PROPDescs[ID_Size] = "The length of the String property. For example, if String is ABC, then the length is 3. If the String is ABCD, then the length is 4.";

			PROPNames[ID_StartIndex] = "StartIndex";
			PROPDescs[ID_StartIndex] = "The starting position to get a sub-string. 0 is the first character, 1 is the second character, and so on. For example, if String property is abcd, StartIndex property is 1, Sub-length property is 2, then the SubString property will be bc";

			PROPNames[ID_Length] = "Sub-length";
			PROPDescs[ID_Length] = "The length of the following properties: SubString, LeftSub, RightSub.";

			PROPNames[ID_SubString] = "SubString";
			PROPDescs[ID_SubString] = "A string determined by the following properties: String, StartIndex, Sub-length. See descriptions of the StartIndex property.";


			PROPNames[ID_Search] = "Search";
			PROPDescs[ID_Search] = "A string to search for in String property. Found property is True if this string is found in String property. Replace method also use this string to search String property to do replacement.";

			PROPNames[ID_SearchLen] = "SearchLength";
			PROPDescs[ID_SearchLen] = "the length of the Search property. For example, if Search is ABC, then the length is 3. If the Search is ABCD, then the length is 4.";


			PROPNames[ID_Found] = "Found";
			PROPDescs[ID_Found] = "Indicates whether the Search property is found in the String property.";

			PROPNames[ID_FoundNoCase] = "FoundNoCase";
			PROPDescs[ID_FoundNoCase] = "Indicates whether the Search property is found in the String property. The search is case-insensitive.";


			PROPNames[ID_Equal] = "Equal";
			PROPDescs[ID_Equal] = "Indicates whether the Search property equals the String property.";

			PROPNames[ID_EqualNoCase] = "EqualNoCase";
			PROPDescs[ID_EqualNoCase] = "Indicates whether the Search property equals the String property. The comparison is case-insensitive.";


			PROPNames[ID_BeginWith] = "BeginWith";
			PROPDescs[ID_BeginWith] = "Indicates whether the Search property is the beginning part of the String property.";

			PROPNames[ID_BeginWithI] = "BeginWithNoCase";
			PROPDescs[ID_BeginWithI] = "Indicates whether the Search property is the beginning part of the String property. The comparison is case-insensitive.";


			PROPNames[ID_EndWith] = "EndWith";
			PROPDescs[ID_EndWith] = "Indicates whether the Search property is the ending part of the String property.";

			PROPNames[ID_EndWithI] = "EndWithNoCase";
			PROPDescs[ID_EndWithI] = "Indicates whether the Search property is the ending part of the String property. The comparison is case-insensitive.";


			PROPNames[ID_Left] = "LeftSub";
			PROPDescs[ID_Left] = "The left part of the String property. Its length is specified by Sub-length property.";

			PROPNames[ID_Right] = "RightSub";
			PROPDescs[ID_Right] = "The right part of the String property. Its length is specified by Sub-length property.";


			PROPNames[ID_Trim] = "Trim";
			PROPDescs[ID_Trim] = "This is the part of the String property without leading and ending white spaces.";

			PROPNames[ID_Result] = "Result";
			PROPDescs[ID_Result] = "This is the result string of calling Replace method.";

			PROPNames[ID_Key] = "Key";
			// The indexer enforces this rule: with a key under 16 characters, Encryption and
			// Decryption are not recomputed.
			PROPDescs[ID_Key] = "This is the key for encryption and decryption. It must be 16 characters or longer";
			PROPNames[ID_Encryption] = "Encryption";
			PROPDescs[ID_Encryption] = "This is the encryption of the String property using the Key property.";
			PROPNames[ID_Decryption] = "Decryption";
			PROPDescs[ID_Decryption] = "This is the decryption of the String property using the Key property.";

		}		

		private void initPropertyTypes()
		{
			// Name is fixed at run time (runtime read-only). Its nAttributes value of 1 is passed
			// through as given.
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "" );
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = 1;

			// The four user inputs (String, StartIndex, Sub-length, Search) use
			// clsPropRunData1Desc. Every derived output below is marked read-only at both design
			// time and run time, because the indexer overwrites it on each read.
			propDescs[ID_String] = new clsPropRunData1Desc(  ID_String, false, ""  );


			propDescs[ID_Size] = new clsPropertyDesc(ID_Size, false, 0 );
			propDescs[ID_Size].bReadOnly = true;
			propDescs[ID_Size].bRuntimeReadOnly = true;

			propDescs[ID_StartIndex] = new clsPropRunData1Desc(  ID_StartIndex, false, 0  );


			propDescs[ID_Length] = new clsPropRunData1Desc(  ID_Length, false, 0 );

			propDescs[ID_SubString] = new clsPropertyDesc(  ID_SubString, false, ""  );
			propDescs[ID_SubString].bReadOnly = true;
			propDescs[ID_SubString].bRuntimeReadOnly = true;


			propDescs[ID_Search] = new clsPropRunData1Desc(  ID_Search, false, "" );

			propDescs[ID_SearchLen] = new clsPropertyDesc(   ID_SearchLen, false, 0  );
			propDescs[ID_SearchLen].bReadOnly = true;
			propDescs[ID_SearchLen].bRuntimeReadOnly = true;


			propDescs[ID_Found] = new clsPropBoolDesc( ID_Found, false, false );
			propDescs[ID_Found].bReadOnly = true;
			propDescs[ID_Found].bRuntimeReadOnly = true;

			propDescs[ID_FoundNoCase] = new clsPropBoolDesc( ID_FoundNoCase, false, false );
			propDescs[ID_FoundNoCase].bReadOnly = true;
			propDescs[ID_FoundNoCase].bRuntimeReadOnly = true;


			propDescs[ID_Equal] = new clsPropBoolDesc( ID_Equal, false, false );
			propDescs[ID_Equal].bReadOnly = true;
			propDescs[ID_Equal].bRuntimeReadOnly = true;

			propDescs[ID_EqualNoCase] = new clsPropBoolDesc( ID_EqualNoCase, false, false );
			propDescs[ID_EqualNoCase].bReadOnly = true;
			propDescs[ID_EqualNoCase].bRuntimeReadOnly = true;


			propDescs[ID_BeginWith] = new clsPropBoolDesc( ID_BeginWith, false, false );
			propDescs[ID_BeginWith].bReadOnly = true;
			propDescs[ID_BeginWith].bRuntimeReadOnly = true;

			propDescs[ID_BeginWithI] = new clsPropBoolDesc( ID_BeginWithI, false, false );
			propDescs[ID_BeginWithI].bReadOnly = true;
			propDescs[ID_BeginWithI].bRuntimeReadOnly = true;


			propDescs[ID_EndWith] = new clsPropBoolDesc( ID_EndWith, false, false );
			propDescs[ID_EndWith].bReadOnly = true;
			propDescs[ID_EndWith].bRuntimeReadOnly = true;

			propDescs[ID_EndWithI] = new clsPropBoolDesc( ID_EndWithI, false, false );
			propDescs[ID_EndWithI].bReadOnly = true;
			propDescs[ID_EndWithI].bRuntimeReadOnly = true;


			propDescs[ID_Left] = new clsPropertyDesc( ID_Left, false, "" );
			propDescs[ID_Left].bReadOnly = true;
			propDescs[ID_Left].bRuntimeReadOnly = true;

			propDescs[ID_Right] = new clsPropertyDesc( ID_Right, false, ""  );
			propDescs[ID_Right].bReadOnly = true;
			propDescs[ID_Right].bRuntimeReadOnly = true;


			propDescs[ID_Trim] = new clsPropertyDesc( ID_Trim, false, "" );
			propDescs[ID_Trim].bReadOnly = true;
			propDescs[ID_Trim].bRuntimeReadOnly = true;

			propDescs[ID_Result] = new clsPropertyDesc( ID_Result, false, "" );
			propDescs[ID_Result].bReadOnly = true;
			propDescs[ID_Result].bRuntimeReadOnly = true;

			// Key is the only other plain editable input; the Encryption and Decryption reads
			// depend on it.
			propDescs[ID_Key] = new clsPropertyDesc( ID_Key, false, "" );

			propDescs[ID_Encryption] = new clsPropertyDesc( ID_Encryption, false, "" );
			propDescs[ID_Encryption].bReadOnly = true;
			propDescs[ID_Encryption].bRuntimeReadOnly = true;

			propDescs[ID_Decryption] = new clsPropertyDesc( ID_Decryption, false, "" );
			propDescs[ID_Decryption].bReadOnly = true;
			propDescs[ID_Decryption].bRuntimeReadOnly = true;

            // Runs only after all 23 descriptors exist, so the owner is assigned once the
            // descriptor set is complete.
            clsProperty.AssignOwner(this);
		}


		#region IProperties Members

		public int Count
		{
			get { return PropertyCount; }
		}

		public string GetPropertyName(  int index )
		{
			if (index >= 0 && index < PROPNames.Length )
			{
				return clsAppGlobals.objUIText.GetText( objUIProperty, (ushort) index );
			}

            return "";
		}

		public string GetPropertyDesc(  int index )
		{
			if (index >= 0 && index < PROPDescs.Length )
			{
				return clsAppGlobals.objUIText.GetText( objUIPropertyDesc, (ushort) index );
			}

            return "";
		}

		/// <summary>
		/// Returns the descriptor for the index, first recomputing its value when it is a derived
		/// property. Input properties are returned as stored, and an out-of-range index yields
		/// null.
		/// </summary>
		public clsPropertyDesc this[ int index ]
		{
			get
			{
				clsPropertyDesc pObj = null;
				if (index >= 0 && index < propDescs.Length )
				{
					pObj = propDescs[index];

					switch ( index )
					{
						case ID_Size:
							// Example: if String is ABCD, Length becomes 4.
							pObj.objProperty.setProperty( sMyString.Length  );
							break;

						case ID_SubString:
						{
							int size = sMyString.Length;

							// A negative StartIndex is clamped to 0. A start at or past the end
							// gives an empty result before Sub-length is even read.
							int st = clsProperty.ToInt( propDescs[ID_StartIndex].objProperty.getCoreValue() );
							if (st < 0) st = 0;

							if ( st >= size ) 
							{
								pObj.objProperty.setProperty( "" );
								break;
							}

							int length = clsProperty.ToInt( propDescs[ID_Length].objProperty.getCoreValue() );
							if ( length <= 0 )
							{
								pObj.objProperty.setProperty( "" );
								break;
							}

							// Example: with abcd, start 1 and length 2, 1+2=3 is less than 4, so
							// the result is Substring(1,2), which is bc. With start 3 and length
							// 5, the result is the tail from 3, which is d, so an overlong length
							// never throws.
							if ( st + length >= size )
							{
								pObj.objProperty.setProperty( sMyString.Substring( st ) );
							}
							else
							{
								pObj.objProperty.setProperty( sMyString.Substring( st, length ) );
							}
						}
							break;

						case ID_SearchLen:
						{
							string ss = clsProperty.ToString( propDescs[ID_Search].objProperty.getCoreValue() );
							// Example: if Search is ABC, SearchLength becomes 3.
							pObj.objProperty.setProperty( ss.Length );
						}

							break;
						
						case ID_Found:					
						{
							string ss = clsProperty.ToString( propDescs[ID_Search].objProperty.getCoreValue() );
							// An empty Search string gives false here rather than the true that
							// IndexOf would return for an empty pattern.
							if ( ss.Length > 0 )
							{
								pObj.objProperty.setProperty( sMyString.IndexOf( ss ) >= 0 );
							}
							else
							{
								pObj.objProperty.setProperty( false );
							}
						}
							break;

						
						case ID_FoundNoCase:
						{
							string ss = clsProperty.ToString( propDescs[ID_Search].objProperty.getCoreValue() );
							if ( ss.Length > 0 )
							{
								// The case-insensitive variants upper-case both strings and then
								// apply the same test as their case-sensitive twin.
								ss = ss.ToUpper();
								string mys = sMyString.ToUpper();
								pObj.objProperty.setProperty( mys.IndexOf( ss ) >= 0 );
							}
							else
							{
								pObj.objProperty.setProperty( false );
							}
						}
							break;

						case ID_Equal:
						{
							string ss = clsProperty.ToString( propDescs[ID_Search].objProperty.getCoreValue() );
							if ( ss.Length > 0 )
							{
								pObj.objProperty.setProperty( sMyString == ss );
							}
							else
							{
								// With an empty Search, Equal is true only when String is also
								// empty.
								pObj.objProperty.setProperty( sMyString.Length == 0 );
							}
						}
							break;

						case ID_EqualNoCase:
						{
							string ss = clsProperty.ToString( propDescs[ID_Search].objProperty.getCoreValue() );
							if ( ss.Length > 0 )
							{
								ss = ss.ToUpper();
								string mys = sMyString.ToUpper();
								pObj.objProperty.setProperty( mys == ss );
							}
							else
							{
								pObj.objProperty.setProperty( sMyString.Length == 0 );
							}
						}
							break;

						case ID_BeginWith:
						{
							string ss = clsProperty.ToString( propDescs[ID_Search].objProperty.getCoreValue() );
							if ( ss.Length > 0 )
							{
								// BeginWith tests for a match at position 0. Example: String abcd
								// and Search ab give IndexOf 0, so the result is true.
								pObj.objProperty.setProperty( sMyString.IndexOf( ss ) == 0 );
							}
							else
							{
								pObj.objProperty.setProperty( false );
							}
						}
							break;
						case ID_BeginWithI:
						{
							string ss = clsProperty.ToString( propDescs[ID_Search].objProperty.getCoreValue() );
							if ( ss.Length > 0 )
							{
								ss = ss.ToUpper();
								string mys = sMyString.ToUpper();
								pObj.objProperty.setProperty( mys.IndexOf( ss ) == 0 );
							}
							else
							{
								pObj.objProperty.setProperty( false );
							}
						}
							break;

						case ID_EndWith:
						{
							string ss = clsProperty.ToString( propDescs[ID_Search].objProperty.getCoreValue() );
							if ( ss.Length > 0 )
							{
								string mys = sMyString;

								// A Search longer than String can never be its ending, so the
								// result is false without calling Substring, which would throw on
								// a negative start.
								if ( mys.Length < ss.Length)
								{
									pObj.objProperty.setProperty( false );
								}
								else if ( mys.Length == ss.Length )
								{
									pObj.objProperty.setProperty( ss == mys );
								}
								else
								{
									// Takes the tail of String that has the same length as Search.
									// Example: hello and lo give Substring(3), which is lo, so the
									// result is true.
									mys = mys.Substring( mys.Length - ss.Length );
									pObj.objProperty.setProperty( mys == ss );
								}
							}
							else
							{
								pObj.objProperty.setProperty( false );
							}
						}
							break;
						case ID_EndWithI:
						{
							string ss = clsProperty.ToString( propDescs[ID_Search].objProperty.getCoreValue() );
							if ( ss.Length > 0 )
							{
								ss = ss.ToUpper();
								string mys = sMyString.ToUpper();

								if ( mys.Length < ss.Length)
								{
									pObj.objProperty.setProperty( false );
								}
								else if ( mys.Length == ss.Length )
								{
									pObj.objProperty.setProperty( ss == mys );
								}
								else
								{
									mys = mys.Substring( mys.Length - ss.Length );
									pObj.objProperty.setProperty( mys == ss );
								}
							}
							else
							{
								pObj.objProperty.setProperty( false );
							}
						}
							break;

						case ID_Left:
						{
							int size = sMyString.Length;

							// A Sub-length of 0 or less gives an empty string, and a length at or
							// past the string's size returns the whole String. Example: abcdef
							// with length 2 gives ab.
							int length = clsProperty.ToInt( propDescs[ID_Length].objProperty.getCoreValue() );
							if ( length <= 0 )
							{
								pObj.objProperty.setProperty( "" );
								break;
							}

							if ( length >= size )
							{
								pObj.objProperty.setProperty( sMyString );
							}
							else
							{
								pObj.objProperty.setProperty( sMyString.Substring( 0, length ) );
							}
						}
							break;

						case ID_Right:
						{
							int size = sMyString.Length;

							int length = clsProperty.ToInt( propDescs[ID_Length].objProperty.getCoreValue() );
							if ( length <= 0 )
							{
								pObj.objProperty.setProperty( "" );
								break;
							}

							if ( length >= size )
							{
								pObj.objProperty.setProperty( sMyString );
							}
							else
							{
								// Example: abcdef with length 2 gives st = 6 - 2 = 4, so the
								// result is Substring(4,2), which is ef.
								int st = size - length;
								pObj.objProperty.setProperty( sMyString.Substring( st, length ) );
							}
						}
							break;

						case ID_Trim:
							pObj.objProperty.setProperty( sMyString.Trim() );
							break;

						
						// If the key is under 16 characters or String is empty, the case breaks
						// early and the property keeps whatever value it last held.
						case ID_Encryption:
						{
							string sNewKey = clsProperty.ToString( propDescs[ID_Key].objProperty.getCoreValue() );
							if ( sNewKey.Length < 16 ) break;

							string sOrg = sMyString;
							if ( sOrg.Length <= 0 ) break;

							// The last string and key used are kept in sString and sKey, and the
							// native call runs again only when either one differs. Decryption
							// keeps its own pair.
							if ( sString != sOrg || sKey != sNewKey)
							{
								sString = sOrg;
								sKey = sNewKey;
								// The capacity is twice the source length plus the key length. For
								// example, a 10-character string and a 16-character key give 36.
								System.Text.StringBuilder sb = new System.Text.StringBuilder( sOrg.Length * 2 + sNewKey.Length );
								EncryptString( sNewKey, sOrg, sb );
								pObj.objProperty.setProperty( sb.ToString() );
							}
						}	
							break;
						// This case follows the same rules as Encryption, but keeps its own cache
						// pair, so encrypting never invalidates the decryption result or the
						// reverse.
						case ID_Decryption:
						{
							string sNewKey = clsProperty.ToString( propDescs[ID_Key].objProperty.getCoreValue() );
							if ( sNewKey.Length < 16 ) break;

							string sOrg = sMyString;
							if ( sOrg.Length <= 0 ) break;

							if ( sDecString != sOrg || sDecKey != sNewKey)
							{
								sDecString = sOrg;
								sDecKey = sNewKey;
								// An instance's first decryption runs at once. Each later one that
								// must recompute first blocks the calling thread for 1000 ms, and
								// that thread is the thread reading the property.
								if ( bDelayed )
								{
								Thread.Sleep( 1000 );
								}
								else
								{
									bDelayed = true;
								}
								System.Text.StringBuilder sb = new System.Text.StringBuilder( sOrg.Length * 2 + sNewKey.Length );
								DecryptString( sNewKey, sOrg, sb );
								pObj.objProperty.setProperty( sb.ToString() );
							}
						}	
							break;

					}
				}
				return pObj;
			}
		}
	
		/// <summary>
		/// Unlike the indexer, this returns the descriptor as stored, without recomputing any
		/// derived value.
		/// </summary>
		public clsPropertyDesc GetDescObject( int index )
		{
			if (propDescs != null &&  index >= 0 && index < propDescs.Length )
			{
				return propDescs[ index ];
			}
			return null;
		}


		/// <summary>
		/// Every valid index takes the default branch, so the only effect is setting Changed, which
		/// is ignored in run mode. An out-of-range index does nothing, and any exception is
		/// swallowed.
		/// </summary>
		public void OnPropertyChange( int index, object rawData, ref bool bReload )
		{
			if( index >= 0 && index < PropertyCount )
			{
				try
				{
					switch ( index )
					{
						default:
							break;
					}
				
					Changed = true;
				}
				catch{}
			}
		}

		public bool Changed
		{
			get { return bDirty;}
			// While the application is in run mode, assignments are ignored and the dirty flag
			// keeps its design-time value.
			set{if ( !clsAppGlobals.RunMode ) bDirty = value;}
		}

		public void setProperty( int index, object key, object oValue )
		{
			if (index >= 0 && index < propDescs.Length )
			{
				bool bUpdate;
				// Multi-valued properties store the value under the given key, while single-valued
				// ones ignore the key. The change notification fires only when the store reports
				// an update.
				if ( propDescs[index].objProperty.IsMultipleValued() )
				{
					bUpdate = propDescs[index].objProperty.setProperty( key,  oValue );
				}
				else
				{
					bUpdate = propDescs[index].objProperty.setProperty( oValue );
				}

				if ( bUpdate )
				{
					bool xx = false;
					((IProperties)this).OnPropertyChange( index, oValue, ref xx );
				}
			}
		}

		public object getProperty( int index, object key )
		{
			// Reading through the indexer rather than propDescs means derived properties are
			// recomputed before their value is returned. An out-of-range index returns null.
			clsPropertyDesc pAtt = ((IProperties) this)[index];
			if ( pAtt != null )
			{
				if ( pAtt.objProperty.IsMultipleValued() )
				{
					return pAtt.objProperty.getCoreValue( key );
				}
				return pAtt.objProperty.getCoreValue();
			}

			return null;
		}


		#region ISerializable Members

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Saving is delegated entirely to clsPerformerSerializer, which receives this
			// instance.
			clsPerformerSerializer serializer = new clsPerformerSerializer( this );
			serializer.Save( info, context );
		}

		protected EPString(SerializationInfo info, StreamingContext context)
		{
			// Init runs first, so the descriptor array exists before the serializer loads into
			// this instance.
			Init();

			clsPerformerSerializer serializer = new clsPerformerSerializer( this );
			serializer.Load( info, context );
		}

		#endregion


		/// For multi-language support
		private static void InitUIRes()
		{
			// The type group holds two entries: index 0 is the type name read by StaticTypeName,
			// and index 1 is the description read by StaticDescription.
			objUIType = new clsUIMessages(Convert.ToUInt16(2), CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault( 0, TYPENAME  );
			objUIType.SetDefault( 1, sDesc );


			// The property name and description groups are indexed by property ID, which is why
			// GetPropertyName and GetPropertyDesc can pass the ID straight through.
			objUIProperty = new clsUIMessages( PropertyCount,  CatID, TYPENAME, 100, "Properties");
			objUIPropertyDesc = new clsUIMessages( PropertyCount,  CatID, TYPENAME, 300, "Property descriptions");
			
			ushort i = 0;
			for ( ; i<PropertyCount; i++ )
			{	
				objUIProperty.SetDefault( i, PROPNames[i]);
				objUIPropertyDesc.SetDefault( i, PROPDescs[i]);
			}


			objUIEvent = new clsUIMessages( (ushort) eventCount,  CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new clsUIMessages( (ushort) eventCount,  CatID, TYPENAME, 800, "Event descriptions");
			
			i = 0;
			for ( ; i<eventCount; i++ )
			{	
				objUIEvent.SetDefault( i, EventNames[i]);
				objUIEventDesc.SetDefault( i, EventDescs[i]);
			}

			// The method groups are indexed by method ID and seeded from the names and
			// descriptions given to the clsMethod constructors.
			objUIMethod = new clsUIMessages( (ushort) MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new clsUIMessages( (ushort) MethodCount, CatID, TYPENAME, 1200, "Method descriptions");

			i = 0;
			for ( ; i<MethodCount; i++ )
			{	
				objUIMethod.SetDefault( i, objMethods[i].MethodName );
				objUIMethodDesc.SetDefault( i, objMethods[i].MethodDesc );
			}
		}

		#region IUIResource Members

		public IUIText[] GetUITexts()
		{
			// Returns the seven shared message groups in a fixed order: type, property names,
			// property descriptions, event names, event descriptions, method names and method
			// descriptions.
			IUIText[] ret = new IUIText[7];
			ret[0] = objUIType;
			ret[1] = objUIProperty;
			ret[2] = objUIPropertyDesc;
			ret[3] = objUIEvent;
			ret[4] = objUIEventDesc;
			ret[5] = objUIMethod;
			ret[6] = objUIMethodDesc;

			return ret;
		}

		#endregion



		#region IPerformer Members

		public string DistributionFiles()
		{
			return "";
		}

		#endregion



		#endregion

		#endregion
	}

}
