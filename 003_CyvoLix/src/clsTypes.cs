using System;
using System.Collections.Generic;
using System.Reflection;

namespace CyvoLix
{
	/// <summary>
	/// The performer types of the toolbox, by assembly, and the factory that makes a performer of
	/// one of them. It starts with the performers of this core assembly.
	/// </summary>
	public class clsTypes : IPerformerFactory
	{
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
