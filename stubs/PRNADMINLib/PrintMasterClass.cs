// Stand-in for PRNADMINLib (prnadmin.dll, the Windows printer administration COM library), as PrintWatch
// (DralaRex) uses it. Its printers are those of the stand-in spooler stubs/PrnMan: the folders below
// $PRNMAN_SPOOL (default /tmp/PrnMan); the default printer is the first of them in name order. The ports
// and each printer's port are kept in memory for the process; a printer starts on LPT1:.
using System;
using System.Collections.Generic;
using System.IO;

namespace PRNADMINLib
{
	public class PrinterClass
	{
		public string PrinterName { get; set; }
		public string PortName { get; set; }
	}

	public class PortClass
	{
		public string PortName { get; set; }
		public int PortType { get; set; }
	}

	public class PrintMasterClass
	{
		static readonly Dictionary<string, int> ports = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
		{
			{ "LPT1:", 3 }, { "LPT2:", 3 }, { "LPT3:", 3 }, { "COM1:", 3 }, { "COM2:", 3 }, { "FILE:", 3 }
		};
		static readonly Dictionary<string, string> printerPorts = new Dictionary<string, string>();

		static string SpoolRoot
		{
			get
			{
				string root = Environment.GetEnvironmentVariable("PRNMAN_SPOOL");
				return string.IsNullOrEmpty(root) ? "/tmp/PrnMan" : root;
			}
		}

		/// <summary>
		/// The printer names, in name order.
		/// </summary>
		public string[] Printers
		{
			get
			{
				if (!Directory.Exists(SpoolRoot))
					return new string[0];
				string[] names = Directory.GetDirectories(SpoolRoot);
				for (int i = 0; i < names.Length; i++)
					names[i] = Path.GetFileName(names[i]);
				Array.Sort(names, StringComparer.Ordinal);
				return names;
			}
		}

		public string DefaultPrinter
		{
			get
			{
				string[] names = Printers;
				return names.Length > 0 ? names[0] : "";
			}
		}

		static string CheckPrinter(string name)
		{
			if (string.IsNullOrEmpty(name) || Array.IndexOf(new PrintMasterClass().Printers, name) < 0)
				throw new ArgumentException("The printer name is invalid: " + name);
			return name;
		}

		public void PrinterGet(string serverName, string printerName, PrinterClass printer)
		{
			lock (ports)
			{
				string port;
				printer.PrinterName = CheckPrinter(printerName);
				printer.PortName = printerPorts.TryGetValue(printerName, out port) ? port : "LPT1:";
			}
		}

		public void PrinterSet(PrinterClass printer)
		{
			lock (ports)
			{
				CheckPrinter(printer.PrinterName);
				if (printer.PortName == null || !ports.ContainsKey(printer.PortName))
					throw new ArgumentException("The port is unknown: " + printer.PortName);
				printerPorts[printer.PrinterName] = printer.PortName;
			}
		}

		public void PortAdd(PortClass port)
		{
			lock (ports)
			{
				if (string.IsNullOrEmpty(port.PortName) || ports.ContainsKey(port.PortName))
					throw new ArgumentException("The port already exists or has no name: " + port.PortName);
				ports.Add(port.PortName, port.PortType);
			}
		}

		public void PortDel(PortClass port)
		{
			lock (ports)
			{
				if (port.PortName == null || !ports.ContainsKey(port.PortName))
					throw new ArgumentException("The port does not exist: " + port.PortName);
				foreach (KeyValuePair<string, string> p in printerPorts)
					if (string.Equals(p.Value, port.PortName, StringComparison.OrdinalIgnoreCase) && Directory.Exists(Path.Combine(SpoolRoot, p.Key)))
						throw new InvalidOperationException("The port is in use by printer " + p.Key);
				ports.Remove(port.PortName);
			}
		}
	}
}
