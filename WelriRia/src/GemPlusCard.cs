/*
 * Drives a reader channel for a card whose stored counter is checked against an optional code,
 * read and decremented, and raises events for insertion, removal, run-out and value drops.
 * OpenChannel stores ChannelNb, openCardSession opens a session on it, and the read and write
 * methods call cardCmd, filling DataInBuf beforehand or reading DataOutBuf afterwards.
 * CloseSession and CloseChannel, also run from the finalizer, undo these in reverse. CheckCard
 * opens and closes its own channel and session only to probe the reader. Counter units convert to
 * seconds through fRate, derived from nMaxAmount and nTime.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Reflection;   // assembly
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Text;

namespace WelriRia 
{
    [Serializable()]
	public partial class GemPlusCard:CyvoLix.EPClientSettings, ISerializable, ICloneable
	{
		/// <summary>
		/// Set true by SMARTCARD_IN and false by SMARTCARD_OUT or SMARTCARD_COUNTDOWN in FireEvet.
		/// </summary>
		public bool bCardIn = false; 
		/// <summary>
		/// These flags make the open and close methods idempotent: each open sets its flag only on
		/// success, each close clears it.
		/// </summary>
		private bool bChannelOpened = false;
		private bool bSessionOpened = false;
		/// <summary>
		/// Reader description filled by SelectReader and GCRGetReader; as a struct field it starts
		/// zeroed, so its IFDType first equals G_SERIAL (0).
		/// </summary>
		private G4_CHANNEL_PARAM Channel;
		public CardConfig objConfig = null;
		/// <summary>
		/// Both buffers hold 255 bytes, so GetByte and SetData indexes must be 0 to 254; anything
		/// else, including a negative short, throws IndexOutOfRangeException.
		/// </summary>
		private byte[] DataInBuf = new byte[255];
		private byte[] DataOutBuf = new byte[255];

		/// <summary>
		/// IFD_TYPE is written into Channel.IFDType when CheckCard or OpenChannel set up a serial
		/// channel.
		/// </summary>
		const int IFD_TYPE = 9;
		const int IFD_PORT = 1;
		const int IFD_BAUDRATE = 9600;
		const int IFD_MODE = 0;
	    /// <summary>
	    /// Session APDU length limit passed by OpenSession, equal to the buffer size.
	    /// </summary>
	    const int APDUMAX = 255;
		const int G_OK = 0;

		private	int nCardType;
		private short NumReader;
		/// <summary>
		/// Channel number kept by OpenChannel for the session and close calls; it is 0 until
		/// OpenChannel runs, so openCardSession needs a successful OpenChannel first.
		/// </summary>
		private short ChannelNb; 

		/// <summary>
		/// Counter amount computed by setCountDown from an interval in seconds; starts at 1.
		/// </summary>
		public ushort nCountDown;
		private short nTime;
		private short nMaxAmount;

		/// <summary>
		/// Counter units per second, nMaxAmount / nTime: with the defaults 21064 / 1800 it is about
		/// 11.70.
		/// </summary>
		public double fRate;

		/// <summary>
		/// When null, CheckCardCode passes every card; otherwise its bytes must equal as many bytes
		/// read from the card at codeAddr.
		/// </summary>
		public byte[] CardCode = null;
		public byte codeAddr = 0x05;

		public short MaxCardAmount { get { return nMaxAmount; } }
		/// <summary>
		/// ReadCounter and ReadString append to this with a leading ". ", CheckCard clears it, and
		/// OpenChannel and openCardSession overwrite it on failure.
		/// </summary>
		private string sErrMsg = "";

		/// <summary>
		/// Goes through a WORDBYTES value: w is set, then b1 and b2 are copied out; BytesToInt
		/// below runs the same path backwards.
		/// </summary>
		private void UIntToBytes ( ushort n, ref byte b1, ref byte b2 )
		{
			WORDBYTES tmp;
			tmp = new WORDBYTES();
			tmp.w = n;
			b1 = tmp.b1;
			b2 = tmp.b2;
		}

		private ushort BytesToInt ( byte b1, byte b2 )
		{
			WORDBYTES tmp;
			tmp = new WORDBYTES();
			tmp.b1 = b1;
			tmp.b2 = b2;
			return tmp.w;
		}

        //Class events
        public event System.EventHandler OnCardInsert =null;            // When card insert
        public event System.EventHandler OnCardTakeOut =null;           // When card take out
        /// <summary>
        /// Receives the dropped value after FireEvet has divided it by fRate.
        /// </summary>
        public event fnCardValueChange OnCardValueChange =null;     // Dropped value
        public event System.EventHandler OnCardRunOut =null;         // When number was count down to zero
        

        public enumSmartCardType cardType = enumSmartCardType.GemPlusGPM103;
        
        /// <summary>
        /// Both reader helpers from w32cfgcr.dll fill NumReader and Channel by ref.
        /// </summary>
        [DllImport("w32cfgcr.dll")]
        static extern short GCRSelectReader ( int hWndParent, StringBuilder Title, StringBuilder ReaderType, ref short NumReader, ref G4_CHANNEL_PARAM Channel );

        [DllImport("w32cfgcr.dll")]
        static extern short GCRGetReader ( ref short NumReader, ref G4_CHANNEL_PARAM Channel );


		public GemPlusCard()
			: base()
		{
			Class_Initialize();
		}


		/// <summary>
		/// Runs Class_Terminate on collection, closing any session and channel still marked open.
		/// </summary>
		~GemPlusCard() 
		{
			Class_Terminate();
		}
		public override void OnBeforeConfig()
		{
		}
		public override void OnAfterConfig()
		{
		}
		/// <summary>
		/// Sets the defaults used by both constructors: card type GPM103, at most 21064 units over
		/// 1800 seconds, nCountDown 1 and both open flags cleared; being virtual, a subclass can
		/// replace them.
		/// </summary>
		protected virtual void Class_Initialize()
		{
			objConfig = new CardConfig(this);
			nCardType = GemPlusTypes.GPM103;
			nMaxAmount = 21064;
			nTime = 1800; //30 minutes
			fRate = (double)nMaxAmount/(double)nTime;
			nCountDown = 1;
			bChannelOpened = false;
			bSessionOpened = false;
		}


		public override void SaveSettings()
		{
			// Base settings first, then the card settings held by objConfig.
			base.SaveSettings();
			this.objConfig.SaveSmartCard();
		}

		public override void LoadSettings()
		{
			base.LoadSettings();
			this.ReloadSettings();
		}

		public override string MainRegistryKey
		{
			get
			{ 
                return "SmartCardSettings";
			}
		}

		//save card data in binary to file
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		/// <summary>
		/// Runs Class_Initialize first so objConfig and the defaults exist before
		/// base.BaseConstructor is handed info and context.
		/// </summary>
		protected GemPlusCard(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			Class_Initialize();

			base.BaseConstructor(info, context);
		}

		public byte GetByte ( short i )
		{
			return DataOutBuf[i];
		}

		public string GetErrStr () {
			return sErrMsg;
		}

		public void SetData ( short i, byte b )
		{
			DataInBuf[i] = b;
		}

		/// <summary>
		/// Sets PTS mode 0, opens a session of type nICCType limited to APDUMAX, then tests bit
		/// 0x10 of the byte just after Session.ResetChar; if set, it closes the session and repeats
		/// the PTS and open steps with mode 2. The result is the status of the last call made, and
		/// Session holds what the last G4_OpenSession wrote.
		/// </summary>
		private unsafe short OpenSession ( short ChannelNb, ref G4_SESSION_PARAM Session, int nICCType )
		{
			short Protocol = 0;
			StringBuilder PTSParam = new StringBuilder(new string('\0',4));
			short Rc = GemPlus.G4_ICCSetPTS (ChannelNb, Protocol, PTSParam);

			if ( Rc == G_OK )
			{
				Session.ICCType = nICCType;
				Session.ApduLenMax = APDUMAX;
				Rc = GemPlus.G4_OpenSession (ChannelNb, ref Session);

				if ( Rc == G_OK )
				{
					// fixed is required because Session is a ref parameter whose storage may move;
					// p+1 reads the byte following ResetChar in the struct's layout.
					fixed ( byte *p = &Session.ResetChar )
					{
						if (( *(p+1)& 0x10) != 0)
						{
							Rc = GemPlus.G4_CloseSession(ChannelNb);
							Protocol = 2;
							PTSParam = new StringBuilder(new string('\0',4));
							Rc = GemPlus.G4_ICCSetPTS(ChannelNb, Protocol, PTSParam);

							if ( Rc == G_OK )
							{
								Session.ICCType = nICCType;
								Session.ApduLenMax = APDUMAX;
								Rc = GemPlus.G4_OpenSession(ChannelNb, ref Session);
							}
						}
					}
				}
			}
			return Rc;
		}

		/* Do gemplus select stuff */
		public short SelectReader ( int hwnd )
		{
			// Shows the selection dialog owned by hwnd; NumReader and Channel then hold the choice
			// that CheckCard and OpenChannel pass on. Returns the native status.
			const string TITLE = "GemCore Based Reader Selection";
			const string TYPE = "09";

			StringBuilder Title = new StringBuilder(TITLE);
			StringBuilder Type = new StringBuilder(TYPE);

			NumReader = 0;
			return GCRSelectReader(hwnd, Title, Type, ref NumReader, ref Channel);
		}
		/* must be overrided, retrieve the number of money related to the card value */
		public virtual ushort ReadCounter ()
		{
			short rc;
			ushort nCount = 0;
			// A failed code check returns 0 without reading; a failed read, or a value above
			// 21064, is also reported as 0.
			if ( this.CheckCardCode() )
			{
				rc = cardCmd(0x00,0xB2,0x05,0x08,0x00,0x02);
				if ( rc == G_OK )
				{
					nCount = BytesToInt(DataOutBuf[1], DataOutBuf[0]);
				} else {
					sErrMsg += ". Read count failed: "+rc.ToString();
				}
				if ( nCount > 21064 )
				{ //maximum allow
					nCount = 0;
				}
			}
			return nCount;
		}

		public virtual bool CheckCardCode ()
		{
			bool ok = true;
			// An empty CardCode passes whenever the zero-length read succeeds; a failed read
			// counts as a mismatch.
			if ( CardCode != null )
			{
				short rc;
				byte len = (byte)CardCode.Length;
				rc = cardCmd(0x00,0xB0,0x00,codeAddr,0x00,len);
				if ( rc == G_OK )
				{
					for ( int i =0; i< len; i++ )
					{
						if ( CardCode[i] != DataOutBuf[i] )
						{
							ok =false;
							break;
						}
					}
				} else {
					ok = false;
				}
			}
			return ok;
		}
		/* retrieve card bytes as a dotted string */
		public virtual string ReadString ( byte addr, byte len )
		{
			short rc;
			// Joins len bytes from addr in decimal with dots: bytes 10, 0, 255 give "10.0.255". A
			// len of 0 gives "" even on success, the same as a failure.
			rc = cardCmd(0x00,0xB0,0x00,addr,0x00,len);
			if ( rc == G_OK )
			{
				int tmp;
				string s="";
				for ( int i = 0 ; i<len; i++ )
				{
					tmp = DataOutBuf[i];
					if ( i == 0 )
					{
						s=tmp.ToString();
					} else {
						s+= "."+tmp.ToString();
					}
				}
				return s;
			} else {
				sErrMsg += ". Read string failed: "+rc.ToString();
			}
			return "";
		}
		public short WriteCount ( ushort nCount )
		{
			byte b1;
			byte b2;
			short rc;

			b1 = 0x00;
			b2 = 0x00;
			// Arguments swapped, so DataInBuf[0] gets the WORDBYTES b2 and [1] gets b1;
			// ReadCounter passes DataOutBuf[1] and [0] back in the reverse order, so a count reads
			// back unchanged if the card returns the bytes as written. Returns the write command's
			// status.
			UIntToBytes(nCount, ref b2, ref b1);
			DataInBuf[0] = b1;
			DataInBuf[1] = b2;
			rc=cardCmd(0x00,0xD2,0x05,0x08,0x02,0x00);
			return rc;
		}

		public bool CheckCard()
		{
			bool b = false;
			sErrMsg = "";
			G4_SESSION_PARAM Session = new G4_SESSION_PARAM();
		    // A never-set Channel has IFDType 0, equal to G_SERIAL, so the first call writes
		    // objConfig's port settings and switches IFDType to IFD_TYPE.
		    if (this.Channel.IFDType == GemPlusTypes.G_SERIAL)
			{
				NumReader = 0;
				this.Channel.IFDType = IFD_TYPE;
				this.Channel.IFDMode = 0x00;
				GemPlus.G4_WriteSerialComm(ref this.Channel, this.objConfig.ComPort, this.objConfig.BaudRate, this.objConfig.IRQ );
			}
            
			short Rc = GCRGetReader(ref this.NumReader, ref this.Channel);
			// This local ChannelNb shadows the field, so the probe leaves OpenChannel's channel
			// and the open flags untouched.
			short ChannelNb = GemPlus.G4_OpenChannel(ref this.Channel);
			
			if ( ChannelNb >= G_OK )
			{
				// True only when a session opened; it is closed at once, and the channel after it.
				Rc = OpenSession (ChannelNb, ref Session, this.nCardType);

				if ( Rc == G_OK )
				{
					Rc = GemPlus.G4_CloseSession (ChannelNb);
					b = true;
				} else {
					sErrMsg = "Reader error(2):"+ChannelNb.ToString();
				}
				Rc = GemPlus.G4_CloseChannel(ChannelNb);
			} else  { 
				sErrMsg = "Reader error(1):"+ChannelNb.ToString();
			}
			return b;
		}

		public void SetCardType ( int nType )
		{
			nCardType= nType;
		}

		public void ReloadSettings ()
		{
			this.objConfig.loadSmartCard();			
		}

        /*Fire an event , with a parameter */
        public void FireEvet(short eType,short v)
        {
            // Unknown eType values match no case and do nothing; each event fires only when it has
            // a handler.
            switch ( eType )
            {
                case GemPlusEvent.SMARTCARD_IN:
                    bCardIn = true;
                    if (OnCardInsert != null)
                        OnCardInsert(this,null);
                    break;

                case GemPlusEvent.SMARTCARD_OUT:
                    bCardIn = false;
                    if ( OnCardTakeOut != null )
                        OnCardTakeOut( this, null );
                    break;
                case GemPlusEvent.SMARTCARD_DROPPED:
                    // Counter units to seconds, truncated: with the default fRate, 2341 becomes
                    // 200.
                    v = (short)( v / fRate );
                    if ( OnCardValueChange != null ) 
                        OnCardValueChange( v );
                    break;
                case GemPlusEvent.SMARTCARD_COUNTDOWN:
                    bCardIn = false;
                    if ( OnCardRunOut != null )
                        OnCardRunOut( this, null );
                    break;
            }
        }



        /// <summary>
        /// Reads the card first. An empty card is neither written nor charged. The result never
        /// goes below zero, and ValueCollected records the amount actually deducted.
        /// </summary>
        public ushort CountDown(ushort nCountDown)
        {
            ushort nCount =ReadCounter();
            if (nCount > 0)
            {
                // E.g. card 100, request 117: 100 is recorded and 0 written; card 500: 383 is
                // written and 117 recorded.
                if (nCount < nCountDown)
                {
                    nCountDown = nCount;
                    nCount = 0;
                }
                else
                {
                    nCount -= nCountDown;
                }
                WriteCount(nCount);
                objConfig.ValueCollected = nCountDown;
            }
            return nCount;
        }

        /// <summary>
        /// Same arithmetic on a caller-supplied current value n instead of a card read, so no code
        /// check is made; n of 0 writes nothing.
        /// </summary>
        public ushort CountDown(ushort n,ushort nCountDown)
        {
            if (n > 0)
            {
                if (n < nCountDown)
                {
                    nCountDown = n;
                    n = 0;
                }
                else
                {
                    n -= nCountDown;
                }
                WriteCount(n);
                objConfig.ValueCollected = nCountDown;
            }
            return n;
        }

		public void CloseSession()
		{
			if ( bSessionOpened )
			{
				// Flag cleared before the native close, so a second call does nothing whatever the
				// close returned.
				bSessionOpened = false;
				GemPlus.G4_CloseSession(ChannelNb);
			}
		}

		public virtual void setCountDown ( short intervalSeconds )
		{
			// Seconds times fRate, truncated: 10 s gives 117; anything below 1, as for 0 s,
			// becomes 1.
			nCountDown = (ushort)(intervalSeconds*fRate);
			if ( nCountDown < 1 )
			{
				nCountDown = 1;
			}
		}

		public bool ChannelOpened
		{
			get {
				return bChannelOpened;
			}
		}

		public virtual bool OpenChannel()
		{
			if ( !bChannelOpened )
			{
				if (this.Channel.IFDType == GemPlusTypes.G_SERIAL)
				{								
					NumReader = 0;
					this.Channel.IFDType = IFD_TYPE;
					this.Channel.IFDMode = 0x00;
					GemPlus.G4_WriteSerialComm(ref this.Channel, this.objConfig.ComPort, this.objConfig.BaudRate, this.objConfig.IRQ );
				}

				short Rc = GCRGetReader (ref this.NumReader, ref this.Channel);
				// Unlike CheckCard, the channel number is kept in the field and, unless negative,
				// marks the channel open until CloseChannel.
				this.ChannelNb = GemPlus.G4_OpenChannel (ref this.Channel);
				bChannelOpened = (this.ChannelNb >= G_OK);
                if (!bChannelOpened)
                {
                    this.sErrMsg = "G4_OpenChannel returns " + ChannelNb.ToString();
                }
			}
			return bChannelOpened;
		}

		public virtual void CloseChannel()
		{
			if ( bChannelOpened )
			{
				GemPlus.G4_CloseChannel(this.ChannelNb);
				bChannelOpened = false;
			}
		}

		protected virtual void Class_Terminate()
		{
			// Session first, since it was opened on the channel's number.
			this.CloseSession();
			this.CloseChannel();
		}

		public virtual bool openCardSession ()
		{
			if ( !bSessionOpened )
			{
				G4_SESSION_PARAM Session = new G4_SESSION_PARAM();
                short Rc = OpenSession(this.ChannelNb, ref Session, this.nCardType);

				if (Rc == G_OK)
				{
					// The session counts as open only if both OpenSession and this timeout call
					// succeed.
					Rc = GemPlus.G4_CmdSetTimeout(this.ChannelNb, 5000);
					bSessionOpened = (Rc == G_OK);
                    if (!bSessionOpened)
                    {
                        this.sErrMsg = "OpenSession return:" + Rc.ToString();
                    }
				}
			}

			return bSessionOpened;
		}



		public virtual bool Config ( Form caller )
		{
			// True only when the dialog, loaded with this card, closes with OK.
			dlgSmartCard d = new dlgSmartCard(); 
			d.LoadData(this);
			if ( CyvoLix.clsAppGlobals.ShowModule(d, caller) == DialogResult.OK )
			{
				return true;
			} else {
				return false;
			}
		}

		public override object Clone()
		{
			GemPlusCard o;
			o = (GemPlusCard)base.Clone();
			o.objConfig.loadSmartCard();
			return o;
		}
	} 
}
