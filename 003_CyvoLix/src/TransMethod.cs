using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text;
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

		Uri ftpUri(string file)
		{
			string dir = Folder.Replace('\\', '/').Trim('/');
			return new Uri("ftp://" + Host + (Port > 0 ? ":" + Port.ToString() : "") + "/" + (dir.Length > 0 ? dir + "/" : "") + file);
		}

		FtpWebRequest ftp(string file, string ftpMethod)
		{
			FtpWebRequest r = (FtpWebRequest)WebRequest.Create(ftpUri(file));
			r.Method = ftpMethod;
			r.UseBinary = true;
			r.Credentials = new NetworkCredential(User.Length > 0 ? User : "anonymous", User.Length > 0 ? Password : "anonymous@");
			return r;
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
						FtpWebRequest r = ftp(file, WebRequestMethods.Ftp.UploadFile);
						r.ContentLength = data.Length;
						using (Stream s = r.GetRequestStream())
							s.Write(data, 0, data.Length);
						r.GetResponse().Close();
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
						ArrayList files = new ArrayList();
						using (StreamReader r = new StreamReader(ftp("", WebRequestMethods.Ftp.ListDirectory).GetResponse().GetResponseStream()))
						{
							string s;
							while ((s = r.ReadLine()) != null)
								if (isFileOf(s.Trim(), name))
									files.Add(Path.GetFileName(s.Trim()));
						}
						files.Sort(StringComparer.OrdinalIgnoreCase);
						foreach (string f in files)
						{
							MemoryStream ms = new MemoryStream();
							using (WebResponse w = ftp(f, WebRequestMethods.Ftp.DownloadFile).GetResponse())
								w.GetResponseStream().CopyTo(ms);
							if (!dest.ReceiveData(fromXml(ms.ToArray()), bSilent))
								break;
							ftp(f, WebRequestMethods.Ftp.DeleteFile).GetResponse().Close();
							bGot = true;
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

		#region POP3
		class Pop3
		{
			TcpClient tcp;
			StreamReader rd;
			StreamWriter wr;

			public Pop3(string host, int port)
			{
				tcp = new TcpClient(host, port);
				NetworkStream ns = tcp.GetStream();
				rd = new StreamReader(ns, Encoding.ASCII);
				wr = new StreamWriter(ns, Encoding.ASCII);
				wr.NewLine = "\r\n";
				wr.AutoFlush = true;
				check(rd.ReadLine());
			}
			static string check(string reply)
			{
				if (reply == null || !reply.StartsWith("+OK"))
					throw new Exception("POP3: " + reply);
				return reply;
			}
			public string Cmd(string cmd)
			{
				wr.WriteLine(cmd);
				return check(rd.ReadLine());
			}
			/// <summary>
			/// The lines of a multi-line reply, dot-stuffing removed.
			/// </summary>
			public ArrayList Lines(string cmd)
			{
				Cmd(cmd);
				ArrayList l = new ArrayList();
				string s;
				while ((s = rd.ReadLine()) != null && s != ".")
					l.Add(s.StartsWith("..") ? s.Substring(1) : s);
				return l;
			}
			public void Close()
			{
				try
				{
					Cmd("QUIT");
				}
				catch (Exception)
				{
				}
				tcp.Close();
			}
		}

		/// <summary>
		/// The attachment of a mail whose subject is a file of name, or null.
		/// </summary>
		static byte[] attachmentOf(ArrayList lines, string name, out string subject)
		{
			string boundary = null;
			subject = null;
			int i = 0;
			for (; i < lines.Count; i++)
			{
				string s = (string)lines[i];
				if (s.Length == 0)
					break;
				if (s.StartsWith("Subject:", StringComparison.OrdinalIgnoreCase))
					subject = s.Substring(8).Trim();
				int b = s.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
				if (b >= 0)
					boundary = s.Substring(b + 9).Trim().Trim(';').Trim('"');
			}
			if (subject == null || !isFileOf(subject, name) || boundary == null)
				return null;
			// the part whose headers name the file holds it, base64, up to the next boundary
			bool inHeaders = false, isFile = false, inBody = false;
			StringBuilder b64 = new StringBuilder();
			for (; i < lines.Count; i++)
			{
				string s = (string)lines[i];
				if (s.StartsWith("--" + boundary))
				{
					if (inBody)
						break;
					inHeaders = true;
					isFile = false;
				}
				else if (inBody)
					b64.Append(s.Trim());
				else if (inHeaders)
				{
					if (s.Length == 0)
					{
						inHeaders = false;
						inBody = isFile;
					}
					else if (s.IndexOf(subject, StringComparison.OrdinalIgnoreCase) >= 0)
						isFile = true;
				}
			}
			return b64.Length == 0 ? null : Convert.FromBase64String(b64.ToString());
		}

		bool receiveMail(string name, DTDest dest, bool bSilent)
		{
			bool bGot = false;
			Pop3 pop = new Pop3(Pop3Host, Pop3Port > 0 ? Pop3Port : 110);
			try
			{
				pop.Cmd("USER " + User);
				pop.Cmd("PASS " + Password);
				string[] stat = pop.Cmd("STAT").Split(' ');
				int n = int.Parse(stat[1]);
				SortedList mails = new SortedList(StringComparer.OrdinalIgnoreCase);
				for (int i = 1; i <= n; i++)
				{
					ArrayList lines = pop.Lines("RETR " + i.ToString());
					string subject;
					byte[] data = attachmentOf(lines, name, out subject);
					if (data != null)
						mails[subject + "|" + i.ToString()] = data;
				}
				foreach (DictionaryEntry de in mails)
				{
					if (!dest.ReceiveData(fromXml((byte[])de.Value), bSilent))
						break;
					pop.Cmd("DELE " + ((string)de.Key).Split('|')[1]);
					bGot = true;
				}
			}
			finally
			{
				pop.Close();
			}
			return bGot;
		}
		#endregion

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
