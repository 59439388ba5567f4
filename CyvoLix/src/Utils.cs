using System;
using System.Text;

namespace CyvoLix
{
	public class Utils
	{
		/// <summary>
		/// The message, type and stack of an exception and of each inner exception.
		/// </summary>
		public static string ExceptionString(Exception e)
		{
			StringBuilder sb = new StringBuilder();
			for (; e != null; e = e.InnerException)
			{
				sb.Append(e.GetType().FullName).Append(": ").Append(e.Message).Append("\r\n");
				if (e.StackTrace != null)
					sb.Append(e.StackTrace).Append("\r\n");
			}
			return sb.ToString();
		}
	}
}
