/*
 * Holds a smart-card reader's port, baud rate, IRQ and money rate, plus a running collected-value
 * total. Reader settings and the rate go through the owning card's registry helpers, while the
 * total lives in a separate "Smart Card" application registry section and is written on every
 * change. The constructor loads everything, so the owner must already be usable.
 */
namespace WelriRia
{
	public class CardConfig
	{
		private const string SEC_SCARD = "Smart Card";
		private const string ITEM_PORT = "Port";
		private const string ITEM_BDRATE = "BaudRate";
		private const string ITEM_IRQ = "IRQ";
		private const string ITEM_RATE = "DollarRate";
		private const string ITEM_Value = "ValueCollected";
		private const string ITEM_Money = "MoneyCollected";

		public short ComPort  = 1;
		public int BaudRate   = 9600;
		public short IRQ      = 5;
		protected long nValueCollected = 0;
		protected double dMoneyCollected = 0;

		public double dollarRate = 30.0f; 
		protected GemPlusCard card = null;

		public CardConfig(GemPlusCard owner)
		{
			card = owner;
			loadSmartCard();
		}

		public virtual long ValueCollected
		{
			get
			{
				return nValueCollected;
			}
			set
			{
				// Adds rather than assigns, so a total of 100 set with 50 becomes 150.
				nValueCollected += value;
				CyvoLix.EPAppReg app = new CyvoLix.EPAppReg(SEC_SCARD);
				app.SetRegValue(ITEM_Value,nValueCollected);
			}
		}

		public virtual double MoneyCollected
		{
			get
			{
				// The total is derived from the current rate and is never read from the saved
				// money item: dollarRate is the money of a full card (MaxCardAmount units), so
				// 21064 units at rate 30.0 give 30.
				return nValueCollected * dollarRate / card.MaxCardAmount;
			}
		}

		public virtual void  ResetValue()
		{
			// Zero is persisted at once so a later load won't restore the old total.
			nValueCollected = 0;
			CyvoLix.EPAppReg app = new CyvoLix.EPAppReg(SEC_SCARD);
			app.SetRegValue(ITEM_Value,nValueCollected);
		}

		public virtual void SaveSmartCard()
		{
			// The collected total is not saved here; the setter and ResetValue persist it.
			card.SetRegValue(ITEM_PORT,ComPort);
			card.SetRegValue(ITEM_BDRATE,BaudRate);
			card.SetRegValue(ITEM_IRQ,IRQ);
			card.SetRegValue(ITEM_RATE,dollarRate);
		}
		
		public virtual void loadSmartCard()
		{
			CyvoLix.EPAppReg app = new CyvoLix.EPAppReg(SEC_SCARD);

			// Stored values below range fall back: port under 1 becomes 1, baud under 1200 becomes
			// 9600.
			ComPort = card.GetRegValueShort(ITEM_PORT);
			if (ComPort < 1)
			{
				ComPort = 1;
			}
			BaudRate = card.GetRegValueInt(ITEM_BDRATE);
			if (BaudRate < 1200)
			{
				BaudRate = 9600;
			}
			IRQ = card.GetRegValueShort(ITEM_IRQ);

			nValueCollected = app.GetRegValueLong(ITEM_Value);
			dollarRate = card.GetRegValueDouble(ITEM_RATE);
			if (dollarRate <= 0)
			{
				dollarRate = 30.0f;
			}
		}
	}
}
