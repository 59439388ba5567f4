using System;
using System.Diagnostics;

namespace EP
{
	/// <summary>
	/// What was traced while one action ran: its lines, written to the trace output on request.
	/// </summary>
	[Serializable]
	public class TraceLog
	{
		public int ActionID = 0;
		public string[] Lines = new string[0];

		public void WriteLog(string sIndent)
		{
			foreach (string s in Lines)
				Trace.WriteLine(sIndent + s);
		}
	}
}
