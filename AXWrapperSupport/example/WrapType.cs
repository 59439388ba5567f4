using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using AXWrapperSupport;

namespace WrapType
{
	/// <summary>
	/// An example caller of the .NET wrapper: makes a performer of the .NET type named on the
	/// command line, e.g. mono WrapType.exe "System.Timers.Timer, System". The DLL made is then put
	/// into EP's toolbox with "Add performers from file...".
	/// </summary>
	public class Program
	{
		[STAThread]
		static int Main(string[] args)
		{
			Type tp = args.Length == 1 ? Type.GetType(args[0], false) : null;
			if (tp == null)
			{
				Console.WriteLine("Usage: WrapType.exe \"<type>, <assembly>\" (a .NET type that can be loaded)");
				return 2;
			}
			string msg;
			string dll = Wrap(tp, out msg);
			Console.WriteLine(dll != null ? dll : msg != null ? msg : "Cancelled");
			return dll != null ? 0 : 1;
		}
		/// <summary>
		/// The members of the type are picked in the wrapper's three dialogs, its source
		/// (EPNS&lt;type&gt;.cs) is written and compiled beside this program. Gives the DLL; null when
		/// the choice is cancelled or the compiler fails (msg then holds its errors).
		/// </summary>
		public static string Wrap(Type tp, out string msg)
		{
			msg = null;
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			string name = Path.Combine(dir, "EPNS" + tp.ToString().Replace(".", ""));
			List<string> files = new List<string>();
			files.Add("WrapperSupport.dll");
			if (!tp.Assembly.GlobalAssemblyCache)
				files.Add(Path.GetFileName(tp.Assembly.Location));
			if (WrapperUtil.GeneratePerformer(tp, name + ".cs", files.ToArray(), new PME(), null) != DialogResult.OK)
				return null;
			if (!WrapperUtil.Compile(name + ".cs", name + ".dll", dir, new string[] { tp.Assembly.Location }, false, out msg))
				return null;
			msg = null;
			return name + ".dll";
		}
	}
}
