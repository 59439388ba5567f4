using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// How a data transfer moves its rows between a sender and a receiver. The sender writes the
	/// rows as an XML file named name_yyyyMMddHHmmssfff.xml into a folder (LAN), onto an FTP
	/// server (FTP), or attaches it to a mail whose subject is the file name (EMail). The receiver
	/// takes every such file of the same name, in order, stores its rows and then deletes it.
	/// Direct is the sender and receiver in one (type Both) and moves no file.
	/// </summary>
	[Serializable]
	public class TransMethod : ICloneable
	{
		public enumDTMethod method = enumDTMethod.FTP;
		/// <summary>
		/// LAN: the shared folder. FTP: the folder on the server.
		/// </summary>
		public string Folder = "";
		/// <summary>
		/// FTP: the FTP server. EMail: the SMTP server mails are sent through.
		/// </summary>
		public string Host = "";
		/// <summary>
		/// 0 for the protocol's usual port.
		/// </summary>
		public int Port = 0;
		public string User = "";
		public string Password = "";
		public string MailFrom = "";
		public string MailTo = "";
		/// <summary>
		/// EMail: the POP3 server the receiver reads mails from, with User and Password.
		/// </summary>
		public string Pop3Host = "";
		public int Pop3Port = 0;

		public TransMethod()
		{
		}

		/// <summary>
		/// Logs an error to easyplay.log in the Windows folder (the temp folder where there is
		/// none) and, unless bSilent, shows it.
		/// </summary>
		public static void ReportError(string job, Exception e, bool bSilent)
		{
			string msg = job + ": " + e.Message;
			try
			{
				string dir = Environment.GetEnvironmentVariable("windir");
				if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
					dir = Path.GetTempPath();
				File.AppendAllText(Path.Combine(dir, "easyplay.log"), DateTime.Now.ToString("s") + " " + msg + Environment.NewLine);
			}
			catch (Exception)
			{
			}
			if (!bSilent)
				clsAppGlobals.MsgBox(null, msg, "Data transfer", MessageBoxButtons.OK);
		}

		static string baseName(string name)
		{
			return (name == null || name.Length == 0) ? "DataTransfer" : name;
		}

		static bool isFileOf(string file, string name)
		{
			file = Path.GetFileName(file);
			string b = baseName(name) + "_";
			return file.Length == b.Length + 21 && file.StartsWith(b, StringComparison.OrdinalIgnoreCase)
				&& file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase);
		}

		static byte[] toXml(DataTable tbl)
		{
			if (tbl.TableName.Length == 0)
				tbl.TableName = "Data";
			using (MemoryStream ms = new MemoryStream())
			{
				tbl.WriteXml(ms, XmlWriteMode.WriteSchema);
				return ms.ToArray();
			}
		}

		static DataTable fromXml(byte[] data)
		{
			DataTable tbl = new DataTable();
			using (MemoryStream ms = new MemoryStream(data))
				tbl.ReadXml(ms);
			return tbl;
		}

		/// <summary>
		/// The program's FTP client, logged in to Host and in Folder; throws with its message when
		/// it cannot.
		/// </summary>
		clsCSFTP ftp()
		{
			clsCSFTP c = new clsCSFTP();
			c.Port = Port;
			if (!c.Connect(Host, User.Length > 0 ? User : "anonymous", User.Length > 0 ? Password : "anonymous@", Folder.Replace('\\', '/'))
				|| c.LastErrorMsg.Length > 0)
			{
				string msg = c.LastErrorMsg;
				c.Disconnect();
				throw new Exception(msg);
			}
			return c;
		}

		/// <summary>
		/// Sends the rows of tbl as the next file of name. Returns false, after reporting, on failure.
		/// </summary>
		public bool SendFile(DataTable tbl, string name, bool bSilent)
		{
			string file = baseName(name) + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xml";
			try
			{
				byte[] data = toXml(tbl);
				switch (method)
				{
					case enumDTMethod.LAN:
						File.WriteAllBytes(Path.Combine(Folder, file), data);
						return true;
					case enumDTMethod.FTP:
					{
						// the client uploads a local file under its own name
						string tmp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
						Directory.CreateDirectory(tmp);
						File.WriteAllBytes(Path.Combine(tmp, file), data);
						clsCSFTP c = null;
						try
						{
							c = ftp();
							if (!c.putFile(Path.Combine(tmp, file)))
								throw new Exception(c.LastErrorMsg);
						}
						finally
						{
							if (c != null)
								c.Disconnect();
							Directory.Delete(tmp, true);
						}
						return true;
					}
					case enumDTMethod.EMail:
					{
						using (MailMessage m = new MailMessage(MailFrom, MailTo, file, "Data transfer"))
						{
							m.Attachments.Add(new Attachment(new MemoryStream(data), file, "text/xml"));
							SmtpClient c = new SmtpClient(Host, Port > 0 ? Port : 25);
							if (User.Length > 0)
								c.Credentials = new NetworkCredential(User, Password);
							c.Send(m);
						}
						return true;
					}
				}
			}
			catch (Exception e)
			{
				ReportError("Sending " + file, e, bSilent);
			}
			return false;
		}

		/// <summary>
		/// Stores the rows of every waiting file of name into dest, deleting each file stored.
		/// Returns true when at least one file was stored.
		/// </summary>
		public bool ReceiveFile(string name, DTDest dest, bool bSilent)
		{
			bool bGot = false;
			try
			{
				switch (method)
				{
					case enumDTMethod.LAN:
					{
						ArrayList files = new ArrayList();
						foreach (string f in Directory.GetFiles(Folder, baseName(name) + "_*.xml"))
							if (isFileOf(f, name))
								files.Add(f);
						files.Sort(StringComparer.OrdinalIgnoreCase);
						foreach (string f in files)
						{
							if (!dest.ReceiveData(fromXml(File.ReadAllBytes(f)), bSilent))
								break;
							File.Delete(f);
							bGot = true;
						}
						break;
					}
					case enumDTMethod.FTP:
					{
						clsCSFTP c = ftp();
						string tmp = Path.GetTempFileName();
						try
						{
							if (!c.GetFileList())
								throw new Exception(c.LastErrorMsg);
							ArrayList files = new ArrayList();
							if (c.RemoteFiles != null)
								foreach (string f in c.RemoteFiles)
									if (isFileOf(f, name))
										files.Add(f);
							files.Sort(StringComparer.OrdinalIgnoreCase);
							foreach (string f in files)
							{
								if (!c.getFile(tmp, f))
									throw new Exception(c.LastErrorMsg);
								if (!dest.ReceiveData(fromXml(File.ReadAllBytes(tmp)), bSilent))
									break;
								if (!c.DeleteFile(f))
									throw new Exception(c.LastErrorMsg);
								bGot = true;
							}
						}
						finally
						{
							c.Disconnect();
							File.Delete(tmp);
						}
						break;
					}
					case enumDTMethod.EMail:
						bGot = receiveMail(name, dest, bSilent);
						break;
				}
			}
			catch (Exception e)
			{
				ReportError("Receiving " + baseName(name), e, bSilent);
			}
			return bGot;
		}

		/// <summary>
		/// Through the program's mail client: the rows of each mail whose subject is a file of name
		/// and that has that file attached, in the order of the names; each mail stored is deleted.
		/// Other mails stay on the server.
		/// </summary>
		bool receiveMail(string name, DTDest dest, bool bSilent)
		{
			bool bGot = false;
			clsCSPOP pop = new clsCSPOP();
			pop.m_nPort = Pop3Port;
			pop.m_sMailPath = Path.GetTempPath();
			pop.POP_SetAttachPath(Path.GetTempPath());
			if (!pop.ReceiveMailHeader(Pop3Host, User, Password))
				throw new Exception(pop.POP_getLastErr());
			try
			{
				SortedList mails = new SortedList(StringComparer.OrdinalIgnoreCase);
				for (int i = 0; i < pop.getMailCount(); i++)
					if (pop.RCV_HeaderOK(i) && isFileOf(pop.RCV_Subject(i), name))
						mails[pop.RCV_Subject(i) + "|" + i.ToString()] = i;
				foreach (DictionaryEntry de in mails)
				{
					int i = (int)de.Value;
					if (!pop.POP_downloadMail(i))
						throw new Exception(pop.POP_getLastErr() + pop.RCV_Error(i));
					string file = null;
					for (int k = 0; k < pop.RCV_AttachmentCount(i); k++)
					{
						string a = pop.RCV_Attachment(i, k);
						if (string.Equals(Path.GetFileName(a.Replace('\\', '/')), pop.RCV_Subject(i), StringComparison.OrdinalIgnoreCase))
							file = a;
						else
							File.Delete(a);
					}
					if (file == null)
						continue;
					byte[] data = File.ReadAllBytes(file);
					File.Delete(file);
					if (!dest.ReceiveData(fromXml(data), bSilent))
						break;
					if (!pop.POP_deleteMail(i))
						throw new Exception(pop.POP_getLastErr());
					bGot = true;
				}
			}
			finally
			{
				pop.POP_disconnect();
			}
			return bGot;
		}

		public object Clone()
		{
			return MemberwiseClone();
		}

		public override string ToString()
		{
			return method.ToString();
		}
	}
}
