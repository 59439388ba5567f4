using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace CyvoLix
{
	/// <summary>
	/// The performer types of the toolbox, by assembly, and the factory that makes a performer of
	/// one of them. It starts with the performers of this core assembly.
	/// </summary>
	public class clsTypes : IPerformerFactory
	{
		/// <summary>
		/// Asked before an assembly is removed: the places of the project that use its types; the
		/// removal is refused when any is given.
		/// </summary>
		public static fnCheckAssemblyUsed CheckAssemblyUsed = null;
		/// <summary>
		/// Told the assemblies after one is added or removed, so the host can keep the list.
		/// </summary>
		public static fnOnSaveAssemblies OnSaveAssemblies = null;

		private List<clsTypeAssembly> assemblies = new List<clsTypeAssembly>();

		public clsTypes()
		{
			AddAssembly(typeof(clsTypes).Assembly);
		}
		public int Count
		{
			get { return assemblies.Count; }
		}
		public clsTypeAssembly this[int index]
		{
			get { return assemblies[index]; }
		}
		public clsTypeAssembly[] Assemblies
		{
			get { return assemblies.ToArray(); }
		}
		public int IndexOf(Assembly a)
		{
			for (int i = 0; i < assemblies.Count; i++)
			{
				if (assemblies[i].LoadedAssembly == a || assemblies[i].AssemblyName == a.FullName)
					return i;
			}
			return -1;
		}
		/// <summary>
		/// Registers an assembly, or gives its index if it is registered already.
		/// </summary>
		public int AddAssembly(Assembly a)
		{
			int n = IndexOf(a);
			if (n >= 0)
				return n;
			assemblies.Add(new clsTypeAssembly(a, assemblies.Count));
			return assemblies.Count - 1;
		}
		/// <summary>
		/// Registers the performers of an assembly file, as the toolbox's "Add" does.
		/// </summary>
		internal enumAddFileResult AddAssemblyFile(string file)
		{
			if (string.IsNullOrEmpty(file))
				return enumAddFileResult.CANCEL;
			Assembly a = Assembly.LoadFrom(Path.GetFullPath(file));
			if (a.GlobalAssemblyCache || a == typeof(clsTypes).Assembly)
				return enumAddFileResult.SYS;
			if (IndexOf(a) >= 0)
				return enumAddFileResult.ADDED;
			if (clsTypeAssembly.PerformerTypes(a).Length == 0)
				return enumAddFileResult.NOTYPES;
			AddAssembly(a);
			if (OnSaveAssemblies != null)
				OnSaveAssemblies(Assemblies);
			return enumAddFileResult.OK;
		}
		public void RemoveAssembly(int index)
		{
			if (index < 0 || index >= assemblies.Count)
				return;
			assemblies.RemoveAt(index);
			for (int i = index; i < assemblies.Count; i++)
				assemblies[i].SetIndex(i);
			if (OnSaveAssemblies != null)
				OnSaveAssemblies(Assemblies);
		}
		public clsControlType[] GetAllTypes()
		{
			List<clsControlType> lst = new List<clsControlType>();
			foreach (clsTypeAssembly a in assemblies)
				lst.AddRange(a.Types);
			return lst.ToArray();
		}
		public object MakeObject(int nAssembly, int nType)
		{
			if (nAssembly < 0 || nAssembly >= assemblies.Count)
				return null;
			Type t = assemblies[nAssembly].GetPerformerType(nType);
			if (t == null)
				return null;
			return Activator.CreateInstance(t);
		}
	}
}
