using System;
using System.IO;
using System.Windows.Forms;

namespace WindowsUtility
{
	/// <summary>
	/// Conversions of stored setting values, and folder checks.
	/// </summary>
	public class WinUtil
	{
		/// <summary>
		/// True for a true bool, a non-zero number, or the text "true"/"yes" or a non-zero number;
		/// false for null and anything else.
		/// </summary>
		public static bool ToBool(object v)
		{
			if (v == null)
				return false;
			if (v is bool)
				return (bool)v;
			string s = v.ToString().Trim();
			if (string.Compare(s, "true", true) == 0 || string.Compare(s, "yes", true) == 0)
				return true;
			double d;
			if (double.TryParse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out d))
				return d != 0;
			return false;
		}

		/// <summary>
		/// A DateTime as is, a text parsed as a date, a number as an OLE date; anything else gives
		/// DateTime.MinValue.
		/// </summary>
		public static DateTime ToDateTime(object v)
		{
			if (v == null)
				return DateTime.MinValue;
			if (v is DateTime)
				return (DateTime)v;
			DateTime dt;
			string s = v.ToString();
			if (DateTime.TryParse(s, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt)
				|| DateTime.TryParse(s, out dt))
				return dt;
			double d;
			if (double.TryParse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out d))
			{
				try
				{
					return DateTime.FromOADate(d);
				}
				catch (ArgumentException)
				{
				}
			}
			return DateTime.MinValue;
		}

		/// <summary>
		/// Makes sure the folder exists, creating it when it doesn't; with bAsk the user is asked
		/// first (sPrompt, sTitle) and may refuse. sErr tells why it failed.
		/// </summary>
		public static bool CheckMakeFolder(string sFolder, string sPrompt, string sTitle, bool bAsk, out string sErr)
		{
			sErr = "";
			if (string.IsNullOrEmpty(sFolder))
			{
				sErr = "No folder given";
				return false;
			}
			if (Directory.Exists(sFolder))
				return true;
			if (bAsk && MessageBox.Show(sPrompt + "\r\n" + sFolder, sTitle, MessageBoxButtons.YesNo) != DialogResult.Yes)
			{
				sErr = sFolder;
				return false;
			}
			try
			{
				Directory.CreateDirectory(sFolder);
				return true;
			}
			catch (Exception e)
			{
				sErr = e.Message;
				return false;
			}
		}
	}
}
