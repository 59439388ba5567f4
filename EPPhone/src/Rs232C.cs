using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using CyvoLix;

namespace EPPhone
{
	/// <summary>
	/// A serial port (a modem line) numbered as Windows numbers them: port n is the machine's n-th
	/// serial device, /dev/ttyS(n-1), unless the registry value COMn of the section SerialPorts
	/// (HKCU, the program's key EPAppReg.KEY_Base\SerialPorts) names another device path. It is opened through
	/// System.IO.Ports.SerialPort with DTR and RTS raised. A terminal without modem-control lines,
	/// such as a pseudo-terminal that carries the line to a modem elsewhere, cannot be opened there
	/// (Mono's SerialPort sets DTR and RTS, which such a terminal refuses); it is opened as a file
	/// after its line settings are set with stty. Reads wait up to Timeout for the first byte.
	/// </summary>
	public class Rs232C
	{
		public enum Mode
		{
			NonOverlapped
		}
		public enum DataParity
		{
			Parity_None = 0,
			Parity_Odd = 1,
			Parity_Even = 2,
			Parity_Mark = 3,
			Parity_Space = 4
		}
		public enum DataStopBit
		{
			StopBit_1 = 1,
			StopBit_2 = 2
		}

		const int Timeout = 5000;
		SerialPort port = null;
		int fd = -1;
		byte[] inBuf = new byte[0];
		Mode mode = Mode.NonOverlapped;

		public Mode WorkingMode
		{
			get { return mode; }
			set { mode = value; }
		}
		public bool IsOpen
		{
			get { return (port != null && port.IsOpen) || fd >= 0; }
		}
		/// <summary>
		/// The text of the bytes the last Read received.
		/// </summary>
		public string InputStreamString
		{
			get { return Encoding.ASCII.GetString(inBuf); }
		}
		/// <summary>
		/// The device of port n: the registry value COMn of the section SerialPorts, else /dev/ttyS(n-1).
		/// </summary>
		public static string DevicePath(short n)
		{
			string s = new EPAppReg("SerialPorts").GetRegValueString("COM" + n);
			return s.Length > 0 ? s : "/dev/ttyS" + (n - 1);
		}
		/// <summary>
		/// Leaves the port closed (IsOpen false) when the device cannot be opened.
		/// </summary>
		public void Open(short portNumber, int rate, byte bits, DataParity parity, DataStopBit stopBits, int bufferSize)
		{
			Close();
			string dev = DevicePath(portNumber);
			SerialPort p = new SerialPort(dev, rate, (Parity)parity, bits, (StopBits)stopBits);
			p.ReadBufferSize = Math.Max(bufferSize, 4096);
			p.ReadTimeout = Timeout;
			p.DtrEnable = true;
			p.RtsEnable = true;
			try
			{
				p.Open();
				port = p;
			}
			catch (IOException)
			{
				openTerminal(dev, rate, bits, parity, stopBits);
			}
			catch (UnauthorizedAccessException)
			{
			}
		}
		void openTerminal(string dev, int rate, byte bits, DataParity parity, DataStopBit stopBits)
		{
			if (!File.Exists(dev))
				return;
			string mode = rate + " cs" + bits + (parity == DataParity.Parity_None ? " -parenb" : " parenb")
				+ (parity == DataParity.Parity_Odd ? " parodd" : " -parodd") + (stopBits == DataStopBit.StopBit_2 ? " cstopb" : " -cstopb");
			ProcessStartInfo psi = new ProcessStartInfo("stty", "-F " + dev + " raw -echo clocal " + mode);
			psi.UseShellExecute = false;
			psi.RedirectStandardError = true;
			using (Process stty = Process.Start(psi))
			{
				stty.WaitForExit();
				if (stty.ExitCode != 0)
					return;
			}
			fd = open(dev, O_RDWR | O_NOCTTY);
		}
		public void Close()
		{
			if (port != null)
			{
				port.Close();
				port = null;
			}
			if (fd >= 0)
			{
				close(fd);
				fd = -1;
			}
		}
		/// <summary>
		/// Waits ms milliseconds for bytes still on their way, then drops what was received and not
		/// read, and what was written and not yet sent.
		/// </summary>
		public void ResetBuffer(int ms)
		{
			Thread.Sleep(ms);
			if (port != null)
			{
				port.DiscardInBuffer();
				port.DiscardOutBuffer();
			}
			else if (fd >= 0)
			{
				tcflush(fd, TCIOFLUSH);
			}
			inBuf = new byte[0];
		}
		public void Write(string s)
		{
			byte[] b = Encoding.ASCII.GetBytes(s);
			if (port != null)
				port.Write(b, 0, b.Length);
			else if (fd >= 0 && write(fd, b, (IntPtr)b.Length).ToInt64() != b.Length)
				throw new IOException("Cannot write to the serial port");
		}
		/// <summary>
		/// Reads up to count bytes: waits up to Timeout for the first, then takes those that have
		/// arrived. Gives the number read (0 on timeout); InputStreamString holds them.
		/// </summary>
		public int Read(int count)
		{
			byte[] b = new byte[count];
			int n = 0;
			if (port != null)
			{
				try
				{
					n = port.Read(b, 0, count);
				}
				catch (TimeoutException)
				{
				}
			}
			else if (fd >= 0)
			{
				PollFd pfd = new PollFd();
				pfd.fd = fd;
				pfd.events = POLLIN;
				if (poll(ref pfd, (UIntPtr)1, Timeout) > 0)
					n = Math.Max(0, (int)read(fd, b, (IntPtr)count).ToInt64());
			}
			inBuf = new byte[n];
			Array.Copy(b, inBuf, n);
			return n;
		}

		#region the terminal device (libc)
		const int O_RDWR = 2;
		const int O_NOCTTY = 0x100;
		const short POLLIN = 1;
		const int TCIOFLUSH = 2;
		struct PollFd
		{
			public int fd;
			public short events;
			public short revents;
		}
		[DllImport("libc", SetLastError = true)]
		static extern int open(string path, int flags);
		[DllImport("libc")]
		static extern int close(int fd);
		[DllImport("libc", SetLastError = true)]
		static extern IntPtr read(int fd, byte[] buf, IntPtr count);
		[DllImport("libc", SetLastError = true)]
		static extern IntPtr write(int fd, byte[] buf, IntPtr count);
		[DllImport("libc", SetLastError = true)]
		static extern int poll(ref PollFd fds, UIntPtr nfds, int timeout);
		[DllImport("libc")]
		static extern int tcflush(int fd, int queue);
		#endregion
	}
}
