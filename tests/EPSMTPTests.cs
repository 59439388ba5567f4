/*
 * Starts a local aiosmtpd process that writes each mail it receives into a maildir, then drives
 * EPSendMail against it through numeric property and method IDs. Each test finds its own mail by
 * searching the maildir's "new" folder for a unique subject. The IClassFixture gives every test in
 * the class one shared server, so only the subject tells one test's mail from another's. Handlers
 * plugged on the performer record each fired event ID with its thread ID, which lets tests check
 * the outcome (200 on success, 201 on failure) and the thread it was reported on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CyvoLix;
using EPSMTP;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// A real SMTP server on 127.0.0.1 (Debian's python3-aiosmtpd) that stores each mail it
	/// receives in a maildir, with the envelope recipients added as X-RcptTo.
	/// </summary>
	public class SmtpServerFixture : IDisposable
	{
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "smtp-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// FreePort binds port 0 so the OS picks an unused port, reads the number back from the
		/// listener, then stops the listener so the port is handed over unbound.
		/// </summary>
		public readonly int Port = FreePort();
		readonly Process server;

		public static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}
		public SmtpServerFixture()
		{
			// The Mailbox handler class takes Dir as its argument; that is the maildir whose "new"
			// subfolder Received scans.
			ProcessStartInfo psi = new ProcessStartInfo("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:" + Port + " -c aiosmtpd.handlers.Mailbox " + Dir);
			psi.UseShellExecute = false;
			server = Process.Start(psi);
			// Polls up to 100 times at 100 ms (about 10 s) until a connect succeeds, and the probe
			// connection is closed at once by using. If the server never listens, the loop ends
			// and the constructor returns anyway, so tests fail later on their own asserts.
			for (int i = 0; i < 100; i++)
			{
				try
				{
					using (new TcpClient("127.0.0.1", Port))
						return;
				}
				catch (SocketException)
				{
					Thread.Sleep(100);
				}
			}
		}
		/// <summary>
		/// The mail whose text holds marker, waited for up to 10 s.
		/// </summary>
		public string Received(string marker)
		{
			// Every pass rereads all files in "new" and returns the first whose text contains
			// marker, so mails from other tests are skipped. After about 10 s it returns null,
			// which makes the callers' Assert.Contains fail.
			for (int i = 0; i < 100; i++)
			{
				if (Directory.Exists(Path.Combine(Dir, "new")))
				{
					foreach (string f in Directory.GetFiles(Path.Combine(Dir, "new")))
					{
						string s = File.ReadAllText(f);
						if (s.Contains(marker))
							return s;
					}
				}
				Thread.Sleep(100);
			}
			return null;
		}
		public void Dispose()
		{
			// The server is killed and awaited before Dir is deleted recursively, so nothing is
			// still writing into the maildir.
			server.Kill();
			server.WaitForExit();
			server.Dispose();
			Directory.Delete(Dir, true);
		}
	}

	/// <summary>
	/// The send-mail performer sending to the local SMTP server.
	/// </summary>
	public class EPSMTPTests : IClassFixture<SmtpServerFixture>
	{
		/// <summary>
		/// IDs of EPSendMail's properties, passed to setProperty and getProperty.
		/// </summary>
		const int ID_SMTP = 1, ID_Port = 2, ID_From = 5, ID_To = 6, ID_CC = 7, ID_Subject = 9, ID_Body = 10, ID_Block = 13, ID_Error = 14, ID_ErrorFlag = 15;
		/// <summary>
		/// IDs of EPSendMail's methods, passed to ValroRelTests.Run.
		/// </summary>
		const int M_Send = 1, M_AddFile = 4, M_DelFiles = 5, M_AddRCV = 6, M_ClearRCV = 7;
		readonly SmtpServerFixture smtp;

		public EPSMTPTests(SmtpServerFixture server)
		{
			smtp = server;
		}
		EPSendMail NewMail(string subject, int port)
		{
			// setDefault runs first, so the values set below override the defaults. The port
			// parameter lets the failure test aim at a port with no listener.
			EPSendMail m = new EPSendMail();
			m.setDefault();
			m.setProperty(ID_SMTP, null, "127.0.0.1");
			m.setProperty(ID_Port, null, port);
			m.setProperty(ID_From, null, "sender@ep.invalid");
			m.setProperty(ID_To, null, "to@ep.invalid");
			m.setProperty(ID_Subject, null, subject);
			m.setProperty(ID_Body, null, "Hello from EP");
			return m;
		}
		/// <summary>
		/// The IDs of the events fired and the threads they fired on.
		/// </summary>
		static List<int[]> Fired(IPerformer p, ManualResetEvent done)
		{
			// Every event gets one handler, and each handler appends {event ID, managed thread ID}
			// and sets done. The returned list is the one the handlers fill, so callers read it
			// after sending.
			List<int[]> ids = new List<int[]>();
			for (int i = 0; i < p.getEventCount(); i++)
			{
				IEvent ev = p.getEventByIndex(i);
				ev.getBaseEvent().Plug(delegate (object s, EPSTDEventArgs e)
				{
					ids.Add(new int[] { ev.ID, Thread.CurrentThread.ManagedThreadId });
					done.Set();
				});
			}
			return ids;
		}

		[Fact]
		public void SendDeliversHeadersAndBodyAndFiresSent()
		{
			EPSendMail m = NewMail("Job one", smtp.Port);
			m.setProperty(ID_CC, null, "cc1@ep.invalid; cc2@ep.invalid");
			List<int[]> fired = Fired(m, new ManualResetEvent(false));
			// With the defaults left by NewMail, the event has already fired when Run returns,
			// since the assertions do not wait.
			ValroRelTests.Run(m, M_Send);
			Assert.Equal(200, Assert.Single(fired)[0]);
			Assert.Equal(false, m.getProperty(ID_ErrorFlag, null));
			string mail = smtp.Received("Subject: Job one");
			Assert.Contains("From: sender@ep.invalid", mail);
			Assert.Contains("To: to@ep.invalid", mail);
			// CC is given separated by "; " and is expected in the header joined by ", ".
			Assert.Contains("Cc: cc1@ep.invalid, cc2@ep.invalid", mail);
			Assert.Contains("Hello from EP", mail);
		}

		[Fact]
		public void AttachmentArrivesAndRemoveAttachmentsClearsThem()
		{
			string f = Path.Combine(Path.GetTempPath(), "att-" + Guid.NewGuid().ToString("N") + ".txt");
			File.WriteAllText(f, "attached text");
			EPSendMail m = NewMail("Job two", smtp.Port);
			ValroRelTests.Run(m, M_AddFile, f);
			ValroRelTests.Run(m, M_Send);
			string mail = smtp.Received("Subject: Job two");
			Assert.Contains("name=" + Path.GetFileName(f), mail);
			// The attachment's content is expected as the base64 of its ASCII bytes.
			Assert.Contains(Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("attached text")), mail);

			// The same instance is sent again under a new subject, so Received finds the second
			// mail and not the first.
			ValroRelTests.Run(m, M_DelFiles);
			m.setProperty(ID_Subject, null, "Job two again");
			ValroRelTests.Run(m, M_Send);
			Assert.DoesNotContain(Path.GetFileName(f), smtp.Received("Subject: Job two again"));
			File.Delete(f);
		}

		[Fact]
		public void AddReceiverAddsARecipientAndClearReceiversRemovesThem()
		{
			EPSendMail m = NewMail("Job three", smtp.Port);
			ValroRelTests.Run(m, M_AddRCV, "extra@ep.invalid");
			ValroRelTests.Run(m, M_Send);
			// X-RcptTo lists the envelope recipients in order: the To address first, then the one
			// added.
			Assert.Contains("X-RcptTo: to@ep.invalid, extra@ep.invalid", smtp.Received("Subject: Job three"));
			ValroRelTests.Run(m, M_ClearRCV);
			m.setProperty(ID_Subject, null, "Job three again");
			ValroRelTests.Run(m, M_Send);
			// The trailing newline proves no recipient follows To once ClearRCV has run. The To
			// address itself survives the clear.
			Assert.Contains("X-RcptTo: to@ep.invalid\n", smtp.Received("Subject: Job three again"));
		}

		[Fact]
		public void RefusedConnectionOnAWorkerThreadAndEmptyToInlineFireFailed()
		{
			ManualResetEvent done = new ManualResetEvent(false);
			// A freshly freed port with nothing listening, so the connection is refused.
			EPSendMail m = NewMail("Job four", SmtpServerFixture.FreePort());
			// With Block false, Send returns before the attempt ends and 201 fires on another
			// thread, so the test waits on done for up to 30 s.
			m.setProperty(ID_Block, null, false);
			List<int[]> fired = Fired(m, done);
			ValroRelTests.Run(m, M_Send);
			Assert.True(done.WaitOne(30000));
			Assert.Equal(201, fired[0][0]);
			Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, fired[0][1]);
			Assert.Equal(true, m.getProperty(ID_ErrorFlag, null));
			Assert.NotEqual("", m.getProperty(ID_Error, null));

			EPSendMail e = NewMail("Job four again", smtp.Port);
			// This mail keeps the default Block, and the empty To yields a single 201 on the test
			// thread itself, before Run returns.
			e.setProperty(ID_To, null, "");
			fired = Fired(e, done);
			ValroRelTests.Run(e, M_Send);
			Assert.Equal(new[] { 201, Thread.CurrentThread.ManagedThreadId }, Assert.Single(fired));
			Assert.Equal(true, e.getProperty(ID_ErrorFlag, null));
			Assert.NotEqual("", e.getProperty(ID_Error, null));
		}
	}
}
