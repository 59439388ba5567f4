using System;
using System.Collections.Generic;
using System.Net.Mail;

namespace EPSMTP
{
	/// <summary>
	/// The mail engine EPSendMail derives from: the m_s*/m_n* fields describe one mail, SMTP_send
	/// sends it through the SMTP server m_sHost:m_nPort with System.Net.Mail, and strLastErr
	/// holds the reason of the last failure. Receivers added by SMTP_addOtherRcv go with every
	/// mail in addition to m_sTo until SMTP_removeAllotherRcv.
	/// </summary>
	[Serializable]
	public class clsSMTP
	{
		protected string m_sHost = "";
		protected string m_sDomain = "";
		protected int m_nPort = 25;
		/// <summary>
		/// Seconds.
		/// </summary>
		protected int m_nTimeout = 60;
		protected string m_sFrom = "";
		/// <summary>
		/// Addresses separated by commas or semicolons, as are m_sCC and m_sBCC.
		/// </summary>
		protected string m_sTo = "";
		protected string m_sCC = "";
		protected string m_sBCC = "";
		protected string m_sSubject = "";
		protected string m_sMessage = "";
		protected string[] m_sFiles = null;
		protected string m_sMailPath = "";
		public string strLastErr = "";
		private List<string> otherRcv = new List<string>();

		/// <summary>
		/// System.Net.Mail needs no set-up, so the engine is ready at once.
		/// </summary>
		public bool SMTP_Init()
		{
			strLastErr = "";
			return true;
		}
		public void SMTP_Deinit()
		{
		}
		public void SMTP_addOtherRcv(string address)
		{
			otherRcv.Add(address);
		}
		public void SMTP_removeAllotherRcv()
		{
			otherRcv.Clear();
		}
		static void addAddresses(MailAddressCollection list, string addresses)
		{
			foreach (string a in addresses.Split(',', ';'))
			{
				if (a.Trim().Length > 0)
					list.Add(a.Trim());
			}
		}
		/// <summary>
		/// Sends the mail; false with strLastErr set when it is refused or cannot be made.
		/// </summary>
		public bool SMTP_send()
		{
			strLastErr = "";
			try
			{
				using (MailMessage msg = new MailMessage())
				{
					msg.From = new MailAddress(m_sFrom);
					addAddresses(msg.To, m_sTo);
					foreach (string a in otherRcv.ToArray())
						addAddresses(msg.To, a);
					addAddresses(msg.CC, m_sCC);
					addAddresses(msg.Bcc, m_sBCC);
					msg.Subject = m_sSubject;
					msg.Body = m_sMessage;
					if (m_sFiles != null)
					{
						foreach (string f in m_sFiles)
							msg.Attachments.Add(new Attachment(f));
					}
					SmtpClient client = new SmtpClient(m_sHost, m_nPort);
					client.Timeout = m_nTimeout * 1000;
					client.Send(msg);
				}
				return true;
			}
			catch (Exception e)
			{
				strLastErr = e.InnerException == null ? e.Message : e.Message + " " + e.InnerException.Message;
				return false;
			}
		}
	}
}
